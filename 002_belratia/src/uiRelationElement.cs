using UnityEngine;
using System.Collections.Generic;

using belratia.client;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using cslib;


/// <summary>
/// One relation entry: its rule, buff lines, active state, and the heroes involved.
/// </summary>
public class UIRelationElement : UnityEngine.MonoBehaviour 
{
    public UIGrid grid;
    public GameObject heroPrefab;

    public UILabel labRule;
    public UILabel[] labBuff;
    public UILabel labTitle;
    public UILabel labActive;
    public UISprite relationIcon;

    public GridItemBuffer<UIHeroList> itemBuffer = new GridItemBuffer<UIHeroList>();

	public ClientHero Hero { get; private set; }

	public void Show(ClientHero hero, HeroRelation _record)
    {
		this.Hero = hero;

        labTitle.text = UITextLib.Text(_record.name);
		relationIcon.spriteName = _record.icon;
        // Rules other than Dispatch and Own leave the rule label unchanged and the relation
        // inactive.
        switch (_record.rule)
        {
            case HeroRelation.Rule.battle:
                labRule.text = UITextLib.Text("ui_Relation_battle");
                break;
            case HeroRelation.Rule.having:
                labRule.text = UITextLib.Text("ui_Relation_having");
                break;
        }

        List<string> buffDescription = new List<string>();
        BuffHelper.Instance.ParseDescriptions(_record.buff, buffDescription);

		// Extra descriptions beyond the label count are dropped, and unused labels are hidden.
		int numLabel = System.Math.Min(buffDescription.Count, labBuff.Length);

        bool isActive = false;

        switch (_record.rule)
        {
            case HeroRelation.Rule.battle:
				{
                    // Dispatch counts only when the hero is in a garrison that satisfies the
                    // relation. Own is checked against the owning account.
                    var garrison = hero.owner.FindGarrisonByHero(hero) as ClientGarrison;
                    isActive = garrison != null ? garrison.CheckRelation(_record) : false;
				}
                break;
            case HeroRelation.Rule.having:
                isActive = hero.owner.CheckRelation(_record);
                break;
        }

        string activeText = isActive ? "ui_HeroRelation_Act" : "ui_HeroRelation_DisAct";
        labActive.text = UITextLib.Text(activeText);

		for (int l = 0; l < numLabel; l++)
		{
			labBuff[l].gameObject.SetActive(true);
			labBuff[l].text = buffDescription[l];
		}
		for (int l = numLabel; l < labBuff.Length; l++)
		{
			labBuff[l].gameObject.SetActive(false);
		}

        // The first entry is always the hero itself, followed by each listed hero.
        itemBuffer.BeginFill(grid, heroPrefab);

        {
            var uiInfo = itemBuffer.Pick();
            uiInfo.hero = hero;
        }

        foreach (string i in _record.heroes)
        {
            ClientHero hero_i = hero.owner.FindHero(i) as ClientHero;

            if (hero_i == null)
            {
                // Heroes the owner lacks get a placeholder built from the id alone, with no owner.
                hero_i = new ClientHero(null, i);
            }

            var uiInfo = itemBuffer.Pick();
            uiInfo.hero = hero_i;
        }

        itemBuffer.EndFill();
    }
}
