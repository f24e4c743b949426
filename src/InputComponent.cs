public class InputComponent : ComponentManager<InputComponent>
{
    public InputComponent(Scene scene) : base(scene, 1)
    { }

    /// <summary>
    /// Without its input the entity lets go of any jump it was asking for.
    /// </summary>
    protected override void OnComponentDestroyed(Index index)
    {
        var jumpComponent = mScene.GetComponent<JumpComponent>();
        var jumpIndex = jumpComponent.GetComponentIndexOptional(GetOwner(index));
        if (jumpIndex.IsValid())
        {
            jumpComponent.mJumpInfo[jumpIndex.Id] &= ~(JumpInfo.IsRequested | JumpInfo.IsTriggered);
        }
    }

    protected override void MoveComponent(Index source, Index target)
    {
    }
}
