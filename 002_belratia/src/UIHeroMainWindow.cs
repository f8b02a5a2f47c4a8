using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using belratia.client;

/// <summary>
/// Hero detail window with info, relation and skill tabs. Swiping moves between heroes.
/// </summary>
public class UIHeroMainWindow : UIWindow
{
	public UIHeroInfo winHeroInfo;
	public UIHeroEquipInfo winHeroEquip;
	public UIHeroSkillWindow winHeroSkill;
	public UIHeroRelationWindow winRelation;
	public UILabel lbHeroName;
	public UICheckbox chkHeroInfo;
	public UICheckbox chkHeroEquip;
	public UICheckbox chkHeroSkill;
	ClientHero _hero;
	int _heroIndex;

	List<elnovik.Hero> heroes;

	/// <summary>
	/// Setting curHero pushes the same hero into all four child windows, which keeps them in step.
	/// </summary>
	public ClientHero curHero {
		get { return _hero; }
		set {
			_hero = value;
			lbHeroName.text = ClientHero.GetHeroName (_hero);
			winHeroInfo.thisHero = _hero;
			winHeroSkill.hero = _hero;
			winHeroEquip.thisHero = _hero;
			winRelation.hero = _hero;
		}
	}

	private ClientAccount account {
		get { return AccountSet.Instance.self; }
	}

	protected override void OnOpen ()
	{
		chkHeroInfo.onStateChange += OnCheckInfo;
		// The equip checkbox drives winRelation.
		chkHeroEquip.onStateChange += OnCheckEquip;
		chkHeroSkill.onStateChange += OnCheckSkill;
	}

	protected override void OnOpened ()
	{
		// The list is taken once per open and swipes walk it. Heroes added or removed while the
		// window is open are not seen until it is reopened. IndexOf gives -1 if curHero is not in
		// the list.
		heroes = account.heroesClone.Values.ToList ();
		_heroIndex = heroes.IndexOf (curHero);
	}

	protected override void OnClosed ()
	{
		chkHeroInfo.onStateChange -= OnCheckInfo;
		chkHeroEquip.onStateChange -= OnCheckEquip;
		chkHeroSkill.onStateChange -= OnCheckSkill;
	}

	public override void RefreshInfo ()
	{
		// If the info tab is unchecked, checking it fires OnCheckInfo, which opens the child
		// window. Either way the info tab ends up shown.
		if (chkHeroInfo.isChecked) {
			OpenChildWindow (winHeroInfo);
		} else {
			chkHeroInfo.isChecked = true;
		}
	}

	void OnCheckInfo (bool isChecked)
	{
		if (isChecked) {
			OpenChildWindow (winHeroInfo);
		} else {
			CloseChildWindow (winHeroInfo);
		}
	}

	void OnCheckEquip (bool isChecked)
	{
		if (isChecked) {
			OpenChildWindow (winRelation);
		} else {
			CloseChildWindow (winRelation);
		}
	}

	void OnCheckSkill (bool isChecked)
	{
		if (isChecked) {
			OpenChildWindow (winHeroSkill);
		} else {
			CloseChildWindow (winHeroSkill);
		}
	}

	/// <summary>
	/// Swipes are ignored while the skill window is open. Left goes to the next hero and Right to
	/// the previous, both wrapping around. With one hero or none, nothing changes. From index -1,
	/// Left lands on the first hero and Right on the last.
	/// </summary>
	void OnGestrueInput (UIGestureListener.GestrueType type)
	{
		if (winHeroSkill.state == State.Opened)
			return;
		if (type == UIGestureListener.GestrueType.Left) {
			if (heroes.Count <= 1) {
				return;
			}
			int newIndex = _heroIndex + 1;
			if (newIndex < heroes.Count) {
				_heroIndex = _heroIndex + 1;
			} else {
				_heroIndex = 0;
			}
			curHero = heroes [_heroIndex] as ClientHero;
		} else if (type == UIGestureListener.GestrueType.Right) {
			if (heroes.Count <= 1) {
				return;
			}
			int newIndex = _heroIndex - 1;
			if (newIndex >= 0) {
				_heroIndex = _heroIndex - 1;
			} else {
				_heroIndex = heroes.Count - 1;
			}
			curHero = heroes [_heroIndex] as ClientHero;
		}
	}
}
