/*
 * Holds one Animator per slot with a capacity of one; moving a slot copies nothing.
 */
using UnityEngine;

public class PlayerAnimationComponent : ComponentManager<PlayerAnimationComponent>
{
    public PlayerAnimationComponent(Scene scene) : base(scene, 1)
    { }

    public Animator[] mAnimators = new Animator[1];

    protected override void MoveComponent(Index source, Index target)
    {
    }
}
