using elnovik;
using elnovik.excel;
using UnityEngine;

/// <summary>
/// Relies entirely on the behaviour inherited from UIWindow.
/// </summary>
public class UIWarWindow : UIWindow
{
}
