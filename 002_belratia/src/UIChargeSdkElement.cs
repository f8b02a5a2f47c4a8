using UnityEngine;
using cslib;
using belratia.client;

public class UIChargeSdkElement : MonoBehaviour 
{
    public UILabel labName;
    public UILabel labDescription;
    public UILabel labBuy;

    public ChargeSdkHelper.Product Product { get; private set; }

    public void Show(ChargeSdkHelper.Product product)
    {
        Product = product;
        labName.text = Product.Name;
        labDescription.text = Product.Description;
    }

    void OnClick_Buy()
    {
        // A card is used right away. A product first stores its ID as the window's selection, then
        // asks for pay methods. The chosen pay entry later reads that ID. Other types do nothing.
        switch (Product.Type)
        {
            case ChargeSdkHelper.Product.ItemType.card:
                Client.instance.JavaRequest_GcUseCard(Product.Name, Product.ID);
                break;

            case ChargeSdkHelper.Product.ItemType.product:
                UIManager.instance.winChargeSdk.SelectedItem = Product.ID;
                Client.instance.JavaRequest_GcGetPayway(Product.ID);
                break;
        }
    }
}
