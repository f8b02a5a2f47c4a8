using System.Linq;
using elnovik;
using elnovik.excel;
using UnityEngine;

/// <summary>
/// Panel shown while visiting a friend. It shows the player's own action power, the assists left
/// for this friend, and the friend list.
/// </summary>
public class UIVisitInfo : MonoBehaviour
{

    public UILabel labName;
    public UILabel labActionCur;
    public UILabel labActionAdd;
    public UISlider pbActionCur;
    public UISlider pbActionAdd;

    //friend
    public UIWindow winFriendList;
    public UIDraggablePanel draggablePlane;

    public GameObject itemPrefab;
    public UIGrid grid;

    public GridItemBuffer<UIFriendElement> itemBuffer = new GridItemBuffer<UIFriendElement>(); 

    ClientAccount self;
    void OnEnable()
    {
        // self is kept so that OnDisable unsubscribes from the same account it subscribed to.
        self = AccountSet.Instance.self;

        self.attributes.changedEvent += OnChangedEvent;
        Refresh();
    }

    void OnDisable()
    {
        self.attributes.changedEvent -= OnChangedEvent;
    }

    public void OnChangedEvent(cslib.Attributes attributes, byte key, object oldValue, object newValue)
    {
        switch (key)
        {
            // Only attribute key 31 triggers a refresh.
            case 31:
                Refresh();
                break;
        }
    }

    public void Refresh()
    {
        // Does nothing outside friend watch mode.
        if(Client.instance.watchMode != WatchMode.friend) return;

        RefreshBase();
        RefreshFriend();
    }

    void RefreshBase()
    {
        var current = AccountSet.Instance.current;
        // The action figures come from the player's own account and VIP row. Only the name comes
        // from the visited account.
        var self = AccountSet.Instance.self;        
        labName.text = string.Format(UITextLib.Text("ui_Prompt_VisitAccout"), current.nickname);

        var vip = _ExcelSet.Instance.vip.Items[self.vip.ToString()];

        labActionCur.text = string.Format("{0}/{1}", self.actionPower, vip.action);
        pbActionCur.sliderValue = 1f*self.actionPower/vip.action;

        // -1 is shown when the visited account isn't in the attention list.
        int num = -1;

        var attentition = self.FindAttention(current.id);
        if (attentition != null)
        {
            // Capped at the VIP extra actions, e.g. 7 assists with 5 extra actions shows 5/5.
            num = Mathf.Min(attentition.assistTimes, vip.extraActions);
        }

        labActionAdd.text = string.Format("{0}/{1}", num, vip.extraActions);
        pbActionAdd.sliderValue = 1f * num / vip.extraActions;
        // Every refresh also reopens the friend list.
        winFriendList.Open();
    }

    void RefreshFriend()
    {
        itemBuffer.BeginFill(grid, itemPrefab);

        foreach (var attention in self.attentionsClone)
        {
            var element = itemBuffer.Pick();
            element.eventReceiver = gameObject;
            element.Show(attention.accountID); 
            element.draggablePlane = draggablePlane;

            // The row for the account being visited starts checked.
            if (element.friend == AccountSet.Instance.current)
            {
                element.checkbox.isChecked = true;
            }
        }

        itemBuffer.EndFill();
    }

    void SwitchFriendList(GameObject sender)
    {
        UIMessage.SelectedShow(sender);

        if (winFriendList.state == UIWindow.State.Opened)
        {
            winFriendList.Close();
        }else
        {
            winFriendList.Open();
        }
    }

    void SpringDraggalbePanle(float distance)
    {
        // Negative distances are ignored. Otherwise the list springs to that vertical offset.
        if (distance < 0f) return;


        var start = new Vector3(0f, distance, 0f);
        SpringPanel.Begin(draggablePlane.gameObject, start, 6.28f);
    }
}
