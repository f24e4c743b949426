// Part of the Unity engine stand-in: the base of renderers; only their settings are kept.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool mEnabled = true;
        private Material mSharedMaterial;
        private bool mHasOwnMaterial;
        private int mSortingOrder;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        /// <summary>
        /// Like Unity, the first read makes a copy of the shared material that belongs to this
        /// renderer alone (and becomes its shared material).
        /// </summary>
        public Material material
        {
            get
            {
                if (!mHasOwnMaterial)
                {
                    mSharedMaterial = mSharedMaterial is null ? new Material() : new Material(mSharedMaterial);
                    mHasOwnMaterial = true;
                }

                return mSharedMaterial;
            }

            set
            {
                mSharedMaterial = value;
                mHasOwnMaterial = true;
            }
        }

        public Material sharedMaterial
        {
            get { return mSharedMaterial; }
            set
            {
                mSharedMaterial = value;
                mHasOwnMaterial = false;
            }
        }

        public int sortingOrder
        {
            get { return mSortingOrder; }
            set { mSortingOrder = value; }
        }

        internal override void OnCloned()
        {
            // The copy shares the material until it asks for its own, as in Unity.
            mHasOwnMaterial = false;
        }
    }
}
