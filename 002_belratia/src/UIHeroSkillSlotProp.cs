using UnityEngine;
using System.Collections.Generic;
using elnovik.excel;
using elnovik.xml;
using belratia.client;

/// <summary>
/// Shows the unlock requirements of the selected skill slot and sends the unlock request.
/// </summary>
public class UIHeroSkillSlotProp : MonoBehaviour
{
	public UIButton btnUnlock;
	public UIHeroSkillWindow skillWindow;
	public UILabel lbDesc;
	public UILabel lbRequre;
	public UILabel lbItemNum;
	public UISprite icoItem;
	public UILabel lbItemName;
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

	void Awake ()
	{
		// Subscribed for the object's whole life, not just while visible. A material change
		// therefore refreshes even when hidden, but only once a slot is selected.
		AccountSet.Instance.self.materialEvent += MaterialEventHandler;
	}

	void OnDestroy ()
	{
		AccountSet.Instance.self.materialEvent -= MaterialEventHandler;
	}

	public void MaterialEventHandler (ClientAccount account, string materialID, int oldNum, int newNum)
	{
		if (skillWindow.slotRoot.selectedSlot == null) {
			return;
		}
		Refresh ();
	}

	public void Refresh ()
	{
		var index = skillWindow.slotRoot.selectedSlot.index;
		var slot = _XmlSet.Instance.skillParam.slots [index];
		lbDesc.text = UITextLib.Text ("ui_Skill_SlotProp");
		var pack = _ExcelSet.Instance.materialGroup.Items [slot.pack];
		// Only the first item of the material pack is shown and used. An empty pack leaves the
		// material and requirement labels as they were.
		if (pack.items.Count <= 0) {
			return;
		}

		var mat = AccountSet.Instance.self.GetMaterial (pack.items [0].material);
		lbItemName.text = UITextLib.Text (mat.template.name);
		lbItemNum.text = string.Format ("{0}/{1}", mat.num, pack.items [0].num);
		if (hero.level < slot.level) {
			lbRequre.text = string.Format (UITextLib.Text("ui_Skill_SlotRequre"), index + 1, slot.level);
			lbRequre.color = Color.red;
		} else {
			// The slot index is shown one-based. chance is a fraction, and 0.35 shows as 35,
			// truncated rather than rounded.
			lbRequre.text = string.Format (UITextLib.Text("ui_Skill_SlotChance"), index + 1, (int)(slot.chance * 100));
			lbRequre.color = Color.green;
		}
		lbItemNum.color = mat.num >= pack.items [0].num ? Color.green : Color.red;
	}

	public void OnClick_Unlock (object sender)
	{
		var index = skillWindow.slotRoot.selectedSlot.index;
		var slot = _XmlSet.Instance.skillParam.slots [index];
		if (hero.level < slot.level) {
			var msg = string.Format (UITextLib.Text ("ui_Prompt_NeedHeroLv"), slot.level);
			UIMessage.instance.SendMes (msg);
			return;
		}
		var pack = _ExcelSet.Instance.materialGroup.Items [slot.pack];
		// Missing material can be bought first. The unlock then goes out with no cost prompt,
		// passing true straight to OnUnlock.
		UIMessage.instance.BuyItemIfNotEnough(pack.items[0].material, 1, "RMB_DongLingYu", delegate {
			OnUnlock(true);
		});
	}

	void OnUnlock (bool confirm)
	{
		if (confirm == false) {
			return;
		}
		var data = new Dictionary<byte, object> ();
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param0] = 3; // 解锁技能槽
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param1] = hero.id;
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param2] = skillWindow.slotRoot.selectedSlot.index;
		Client.instance.SendRequest ((byte)elnovik.OperationCode.C2S.skill, data);
		// 延迟调用的原因是服务器数据更新较慢
		UIMessage.instance.StartDelayCall (1.0f, Refresh);
	}
}
