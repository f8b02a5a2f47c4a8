using UnityEngine;
using elnovik;
using belratia.client;

/// <summary>
/// Skill slot screen for one hero. Which side panel shows depends on the selected slot.
/// </summary>
public class UIHeroSkillWindow : UIWindow {
	public UIHeroSkillBookRoot bookRoot;
	public UIHeroSkillProp skillProp;
	public UIHeroSkillSlotProp slotProp;
	public UIHeroSkillSlotRoot slotRoot;
	public UILabel lbHeroStunt;

	private ClientHero _hero;
	public ClientHero hero {
		get { return _hero;}
		set {
			// Detach from the old hero first. Otherwise its skill changes would keep refreshing
			// this window after the hero is replaced.
			if(_hero != null) {
				hero.skillTree.skillChangedEvent -= OnSkillItemChanged;
			}
			_hero = value; 
			if(_hero != null) {
				hero.skillTree.skillChangedEvent += OnSkillItemChanged;
				// Redraw immediately only when the window is already open.
				if(state == State.Opened) RefreshInfo();
			}
		}
	}

	void OnSkillSlotChanged(SkillTree tree, int index, SkillTree.Slot.Flag oldFlag) {
		slotRoot.Refresh();
		slotProp.Refresh();
		if(slotRoot.selectedSlot.index == index) OnSlotSelected(slotRoot.selectedSlot);
	}

	void OnSkillItemChanged(SkillTree tree, int index, Skill oldSkill) {
		slotRoot.Refresh();
		// The selection may be empty, so check it before comparing indices.
		if(slotRoot.selectedSlot != null && slotRoot.selectedSlot.index == index) OnSlotSelected(slotRoot.selectedSlot);
	}


	public override void RefreshInfo() {
		// Any bonus above the base value is shown in green. For example, base 40.4 with total 52.6
		// reads "40+12".
		if(hero.stunt > hero.baseStunt) {
			lbHeroStunt.text = string.Format("{0}: {1}[00ff00]+{2}",  EffectHelper.Instance.GetTypeName(Effect.Type.stunt), cslib.Math.RoundInt(hero.baseStunt), cslib.Math.RoundInt(hero.stunt - hero.baseStunt));
		} else {
			lbHeroStunt.text = string.Format("{0}: {1}",  EffectHelper.Instance.GetTypeName(Effect.Type.stunt), cslib.Math.RoundInt(hero.baseStunt));
		}
		slotRoot.Refresh();
		OnSlotSelected(slotRoot.selectedSlot);
	}

	/// <summary>
	/// A null element hides all three panels. The book list needs an open slot with no skill.
	/// </summary>
	public void OnSlotSelected(UISkillPlaceElement spe) { 
		bookRoot.visible = spe != null && spe.skill == null && spe.slotFlag == SkillTree.Slot.Flag.opened;
		skillProp.visible = spe != null && spe.skill != null;
		slotProp.visible = spe != null && spe.slotFlag == SkillTree.Slot.Flag.locked;
	}
	
	public void OnBookSelected(UISkillBookElement book) {
	}
}
