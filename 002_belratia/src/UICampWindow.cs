using UnityEngine;
using cslib;
using elnovik;
using Account = elnovik.Account;

public class UICampWindow : UIWindow
{
	ClientAccount self { get { return AccountSet.Instance.self; } }

	protected override void OnOpen()
	{
		self.attributes.changedEvent += OnAccountChanged;
        // forceCtrl stays true only while this window is open.
        TutorialLib.forceCtrl = true;
	}

	protected override void OnClosed()
	{
		self.attributes.changedEvent -= OnAccountChanged;
        TutorialLib.forceCtrl = false;
	}

	/// <summary>
	/// Close is ignored until a camp is set, so the window cannot be left without choosing.
	/// </summary>
	public override void Close()
	{
		if (self.camp != Account.CampKey.None)
			base.Close();
	}
	
	void OnAccountChanged( Attributes attributes, byte key, object oldValue, object newValue )
	{
		if( (Account.SyncKey)key == Account.SyncKey.camp )
		{
            // Go back only if the window is still open when the camp sync arrives.
            if (self.camp != Account.CampKey.None && state == UIWindow.State.Opened)
                SceneBase.instance.BackUI();
			return;
		}
	}

	void OnClick_SelectCamp( GameObject sender )
	{
		self.SelectCamp();
	}
}
