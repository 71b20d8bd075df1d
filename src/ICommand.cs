/// <summary>
/// One action that runs through Execute, which takes nothing and returns nothing.
/// </summary>
public interface ICommand
{
    void Execute();
}
