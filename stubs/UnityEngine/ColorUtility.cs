// Part of the Unity engine stand-in: conversions between colours and HTML colour strings.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        private static readonly Dictionary<string, string> NAMED_COLORS =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "red", "FF0000" },
                { "cyan", "00FFFF" },
                { "blue", "0000FF" },
                { "darkblue", "0000A0" },
                { "lightblue", "ADD8E6" },
                { "purple", "800080" },
                { "yellow", "FFFF00" },
                { "lime", "00FF00" },
                { "fuchsia", "FF00FF" },
                { "white", "FFFFFF" },
                { "silver", "C0C0C0" },
                { "grey", "808080" },
                { "black", "000000" },
                { "orange", "FFA500" },
                { "brown", "A52A2A" },
                { "maroon", "800000" },
                { "green", "008000" },
                { "olive", "808000" },
                { "navy", "000080" },
                { "teal", "008080" },
                { "aqua", "00FFFF" },
                { "magenta", "FF00FF" },
            };

        /// <summary>
        /// Accepts #RGB, #RGBA, #RRGGBB, #RRGGBBAA (case-insensitive) and the named colours. A
        /// failed parse gives transparent black and false.
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 0f);
            if (string.IsNullOrEmpty(htmlString))
            {
                return false;
            }

            string hex;
            if (htmlString[0] == '#')
            {
                hex = htmlString.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                {
                    char[] doubled = new char[hex.Length * 2];
                    for (int i = 0; i < hex.Length; i++)
                    {
                        doubled[i * 2] = hex[i];
                        doubled[i * 2 + 1] = hex[i];
                    }

                    hex = new string(doubled);
                }
            }
            else if (!NAMED_COLORS.TryGetValue(htmlString, out hex))
            {
                return false;
            }

            if (hex.Length == 6)
            {
                hex += "FF";
            }

            if (hex.Length != 8)
            {
                return false;
            }

            byte[] channels = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                if (!byte.TryParse(hex.AsSpan(i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture,
                                   out channels[i]))
                {
                    return false;
                }
            }

            color = new Color(channels[0] / 255f, channels[1] / 255f, channels[2] / 255f, channels[3] / 255f);
            return true;
        }

        /// <summary>
        /// Uppercase hex without '#', for example "FF8000".
        /// </summary>
        public static string ToHtmlStringRGB(Color color)
        {
            return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2");
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            return ToHtmlStringRGB(color) + ToByte(color.a).ToString("X2");
        }

        private static byte ToByte(float channel)
        {
            return (byte)Math.Round(Mathf.Clamp01(channel) * 255f);
        }
    }
}
