using UnityEngine;

/// <summary>
/// Turns a horizontal swipe over its object into OnGestrueInput(GestrueType), sent to the window
/// that has focus (SceneBase.currentFocus).
/// </summary>
public class UIGestureListener : MonoBehaviour
{
    public enum GestrueType
    {
        Left,
        Right,
    }

    /// <summary>
    /// Horizontal drag, in pixels, that counts as a swipe.
    /// </summary>
    const float minDistance = 50f;

    Vector2 _drag;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            _drag = Vector2.zero;
            return;
        }

        // Only a mostly horizontal drag counts; a leftward one is Left.
        if (Mathf.Abs(_drag.x) < minDistance || Mathf.Abs(_drag.x) < Mathf.Abs(_drag.y))
            return;
        GestrueType type = _drag.x < 0f ? GestrueType.Left : GestrueType.Right;
        _drag = Vector2.zero;

        UIWindow target = SceneBase.currentFocus;
        if (target != null)
            target.gameObject.SendMessage("OnGestrueInput", type, SendMessageOptions.DontRequireReceiver);
    }

    void OnDrag(Vector2 delta)
    {
        _drag += delta;
    }
}
