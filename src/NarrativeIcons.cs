/*
 * Asset whose sprite array NarrativeView indexes by NarrativeIcon value.
 */
using UnityEngine;

[CreateAssetMenu]
public class NarrativeIcons : ScriptableObject
{
    public Sprite[] Sprites;
}
