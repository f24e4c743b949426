// Part of the Unity engine stand-in: a UI image that shows a texture.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        private Texture mTexture;

        public Texture texture
        {
            get { return mTexture; }
            set { mTexture = value; }
        }
    }
}
