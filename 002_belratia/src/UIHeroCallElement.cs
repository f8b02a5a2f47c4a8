using UnityEngine;
using belratia.client;

/// <summary>
/// Grid cell for one hero in the collection. Its state comes from how many of the hero's fragments
/// are held.
/// </summary>
public class UIHeroCallElement : MonoBehaviour
{
    public UILabel labHeroName;
    public UISprite icoHero;
    public UISprite icoBg;
    private ClientHero _hero;

    public bool unlock;

    public UISlider sliderProgress;
    public UILabel sliderLab;
    public UIButton btOpen;
    public UIButton btSummon;

    public UILabel lbState;
    public UISprite icoHeroStar;

    public UIHeroCallWindow parent;

    private int _starNum;

    private ClientAccount _account { get { return AccountSet.Instance.current; } }

    public ClientHero hero
    {
        get
        {
            return _hero;
        }
        // Every refill assigns a new ClientHero, so the previous one is released through
        // DisposeIfNoOwner before it is replaced.
        set
        {
            if (_hero != null)
            {
                _hero.DisposeIfNoOwner();
            }
            _hero = value;
        }
    }

    /// <summary>
    /// Releases the hero when the cell is hidden. The reference stays, so the setter may call
    /// DisposeIfNoOwner on it again later.
    /// </summary>
    void OnDisable()
    {
        if (hero != null)
        {
            hero.DisposeIfNoOwner();
        }
    }

    void OnClick()
    {
        if(hero != null)
        {
            UIMessage.SelectedShow(this.gameObject);

            switch(state)
            {
                // A hero that is not unlocked still opens its book once at least one fragment is
                // held.
                case handbookState.locked:
                case handbookState.lockable:
                    //解锁英雄图鉴（获得英雄星数大于0则突出的英雄图鉴）
                    if(_starNum > 0)
                    {
                        UIManager.instance.winHeroBook.Show(hero.id);
                    }
                    else
                    {
                        UIMessage.instance.SendMes(UITextLib.Text("ui_HeroCall_locked"));
                    }
                    break;
                case handbookState.unlock:
                case handbookState.summonable:
                case handbookState.summoned:
                    UIManager.instance.winHeroBook.Show(hero.id);
                    break;
            }
        }
    }

    enum handbookState
    {
        /// <summary>
        /// 图鉴未解锁，通过合成龙魄开启图鉴
        /// </summary>
        locked,
        /// <summary>
        /// 图鉴未解锁，可用龙魄开启
        /// </summary>
        lockable,
        /// <summary>
        /// 图鉴已解锁，未招募
        /// </summary>
        unlock,
        /// <summary>
        /// 可招募状态，等待用户召唤
        /// </summary>
        summonable,
        /// <summary>
        /// 已招募
        /// </summary>
        summoned,
    }
    handbookState state;
    public void Refresh()
    {
        setState();
        setUI();
    }

    /// <summary>
    /// Precedence runs owned, then enough to recruit, then enough to open, then locked.
    /// </summary>
    void setState()
    {
        if (_account.heroesClone.ContainsKey(hero.id))
        {
            state = handbookState.summoned;
        }
        else if (Summonable())
        {
            state = handbookState.summonable;
        }
        else if(Openable())
        {
            state = handbookState.lockable;
        }
        else
        {
            state = handbookState.locked;
        }

        // The count is read from hero.owner, which RefreshInfo sets to the same account.
        if (hero.owner.materialsClone.ContainsKey(hero.id))
        {
            _starNum = hero.owner.materialsClone[hero.id].num;
        }
        else
        {
            _starNum = 0;
        }
        icoHeroStar.spriteName = ClientHero.GetStarIconName(hero.id);
    }

    void setUI()
    {
        switch (state)
        {
            case handbookState.locked:
                //未开启：没有龙魄
                NGUITools.SetActive(sliderProgress.gameObject, true);
                NGUITools.SetActive(btOpen.gameObject, false);
                NGUITools.SetActive(btSummon.gameObject, false);
                icoHero.spriteName = hero.template.prefab;
                if (_starNum > 0)
                {
                    icoHero.color = Color.white;
                    lbState.text = string.Empty;
                    // For example, 4 held with starNum 10 gives 0.4 and "4/10".
                    sliderProgress.sliderValue = 1.0f * _starNum / hero.template.starNum;
                    sliderLab.text = string.Format("{0}/{1}", _starNum, hero.template.starNum);

                }
                else
                {
                    icoHero.color = Color.black;
                    lbState.text = UITextLib.Text("ui_HeroState_UnOpen");
                    lbState.color = Color.gray;
                    NGUITools.SetActive(sliderProgress.gameObject, false);
                }
                break;
            case handbookState.lockable:
                //可开启：获得龙魄
                icoHero.spriteName = hero.template.prefab;
                icoHero.color = Color.white;
                lbState.text = string.Empty;
                sliderProgress.sliderValue = 1.0f * _starNum / hero.template.starNum;//合成英雄进度条
                sliderLab.text = string.Format("{0}/{1}", _starNum, hero.template.starNum);//合成英雄含英雄的龙魄量
                NGUITools.SetActive(btOpen.gameObject, true);
                NGUITools.SetActive(sliderProgress.gameObject, true);
                break;
            case handbookState.unlock:
                //已开启，未召唤
                icoHero.spriteName = hero.template.prefab;
                icoHero.color = Color.white;
                lbState.text = string.Empty;
                NGUITools.SetActive(btOpen.gameObject, false);
                NGUITools.SetActive(sliderProgress.gameObject, true);
                NGUITools.SetActive(btSummon.gameObject, false);
                sliderProgress.sliderValue = 1.0f * _starNum / hero.template.exchangeNum;
                sliderLab.text = string.Format("{0}/{1}", _starNum, hero.template.exchangeNum);
                break;
            case handbookState.summonable:
                icoHero.spriteName = hero.template.prefab;
                icoHero.color = Color.white;
                lbState.text = string.Empty;
                NGUITools.SetActive(btOpen.gameObject, false);
                NGUITools.SetActive(sliderProgress.gameObject, false);
                NGUITools.SetActive(btSummon.gameObject, true);
                break;
            case handbookState.summoned:
                //已开启，已召唤
                icoHero.spriteName = hero.template.prefab;
                icoHero.color = Color.white;
                lbState.text = UITextLib.Text("ui_HeroState_Recruited");
                lbState.color = Color.green;
                NGUITools.SetActive(btOpen.gameObject, false);
                NGUITools.SetActive(sliderProgress.gameObject, false);
                NGUITools.SetActive(btSummon.gameObject, false);
                break;
        }

        // Applied after the switch, so meeting the recruit threshold overrides the state layout.
        // Summon is still never shown for a recruited hero.
        if (Summonable())
        {
            //英雄满足召唤条件
            NGUITools.SetActive(btOpen.gameObject, false);
            NGUITools.SetActive(sliderProgress.gameObject, false);
            if(state != handbookState.summoned)
            {
                NGUITools.SetActive(btSummon.gameObject, true);
            }
        }

        labHeroName.text = ClientHero.GetHeroName(this.hero.id);
    }

    /// <summary>
    /// Opening the book needs starNum fragments; recruiting needs exchangeNum.
    /// </summary>
    public void OpenHero()
    {
        //检查材料
        if(!_account.materialsClone.ContainsKey(hero.id)
            || _account.materialsClone[hero.id].num < hero.template.starNum)
        {
            // The material is looked up by the hero id, which relies on the same shared id.
            UIMessage.instance.SendMes(string.Format("not enough:{0}", UITextLib.Text(elnovik.excel._ExcelSet.Instance.material.Items[hero.id].name)));
            return;
        }

        //发送合成龙魄请求
        _account.RequestHeroHandbook(hero.id);
    }

    /// <summary>
    /// 英雄召唤
    /// </summary>
    public void SummonHero()
    {
        if (_account.heroesClone.ContainsKey(hero.id))
        {
            UIMessage.instance.SendMes(ClientHero.GetHeroName(hero.id) + " already haved");
            return;
        }
        if (_account.materialsClone.ContainsKey(hero.id) && _account.materialsClone[hero.id].num >= hero.template.exchangeNum)
        {
            _account.RequestHeroExchange(hero.id);
        }
        else
        {
            UIMessage.instance.SendMes("not enough star");
        }
    }

    //是否可以开启
    bool Openable()
    {
        return _account.materialsClone.ContainsKey(hero.id) && _account.materialsClone[hero.id].num >= hero.template.starNum;
    }

    //是否可以招募
    bool Summonable()
    {
        return _account.materialsClone.ContainsKey(hero.id) && _account.materialsClone[hero.id].num >= hero.template.exchangeNum;
    }
}
