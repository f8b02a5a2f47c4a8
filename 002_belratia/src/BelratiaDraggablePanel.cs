using UnityEngine;

/// <summary>
/// Draggable panel that keeps its scroll position as two values from 0 (start) to 1 (end).
/// </summary>
public class BelratiaDraggablePanel : UIDraggablePanel
{
    public float hScrollValue { get; private set; }
    public float vScrollValue { get; private set; }

    /// <summary>
    /// Moves the view, e.g. (0, 0) to the start and (0, 1) to the end of a vertical list. Values
    /// outside 0 to 1 are clamped.
    /// </summary>
    public void SetScrollValue(int h, int v)
    {
        hScrollValue = Mathf.Clamp01(h);
        vScrollValue = Mathf.Clamp01(v);
        SetDragAmount(hScrollValue, vScrollValue, true);
    }
}
