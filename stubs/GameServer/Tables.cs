// Part of the game-server stand-in: the settings tables the game downloads (src/Assets/_Web_/gamesettings.txt and the
// table files it lists, format in src/Engine/TableV3/TableManager.cs), read here so answers come from the same data.
using System.Text.Json.Nodes;

namespace GameServer;

public static class Tables
{
    private static readonly object Lock = new();
    private static Dictionary<string, JsonNode> _tables;

    /// <summary>The folder served as the patch server (set by Program; defaults to src/Assets/_Web_).</summary>
    public static string WebRoot;

    /// <summary>The rows of a table ("#slotset", "#level#level_player"): each row an array of cells; empty when not shipped.</summary>
    public static List<JsonArray> Rows(string name)
    {
        var rows = new List<JsonArray>();
        if (!All().TryGetValue(name, out var table) || table == null) return rows;
        var list = table is JsonArray a ? a : table["rows"] as JsonArray;
        if (list == null) return rows;
        foreach (var row in list)
            if (row is JsonArray r) rows.Add(r);
        return rows;
    }

    /// <summary>The place of a column of a table by its name ("str_name"), or -1 when the table names no such column.</summary>
    public static int Column(string name, string column) =>
        All().TryGetValue(name, out var table) && table is JsonObject o && o["columns"] is JsonArray columns
            ? columns.Select(c => (string)c).ToList().IndexOf(column) : -1;

    /// <summary>A row's cell as a number (missing or non-number: 0), bool (true/1) or string.</summary>
    public static long Long(JsonArray row, int i) =>
        i < row.Count && row[i] is JsonValue v ? (v.TryGetValue(out long l) ? l : v.TryGetValue(out double d) ? (long)d : v.TryGetValue(out bool b) && b ? 1 : 0) : 0;

    public static bool Bool(JsonArray row, int i) => Long(row, i) != 0;

    /// <summary>Forgets the loaded tables (they are read again on next use).</summary>
    public static void Reload()
    {
        lock (Lock) _tables = null;
    }

    private static Dictionary<string, JsonNode> All()
    {
        lock (Lock)
        {
            if (_tables != null) return _tables;
            var tables = new Dictionary<string, JsonNode>(StringComparer.OrdinalIgnoreCase);
            string root = WebRoot ?? Program.FindWebFolder();
            string settingsFile = Path.Combine(root, "gamesettings.txt");
            if (File.Exists(settingsFile))
            {
                var settings = JsonNode.Parse(File.ReadAllText(settingsFile));
                string tablePath = (string)settings?["table_path"] ?? "tables/";
                if (settings?["tables"] is JsonObject files)
                    foreach (var file in files)
                    {
                        string path = Path.Combine(root, tablePath + file.Key + ".txt");
                        if (!File.Exists(path)) continue;
                        if (JsonNode.Parse(File.ReadAllText(path)) is JsonObject content)
                            foreach (var table in content) tables[table.Key] = table.Value;
                    }
            }
            return _tables = tables;
        }
    }
}
