using UnityEngine;
using elnovik;


public class UICampSelect : MonoBehaviour
{
	public Account.CampKey Camp;
	public UILabel lbInfo;
	
	public UIWindow winSelectHero;
	
	ClientAccount self { get { return AccountSet.Instance.self; } }

	/// <summary>
	/// A camp can be picked only once. After that, a click just goes back.
	/// </summary>
	void OnClick_SelectCamp( GameObject sender )
	{
		if( self.camp != Account.CampKey.None )
		{
			SceneBase.instance.BackUI();
			return;
		}
		
		self.camp = Camp;
		self.SelectCamp();
	}

	void OnActivate( bool isChecked )
	{
		if (isChecked)
		{
			lbInfo.text = UITextLib.Text( string.Empty );
			winSelectHero.Open();
			
			UIMessage.SelectedShow(gameObject);
		}
		else
		{
			winSelectHero.Close();
			// The info key is built from the enum name plus "_BaseInfo".
			lbInfo.text = UITextLib.Text( Camp.ToString() + "_BaseInfo" );
		}
	}

}
