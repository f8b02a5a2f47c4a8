using UnityEngine;
using elnovik;
using elnovik.excel;

/// <summary>
/// Window with no behaviour beyond what UIWindow provides.
/// </summary>
public class UIMakeItem : UIWindow {
}
