// Part of the Unity engine stand-in: a box collider, approximated by a circle for triggers.
namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        private Vector2 mSize = Vector2.one;

        public Vector2 size
        {
            get { return mSize; }
            set { mSize = value; }
        }

        /// <summary>
        /// Half of the larger side.
        /// </summary>
        internal override float GetLocalRadius()
        {
            return Mathf.Max(Mathf.Abs(mSize.x), Mathf.Abs(mSize.y)) * 0.5f;
        }
    }
}
