/// <summary>
/// Exposes a single parameterless Run method that implementers perform.
/// </summary>
public interface IThreadRunnable
{
    void Run();
}
