// Part of the Unity engine stand-in: a circle collider.
namespace UnityEngine
{
    public sealed class CircleCollider2D : Collider2D
    {
        private float mRadius = 0.5f;

        public float radius
        {
            get { return mRadius; }
            set { mRadius = value; }
        }

        internal override float GetLocalRadius()
        {
            return mRadius;
        }
    }
}
