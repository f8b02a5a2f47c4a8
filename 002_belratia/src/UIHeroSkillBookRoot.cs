using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using belratia.client;
using elnovik;
using elnovik.excel;
using elnovik.xml;

/// <summary>
/// Lists the skill books held by the hero's owner and learns the selected one into the selected
/// slot.
/// </summary>
public class UIHeroSkillBookRoot : MonoBehaviour
{
	public UIGrid grid;
	public GameObject bookPrefab;
	public UIHeroSkillWindow skillWindow;
	public UILabel lbName;
	public UILabel lbType;
	public UILabel lbCd;
	public UILabel lbEffect;
	public UILabel lbNoBook;
	public GameObject objSkillInfo;
	public UIButton btnLearn;

	UISkillBookElement _selectedBook;
	bool _visible;

	GridItemBuffer<UISkillBookElement> itemBuffer = new GridItemBuffer<UISkillBookElement> ();

	public ClientHero hero {
		get { return skillWindow.hero; }
	}

	public UISkillBookElement selectedBook {
		get { return _selectedBook;}
		set { 
			_selectedBook = value; 
			NGUITools.SetActive (btnLearn.gameObject, btnLearnVisible);
		}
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
	/// Learn shows only for an empty slot other than index 3, with a book chosen whose skill is not
	/// already on the hero's branch. The &amp;&amp; short-circuits, so a null selectedBook is never
	/// read.
	/// </summary>
	bool btnLearnVisible {
		get {
			bool visibled = skillWindow.slotRoot.selectedSlot != null && skillWindow.slotRoot.selectedSlot.skill == null
				&& skillWindow.slotRoot.selectedSlot.index != 3 && selectedBook != null;
			visibled = visibled && hero.skillTree.branch.Find (selectedBook.skillID) == null;
			return visibled;
		}
	}

	/// <summary>
	/// Subscribed only while enabled, so a hidden root does not rebuild on material changes.
	/// </summary>
	void OnEnable ()
	{
		hero.owner.materialEvent += OnMaterialChangeEvent;
	}
	void OnDisable ()
	{
		hero.owner.materialEvent -= OnMaterialChangeEvent;
	}
	void OnMaterialChangeEvent (ClientAccount account, string materialID, int oldNum, int newNum)
	{
		Refresh ();
	}

	// 当前选中框发生变化时由子项目发信给此处
	public void OnBookSelected (object param)
	{
		selectedBook = param as UISkillBookElement;
		// 刷新说明
		RefreshBook (selectedBook);
		UIMessage.SelectedShow (selectedBook.gameObject);
		skillWindow.OnBookSelected (selectedBook);
	}

	/// <summary>
	/// A material counts as a book when its key is also a skill ID and at least one is held. With
	/// none, Clear hides the info panel and the learn button.
	/// </summary>
	public void Refresh ()
	{
		var elements = new List<UISkillBookElement> ();
		// 书以技能ID为key
		var dict = hero.owner.materialsClone.Where (kv => _ExcelSet.Instance.skill.Items.ContainsKey (kv.Key) && kv.Value.num > 0).ToList ();
		if (dict.Count == 0) {
			Clear ();
			return;
		}
		itemBuffer.BeginFill (grid, bookPrefab);
		foreach (var kv in dict) {
			var ele = itemBuffer.Pick ();
			elements.Add (ele);
			var material = kv.Value;
			// All books share the grid as radio root, so only one book is checked at a time.
			ele.checkBox.radioButtonRoot = grid.transform;
			ele.checkBox.isChecked = false;
			ele.eventReceiver = gameObject;
			ele.functionName = "OnBookSelected";
			ele.Show (material.id, material.num);
		}
		itemBuffer.EndFill ();
		CorrectSelect (elements);
		objSkillInfo.SetActive (true);
		lbNoBook.text = string.Empty;
		NGUITools.SetActive (btnLearn.gameObject, btnLearnVisible);
	}

	void RefreshBook (UISkillBookElement book)
	{
		// The book key is the skill ID, so the skill table row also describes the book.
		var bookExcel = _ExcelSet.Instance.skill.Items [book.skillID];
		lbName.text = UITextLib.Text (bookExcel.name);
		lbCd.text = string.Format (UITextLib.Text("ui_Skill_CD"), bookExcel.cooling);
		lbEffect.text = UITextLib.Text (bookExcel.descrition);
		lbType.text = ClientSkill.GetSkillType (bookExcel.id);
	}

	void Clear ()
	{
		selectedBook = null;
		itemBuffer.Clear ();
		lbNoBook.text = UITextLib.Text ("ui_Skill_NoBook");
		objSkillInfo.SetActive (false);
		NGUITools.SetActive (btnLearn.gameObject, false);
	}

	// 修正选中框，以免在清空后还有选中项
	void CorrectSelect (List<UISkillBookElement> bookElements)
	{
		foreach (var ele in bookElements) {
			if (ele.checkBox.isChecked) {
				OnBookSelected (ele);
				return;
			}
		}
		if (bookElements.Count > 0) {
			bookElements.First ().checkBox.isChecked = true;
		}
	}

	/// <summary>
	/// A skill that conflicts with one already on the branch blocks learning before any cost prompt
	/// appears.
	/// </summary>
	public void OnClick_Learn (object sender)
	{
		var key = skillWindow.bookRoot.selectedBook.skillID;
		var impact = hero.skillTree.branch.FindImpact (key);
		if (impact != null) {
			// 你现在学习的技能,与已有技能XXX互斥
			var msg = string.Format (UITextLib.Text ("ui_skill_learn_impact"), UITextLib.Text (impact.Template.name));
			UIMessage.instance.SendMes (msg);
			return;
		}
		var bookExcel = _ExcelSet.Instance.skill.Items [skillWindow.bookRoot.selectedBook.skillID];
		var prompt = _XmlSet.Instance.skillParam.cost.learn;
		var costs = string.Format (UITextLib.Text ("ui_skill_learn"), UITextLib.Text (bookExcel.name));
		UICostWindow.Instance.Open (costs, prompt, OnLearn);
	}

	/// <summary>
	/// Sent only after the cost window confirms. Param0 0 is learn on OperationCode.C2S.skill; forget
	/// uses 1 and 2, and slot unlock uses 3.
	/// </summary>
	void OnLearn (bool confirm)
	{
		if (confirm == false) {
			return;
		}
		var data = new Dictionary<byte, object> ();
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param0] = 0; // 请求学习
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param1] = hero.id; // 英雄ID
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param2] = skillWindow.slotRoot.selectedSlot.index; // 技能槽
		data [(byte)cslib.NetConst.RequestCodeParamCode.Param3] = selectedBook.skillID; // 书ID
		Client.instance.SendRequest ((byte)OperationCode.C2S.skill, data);
	}
}
