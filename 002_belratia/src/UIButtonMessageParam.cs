
/// <summary>
/// A UIButtonMessage that carries a parameter. The message still passes the button object, so the
/// receiver reads param, paramInt or paramString from this component on it.
/// </summary>
public class UIButtonMessageParam : UIButtonMessage
{
    public object param;
    public int paramInt;
    public string paramString;
}
