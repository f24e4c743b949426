// Part of the Unity engine stand-in: a material's colour and main texture.
namespace UnityEngine
{
    public class Material : Object
    {
        private Color mColor = Color.white;
        private Texture mMainTexture;

        /// <summary>
        /// Not Unity API (Unity needs a Shader): lets a host make a blank material.
        /// </summary>
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mColor = source.mColor;
            mMainTexture = source.mMainTexture;
        }

        public Color color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public Texture mainTexture
        {
            get { return mMainTexture; }
            set { mMainTexture = value; }
        }
    }
}
