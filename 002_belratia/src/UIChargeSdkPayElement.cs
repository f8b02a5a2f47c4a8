using UnityEngine;
using cslib;
using belratia.client;

public class UIChargeSdkPayElement : MonoBehaviour
{
    public UILabel labName;

    public ChargeSdkHelper.Payway Payway { get; private set; }

    public void Show(ChargeSdkHelper.Payway payway)
    {
        Payway = payway;
        labName.text = Payway.Name;
    }

    void OnClick()
    {
        // This pays for the product stored in winChargeSdk.SelectedItem, so a product must have
        // been chosen before this list is used.
        Client.instance.JavaRequest_GcPay(Payway.Name, Payway.ID, UIManager.instance.winChargeSdk.SelectedItem);
    }
}
