using UnityEngine;
using belratia.client;
using elnovik.excel;
using elnovik;

public class UIHeroSkillSlotRoot : MonoBehaviour
{
	public UISkillPlaceElement[] placelElements;
	public UIHeroSkillWindow skillWindow;
	public UILabel labMainState;


	public UISkillPlaceElement selectedSlot { get; private set; }

	public ClientHero hero {
		get { return skillWindow.hero; }
	}

	public void Refresh ()
	{
		// Six slots are refreshed. Indexes past placelElements are skipped, so fewer elements are
		// allowed.
		for (int i = 0; i < 6; i++) {
			RefreshSlot (i);
		}
		RefreshMainState ();
	}

	void RefreshSlot (int index)
	{
		if (index >= placelElements.Length) {
			return;
		}
		var ele = placelElements [index];
		ele.Refresh ();
		placelElements [index].eventReceiver = gameObject;
	}

	public void RefreshMainState ()
	{
		// A hero with no main skill gets its own text. level0 and level1 share the awakening text,
		// and states outside the switch leave the label unchanged.
		if (hero.skillTree.main == null) {
			labMainState.text = UITextLib.Text("ui_skill_mainstate_none");
		} else {
			switch (hero.skillTree.mainState) {
			case SkillTree.MainState.locked:
				labMainState.text = UITextLib.Text("ui_skill_mainstate_sleeping");
				break;
			case SkillTree.MainState.level_0:
				labMainState.text = UITextLib.Text("ui_skill_mainstate_awakening");
				break;
			case SkillTree.MainState.level_1:
				labMainState.text = UITextLib.Text("ui_skill_mainstate_awakening");
				break;
			case SkillTree.MainState.level_2:
				labMainState.text = UITextLib.Text("ui_skill_mainstate_crazy");
				break;
			}
		}
	}

	// 该处收到子项目的事件后，将事件传递给上级容器
	public void OnSlotSelected (object param)
	{
		selectedSlot = param as UISkillPlaceElement;
		skillWindow.OnSlotSelected (selectedSlot);
	}


}
