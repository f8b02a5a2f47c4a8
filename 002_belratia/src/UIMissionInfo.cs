using UnityEngine;
using belratia.client;
using elnovik;

/// <summary>
/// Adds nothing to the base UIWindow.
/// </summary>
public class UIMissionInfo : UIWindow 
{
}
