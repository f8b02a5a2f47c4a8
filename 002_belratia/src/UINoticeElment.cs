using UnityEngine;

/// <summary>
/// Only holds label and button references for one notice entry; it has no logic.
/// </summary>
public class UINoticeElment : MonoBehaviour {
    public UILabel labNotice;
    public UILabel labTitle;
    public UILabel labTime;
    public GameObject btEvent;
}
