/*
 * Assigns a layer to a transform's GameObject and then, recursively and depth first, to every
 * descendant.
 */
using UnityEngine;

public class TutorialUtils
{
    public static void MoveGameObjectsToLayer(Transform transform,
                                              int layer)
    {
        transform.gameObject.layer = layer;
        for (int i = 0; i < transform.childCount; ++i)
        {
            MoveGameObjectsToLayer(transform.GetChild(i),
                                   layer);
        }
    }
}
