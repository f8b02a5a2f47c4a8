using UnityEngine;

/// <summary>
/// One row of a domain window (a province, county or city). A tap hands its data to the window.
/// </summary>
public class UIDomainElement : MonoBehaviour
{
    public UILabel labName;
    public UILabel labOwner;

    public UIWindow window;
    public object data { get; private set; }

    public void Show(object _data, string name, string owner)
    {
        data = _data;
        labName.text = name;
        labOwner.text = owner ?? string.Empty;
    }

    void OnClick()
    {
        UIMessage.SelectedShow(gameObject);
        window.OnSelectElement(data);
    }
}
