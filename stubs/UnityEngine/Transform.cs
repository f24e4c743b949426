// Part of the Unity engine stand-in: position, rotation, scale and the parent-child hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// World values compose along the parent chain as position + rotation * (scale * local),
    /// which is exact for uniform scale and close enough for 2D.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 mLocalPosition;
        internal Quaternion mLocalRotation = Quaternion.identity;
        internal Vector3 mLocalScale = Vector3.one;
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        internal virtual Vector3 GetLocalPosition()
        {
            return mLocalPosition;
        }

        internal virtual void SetLocalPosition(Vector3 value)
        {
            mLocalPosition = value;
        }

        public Vector3 position
        {
            get { return mParent is null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent is null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            set { mLocalRotation = value; }
        }

        public Quaternion rotation
        {
            get { return mParent is null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return mLocalRotation.eulerAngles; }
            set { mLocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Vector3 lossyScale => mParent is null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale);

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform current = this;
                while (!(current.mParent is null))
                {
                    current = current.mParent;
                }

                return current;
            }
        }

        public int childCount => mChildren.Count;

        /// <summary>
        /// True when parentTransform is this transform or one of its ancestors.
        /// </summary>
        public bool IsChildOf(Transform parentTransform)
        {
            for (Transform current = this; !(current is null); current = current.mParent)
            {
                if (ReferenceEquals(current, parentTransform))
                {
                    return true;
                }
            }

            return false;
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= mChildren.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }

            return mChildren[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>
        /// With worldPositionStays the world position, rotation and scale are kept; otherwise the
        /// local ones are. Moving under an inactive parent (or out of one) runs the life cycle.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            GameObject owner = mGameObject;
            bool wasLive = owner.IsLive;
            if (!Reparent(newParent, worldPositionStays))
            {
                return;
            }

            LifeCycle.OnLiveChanged(owner, wasLive, owner.IsLive);
        }

        /// <summary>
        /// Moves this transform without running the life cycle. Returns false when the move is
        /// not allowed or changes nothing.
        /// </summary>
        internal bool Reparent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, mParent))
            {
                return false;
            }

            for (Transform ancestor = newParent; !(ancestor is null); ancestor = ancestor.mParent)
            {
                if (ReferenceEquals(ancestor, this))
                {
                    Debug.LogError("Can't make " + name + " a child of itself or of one of its children.");
                    return false;
                }
            }

            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;

            if (!(mParent is null))
            {
                EngineLoop.RemoveReference(mParent.mChildren, this);
            }

            mParent = newParent;
            if (!(newParent is null))
            {
                newParent.mChildren.Add(this);
            }

            if (worldPositionStays)
            {
                rotation = worldRotation;
                Vector3 parentScale = newParent is null ? Vector3.one : newParent.lossyScale;
                mLocalScale = new Vector3(SafeDivide(worldScale.x, parentScale.x), SafeDivide(worldScale.y, parentScale.y),
                                          SafeDivide(worldScale.z, parentScale.z));
                position = worldPosition;
            }

            return true;
        }

        public Vector3 TransformPoint(Vector3 localPoint)
        {
            return position + rotation * Vector3.Scale(lossyScale, localPoint);
        }

        public Vector3 InverseTransformPoint(Vector3 worldPoint)
        {
            Vector3 unrotated = Quaternion.Inverse(rotation) * (worldPoint - position);
            Vector3 scale = lossyScale;
            return new Vector3(SafeDivide(unrotated.x, scale.x), SafeDivide(unrotated.y, scale.y),
                               SafeDivide(unrotated.z, scale.z));
        }

        private static float SafeDivide(float value, float divisor)
        {
            return divisor == 0f ? 0f : value / divisor;
        }

        /// <summary>
        /// Enumerates the children, as in `foreach (Transform child in transform)`.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(mChildren).GetEnumerator();
        }
    }
}
