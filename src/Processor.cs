/// <summary>
/// A system: runs once a frame over the components it reads.
/// </summary>
public abstract class Processor
{
    public abstract void RunFrame();
}
