// Part of the Unity engine stand-in: the base of interactive UI controls.
namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        private bool mIsInteractable = true;

        public bool interactable
        {
            get { return mIsInteractable; }
            set { mIsInteractable = value; }
        }

        /// <summary>
        /// Whether a pointer click would reach the control: enabled, active and interactable.
        /// </summary>
        internal bool IsClickable()
        {
            return mIsInteractable && mEnabled && !mIsDestroyed && mGameObject.IsLive;
        }
    }
}
