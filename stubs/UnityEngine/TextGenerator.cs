// Part of the Unity engine stand-in: the result of text layout, reduced to the best-fit font size.
namespace UnityEngine
{
    public sealed class TextGenerator
    {
        private readonly int mFontSizeUsedForBestFit;

        public TextGenerator()
        {
        }

        internal TextGenerator(int fontSizeUsedForBestFit)
        {
            mFontSizeUsedForBestFit = fontSizeUsedForBestFit;
        }

        public int fontSizeUsedForBestFit => mFontSizeUsedForBestFit;
    }
}
