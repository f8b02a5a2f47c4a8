using UnityEngine;
using elnovik;

/// <summary>
/// Reads the player's touches on the battle screen as gestures (a tap, or a horizontal or
/// vertical swipe) and hands them to the QteExecutor beside it.
/// </summary>
public class GestureExecutor : MonoBehaviour
{
    /// <summary>
    /// Drag, in pixels, from which a touch is a swipe rather than a tap.
    /// </summary>
    const float swipeDistance = 50f;

    Vector2 _drag;
    bool _swiped;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            _drag = Vector2.zero;
            _swiped = false;
            return;
        }
        if (_drag.magnitude < swipeDistance)
            return;
        _swiped = true;
        Execute(Mathf.Abs(_drag.x) >= Mathf.Abs(_drag.y) ? GestureType.horizontal : GestureType.vertical);
    }

    void OnDrag(Vector2 delta)
    {
        _drag += delta;
    }

    void OnClick()
    {
        // The release of a swipe is not also a tap.
        if (_swiped)
        {
            _swiped = false;
            return;
        }
        Execute(GestureType.press);
    }

    void Execute(GestureType type)
    {
        QteExecutor qte = GetComponent<QteExecutor>();
        if (qte != null)
            qte.OnGesture(type);
    }
}
