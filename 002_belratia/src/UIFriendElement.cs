using UnityEngine;

/// <summary>
/// One followed account in a friend list. A tap checks the row, reports it to eventReceiver and
/// visits that account.
/// </summary>
public class UIFriendElement : MonoBehaviour
{
    public UILabel labName;
    public UILabel labLevel;
    public UICheckbox checkbox;
    public UIDraggablePanel draggablePlane;
    public GameObject eventReceiver;

    public uint accountID { get; private set; }

    /// <summary>
    /// The account when the client holds it, else null (only the id is shown then).
    /// </summary>
    public ClientAccount friend { get; private set; }

    public void Show(uint _accountID)
    {
        accountID = _accountID;
        friend = AccountSet.Instance.Find(accountID);
        checkbox.isChecked = false;

        if (friend != null)
        {
            labName.text = friend.nickname;
            labLevel.text = friend.level.ToString();
        }
        else
        {
            labName.text = accountID.ToString();
            labLevel.text = string.Empty;
        }
    }

    void OnClick()
    {
        checkbox.isChecked = true;
        UIMessage.SelectedShow(gameObject);

        if (eventReceiver != null)
        {
            // Rows run downwards in the grid, so the list springs up by the row's offset.
            eventReceiver.SendMessage("SpringDraggalbePanle", -transform.localPosition.y, SendMessageOptions.DontRequireReceiver);
            eventReceiver.SendMessage("OnSelectElement", this, SendMessageOptions.DontRequireReceiver);
        }

        // The account already shown is not visited again.
        if (friend != null && friend == AccountSet.Instance.current)
            return;
        Client.instance.RequestVisit(accountID);
    }
}
