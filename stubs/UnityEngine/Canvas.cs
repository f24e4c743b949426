// Part of the Unity engine stand-in: a UI canvas; only its scale factor matters here.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        private float mScaleFactor = 1f;

        public float scaleFactor
        {
            get { return mScaleFactor; }
            set { mScaleFactor = value; }
        }
    }
}
