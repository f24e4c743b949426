/// <summary>
/// Turns the primary mouse button into jump flags for every entity that has both an input and a
/// jump component; entities without a jump component are skipped.
/// </summary>
public class InputSystem : Processor
{
    private InputComponent mInputComponent;
    private JumpComponent mJumpComponent;

    public InputSystem(Scene scene)
    {
        mInputComponent = scene.GetComponent<InputComponent>();
        mJumpComponent = scene.GetComponent<JumpComponent>();
    }

    public override void RunFrame()
    {
        for (var i = new InputComponent.Index(0); i < mInputComponent.GetComponentCount(); ++i)
        {
            var jumpIndex = mJumpComponent.GetComponentIndexOptional(mInputComponent.GetOwner(i));
            if (!jumpIndex.IsValid())
            {
                continue;
            }

            // A tap only ever sets IsTriggered here, so it stays set after the release until
            // JumpSystem clears it on takeoff.
            if (InputManager.Instance.IsClick())
            {
                mJumpComponent.mJumpInfo[jumpIndex.Id] |= JumpInfo.IsTriggered;
            }

            if (InputManager.Instance.IsPressed())
            {
                mJumpComponent.mJumpInfo[jumpIndex.Id] |= JumpInfo.IsRequested;
            }
            else
            {
                mJumpComponent.mJumpInfo[jumpIndex.Id] &= ~JumpInfo.IsRequested;
            }
        }
    }
}
