// Part of the Unity engine stand-in: the base of textures (size and filtering only, no pixels).
namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }

    public class Texture : Object
    {
        private int mWidth;
        private int mHeight;
        private FilterMode mFilterMode = FilterMode.Bilinear;

        public virtual int width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        public virtual int height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        public FilterMode filterMode
        {
            get { return mFilterMode; }
            set { mFilterMode = value; }
        }
    }
}
