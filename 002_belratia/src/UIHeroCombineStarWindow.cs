/// <summary>
/// Declares no members of its own; all behaviour comes from UIWindow.
/// </summary>
public class UIHeroCombineStarWindow : UIWindow
{
}
