/*
 * Tracks the filled parts of the circle as a list of merged [start, end] angle arcs, sorted by
 * start. Fill wraps both angles, splits a span that crosses zero into two arcs, and merges each
 * arc into the list. It then raises OnProgress and, the first time the total comes within a small
 * tolerance of the full circle, raises OnComplete with the current level. Reset clears the arcs
 * and the completed flag and reports progress (0, 0).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelProgress
{
    private const float FULL_CIRCLE = Mathf.PI * 2f;
    private const float COMPLETION_TOLERANCE = 0.0001f;

    public event Action<float, float> OnProgress;
    public event Action<int> OnComplete;

    private List<Vector2> mArcs = new List<Vector2>();
    private bool mIsComplete;

    /// <summary>
    /// The filled share of the line, from 0 to 1.
    /// </summary>
    public float TotalFillPercentage
    {
        get
        {
            if (mIsComplete)
            {
                // After completion the share stays at 1 even if the arcs add up to slightly less.
                return 1f;
            }

            float total = 0f;
            foreach (Vector2 arc in mArcs)
            {
                total += arc.y - arc.x;
            }

            // Merged arcs never overlap, so their lengths simply add; Min caps the result at 1.
            return Mathf.Min(total / FULL_CIRCLE, 1f);
        }
    }

    public IList<Vector2> Arcs
    {
        get { return mArcs.AsReadOnly(); }
    }

    /// <summary>
    /// Fills from start to end going round with rising angles, so an end below the start wraps
    /// through zero.
    /// </summary>
    public void Fill(float start, float end)
    {
        start = Math.Wrap(start, FULL_CIRCLE);
        end = Math.Wrap(end, FULL_CIRCLE);
        if (start == end)
        {
            return;
        }

        if (end < start)
        {
            AddArc(start, FULL_CIRCLE);
            AddArc(0f, end);
        }
        else
        {
            AddArc(start, end);
        }

        NotifyProgress(start, end);

        // With the tolerance, a total of 6.2826 out of about 6.2832 gives a share of about
        // 0.99990, which counts as complete.
        if (!mIsComplete && TotalFillPercentage >= 1f - COMPLETION_TOLERANCE)
        {
            mIsComplete = true;
            NotifyComplete(ProfileState.CurrentLevel);
        }
    }

    public void Reset()
    {
        mArcs.Clear();
        mIsComplete = false;
        NotifyProgress(0f, 0f);
    }

    private void AddArc(float start, float end)
    {
        var merged = new Vector2(start, end);
        var arcs = new List<Vector2>();
        foreach (Vector2 arc in mArcs)
        {
            // Arcs that only touch, such as [0, 1] and [1, 2], fail this test and are merged into
            // [0, 2].
            if (arc.y < merged.x || arc.x > merged.y)
            {
                arcs.Add(arc);
            }
            else
            {
                merged = new Vector2(Mathf.Min(arc.x, merged.x), Mathf.Max(arc.y, merged.y));
            }
        }

        arcs.Add(merged);
        // Sorting by start keeps the arcs in angle order for readers of Arcs.
        arcs.Sort((left, right) => left.x.CompareTo(right.x));
        mArcs = arcs;
    }

    private void NotifyProgress(float start, float end)
    {
        if (OnProgress != null)
        {
            OnProgress(start, end);
        }
    }

    private void NotifyComplete(int levelIndex)
    {
        if (OnComplete != null)
        {
            OnComplete(levelIndex);
        }
    }
}
