// Part of the Unity engine stand-in: an axis-aligned rectangle value.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        private float mX;
        private float mY;
        private float mWidth;
        private float mHeight;

        public Rect(float x, float y, float width, float height)
        {
            mX = x;
            mY = y;
            mWidth = width;
            mHeight = height;
        }

        public Rect(Vector2 position, Vector2 size)
            : this(position.x, position.y, size.x, size.y)
        {
        }

        public float x
        {
            get { return mX; }
            set { mX = value; }
        }

        public float y
        {
            get { return mY; }
            set { mY = value; }
        }

        public float width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        public float height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        public Vector2 position
        {
            get { return new Vector2(mX, mY); }
            set
            {
                mX = value.x;
                mY = value.y;
            }
        }

        public Vector2 size
        {
            get { return new Vector2(mWidth, mHeight); }
            set
            {
                mWidth = value.x;
                mHeight = value.y;
            }
        }

        public Vector2 center => new Vector2(mX + mWidth * 0.5f, mY + mHeight * 0.5f);

        public Vector2 min => new Vector2(xMin, yMin);

        public Vector2 max => new Vector2(xMax, yMax);

        public float xMin => Math.Min(mX, mX + mWidth);

        public float yMin => Math.Min(mY, mY + mHeight);

        public float xMax => Math.Max(mX, mX + mWidth);

        public float yMax => Math.Max(mY, mY + mHeight);

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public static bool operator ==(Rect a, Rect b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Rect a, Rect b)
        {
            return !a.Equals(b);
        }

        public bool Equals(Rect other)
        {
            return mX.Equals(other.mX) && mY.Equals(other.mY) && mWidth.Equals(other.mWidth) &&
                   mHeight.Equals(other.mHeight);
        }

        public override bool Equals(object other)
        {
            return other is Rect rect && Equals(rect);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(mX, mY, mWidth, mHeight);
        }

        public override string ToString()
        {
            CultureInfo culture = CultureInfo.InvariantCulture;
            return "(x:" + mX.ToString("F2", culture) + ", y:" + mY.ToString("F2", culture) + ", width:" +
                   mWidth.ToString("F2", culture) + ", height:" + mHeight.ToString("F2", culture) + ")";
        }
    }
}
