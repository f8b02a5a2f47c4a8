using UnityEngine;

/// <summary>
/// NGUI button carrying an item ID for handlers to read.
/// </summary>
public class UIItemButton : UIButton {

    public string id;

}
