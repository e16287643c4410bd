/// <summary>
/// None is 0 and the default, so Logon takes the value 1.
/// </summary>
public enum SceneUIType
{
    None,

    Logon,
}
