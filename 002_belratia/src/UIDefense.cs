
/// <summary>
/// Defense window held by UIMessage.
/// </summary>
public class UIDefense : UIWindow
{
}
