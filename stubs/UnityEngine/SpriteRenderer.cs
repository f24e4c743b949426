// Part of the Unity engine stand-in: a sprite renderer's settings.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        private Color mColor = Color.white;
        private Sprite mSprite;
        private bool mFlipX;
        private bool mFlipY;

        public Color color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public Sprite sprite
        {
            get { return mSprite; }
            set { mSprite = value; }
        }

        public bool flipX
        {
            get { return mFlipX; }
            set { mFlipX = value; }
        }

        public bool flipY
        {
            get { return mFlipY; }
            set { mFlipY = value; }
        }
    }
}
