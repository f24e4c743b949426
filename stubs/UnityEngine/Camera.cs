// Part of the Unity engine stand-in: a camera's settings; nothing is drawn.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private const string MAIN_CAMERA_TAG = "MainCamera";

        private bool mIsOrthographic;
        private float mOrthographicSize = 5f;
        private RenderTexture mTargetTexture;
        private int mCullingMask = -1;
        private Color mBackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        /// <summary>
        /// The first enabled camera on an active scene object tagged "MainCamera", in creation
        /// order; null if none.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in EngineLoop.Cameras)
                {
                    if (!camera.mIsDestroyed && camera.mEnabled && camera.mGameObject.IsLive &&
                        camera.mGameObject.CompareTag(MAIN_CAMERA_TAG))
                    {
                        return camera;
                    }
                }

                return null;
            }
        }

        public bool orthographic
        {
            get { return mIsOrthographic; }
            set { mIsOrthographic = value; }
        }

        public float orthographicSize
        {
            get { return mOrthographicSize; }
            set { mOrthographicSize = value; }
        }

        public RenderTexture targetTexture
        {
            get { return mTargetTexture; }
            set { mTargetTexture = value; }
        }

        public int cullingMask
        {
            get { return mCullingMask; }
            set { mCullingMask = value; }
        }

        public Color backgroundColor
        {
            get { return mBackgroundColor; }
            set { mBackgroundColor = value; }
        }

        /// <summary>
        /// Does nothing: there is no drawing.
        /// </summary>
        public void Render()
        {
        }
    }
}
