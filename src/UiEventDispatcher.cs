/*
 * Passes each button click to the OnClick subscribers; with none subscribed, the click is dropped.
 */
using System;

public static class UiEventDispatcher
{
    public static event Action<ClickInfo> OnClick;

    public static void NotifyButtonClick(ClickInfo clickInfo)
    {
        if (OnClick != null)
        {
            OnClick(clickInfo);
        }
    }
}
