using UnityEngine;
using System.Collections.Generic;
using elnovik;

/// <summary>
/// Runs a quick-time event: the player must perform the listed gestures in order, each param times
/// (at least once). The right sequence calls the success action, a wrong gesture the fail action.
/// Gestures come from GestureExecutor.
/// </summary>
public class QteExecutor : MonoBehaviour
{
    public GameObject objQte;
    public UISprite icoGesture;
    public UILabel labCount;

    List<GestureItem> _items;
    int _index;
    int _count;
    System.Action _onSuccess;
    System.Action _onFail;

    /// <summary>
    /// Replaces any QTE still running.
    /// </summary>
    public void StartQte(List<GestureItem> items, System.Action onSuccess, System.Action onFail)
    {
        _items = items;
        _index = 0;
        _count = 0;
        _onSuccess = onSuccess;
        _onFail = onFail;
        if (_items == null || _items.Count == 0)
        {
            Finish(true);
            return;
        }
        NGUITools.SetActive(objQte, true);
        RefreshPrompt();
    }

    public void OnGesture(GestureType type)
    {
        if (_items == null)
            return;
        GestureItem item = _items[_index];
        if (item.type != type)
        {
            Finish(false);
            return;
        }

        _count++;
        if (_count < Mathf.Max(1, item.param))
        {
            RefreshPrompt();
            return;
        }

        _count = 0;
        _index++;
        if (_index < _items.Count)
            RefreshPrompt();
        else
            Finish(true);
    }

    void RefreshPrompt()
    {
        GestureItem item = _items[_index];
        icoGesture.spriteName = "icoGesture_" + item.type;
        labCount.text = (Mathf.Max(1, item.param) - _count).ToString();
    }

    void Finish(bool success)
    {
        System.Action action = success ? _onSuccess : _onFail;
        _items = null;
        _onSuccess = null;
        _onFail = null;
        NGUITools.SetActive(objQte, false);
        if (action != null)
            action();
    }
}
