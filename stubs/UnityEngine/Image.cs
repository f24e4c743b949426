// Part of the Unity engine stand-in: a UI image's sprite and fill amount.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private Sprite mSprite;
        private float mFillAmount = 1f;

        public Sprite sprite
        {
            get { return mSprite; }
            set { mSprite = value; }
        }

        /// <summary>
        /// Clamped to 0..1.
        /// </summary>
        public float fillAmount
        {
            get { return mFillAmount; }
            set { mFillAmount = Mathf.Clamp01(value); }
        }
    }
}
