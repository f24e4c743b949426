/*
 * Static relay that invokes every OnAnimationComplete subscriber and does nothing when none are
 * attached.
 */
using System;

public static class AnimationCompletionEvent
{
	public static void NotifyAnimationComplete()
	{
		if (OnAnimationComplete != null)
		{
			OnAnimationComplete();
		}
	}

	public static event Action OnAnimationComplete;
}
