// Part of the Unity engine stand-in: an offscreen render target without pixel data.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7,
    }

    public class RenderTexture : Texture
    {
        private int mDepth;
        private RenderTextureFormat mFormat;
        private bool mIsCreated;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            mDepth = depth;
            mFormat = format;
        }

        public RenderTexture(int width, int height, int depth)
            : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public int depth
        {
            get { return mDepth; }
            set { mDepth = value; }
        }

        public RenderTextureFormat format
        {
            get { return mFormat; }
            set { mFormat = value; }
        }

        public bool Create()
        {
            mIsCreated = true;
            return true;
        }

        public void Release()
        {
            mIsCreated = false;
        }

        public bool IsCreated()
        {
            return mIsCreated;
        }
    }
}
