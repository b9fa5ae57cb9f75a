using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 顏色工具
/// </summary>
public static class ColorEx
{
    /// <summary>
    /// 0xRRGGBBAA => Color
    /// </summary>
    public static Color GetColorFromHex32(uint rgba)
    {
        return new Color(((rgba >> 24) & 0xFF) / 255f, ((rgba >> 16) & 0xFF) / 255f, ((rgba >> 8) & 0xFF) / 255f, (rgba & 0xFF) / 255f);
    }

    /// <summary>
    /// 0-255 的 RGB(A) => Color
    /// </summary>
    public static Color GetColorFromRGB(int r, int g, int b, int a = 255)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    /// <summary>
    /// "#RRGGBB" / "#RRGGBBAA" / "#RGB" => Color; 無法解析時為白色
    /// </summary>
    public static Color GetColorFromHex(this string hex)
    {
        if (string.IsNullOrEmpty(hex))
        {
            return Color.white;
        }

        string s = hex.Trim().TrimStart('#');
        if (s.Length == 3 || s.Length == 4)
        {
            var sb = new System.Text.StringBuilder();
            foreach (char c in s)
            {
                sb.Append(c).Append(c);
            }
            s = sb.ToString();
        }

        uint value;
        if (!uint.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
        {
            return Color.white;
        }

        if (s.Length == 6)
        {
            return GetColorFromHex32((value << 8) | 0xFF);
        }
        if (s.Length == 8)
        {
            return GetColorFromHex32(value);
        }
        return Color.white;
    }
}
