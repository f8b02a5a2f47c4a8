using UnityEngine;
using belratia.client;
using elnovik;
using cslib;

public class UISkillPlaceElement : MonoBehaviour {
	public UILabel labName;
	public UISprite picIcon;
	public UISprite picFrame;
	public UICheckbox checkBox;
	public GameObject eventReceiver;
	public UIHeroSkillSlotRoot slotRoot;
	public int index;
	public string functionName = "OnSelected";
	/// <summary>
	/// Set by Refresh. Selection events are sent only while this is true.
	/// </summary>
	private bool _valid;

	public ClientHero hero { get { return slotRoot.hero;} }

	public ClientSkill skill { get { return hero.skillTree[index] as ClientSkill;} }

	/// <summary>
	/// Only indexes 0 to 2 carry a slot flag. Any higher index counts as open.
	/// </summary>
	public SkillTree.Slot.Flag slotFlag { get { return index < 3 ? hero.skillTree.slot[index] : SkillTree.Slot.Flag.opened;} }

	public void Refresh() {
		// Index 3 needs a main skill. Without one it shows a placeholder, and its collider is
		// disabled so it can't be picked.
		if(index == 3 && hero.skillTree.main == null) {
			_valid = false;
			labName.text = string.Empty;
			picIcon.spriteName = "IcoSkill_No";
			picIcon.gameObject.SetActive(true);
			checkBox.isChecked = false;
			checkBox.collider.enabled = false;
			return;
		}
		_valid = true;
		checkBox.collider.enabled = true;
		// A locked slot shows the sleeping icon even if a skill is set.
		if(slotFlag == SkillTree.Slot.Flag.locked) {
			labName.text = string.Empty;
			picIcon.spriteName = "IcoSkill_Sleeping";
			picIcon.gameObject.SetActive(true);
		} else if(skill == null) {
			labName.text = string.Empty;
			picIcon.gameObject.SetActive(false);
		} else {
			labName.text = UITextLib.Text(skill.Template.name);
			picIcon.spriteName = skill.Template.icon;
			picIcon.gameObject.SetActive(true);
		}
	}

	void OnClick() {
	}

	void OnActivate(bool isChecked) {
		// Selection is reported only for a valid slot being ticked.
		if(isChecked && eventReceiver != null && _valid) {
			UIMessage.SelectedShow(gameObject);
			eventReceiver.SendMessage(functionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
