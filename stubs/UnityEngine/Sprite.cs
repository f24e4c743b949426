// Part of the Unity engine stand-in: a sprite, a named reference to part of a texture.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Texture2D mTexture;
        private Rect mRect;
        private Vector2 mPivot;

        /// <summary>
        /// Not Unity API (Unity sprites come from Sprite.Create or assets): a blank placeholder.
        /// </summary>
        public Sprite()
        {
        }

        /// <summary>
        /// The texture may be null; a host can make placeholder sprites that way.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                mTexture = texture,
                mRect = rect,
                mPivot = pivot,
            };
        }

        public Texture2D texture => mTexture;

        public Rect rect => mRect;

        public Vector2 pivot => mPivot;
    }
}
