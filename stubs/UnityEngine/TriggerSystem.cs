// Part of the Unity engine stand-in: 2D trigger enter/exit messages from circle-approximated colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every enabled collider on an active scene object is treated as a circle; overlapping
    /// pairs from different GameObjects are in contact. No physics moves anything.
    /// </summary>
    internal static class TriggerSystem
    {
        private struct Contact
        {
            public Collider2D first;
            public Collider2D second;

            public bool Involves(Collider2D collider)
            {
                return ReferenceEquals(first, collider) || ReferenceEquals(second, collider);
            }

            public bool Matches(Collider2D a, Collider2D b)
            {
                return (ReferenceEquals(first, a) && ReferenceEquals(second, b)) ||
                       (ReferenceEquals(first, b) && ReferenceEquals(second, a));
            }
        }

        private const string ENTER_MESSAGE = "OnTriggerEnter2D";
        private const string EXIT_MESSAGE = "OnTriggerExit2D";

        private static readonly List<Contact> smContacts = new List<Contact>();

        /// <summary>
        /// Once a frame: ended overlaps get their exits first, then new overlaps their enters, both
        /// in collider creation order.
        /// </summary>
        internal static void RunPass(List<Collider2D> colliders)
        {
            List<Collider2D> eligible = new List<Collider2D>();
            foreach (Collider2D collider in colliders)
            {
                if (IsEligible(collider))
                {
                    eligible.Add(collider);
                }
            }

            List<Contact> overlapping = new List<Contact>();
            for (int i = 0; i < eligible.Count; i++)
            {
                for (int j = i + 1; j < eligible.Count; j++)
                {
                    Collider2D a = eligible[i];
                    Collider2D b = eligible[j];
                    if (!ReferenceEquals(a.mGameObject, b.mGameObject) && Overlap(a, b))
                    {
                        overlapping.Add(new Contact { first = a, second = b });
                    }
                }
            }

            foreach (Contact contact in smContacts.ToArray())
            {
                if (FindIndex(overlapping, contact.first, contact.second) < 0)
                {
                    EndContact(contact.first, contact.second);
                }
            }

            foreach (Contact candidate in overlapping)
            {
                // Earlier callbacks may have disabled or destroyed either one.
                if (FindIndex(smContacts, candidate.first, candidate.second) >= 0 || !IsEligible(candidate.first) ||
                    !IsEligible(candidate.second))
                {
                    continue;
                }

                smContacts.Add(candidate);
                Dispatch(ENTER_MESSAGE, candidate.first, candidate.second);
                Dispatch(ENTER_MESSAGE, candidate.second, candidate.first);
            }
        }

        /// <summary>
        /// A collider that is disabled, deactivated or destroyed ends its contacts at once, with
        /// exits on both sides (Unity's callbacksOnDisable).
        /// </summary>
        internal static void OnColliderLost(Collider2D collider)
        {
            foreach (Contact contact in smContacts.ToArray())
            {
                if (contact.Involves(collider))
                {
                    EndContact(contact.first, contact.second);
                }
            }
        }

        private static void EndContact(Collider2D a, Collider2D b)
        {
            int index = FindIndex(smContacts, a, b);
            if (index < 0)
            {
                return;
            }

            smContacts.RemoveAt(index);
            Dispatch(EXIT_MESSAGE, a, b);
            Dispatch(EXIT_MESSAGE, b, a);
        }

        private static int FindIndex(List<Contact> contacts, Collider2D a, Collider2D b)
        {
            for (int i = 0; i < contacts.Count; i++)
            {
                if (contacts[i].Matches(a, b))
                {
                    return i;
                }
            }

            return -1;
        }

        private static bool IsEligible(Collider2D collider)
        {
            return !collider.mIsDestroyed && collider.mEnabled && collider.mGameObject.IsLive;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 centerA = a.GetWorldCenter();
            Vector3 centerB = b.GetWorldCenter();
            float dx = centerA.x - centerB.x;
            float dy = centerA.y - centerB.y;
            float reach = a.GetWorldRadius() + b.GetWorldRadius();
            return dx * dx + dy * dy < reach * reach;
        }

        /// <summary>
        /// Trigger messages also reach disabled scripts, as in Unity.
        /// </summary>
        private static void Dispatch(string message, Collider2D receiver, Collider2D other)
        {
            GameObject target = receiver.mGameObject;
            if (target.mIsDestroyed)
            {
                return;
            }

            foreach (Component component in target.mComponents.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.mIsDestroyed)
                {
                    ScriptMethods.InvokeMessage(behaviour, message, other);
                }
            }
        }
    }
}
