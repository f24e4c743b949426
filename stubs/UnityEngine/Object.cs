// Part of the Unity engine stand-in: the base of every engine object, with Unity's null rules.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int smNextInstanceId;

        private int mInstanceId;
        private string mName = string.Empty;
        internal bool mIsDestroyed;

        public Object()
        {
            mInstanceId = ++smNextInstanceId;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return mName;
        }

        internal virtual void SetName(string value)
        {
            mName = value;
        }

        public int GetInstanceID()
        {
            return mInstanceId;
        }

        internal void AssignNewInstanceId()
        {
            mInstanceId = ++smNextInstanceId;
        }

        /// <summary>
        /// The object goes away at the end of the current frame (or of the next one, when called
        /// between frames). Until then it still compares unequal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.mIsDestroyed)
            {
                return;
            }

            EngineLoop.QueueDestroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return ObjectCloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// The copy keeps the original's local position, rotation and scale under the new parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return ObjectCloner.Instantiate(original, parent, true, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return ObjectCloner.Instantiate(original, null, false, true, position, rotation);
        }

        /// <summary>
        /// Position and rotation are in world space.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent)
            where T : Object
        {
            return ObjectCloner.Instantiate(original, parent, true, true, position, rotation);
        }

        /// <summary>
        /// The first one on an active scene object, in creation order. Prefab assets are never
        /// found.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object candidate in EngineLoop.EnumerateActiveSceneObjects())
            {
                if (candidate is T match)
                {
                    return match;
                }
            }

            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object candidate in EngineLoop.EnumerateActiveSceneObjects())
            {
                if (candidate is T match)
                {
                    result.Add(match);
                }
            }

            return result.ToArray();
        }

        private static bool IsNullOrDestroyed(Object obj)
        {
            return obj is null || obj.mIsDestroyed;
        }

        private static bool AreSame(Object a, Object b)
        {
            bool isANull = IsNullOrDestroyed(a);
            bool isBNull = IsNullOrDestroyed(b);
            if (isANull || isBNull)
            {
                return isANull && isBNull;
            }

            return ReferenceEquals(a, b);
        }

        /// <summary>
        /// A destroyed object equals null, like in Unity.
        /// </summary>
        public static bool operator ==(Object x, Object y)
        {
            return AreSame(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !AreSame(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNullOrDestroyed(exists);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }

            return AreSame(this, other as Object);
        }

        public override int GetHashCode()
        {
            return mInstanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
