using UnityEngine;

/// <summary>
/// Has no behaviour of its own beyond what UIWindow provides.
/// </summary>
public class UIUpdateApkWindow : UIWindow
{
}
