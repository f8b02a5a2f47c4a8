using UnityEngine;
using System.Collections.Generic;
using belratia.client;
using elnovik.xml;

/// <summary>
/// Detail panel for the skill in the selected slot, with normal and VIP forget.
/// </summary>
public class UIHeroSkillProp : MonoBehaviour
{
	public UILabel lbName;
	public UILabel lbType;
	public UILabel lbTalent;
	public UILabel lbCD;
	public UILabel lbDesc;
	public UILabel lbDesc_Talent;
	public UILabel lbTalentState;
	public GameObject EffectRoot;
	public GameObject DescRoot_Talent;
	public UIButton btnForget;
	public UIButton btnForgetVIP;

	public UIHeroSkillWindow skillWindow;

	bool _visible;

	public ClientHero hero {
		get { return skillWindow.hero; }
	}

	public bool visible {
		get {
			return _visible;
		}
		set { 
			_visible = value;
			NGUITools.SetActive (gameObject, _visible);
			if (_visible) {
				Refresh ();
			}
		}
	}

	/// <summary>
	/// With no slot or an empty slot, the labels keep their previous text and only the forget
	/// buttons are hidden.
	/// </summary>
	public void Refresh ()
	{
		var slot = skillWindow.slotRoot.selectedSlot;
		var skill = slot != null ? slot.skill : null;

		if (skill != null) {
			lbDesc.text = UITextLib.Text (skill.Template.descrition);
			lbType.text = ClientSkill.GetSkillType (skill.ID);
			lbName.text = UITextLib.Text (skill.Template.name);
			lbCD.text = string.Format (UITextLib.Text("ui_Skill_CD"), skill.Template.cooling);
			// Position 3 marks the talent skill. It shows the main state, and both forget buttons
			// stay hidden for it.
			if (skill.Position == 3) {
				// 天赋技能
				lbTalent.text = UITextLib.Text ("ui_SkillType_Talent");
				DescRoot_Talent.SetActive (true);
				switch (hero.skillTree.mainState) {
				// The locked state reuses the ui_HeroRelation_DisAct text. Levels 0 to 2 share the
				// key "ui_Desc_" plus the skill ID, and only the state label differs.
				case elnovik.SkillTree.MainState.locked:
					lbTalentState.text = UITextLib.Text ("ui_Skill_MainState_lock");
					lbDesc_Talent.text = UITextLib.Text ("ui_HeroRelation_DisAct");
					break;
				case elnovik.SkillTree.MainState.level_0:
					lbTalentState.text = UITextLib.Text ("ui_Skill_MainState_lv0");
					lbDesc_Talent.text = UITextLib.Text ("ui_Desc_" + skill.ID);
					break;
				case elnovik.SkillTree.MainState.level_1:
					lbTalentState.text = UITextLib.Text ("ui_Skill_MainState_lv1");
					lbDesc_Talent.text = UITextLib.Text ("ui_Desc_" + skill.ID);
					break;
				case elnovik.SkillTree.MainState.level_2:
					lbTalentState.text = UITextLib.Text ("ui_Skill_MainState_lv2");
					lbDesc_Talent.text = UITextLib.Text ("ui_Desc_" + skill.ID);
					break;
				default:
					break;
				}
			} else {
				// 普通技能或子技能
				lbTalent.text = UITextLib.Text ("ui_SkillType_Normal");
				lbDesc_Talent.text = string.Empty;
				DescRoot_Talent.SetActive (false);
			}
		}
		NGUITools.SetActive (btnForget.gameObject, skill != null && skill.Position != 3);
		NGUITools.SetActive (btnForgetVIP.gameObject, skill != null && skill.Position != 3);
	}

	public void OnClick_Forget (object sender)
	{
		// Each forget variant takes its own cost prompt from the XML skill parameters.
		string prompt =  _XmlSet.Instance.skillParam.cost.forget;
		var costs = string.Format (UITextLib.Text ("ui_skill_forget"), UITextLib.Text (skillWindow.slotRoot.selectedSlot.skill.Template.name));
		UICostWindow.Instance.Open (costs, prompt, OnForget);
	}

	public void OnClick_ForgetVIP (object sender)
	{
		string prompt =  _XmlSet.Instance.skillParam.cost.forgetVip;
		var costs = string.Format (UITextLib.Text ("ui_skill_forget_vip"), UITextLib.Text (skillWindow.slotRoot.selectedSlot.skill.Template.name));
		UICostWindow.Instance.Open (costs, prompt, OnForgetVip);
	}

	/// <summary>
	/// Normal forget sends Param0 1 and VIP forget sends 2. Both send the hero ID and slot index,
	/// and only after confirmation.
	/// </summary>
	void OnForget (bool confirm)
	{
		if (confirm == false) {
			return;
		}
		var data = new Dictionary<byte, object> ();
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param0] = 1; // 请求遗忘技能
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param1] = hero.id;
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param2] = skillWindow.slotRoot.selectedSlot.index;
		Client.instance.SendRequest ((byte)elnovik.OperationCode.C2S.skill, data);
	}

	void OnForgetVip (bool confirm)
	{
		if (confirm == false) {
			return;
		}
		var data = new Dictionary<byte, object> ();
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param0] = 2; // 请求遗忘技能
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param1] = hero.id;
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param2] = skillWindow.slotRoot.selectedSlot.index;
		Client.instance.SendRequest ((byte)elnovik.OperationCode.C2S.skill, data);
	}
}
