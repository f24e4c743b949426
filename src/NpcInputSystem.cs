/// <summary>
/// Every frame, sets the jump-requested flag on each tagged entity that also has jump data, and
/// skips tagged entities without it. The flag is only OR-ed in here and is never cleared.
/// </summary>
public class NpcInputSystem : Processor
{
    private NpcInputComponent mNpcInputComponent;
    private JumpComponent mJumpComponent;

    public NpcInputSystem(Scene scene)
    {
        mNpcInputComponent = scene.GetComponent<NpcInputComponent>();
        mJumpComponent = scene.GetComponent<JumpComponent>();
    }

    public override void RunFrame()
    {
        for (var i = new NpcInputComponent.Index(0); i < mNpcInputComponent.GetComponentCount(); ++i)
        {
            var jumpIndex = mJumpComponent.GetComponentIndexOptional(mNpcInputComponent.GetOwner(i));
            if (jumpIndex.IsValid())
            {
                mJumpComponent.mJumpInfo[jumpIndex.Id] |= JumpInfo.IsRequested;
            }
        }
    }
}
