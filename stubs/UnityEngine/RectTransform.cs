// Part of the Unity engine stand-in: a UI transform whose rectangle follows its parent's and its anchors.
namespace UnityEngine
{
    /// <summary>
    /// The stored position is anchoredPosition (the pivot's offset from the anchor reference
    /// point), so localPosition follows when the parent's size or the anchors change, as in Unity.
    /// A RectTransform without a RectTransform parent (the root canvas) is sizeDelta big.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 mAnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 mAnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 mSizeDelta = new Vector2(100f, 100f);
        private Vector2 mPivot = new Vector2(0.5f, 0.5f);
        private Vector2 mAnchoredPosition;

        internal RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get { return mAnchorMin; }
            set { mAnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return mAnchorMax; }
            set { mAnchorMax = value; }
        }

        public Vector2 sizeDelta
        {
            get { return mSizeDelta; }
            set { mSizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return mPivot; }
            set { mPivot = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return mAnchoredPosition; }
            set { mAnchoredPosition = value; }
        }

        /// <summary>
        /// In local space, relative to the pivot: x = -pivot.x * width. Width is
        /// parentWidth * (anchorMax.x - anchorMin.x) + sizeDelta.x, and likewise for height.
        /// </summary>
        public Rect rect
        {
            get
            {
                Vector2 size = GetSize();
                return new Rect(-mPivot.x * size.x, -mPivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>
        /// Fills bottom-left, top-left, top-right, bottom-right of rect, in local space.
        /// </summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }

            Rect bounds = rect;
            fourCornersArray[0] = new Vector3(bounds.xMin, bounds.yMin, 0f);
            fourCornersArray[1] = new Vector3(bounds.xMin, bounds.yMax, 0f);
            fourCornersArray[2] = new Vector3(bounds.xMax, bounds.yMax, 0f);
            fourCornersArray[3] = new Vector3(bounds.xMax, bounds.yMin, 0f);
        }

        private Vector2 GetSize()
        {
            RectTransform parentRect = mParent as RectTransform;
            if (parentRect is null)
            {
                return mSizeDelta;
            }

            Rect parentBounds = parentRect.rect;
            return new Vector2(parentBounds.width * (mAnchorMax.x - mAnchorMin.x) + mSizeDelta.x,
                               parentBounds.height * (mAnchorMax.y - mAnchorMin.y) + mSizeDelta.y);
        }

        /// <summary>
        /// The point between the anchors picked by the pivot, in the parent's local space.
        /// </summary>
        private Vector2 GetAnchorReference()
        {
            RectTransform parentRect = mParent as RectTransform;
            if (parentRect is null)
            {
                return Vector2.zero;
            }

            Rect parentBounds = parentRect.rect;
            float fractionX = mAnchorMin.x + (mAnchorMax.x - mAnchorMin.x) * mPivot.x;
            float fractionY = mAnchorMin.y + (mAnchorMax.y - mAnchorMin.y) * mPivot.y;
            return new Vector2(parentBounds.x + parentBounds.width * fractionX,
                               parentBounds.y + parentBounds.height * fractionY);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 reference = GetAnchorReference();
            return new Vector3(reference.x + mAnchoredPosition.x, reference.y + mAnchoredPosition.y, mLocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            Vector2 reference = GetAnchorReference();
            mAnchoredPosition = new Vector2(value.x - reference.x, value.y - reference.y);
            mLocalPosition.z = value.z;
        }

        /// <summary>
        /// Replaces a plain Transform on the same GameObject (AddComponent&lt;RectTransform&gt;),
        /// keeping its place in the hierarchy and its local values.
        /// </summary>
        internal void TakeOver(Transform old)
        {
            mLocalRotation = old.mLocalRotation;
            mLocalScale = old.mLocalScale;
            mParent = old.mParent;
            if (!(mParent is null))
            {
                int index = mParent.mChildren.IndexOf(old);
                mParent.mChildren[index] = this;
            }

            mChildren = old.mChildren;
            foreach (Transform child in mChildren)
            {
                child.mParent = this;
            }

            old.mChildren = new System.Collections.Generic.List<Transform>();
            old.mParent = null;
            SetLocalPosition(old.mLocalPosition);
        }
    }
}
