// Part of the Unity engine stand-in: 2D colliders, as circles, and their trigger messages.
using System.Collections.Generic;

namespace UnityEngine;

public abstract class Collider2D : Behaviour
{
    internal abstract float LocalRadius { get; }

    internal float WorldRadius
    {
        get
        {
            Vector3 scale = transform.LossyScale;
            return LocalRadius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
        }
    }

    internal override void OnEnabledChanged()
    {
        if (!mEnabled)
        {
            TriggerSystem.OnColliderLost(this);
        }
    }

    internal override void OnLeftActiveScene() => TriggerSystem.OnColliderLost(this);
}

public sealed class CircleCollider2D : Collider2D
{
    public float radius { get; set; } = 0.5f;

    internal override float LocalRadius => radius;
}

public sealed class BoxCollider2D : Collider2D
{
    public Vector2 size { get; set; } = Vector2.one;

    /// <summary>
    /// A box is tested as a circle of half its longer side, reaching past its shorter sides and
    /// short of its corners; Unity tests the box's own shape.
    /// </summary>
    internal override float LocalRadius => Mathf.Max(Mathf.Abs(size.x), Mathf.Abs(size.y)) * 0.5f;
}

// Overlapping colliders of different GameObjects are in contact; no physics moves anything.
internal static class TriggerSystem
{
    // Colliders leave them before being disabled or destroyed, so Equals compares references.
    private static readonly List<(Collider2D, Collider2D)> smContacts = new();

    internal static void RunPass(List<Collider2D> colliders)
    {
        List<Collider2D> eligible = colliders.FindAll(IsEligible);
        List<(Collider2D, Collider2D)> overlapping = new();
        for (int i = 0; i < eligible.Count; i++)
        {
            for (int j = i + 1; j < eligible.Count; j++)
            {
                // Any two overlapping colliders touch here, with no isTrigger or Rigidbody2D
                // check; Unity sends trigger messages only where one is a trigger and a body is
                // attached.
                if (!ReferenceEquals(eligible[i].mGameObject, eligible[j].mGameObject) && Overlap(eligible[i], eligible[j]))
                {
                    overlapping.Add((eligible[i], eligible[j]));
                }
            }
        }

        smContacts.FindAll(contact => !overlapping.Contains(contact)).ForEach(EndContact);
        foreach ((Collider2D first, Collider2D second) in overlapping)
        {
            // Earlier callbacks may have disabled either one.
            if (!smContacts.Contains((first, second)) && IsEligible(first) && IsEligible(second))
            {
                smContacts.Add((first, second));
                Dispatch("OnTriggerEnter2D", first, second);
                Dispatch("OnTriggerEnter2D", second, first);
            }
        }
    }

    internal static void OnColliderLost(Collider2D collider) =>
        smContacts.FindAll(contact => contact.Item1 == collider || contact.Item2 == collider).ForEach(EndContact);

    private static void EndContact((Collider2D, Collider2D) contact)
    {
        if (smContacts.Remove(contact))
        {
            Dispatch("OnTriggerExit2D", contact.Item1, contact.Item2);
            Dispatch("OnTriggerExit2D", contact.Item2, contact.Item1);
        }
    }

    private static bool IsEligible(Collider2D collider) => !collider.mIsDestroyed && collider.mEnabled && collider.mGameObject.IsLive;

    private static bool Overlap(Collider2D a, Collider2D b)
    {
        Vector3 centerA = a.transform.position;
        Vector3 centerB = b.transform.position;
        float dx = centerA.x - centerB.x;
        float dy = centerA.y - centerB.y;
        float reach = a.WorldRadius + b.WorldRadius;
        return dx * dx + dy * dy < reach * reach;
    }

    // Also to disabled scripts, as in Unity.
    private static void Dispatch(string message, Collider2D receiver, Collider2D other)
    {
        if (!receiver.mGameObject.mIsDestroyed)
        {
            ScriptMethods.Broadcast(receiver.mGameObject, message, other);
        }
    }
}
