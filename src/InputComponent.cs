public class InputComponent : ComponentManager<InputComponent>
{
    public InputComponent(Scene scene) : base(scene, 1)
    { }

    protected override void MoveComponent(Index source, Index target)
    {
    }
}
