using UnityEngine;

/// <summary>
/// A long press plays the press tween and raises OnTips_Open. Lifting that finger closes whatever
/// window curTipsWindow holds.
/// </summary>
public class UITips : MonoBehaviour
{
    public delegate void OpenTipsHandler(TipsType type);
    public static event OpenTipsHandler OnTips_Open;

    public static UIWindow curTipsWindow;

    public enum TipsType
    {
        Weapon,
        Loricae,
        Helmet,
        Seal,
        Knowledge,
    }

    public TipsType type;

    bool _isLongPressed;

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void OnLongPress(Vector2 fingerPos)
    {
        Debug.Log("OnLongPress :" + UICamera.pressedObject);
        // Long presses reach every instance, so it acts only when this object is the one pressed.
        if (UICamera.pressedObject == gameObject)
        {
            _isLongPressed = true;

            ClickDisplay();

            if (OnTips_Open != null)
                OnTips_Open(type);
        }
    }

    void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        // Only the finger-up that ends this object's long press closes the tip.
        if (_isLongPressed)
        {
            _isLongPressed = false;
            if (curTipsWindow != null)
            {
                curTipsWindow.Close();
                curTipsWindow = null;
            }
        }
    }

    void ClickDisplay()
    {
        UITweener tween = GetComponent<UITweener>();
        if (tween)
        {   //不直接使用tween的enable，所以需要分开调用
            // Rewinds the tween so every long press replays it from the start.
            tween.Reset();
            tween.Play(true);
        }
    }
}
