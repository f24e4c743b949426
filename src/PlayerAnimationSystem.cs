/*
 * Drives each player's Animator every frame from game state. The jumping flag is true while the
 * jump data lacks the grounded bit. Once the player is dead, a death variant is picked at random.
 * Jump and player data are looked up with the non-optional form.
 */
using UnityEngine;

public class PlayerAnimationSystem : Processor
{
    private const string JUMPING_PARAMETER = "IsJumping";
    private const string DEATH_PARAMETER = "Death";
    private const int DEATH_ANIMATION_COUNT = 19;

    private PlayerAnimationComponent mPlayerAnimationComponent;
    private PlayerComponent mPlayerComponent;
    private JumpComponent mJumpComponent;

    public PlayerAnimationSystem(Scene scene)
    {
        mPlayerAnimationComponent = scene.GetComponent<PlayerAnimationComponent>();
        mPlayerComponent = scene.GetComponent<PlayerComponent>();
        mJumpComponent = scene.GetComponent<JumpComponent>();
    }

    public override void RunFrame()
    {
        for (var i = new PlayerAnimationComponent.Index(0); i < mPlayerAnimationComponent.GetComponentCount(); ++i)
        {
            Entity entity = mPlayerAnimationComponent.GetOwner(i);
            Animator animator = mPlayerAnimationComponent.mAnimators[i.Id];

            var jumpIndex = mJumpComponent.GetComponentIndex(entity);
            animator.SetBool(JUMPING_PARAMETER, (mJumpComponent.mJumpInfo[jumpIndex.Id] & JumpInfo.IsGrounded) == 0);

            var playerIndex = mPlayerComponent.GetComponentIndex(entity);
            // A death parameter of zero means no variant has been chosen yet. The random pick
            // therefore happens once, and later frames leave it alone.
            if (!mPlayerComponent.mIsAlive[playerIndex.Id] && animator.GetInteger(DEATH_PARAMETER) == 0)
            {
                // The int overload of Random.Range excludes its upper bound, so this picks 1 to 19
                // inclusive and never 0.
                animator.SetInteger(DEATH_PARAMETER, Random.Range(1, DEATH_ANIMATION_COUNT + 1));
            }
        }
    }
}
