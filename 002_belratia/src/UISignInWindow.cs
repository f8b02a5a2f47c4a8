using System;
using System.Collections.Generic;
using UnityEngine;
using elnovik;
using elnovik.excel;

/// <summary>
/// Sign-up screen. It checks the nickname locally, asks the server whether it is taken, then
/// redeems an optional invite code before registering.
/// </summary>
public class UISignInWindow : UIWindow
{

	public UILabel libNickName;
	public UILabel lbInviteCode;
	public UICheckbox chkCamp_Wei;
	public UICheckbox chkCamp_Shu;
	public UICheckbox chkCamp_Wu;

	ClientAccount self { get { return AccountSet.Instance.self; } }

	protected override void OnOpened()
	{
		// The Wu faction starts checked.
		chkCamp_Wu.isChecked = true;
		// Handlers are added on open and removed on close, so a closed window gets no server
		// replies.
		Client.instance.response[OperationCode.S2C.checkAccAndNick].Event += CheckAccAndNickBack;
		Client.instance.response[OperationCode.S2C.UseInviteCode].Event += UseInviteCodeBack;
	}

	protected override void OnClosed()
	{
		Client.instance.response[OperationCode.S2C.checkAccAndNick].Event -= CheckAccAndNickBack;
		Client.instance.response[OperationCode.S2C.UseInviteCode].Event -= UseInviteCodeBack;
	}

	public override void RefreshInfo()
	{

	}

	void OnCheckCamp_Wei(bool isActive)
	{
		UIMessage.SelectedShow(chkCamp_Wei.gameObject);
		if (isActive) self.camp = elnovik.Account.CampKey.Wei;
		RefreshInfo();
	}

	void OnCheckCamp_Shu(bool isActive)
	{
		UIMessage.SelectedShow(chkCamp_Shu.gameObject);
		if (isActive) self.camp = elnovik.Account.CampKey.Shu;
		RefreshInfo();
	}

	void OnCheckCamp_Wu(bool isActive)
	{
		UIMessage.SelectedShow(chkCamp_Wu.gameObject);
		if (isActive) self.camp = elnovik.Account.CampKey.Wu;
		RefreshInfo();
	}

	void OnClick_SignIn(GameObject sender)
	{
		Check();
	}

	void OnSubmitEmail(string input)
	{
		UIMessage.instance.SendMes("EmailAddress is " + input);
	}

	void OnSubmitNickName(string input)
	{
		UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NickName") + input);
	}

	void OnSubmitPd(string input)
	{
		UIMessage.instance.SendMes("PassWord is " + input);
	}

	void OnConfirmPd(string input)
	{
		UIMessage.instance.SendMes("PassWord is Confirm : " + input);
	}

	//检测昵称。
	void Check()
	{
		// The field is trimmed in place, so later reads of libNickName.text see the value that
		// passed these checks.
		libNickName.text = libNickName.text.Trim();
		string nickname = libNickName.text.Trim();
		// Rules in order: empty or equal to the prompt text, more than 6 characters, any space,
		// then banned words. After trimming, no space can lead, so IndexOf > 0 catches every inner
		// space. The banned-word check runs only when its word list loads.
		if (nickname == string.Empty || nickname == UITextLib.Text("ui_prompt_CompareNickname"))
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NicknameCanNotEmapty"));
			return;
		} else if (nickname.Length > 6) 
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NickNameIsTooLong"));
			return;
		}else if (nickname.IndexOf(" ") > 0)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NameWarning"));
			return;
		}
		else if(MalWords.Instance.loadText())
		{
			if(MalWords.Instance.notAllowWords(nickname))
			{
				UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_SensitiveWords"));
				return;
			}
		}
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param[(byte)0] = libNickName.text.Trim();
		Client.instance.SendRequest((byte)OperationCode.C2S.checkAccAndNick, param);
	}

	void CheckAccAndNickBack(Dictionary<byte, object> parameters)
	{
		// Parameter 0 is true when the nickname already exists.
		bool result = (bool)parameters[(byte)0];
		if (result)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_ExistNickname"));
		}else {
			// The invite prompt text counts as no code. A code is sent upper-cased with the device
			// id, and registration waits for its reply.
			if (lbInviteCode.text.Trim() != string.Empty && lbInviteCode.text.Trim() != UITextLib.Text("ui_prompt_CompareInviteCode")) 
			{
				AccountSet.Instance.self.RequestUseInvite(lbInviteCode.text.ToUpper(),SystemInfo.deviceUniqueIdentifier);
			}else {
				Register();
			}
		}
	}

	/// <summary>
	/// Order: send the nickname, show waiting, finish the fight tutorial, submit the faction, then
	/// request the Prepare state.
	/// </summary>
	void Register()
	{
		Dictionary<byte , object> param2 = new Dictionary<byte,object>();
		param2[(byte)0] = libNickName.text.Trim();
		Client.instance.SendRequest((byte)OperationCode.C2S.register,param2);
		UIMessage.instance.ShowWaiting(true);
		TutorialLib.instance.FinishTutorial(TutorialLib.Type.Fight);
		self.SelectCamp();
		Client.instance.RequestChangeState(elnovik.GameState.Type.manor);
	}

	void CheckUsername()
	{
		UIMessage.instance.SendMes("okfeo");
	}

	/// <summary>
	/// Replies 1, 2 and 3 are refusals shown to the player; any other reply goes on to register.
	/// </summary>
	void UseInviteCodeBack(Dictionary<byte, object> parameter)
	{
		string result = parameter[(byte)0].ToString();

		switch (result) {
		case "1":
			UIMessage.instance.SendMes(UITextLib.Text("ui_InviteCode_NoCode"));
			break;
		case "2":
			UIMessage.instance.SendMes(UITextLib.Text("ui_InviteCode_SameDevice"));
			break;
		case "3":
			UIMessage.instance.SendMes(UITextLib.Text("ui_InviteCode_HaveUsed"));
			break;
		default:
			Register();
			break;
		}
	}

	/// <summary>
	/// Builds a name from a random first part and, by leading role, a male or female second part.
	/// Items are looked up by numeric key as a string, from 1 upward, and a missing key gives an
	/// empty part. A second part is used only when its table has more than one row.
	/// </summary>
	void RandomName()
	{
		string first = string.Empty;
		string last = string.Empty;
		int c = cslib.Math.Random(1, _ExcelSet.Instance.name.Items.Count + 1);
		first = _ExcelSet.Instance.name.Items[c.ToString()] == null ? string.Empty : _ExcelSet.Instance.name.Items[c.ToString()].NameString;
		if (AccountSet.Instance.self.leadingRole == "Hero_LvZiLing")
		{
			if (_ExcelSet.Instance.male.Items.Count > 1)
			{
				int o = cslib.Math.Random(1,_ExcelSet.Instance.male.Items.Count + 1);
				last = _ExcelSet.Instance.male.Items[o.ToString()] == null ? string.Empty : _ExcelSet.Instance.male.Items[o.ToString()].NameString;
			}
		}
		else
		{
			if (_ExcelSet.Instance.female.Items.Count > 1)
			{
				int p = cslib.Math.Random(1,_ExcelSet.Instance.female.Items.Count + 1);
				last = _ExcelSet.Instance.female.Items[p.ToString()] == null ? string.Empty : _ExcelSet.Instance.female.Items[p.ToString()].NameString;
			}
		}
		libNickName.text = first + last;
	}
}
