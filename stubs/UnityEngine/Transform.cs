// Part of the Unity engine stand-in: position, rotation, scale, the hierarchy, and UI rectangles.
using System.Collections.Generic;

namespace UnityEngine;

// World values compose as position + rotation * (scale * local): exact for uniform scale.
public class Transform : Component
{
    internal Vector3 mLocalPosition;
    internal Transform mParent;
    internal List<Transform> mChildren = new();

    public virtual Vector3 localPosition
    {
        get { return mLocalPosition; }
        set { mLocalPosition = value; }
    }

    public Quaternion localRotation { get; set; } = Quaternion.identity;

    public Vector3 localScale { get; set; } = new(1f, 1f, 1f);

    /// <summary>
    /// Read-only here; in Unity position can also be set, moving the transform in world space.
    /// </summary>
    public Vector3 position => mParent is null ? localPosition : mParent.TransformPoint(localPosition);

    internal Quaternion WorldRotation => mParent is null ? localRotation : mParent.WorldRotation * localRotation;

    internal Vector3 LossyScale => mParent is null ? localScale : Vector3.Scale(mParent.LossyScale, localScale);

    internal Vector3 TransformPoint(Vector3 point) => position + WorldRotation * Vector3.Scale(LossyScale, point);

    public Transform parent => mParent;

    public int childCount => mChildren.Count;

    public Transform GetChild(int index) => mChildren[index];

    public bool IsChildOf(Transform ancestor) => ReferenceEquals(this, ancestor) || (mParent?.IsChildOf(ancestor) ?? false);

    // Keeps the local values; worldPositionStays is not supported.
    public void SetParent(Transform newParent, bool worldPositionStays)
    {
        bool wasLive = mGameObject.IsLive;
        Reparent(newParent);
        LifeCycle.OnLiveChanged(mGameObject, wasLive);
    }

    internal void Reparent(Transform newParent)
    {
        if (!ReferenceEquals(newParent, mParent))
        {
            mParent?.mChildren.Remove(this);
            mParent = newParent;
            newParent?.mChildren.Add(this);
        }
    }
}

// Stores the pivot's offset from the anchors, so localPosition follows the parent's size.
public sealed class RectTransform : Transform
{
    private Vector2 mAnchoredPosition;

    public Vector2 anchorMin { get; set; } = new(0.5f, 0.5f);

    public Vector2 anchorMax { get; set; } = new(0.5f, 0.5f);

    public Vector2 sizeDelta { get; set; } = new(100f, 100f);

    public Vector2 pivot { get; set; } = new(0.5f, 0.5f);

    public Rect rect
    {
        get
        {
            Vector2 size = sizeDelta;
            if (mParent is RectTransform parentRect)
            {
                Rect parentBounds = parentRect.rect;
                size = new Vector2(parentBounds.width * (anchorMax.x - anchorMin.x) + sizeDelta.x,
                                   parentBounds.height * (anchorMax.y - anchorMin.y) + sizeDelta.y);
            }

            return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
        }
    }

    public void GetLocalCorners(Vector3[] fourCornersArray)
    {
        Rect bounds = rect;
        fourCornersArray[0] = new Vector3(bounds.xMin, bounds.yMin, 0f);
        fourCornersArray[1] = new Vector3(bounds.xMin, bounds.yMax, 0f);
        fourCornersArray[2] = new Vector3(bounds.xMax, bounds.yMax, 0f);
        fourCornersArray[3] = new Vector3(bounds.xMax, bounds.yMin, 0f);
    }

    public override Vector3 localPosition
    {
        get
        {
            Vector2 reference = GetAnchorReference();
            return new Vector3(reference.x + mAnchoredPosition.x, reference.y + mAnchoredPosition.y, mLocalPosition.z);
        }

        set
        {
            Vector2 reference = GetAnchorReference();
            mAnchoredPosition = new Vector2(value.x - reference.x, value.y - reference.y);
            mLocalPosition.z = value.z;
        }
    }

    private Vector2 GetAnchorReference()
    {
        if (!(mParent is RectTransform parentRect))
        {
            return new Vector2(0f, 0f);
        }

        Rect bounds = parentRect.rect;
        return new Vector2(bounds.x + bounds.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
                           bounds.y + bounds.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
    }
}
