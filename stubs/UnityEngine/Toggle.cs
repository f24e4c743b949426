// Part of the Unity engine stand-in: a UI toggle and its value-changed event.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool mIsOn;
        private ToggleEvent mOnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return mOnValueChanged; }
            set { mOnValueChanged = value; }
        }

        /// <summary>
        /// Setting a different value invokes onValueChanged with it; setting the same value does
        /// nothing.
        /// </summary>
        public bool isOn
        {
            get { return mIsOn; }
            set
            {
                if (mIsOn == value)
                {
                    return;
                }

                mIsOn = value;
                mOnValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            mIsOn = value;
        }

        /// <summary>
        /// A host can click the toggle this way: it flips when active, enabled and interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsClickable())
            {
                isOn = !mIsOn;
            }
        }
    }
}
