/*
 * Holds the current narrative icon, text and subtext for display, and raises OnNarrativeChanged
 * after SetContents replaces all three, so listeners read a consistent set through the getters.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Narrative
{
    public event Action OnNarrativeChanged;

    private NarrativeIcon mNarrativeIcon;
    private string mText;
    private string mSubtext;

    public NarrativeIcon Icon
    {
        get
        {
            return mNarrativeIcon;
        }
    }

    public string Text
    {
        get
        {
            return mText;
        }
    }

    public string Subtext
    {
        get
        {
            return mSubtext;
        }
    }

    /// <summary>
    /// Subtext defaults to empty, so a call without it clears any subtext left from the previous
    /// contents.
    /// </summary>
    public void SetContents(NarrativeIcon icon, string text, string subtext = "")
    {
        mNarrativeIcon = icon;
        mText = text;
        mSubtext = subtext;

        FireNarrativeChangedEvent();
    }

    private void FireNarrativeChangedEvent()
    {
        if (OnNarrativeChanged != null)
        {
            OnNarrativeChanged();
        }
    }
}
