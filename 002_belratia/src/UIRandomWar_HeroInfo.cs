using belratia.client;
using elnovik;
using UnityEngine;


public class UIRandomWar_HeroInfo : MonoBehaviour
{

    public UISprite icoHero;
    public UISprite bgColored;
    public UILabel labLv;
    public UILabel labName;
    public UISprite icoArmy;

    /// <summary>
    /// A null hero hides all widgets. Level, name and army widgets are optional. The colored
    /// background is set only when the army icon exists.
    /// </summary>
    public void Refresh(ClientHero hero)
    {
        if (hero == null)
        {
            UIMessage.SetUIWidgets(this.gameObject, false);
        }
        else
        {
            UIMessage.SetUIWidgets(this.gameObject, true);

            icoHero.spriteName = hero.template.prefab;

            if (labLv != null)
            {
                labLv.text = hero.level.ToString();
            }

            if (labName != null)
            {
                labName.text = ClientHero.GetHeroName(hero);
            }

            if (icoArmy != null)
            {
                icoArmy.spriteName = SoldierHelper.Instance.GetIcon(hero.soldierTemplate.type);
                icoArmy.MakePixelPerfect();
                bgColored.color = ClientHero.UIColor(hero.id);
            }
        }
    }
}
