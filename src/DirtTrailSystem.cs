/// <summary>
/// Each frame, plays a dirt trail's particle system while its entity is running and stops it
/// otherwise. An entity counts as running when it has a movement component with a nonzero perimeter
/// velocity. It must also either have no jump component or carry the IsGrounded flag in its jump
/// info, so an airborne jumper's trail stops. Play and Stop are called only when the state changes,
/// so a system that is already playing is not restarted every frame.
/// </summary>
public class DirtTrailSystem : Processor
{
    private DirtTrailComponent mDirtTrailComponent;
    private JumpComponent mJumpComponent;
    private MovementComponent mMovementComponent;

    public DirtTrailSystem(Scene scene)
    {
        mDirtTrailComponent = scene.GetComponent<DirtTrailComponent>();
        mJumpComponent = scene.GetComponent<JumpComponent>();
        mMovementComponent = scene.GetComponent<MovementComponent>();
    }

    public override void RunFrame()
    {
        for (var i = new DirtTrailComponent.Index(0); i < mDirtTrailComponent.GetComponentCount(); ++i)
        {
            Entity entity = mDirtTrailComponent.GetOwner(i);
            var jumpIndex = mJumpComponent.GetComponentIndexOptional(entity);
            var movementIndex = mMovementComponent.GetComponentIndexOptional(entity);
            bool isRunning = movementIndex.IsValid() &&
                             mMovementComponent.mPerimeterVelocities[movementIndex.Id] != 0f &&
                             (!jumpIndex.IsValid() ||
                              (mJumpComponent.mJumpInfo[jumpIndex.Id] & JumpInfo.IsGrounded) != 0);

            var particleSystem = mDirtTrailComponent.mParticleSystems[i.Id];
            if (isRunning && !particleSystem.isPlaying)
            {
                particleSystem.Play();
            }
            else if (!isRunning && particleSystem.isPlaying)
            {
                particleSystem.Stop();
            }
        }
    }
}
