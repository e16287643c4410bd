/// <summary>
/// Controller contract with a single method that opens the window chosen by a WindowUIType.
/// </summary>
public interface ISystemCtrl
{
    void OpenView(WindowUIType type);
}
