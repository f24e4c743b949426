/*
 * Component whose public method forwards a call into the static AnimationCompletionEvent relay.
 */
using UnityEngine;

public class AnimationCompletionNotifier : MonoBehaviour
{
    public void OnAnimationComplete()
    {
        AnimationCompletionEvent.NotifyAnimationComplete();
    }
}
