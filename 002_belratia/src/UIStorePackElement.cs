using UnityEngine;
using belratia.client;
using elnovik;
using cslib;
using elnovik.excel;


public class UIStorePackElement : MonoBehaviour
{
    public string functionName = "OnSelected";
    public GameObject eventReceiver;
    public UILabel labName;
    public UISprite labIcon;
    public UILabel labNum;
    public UICheckbox checkBox;

    public StoreHelper.Item item;
    public string skillID { get; private set; }

    public void Show(StoreHelper.Item _item)
    {
        item = _item;
        labName.text = item.name;
        labNum.text = item.price.ToString();
    }

    void OnClick()
    {
        // The click is forwarded to the checkbox so its own toggle runs. OnActivate then reports
        // the result.
        checkBox.SendMessage("OnClick");
    }

    void OnActivate(bool isChecked)
    {
        // The receiver is told only when the box becomes checked. A receiver without the method is
        // ignored.
        if (isChecked && eventReceiver != null)
        {
            eventReceiver.SendMessage(functionName, this, SendMessageOptions.DontRequireReceiver);
        }
	}
}
