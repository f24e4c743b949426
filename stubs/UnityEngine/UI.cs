// Part of the Unity engine stand-in: UI graphics and controls.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Graphic : Behaviour
{
    public Color color { get; set; } = Color.white;
}

public class Image : Graphic
{
    private float mFillAmount = 1f;

    public Sprite sprite { get; set; }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class RawImage : Graphic
{
    public Texture texture { get; set; }
}

public class Text : Graphic
{
    private string mText = string.Empty;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }

    public int fontSize { get; set; } = 14;

    // Best fit always "uses" the text's own fontSize.
    public TextGenerator cachedTextGenerator => new TextGenerator { fontSizeUsedForBestFit = fontSize };
}

public class Selectable : Behaviour
{
    public bool interactable { get; set; } = true;
}

public class Button : Selectable
{
    [Serializable]
    public class ButtonClickedEvent : UnityEvent
    {
    }

    public ButtonClickedEvent onClick { get; } = new();
}

public class Toggle : Selectable
{
    [Serializable]
    public class ToggleEvent : UnityEvent<bool>
    {
    }

    private bool mIsOn;

    public ToggleEvent onValueChanged { get; } = new();

    public bool isOn
    {
        get { return mIsOn; }
        set
        {
            if (mIsOn != value)
            {
                mIsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

// Horizontal only, its own RectTransform being the view; no inertia or elasticity.
public class ScrollRect : Behaviour
{
    public RectTransform content { get; set; }

    public float horizontalNormalizedPosition
    {
        // A subtraction, so that an unscrolled view gives 0, not -0.
        get { return HiddenWidth <= 0f ? 0f : 0f - LeftEdgeOffset / HiddenWidth; }
        set { MoveContentBy(-value * HiddenWidth - LeftEdgeOffset); }
    }

    // Host side, not Unity API: a drag, clamped to keep the content in view.
    public void ScrollBy(float dx)
    {
        float hiddenWidth = HiddenWidth;
        float offset = LeftEdgeOffset;
        MoveContentBy(Math.Clamp(offset + dx, Mathf.Min(0f, -hiddenWidth), Mathf.Max(0f, -hiddenWidth)) - offset);
    }

    private float HiddenWidth => content is null ? 0f : content.rect.width * content.localScale.x - ((RectTransform)transform).rect.width;

    private float LeftEdgeOffset => content is null ? 0f : content.localPosition.x + content.rect.xMin * content.localScale.x - ((RectTransform)transform).rect.xMin;

    private void MoveContentBy(float dx)
    {
        if (!(content is null))
        {
            content.localPosition = new Vector3(content.localPosition.x + dx, content.localPosition.y, content.localPosition.z);
        }
    }
}
