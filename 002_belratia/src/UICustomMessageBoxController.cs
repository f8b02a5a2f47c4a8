using UnityEngine;

/// <summary>
/// A standard message box (see MessageBoxBuilder): a message with a confirm button and, when a
/// cancel action is given, a cancel button. Either button runs its action with the button object
/// and removes the box.
/// </summary>
public class UICustomMessageBoxController : MonoBehaviour
{
    public UILabel labMessage;
    public GameObject btnConfirm;
    public GameObject btnCancel;

    UIEventListener.VoidDelegate _confirm;
    UIEventListener.VoidDelegate _cancel;

    /// <summary>
    /// The controller on go, added when go has none.
    /// </summary>
    public static UICustomMessageBoxController Get(GameObject go)
    {
        UICustomMessageBoxController controller = go.GetComponent<UICustomMessageBoxController>();
        if (controller == null)
            controller = go.AddComponent<UICustomMessageBoxController>();
        return controller;
    }

    public void Show(string message, UIEventListener.VoidDelegate confirm, UIEventListener.VoidDelegate cancel)
    {
        labMessage.text = message;
        _confirm = confirm;
        _cancel = cancel;
        NGUITools.SetActive(btnCancel, cancel != null);
        NGUITools.SetActive(gameObject, true);
    }

    void OnClick_Confirm(GameObject sender)
    {
        Finish(_confirm, sender);
    }

    void OnClick_Cancel(GameObject sender)
    {
        Finish(_cancel, sender);
    }

    void Finish(UIEventListener.VoidDelegate action, GameObject sender)
    {
        NGUITools.Destroy(gameObject);
        if (action != null)
            action(sender);
    }
}
