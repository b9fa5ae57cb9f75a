/*
 * Packs its arguments into an array SingleValue, fixes Rid at 0 (tagged JsonIgnore) and returns
 * debug data with status None and an empty data object.
 */
using Engine.Net;
using Engine.Utility;

public class RIDxxxRequest : BaseRequestV2
{
    public RIDxxxRequest(params object[] message)
    {
        SingleValue = Json.Parse(message);
        SingleValue.IsArray = true;
    }

    [JsonIgnore]
    public override int Rid { get {return 0; } }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result["status"] = (int)Error.Code.None;
        Json data = new Json();
        result["data"] = data;
        return result;
    }
}
