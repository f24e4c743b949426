/*
 * Per-entity tutorial input: each component slot holds a list of angular ranges in which
 * TutorialSystem requests a jump for the owning entity.
 */
using System.Collections.Generic;

public class TutorialInputComponent : ComponentManager<TutorialInputComponent>
{
    public struct JumpRange
    {
        public float initiationAngle;
        public float terminationAngle;
    }

    /// <summary>
    /// Entries start null until a tutorial script assigns a list.
    /// </summary>
    public List<JumpRange>[] mJumpRanges = new List<JumpRange>[1];

    public TutorialInputComponent(Scene scene)
        : base(scene,
               1)
    {

    }

    protected override void MoveComponent(Index source,
                                          Index target)
    {
    }
}
