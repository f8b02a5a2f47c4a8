using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using belratia.client;
using elnovik;
using elnovik.xml;
using elnovik.excel;

/// <summary>
/// Hero level-up window: the player ticks star materials, sees the total experience they would
/// give, and sends them to be absorbed by the hero shown in winHeroInfo.
/// </summary>
public class UILevelUpWindow : UIWindow, IHeroStarCount
{
    public UIHeroInfo winHeroInfo;
    public UIGrid grid;
    public GameObject prefabItem;
    public UIButton btnOk;
    public UILabel labExp;
    public UIDraggablePanel draggablePanel;
    public GameObject bgMask;
    public ClientHero hero;
    GameObject _fx=null;
    GridItemBuffer<UIHeroStarElement> itemBuffer = new GridItemBuffer<UIHeroStarElement>();
    ClientAccount account = AccountSet.Instance.current;
    List<string> materials = new List<string>();
    int maxCount = 10;


    /// <summary>
    /// True only once the selection count goes past eatHeroStarMax, so a selection of exactly the
    /// maximum is still not max.
    /// </summary>
    public bool IsMax
    {
        get {return materials.Count > _XmlSet.Instance.accountParam.eatHeroStarMax; }
    }


    public override void Open()
    {
        RefreshExp();

        // These handlers must be removed in Close with the same codes, or a closed window keeps
        // receiving responses.
        Client.instance.response[OperationCode.S2C.hero].Event += Response_HeroExp;
        Client.instance.response[OperationCode.S2C.material].Event += Response_Material;


        base.Open();

    }

    public override void Close()
    {
        Client.instance.response[OperationCode.S2C.hero].Event -= Response_HeroExp;
        Client.instance.response[OperationCode.S2C.material].Event -= Response_Material;

        base.Close();
    }
    public void Response_HeroExp(Dictionary<byte,object> parameters)
    {

        if (parameters.ContainsKey((byte)4))
        {
            // Runs only when the response carries key 4; other responses on this code leave the
            // selection and effect as they are.
            StartCoroutine(EndShow());
        }

    }

    System.Collections.IEnumerator EndShow()
    {
        // Waits 2 seconds so the absorb effect can play before the hero info and selection are
        // reset.
        yield return new WaitForSeconds(2f);

        if (_fx != null)
        {
            // Unity's null check treats a destroyed object as null, so the next OnClick_Ok creates
            // a new effect.
            GameObject.Destroy(_fx);
        }
        winHeroInfo.RefreshInfo();
        SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxProgressEnd"));
        // Clears the selection before RefreshExp so the label drops back to 0.
        materials.Clear();
        RefreshExp();
    }


    public void Response_Material(Dictionary<byte, object> paramters)
    {
        
    }

    public override void RefreshInfo()
    {
        // Only materials with template tag 5 and a count above zero get an element, and every
        // element starts unchecked.
        itemBuffer.BeginFill(grid, prefabItem);
        foreach (KeyValuePair<string, elnovik.Material> pair in account.materialsClone)
        {
            if(pair.Value.template!=null&&pair.Value.template.tag == 5)
            {
                if (pair.Value.num >0)
                {
                    UIHeroStarElement element = itemBuffer.Pick();
                    element.material = pair.Value;
                    element.parent = this;
                    element.Refresh();
                    element.GetComponent<UICheckbox>().isChecked = false; 
                }
            }
        }
        itemBuffer.EndFill();
        RefreshExp();
        draggablePanel.ResetPosition();
        btnOk.gameObject.SetActive(true);
        bgMask.gameObject.SetActive(false);
    }

    public void OnSelect(string mid, bool chk)
    {
        if (chk)
        {
            if (!materials.Contains(mid))
                materials.Add(mid); 
            
        }
        else
        {
            if (materials.Contains(mid))
                materials.Remove(mid); 
        }

        RefreshExp();
    }

    public void OnElementCheck(string mid)
    {
        if (!materials.Contains(mid))
            materials.Add(mid);

        RefreshExp();
    }
    public void OnElementUnCheck(string mid)
    {
        if (materials.Contains(mid))
            materials.Remove(mid);

        RefreshExp();
    }
    /// <summary>
    /// Adds up the experience of all selected materials. A starExp of 1 or more counts per unit:
    /// starExp 50 with 3 units gives 150. A lower value is scaled by the hero's current exp. Every
    /// selected id must exist in the hero table and in materialsClone, or the dictionary lookup
    /// throws.
    /// </summary>
    public void RefreshExp()
    {
        int exp = 0;
        foreach (string mid in materials)
        {
            // This local hides the hero field.
            elnovik.excel.Hero hero = _ExcelSet.Instance.hero.Items[mid];
            if (_XmlSet.Instance.summonHero.starExp[hero.quality] >= 1)
            {
                exp += _XmlSet.Instance.summonHero.starExp[hero.quality] * account.materialsClone[mid].num;
            }
            else
            {
                exp += winHeroInfo.thisHero.exp * _XmlSet.Instance.summonHero.starExp[hero.quality] * account.materialsClone[mid].num;
            }

        }
        labExp.text = exp.ToString();

    }

    public void OnClick_Ok()
    {
        // Refused once the hero reaches the account level plus expExceed: with account level 20
        // and expExceed 5, a level 25 hero is refused.
        if (winHeroInfo.thisHero.level >= AccountSet.Instance.current.level + _XmlSet.Instance.accountParam.hero.expExceed)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_HeroStarEXP_Full"));

            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("Warning"));
        }
        else if (materials.Count > 0)
        {
            // The button stays hidden and the mask stays shown until RefreshInfo restores them.
            btnOk.gameObject.SetActive(false);
            bgMask.gameObject.SetActive(true);
            account.RequestAddHeroExp(winHeroInfo.thisHero.id, string.Join(",", materials.ToArray()));
            // The effect is created once and replayed on later clicks until EndShow destroys it.
            if (_fx == null)
            {
                _fx = FxLibrary.AddFx(winHeroInfo.fxPos, "fxHeroAbsorb");
            }
            else
            {
                _fx.GetComponent<ParticleSystem>().Play();
            }
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxProgressPlay"));

        }
        else
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_SelectStar"));
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("Warning"));
        }
    }
}
