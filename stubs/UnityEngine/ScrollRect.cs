// Part of the Unity engine stand-in: a scroll view's content and horizontal position; no inertia or elasticity.
namespace UnityEngine.UI
{
    public class ScrollRect : Behaviour
    {
        private RectTransform mContent;
        private RectTransform mViewport;
        private bool mIsHorizontal = true;
        private bool mIsVertical = true;

        public RectTransform content
        {
            get { return mContent; }
            set { mContent = value; }
        }

        /// <summary>
        /// When null, the ScrollRect's own RectTransform is the view.
        /// </summary>
        public RectTransform viewport
        {
            get { return mViewport; }
            set { mViewport = value; }
        }

        public bool horizontal
        {
            get { return mIsHorizontal; }
            set { mIsHorizontal = value; }
        }

        public bool vertical
        {
            get { return mIsVertical; }
            set { mIsVertical = value; }
        }

        /// <summary>
        /// 0 when the content's left edge is at the view's left edge, 1 when its right edge is at
        /// the view's right edge. For content anchored and pivoted at the left inside a view whose
        /// rect starts at 0, localPosition.x = -value * (contentWidth - viewWidth).
        /// </summary>
        public float horizontalNormalizedPosition
        {
            get
            {
                float hiddenWidth = GetHiddenWidth();
                if (hiddenWidth <= 0f)
                {
                    return 0f;
                }

                // Written as a subtraction so an unscrolled view gives 0, not -0.
                return 0f - GetLeftEdgeOffset() / hiddenWidth;
            }

            set
            {
                if (mContent is null)
                {
                    return;
                }

                MoveContentBy(-value * GetHiddenWidth() - GetLeftEdgeOffset());
            }
        }

        /// <summary>
        /// Host side, not Unity API: moves the content's localPosition.x by dx (as a drag would),
        /// clamped so the content stays within the view, like Unity's Clamped movement.
        /// </summary>
        public void ScrollBy(float dx)
        {
            if (mContent is null)
            {
                return;
            }

            float hiddenWidth = GetHiddenWidth();
            float lowest = Mathf.Min(0f, -hiddenWidth);
            float highest = Mathf.Max(0f, -hiddenWidth);
            float offset = GetLeftEdgeOffset();
            float target = Mathf.Clamp(offset + dx, lowest, highest);
            MoveContentBy(target - offset);
        }

        private RectTransform GetView()
        {
            return mViewport is null ? mGameObject.mTransform as RectTransform : mViewport;
        }

        /// <summary>
        /// Content width minus view width, in the view's space.
        /// </summary>
        private float GetHiddenWidth()
        {
            RectTransform view = GetView();
            if (mContent is null || view is null)
            {
                return 0f;
            }

            return mContent.rect.width * mContent.localScale.x - view.rect.width;
        }

        /// <summary>
        /// How far the content's left edge is right of the view's left edge (negative once
        /// scrolled forward).
        /// </summary>
        private float GetLeftEdgeOffset()
        {
            RectTransform view = GetView();
            if (mContent is null || view is null)
            {
                return 0f;
            }

            float contentLeft = mContent.localPosition.x + mContent.rect.xMin * mContent.localScale.x;
            return contentLeft - view.rect.xMin;
        }

        private void MoveContentBy(float dx)
        {
            Vector3 position = mContent.localPosition;
            position.x += dx;
            mContent.localPosition = position;
        }
    }
}
