// Part of the Unity engine stand-in: a UI text's string and font settings; no layout happens.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string mText = string.Empty;
        private int mFontSize = 14;
        private bool mIsResizedForBestFit;

        public virtual string text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; }
        }

        public int fontSize
        {
            get { return mFontSize; }
            set { mFontSize = value; }
        }

        public bool resizeTextForBestFit
        {
            get { return mIsResizedForBestFit; }
            set { mIsResizedForBestFit = value; }
        }

        /// <summary>
        /// Without layout, best fit always "uses" the text's own fontSize.
        /// </summary>
        public TextGenerator cachedTextGenerator => new TextGenerator(mFontSize);
    }
}
