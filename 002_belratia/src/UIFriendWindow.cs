using UnityEngine;
using System.Collections.Generic;
using elnovik;

/// <summary>
/// The player's friend list: every account the player follows. Choosing one visits it and closes
/// the window.
/// </summary>
public class UIFriendWindow : UIWindow
{
    public UIGrid grid;
    public GameObject itemPrefab;
    public UIDraggablePanel draggablePanel;

    GridItemBuffer<UIFriendElement> itemBuffer = new GridItemBuffer<UIFriendElement>();

    ClientAccount self
    {
        get { return AccountSet.Instance.self; }
    }

    protected override void OnOpen()
    {
        // Subscribed only while the window is open; OnClosed removes the same handler, so a closed
        // window never rebuilds its list.
        self.attentionEvent += OnAttentionEvent;
    }

    protected override void OnClosed()
    {
        self.attentionEvent -= OnAttentionEvent;
    }

    /// <summary>
    /// Any change to the followed accounts rebuilds the whole grid; which account changed, and how,
    /// is ignored.
    /// </summary>
    void OnAttentionEvent(ClientAccount account, List<uint> accounts, OperationCode.S2CAttention operation, int param)
    {
        RefreshInfo();
    }

    public override void RefreshInfo()
    {
        itemBuffer.BeginFill(grid, itemPrefab);
        foreach (var attention in self.attentionsClone)
        {
            UIFriendElement element = itemBuffer.Pick();
            element.eventReceiver = gameObject;
            element.Show(attention.accountID);
            element.draggablePlane = draggablePanel;
        }
        itemBuffer.EndFill();
    }

    public override void OnSelectElement(object element)
    {
        // The chosen element is not read here.
        Close();
    }

    void OnClick_Close(GameObject sender)
    {
        Close();
    }
}
