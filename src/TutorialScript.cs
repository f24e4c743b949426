/*
 * Abstract base for tutorial sequences: Init receives the scene, Restart rebuilds the tutorial.
 */
using UnityEngine;

public abstract class TutorialScript : MonoBehaviour
{
    public abstract void Init(Scene scene);
    public abstract void Restart();
}
