using UnityEngine;

/// <summary>
/// Adds no members; it behaves as a plain UIWindow.
/// </summary>
public class UICombinItem : UIWindow
{
	
}
