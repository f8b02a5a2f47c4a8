using UnityEngine;

public class UIGarrisonEnemyHero : MonoBehaviour
{
    private belratia.client.ClientHero _hero;
    /// <summary>
    /// Replacing the hero first calls DisposeIfNoOwner on the previous one.
    /// </summary>
    public belratia.client.ClientHero hero
    {
        get
        {
            return _hero;
        }
        set
        {
            if (_hero != null)
            {
                _hero.DisposeIfNoOwner();
            }
            _hero = value;
        }
    }

    [HideInInspector]
    public string heroId;

    public UISprite icoBg;
    public UISprite icoHero;
    public UILabel  labLv;
    public UILabel  labName;
    public UISprite icoArmy;
    public UISprite icoRelation;

    /// <summary>
    /// Hero所在的List上的唯一标识符
    /// </summary>
    public int Index = 0;
    public UIGarrisonWindow winGarrison;

    /// <summary>
    /// Only the card with Index 0 changes its background. Player stages use the PK card at 100x100.
    /// Others use the battle card at 91x93.
    /// </summary>
    void ChangeBackgroud()  // 切换不同关卡或PK生成不同背景
    {
        if (Index != 0)
        {
            return;
        }

        if (winGarrison.rootWindow.stageInfo.type == elnovik.StageType.player)
        {
            icoBg.spriteName = "BgPKCard";
            icoBg.transform.localScale = new Vector3(100f, 100f, 1f);
        }
        else
        {
            icoBg.spriteName = "BgBattleCard";
            icoBg.transform.localScale = new Vector3(91f, 93f, 1f);
        }
    }

    void Awake()
    {
        if (icoRelation == null)
        {
            // When not set in the inspector, this falls back to a child named "State", which must
            // exist.
            icoRelation = transform.FindChild("State").GetComponent<UISprite>();
        }
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Disposes on disable but keeps the reference.
    /// </summary>
    void OnDisable()
    {
        if (hero != null)
        {
            hero.DisposeIfNoOwner();
        }
    }

    public void Refresh()
    {
        // An empty id clears the hero through the setter, which disposes the old one, and hides
        // all widgets.
        if (string.IsNullOrEmpty(heroId))
        {
            hero = null;
            UIMessage.SetUIWidgets(gameObject, false);
        }
        else
        {
            UIMessage.SetUIWidgets(gameObject, true);
            // The icon and name come from heroId, so they show whether or not a hero object is
            // set.
            icoHero.spriteName = belratia.client.ClientHero.GetHeroRes(heroId);

            // 这里要区分ShowEnemyPanel还是showNpcPanel
            if (hero != null)
            {
                labLv.text = hero.level.ToString();
                icoArmy.spriteName = SoldierHelper.Instance.GetIcon(hero.soldierTemplate.type);
            }
            else
            {
                labLv.text = string.Empty;
            }

            labName.text = belratia.client.ClientHero.GetHeroName(heroId);
            labName.gameObject.SetActive(true);
        }
    }
}
