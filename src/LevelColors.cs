/*
 * Holds the level palette: two main colours, a shadow, a line and a background. The defaults are
 * white or clear. Each setter raises OnColorsChanged, so subscribers such as LevelView can redraw.
 * The two main colours and the shadow change together, while the line and the background each
 * change on their own.
 */
using System;
using UnityEngine;

public class LevelColors
{
    public event Action OnColorsChanged;

    private Color mColor1 = Color.white;
    private Color mColor2 = Color.white;
    private Color mShadowColor = Color.clear;
    private Color mLineColor = Color.white;
    private Color mBackgroundColor = Color.clear;

    public Color Color1
    {
        get { return mColor1; }
    }

    public Color Color2
    {
        get { return mColor2; }
    }

    public Color ShadowColor
    {
        get { return mShadowColor; }
    }

    public Color LineColor
    {
        get { return mLineColor; }
    }

    public Color BackgroundColor
    {
        get { return mBackgroundColor; }
    }

    public void SetColors(Color color1, Color color2, Color shadowColor)
    {
        mColor1 = color1;
        mColor2 = color2;
        mShadowColor = shadowColor;
        // The event fires even when the new colours equal the old ones.
        NotifyColorsChanged();
    }

    public void SetLineColor(Color lineColor)
    {
        mLineColor = lineColor;
        NotifyColorsChanged();
    }

    public void SetBackgroundColor(Color backgroundColor)
    {
        mBackgroundColor = backgroundColor;
        NotifyColorsChanged();
    }

    private void NotifyColorsChanged()
    {
        if (OnColorsChanged != null)
        {
            OnColorsChanged();
        }
    }
}
