using UnityEngine;

public class UILevelUpInfo : UIWindow {
	public UILabel lbLv;
	public UILabel labInfo;
	public GameObject posFx;

	int _lv;
	GameObject _fx;
	
	public override void RefreshInfo(){
		labInfo.text = UITextLib.Text("ui_LvUpInfo_"+_lv);
		lbLv.text = _lv.ToString();
	}
	
	/// <summary>
	/// Levels below 2 show nothing. The window opens after half a second, with its text key built
	/// from "ui_LvUpInfo_" plus the level.
	/// </summary>
	public void ShowlevelUpMes(int lv){
		if (lv<2)
			return;
		_lv = lv;
		stayTime =1f;
		UIMessage.instance.StartDelayCall(0.5f, ()=>{
			Open();
		});
	}
	
	void OnClick(){
		UIMessage.instance.StartDelayCall(0.5f, ()=>{
			Close();
		});
	}

    protected override void OnOpen()
    {
        SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxLevelUp"));
    }
}
