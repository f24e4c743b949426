/*
 * Serializable data classes that JsonUtility fills for each game element of a level definition.
 * They hold nested indicator, scale, jump, reappearance and projectile settings.
 */
using UnityEngine;

namespace Normerix
{
    [System.Serializable]
    public class Indicator
    {
        public float delay;
        /// <summary>
        /// Many fields in these classes are two-element float or int arrays read from the level
        /// JSON.
        /// </summary>
        public float[] lifespan = new float[2];
        public float[] blinkSpeed = new float[2];
    }

    [System.Serializable]
    public class Scale
    {
        public float[] width = { 1f, 1f };
        /// <summary>
        /// Unlike width, height defaults to an empty array.
        /// </summary>
        public float[] height = { };
    }

    [System.Serializable]
    public class Reappearance
    {
        public int[] count = new int[2];
        public float[] delay = new float[2];
    }

    [System.Serializable]
    public class Projectile
    {
        public Scale scale = new Scale();
        public float[] shootingInterval = new float[2];
        public float[] velocity = new float[2];
    }

    [System.Serializable]
    public class GameElement
    {
        public string item;
        public int difficulty;
        /// <summary>
        /// Defaults to 0 and 360 when the JSON omits it.
        /// </summary>
        public float[] position = { 0f, 360f };
        public float[] movementSpeed = new float[2];
        public float[] lifespan = new float[2];
        public Indicator indicator;
        public Scale scale;
        public Jump jump;
        public Reappearance reappearance;
        public Projectile projectile;
    }

    [System.Serializable]
    public class GameElements
    {
        public GameElement[] elements;
    }
}
