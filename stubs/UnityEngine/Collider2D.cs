// Part of the Unity engine stand-in: the base of the 2D colliders used for trigger messages.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        private Vector2 mOffset;
        private bool mIsTrigger;

        public Vector2 offset
        {
            get { return mOffset; }
            set { mOffset = value; }
        }

        public bool isTrigger
        {
            get { return mIsTrigger; }
            set { mIsTrigger = value; }
        }

        /// <summary>
        /// The radius of the circle that stands for this collider, before scaling.
        /// </summary>
        internal virtual float GetLocalRadius()
        {
            return 0f;
        }

        internal Vector3 GetWorldCenter()
        {
            return transform.TransformPoint(new Vector3(mOffset.x, mOffset.y, 0f));
        }

        internal float GetWorldRadius()
        {
            Vector3 scale = transform.lossyScale;
            return GetLocalRadius() * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
        }

        internal override void OnEnabledChanged()
        {
            if (!mEnabled)
            {
                TriggerSystem.OnColliderLost(this);
            }
        }

        internal override void OnLeftActiveScene()
        {
            TriggerSystem.OnColliderLost(this);
        }
    }
}
