using UnityEngine;

public class UIMessageWindow : UIWindow
{
	
	public UILabel labMes;
	public UISprite icoMes;
	public GameObject	posFx;
	
	public void Show(string mes, float time)
	{
		labMes.text = mes;
		stayTime = time;
		Open();
	}

    void OnClick()
    {
        // A tap closes only a fully opened message, not one still opening or closing.
        if (state == State.Opened)
        {
            Close();
        }
    }
}
