/*
 * Per-level summary data from the level_info file, with helpers that turn its strings into a
 * difficulty and colors.
 */
using System;
using UnityEngine;

namespace Normerix
{
    [Serializable]
    public class LevelInfo
    {
        public string narrative;
        public float radius;
        public string difficulty = string.Empty;
        public string[] shapeColor;
        public string shapeShadowColor;

        public Difficulty GetDifficulty()
        {
            // Only the exact string difficult counts, so the empty default and any other value
            // give Normal.
            if (difficulty == "difficult")
            {
                return Difficulty.Difficult;
            }

            return Difficulty.Normal;
        }

        public Color GetShapeColor(int index)
        {
            // GameRunController reads indices 0 and 1, so each level needs at least two shape
            // colors.
            return ColorFromString(shapeColor[index]);
        }

        public Color GetShadowColor()
        {
            return ColorFromString(shapeShadowColor);
        }
        
        private Color ColorFromString(string colorString)
        {
            // Parses HTML-style color strings such as #FF8800 through ColorUtility.
            ColorUtility.TryParseHtmlString(colorString, out Color color);
            return color;
        }
    }

    [Serializable]
    public class LevelsInfo
    {
        public LevelInfo[] levels;
    }
}
