/// <summary>
/// Base for per-frame systems; each subclass does its work in RunFrame.
/// </summary>
public abstract class Processor
{
    public abstract void RunFrame();
}
