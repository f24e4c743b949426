/*
 * Holds one level's player settings, game elements and music name, read with JsonUtility.
 */
using System;
using UnityEngine;

namespace Normerix
{
    [Serializable]
    public class Player
    {
        public float[] speed;
        public float[] scale;
        public Jump jump;
    }

    [Serializable]
    public class LevelDefinition
    {
        public Player player;
        public GameElement[] gameElements;
        public string music = "standard";


        /// <summary>
        /// Only exact lowercase slow and fast are recognized. Anything else, including the default
        /// standard, gives Music.Standard.
        /// </summary>
        public Music GetMusic()
        {
            if (music == "slow")
            {
                return Music.Slow;
            }

            if (music == "fast")
            {
                return Music.Fast;
            }

            return Music.Standard;
        }
    };
}
