// Part of the Unity engine stand-in: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }

                mEnabled = value;
                OnEnabledChanged();
            }
        }

        public bool isActiveAndEnabled => mEnabled && !(mGameObject is null) && mGameObject.activeInHierarchy;

        internal virtual void OnEnabledChanged()
        {
        }
    }
}
