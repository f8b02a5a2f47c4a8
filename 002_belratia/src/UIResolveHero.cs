using UnityEngine;

/// <summary>
/// Window with no behaviour beyond what UIWindow provides.
/// </summary>
public class UIResolveHero : UIWindow {
}
