// Part of the Unity engine stand-in: a UI button and its click event.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent mOnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return mOnClick; }
            set { mOnClick = value; }
        }

        /// <summary>
        /// A host can click the button this way: onClick runs only if the button is active,
        /// enabled and interactable, as in Unity.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsClickable())
            {
                mOnClick.Invoke();
            }
        }
    }
}
