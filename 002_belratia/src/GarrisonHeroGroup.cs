using UnityEngine;
using belratia.client;
using elnovik;

/// <summary>
/// One hero slot of the garrison window, at position index of the edited garrison. A tap selects
/// the slot and opens the hero list; the outline marks the selected slot.
/// </summary>
public class GarrisonHeroGroup : MonoBehaviour
{
    public int index;
    public UIGarrisonWindow garrisonWindow;

    public UISprite icoHero;
    public UISprite icoArmy;
    public UISprite iconRelation;
    public UILabel labName;
    public UILabel labLv;
    public UILabel labSoldier;
    public GameObject objOutline;

    Garrison garrisonClone
    {
        get { return garrisonWindow.garrisonClone; }
    }

    /// <summary>
    /// The hero in this slot, or null.
    /// </summary>
    public ClientHero hero
    {
        get { return garrisonClone.groups[index].hero as ClientHero; }
    }

    /// <summary>
    /// Puts hero with soldier soldiers into this slot of the edited garrison; a null hero empties it.
    /// </summary>
    public void AlterData(ClientHero hero, int soldier)
    {
        Garrison.Group group = garrisonClone.groups[index];
        group.heroID = hero != null ? hero.id : null;
        group.soldier = soldier;
        Refresh();
    }

    public void Refresh()
    {
        Garrison.Group group = garrisonClone.groups[index];
        if (hero == null)
        {
            icoHero.spriteName = "BgCardLock";
            icoArmy.spriteName = "iconull";
            labName.text = string.Empty;
            labLv.text = string.Empty;
            labSoldier.text = string.Empty;
        }
        else
        {
            icoHero.spriteName = hero.template.prefab;
            icoArmy.spriteName = SoldierHelper.Instance.GetIcon(hero.soldierTemplate.type);
            labName.text = ClientHero.GetHeroName(hero);
            labName.color = ClientHero.UIColor(hero.id);
            labLv.text = hero.level.ToString();
            labSoldier.text = group.soldier.ToString();
        }
        icoHero.MakePixelPerfect();
    }

    public void EnableOutline()
    {
        objOutline.SetActive(true);
    }

    public void DisableOutline()
    {
        objOutline.SetActive(false);
    }

    void OnClick()
    {
        garrisonWindow.RequestSelect(index);
        garrisonWindow.OnClick_HeroGroup(this);
    }
}
