// Part of the Unity engine stand-in: parses HTML colour strings.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine;

public static class ColorUtility
{
    private static readonly string[] NAMED_COLORS =
        ("red FF0000 cyan 00FFFF blue 0000FF darkblue 0000A0 lightblue ADD8E6 purple 800080 yellow FFFF00 lime 00FF00 " +
         "fuchsia FF00FF white FFFFFF silver C0C0C0 grey 808080 black 000000 orange FFA500 brown A52A2A maroon 800000 " +
         "green 008000 olive 808000 navy 000080 teal 008080 aqua 00FFFF magenta FF00FF").Split(' ');

    public static bool TryParseHtmlString(string htmlString, out Color color)
    {
        color = Color.clear;
        if (string.IsNullOrEmpty(htmlString))
        {
            return false;
        }

        string hex = htmlString.Substring(1);
        if (htmlString[0] != '#')
        {
            int index = Array.FindIndex(NAMED_COLORS, name => name.Equals(htmlString, StringComparison.OrdinalIgnoreCase));
            hex = index % 2 == 0 ? NAMED_COLORS[index + 1] : string.Empty;
        }
        else if (hex.Length == 3 || hex.Length == 4)
        {
            hex = string.Concat(hex.Select(digit => new string(digit, 2)));
        }

        hex += hex.Length == 6 ? "FF" : string.Empty;
        if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint value))
        {
            return false;
        }

        color = new Color((value >> 24) / 255f, (value >> 16 & 255) / 255f, (value >> 8 & 255) / 255f, (value & 255) / 255f);
        return true;
    }
}
