// Part of the Unity engine stand-in: mouse, touch and key state fed by the host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private struct ButtonState
        {
            public bool isHeld;
            public bool wentDown;
            public bool wentUp;
        }

        private static ButtonState smMouse;
        private static readonly Dictionary<KeyCode, ButtonState> smKeys = new Dictionary<KeyCode, ButtonState>();
        private static Vector3 smMousePosition;
        private static bool smIsMultiTouchEnabled = true;

        public static bool multiTouchEnabled
        {
            get { return smIsMultiTouchEnabled; }
            set { smIsMultiTouchEnabled = value; }
        }

        public static Vector3 mousePosition => smMousePosition;

        /// <summary>
        /// The host's single pointer counts as one touch while it is held.
        /// </summary>
        public static int touchCount => smMouse.isHeld ? 1 : 0;

        /// <summary>
        /// Only button 0 exists; the others are never pressed.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && smMouse.wentDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && smMouse.isHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && smMouse.wentUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return smKeys.TryGetValue(key, out ButtonState state) && state.wentDown;
        }

        public static bool GetKey(KeyCode key)
        {
            return smKeys.TryGetValue(key, out ButtonState state) && state.isHeld;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return smKeys.TryGetValue(key, out ButtonState state) && state.wentUp;
        }

        internal static void SetMouseButton(bool isDown)
        {
            smMouse = Change(smMouse, isDown);
        }

        internal static void SetKey(KeyCode key, bool isDown)
        {
            smKeys.TryGetValue(key, out ButtonState state);
            smKeys[key] = Change(state, isDown);
        }

        internal static void SetMousePosition(Vector3 position)
        {
            smMousePosition = position;
        }

        /// <summary>
        /// Runs at the end of every frame, so a change is seen as Down or Up during one frame only.
        /// </summary>
        internal static void ClearFrameFlags()
        {
            smMouse.wentDown = false;
            smMouse.wentUp = false;
            List<KeyCode> keys = new List<KeyCode>(smKeys.Keys);
            foreach (KeyCode key in keys)
            {
                ButtonState state = smKeys[key];
                state.wentDown = false;
                state.wentUp = false;
                smKeys[key] = state;
            }
        }

        private static ButtonState Change(ButtonState state, bool isDown)
        {
            if (state.isHeld == isDown)
            {
                return state;
            }

            state.isHeld = isDown;
            if (isDown)
            {
                state.wentDown = true;
            }
            else
            {
                state.wentUp = true;
            }

            return state;
        }
    }
}
