using UnityEngine;
using System.Collections.Generic;
using belratia.client;
using elnovik.excel;
using cslib;
using elnovik;
using System.Collections;
using elnovik.xml;

//——— 英雄进阶
public class UIHeroAdvance : UIWindow
{
    /// <summary>
    /// 英雄
    /// </summary>
    public ClientHero hero;
    /// <summary>
    /// 图像播放点
    /// </summary>
    public GameObject fxPos;
    /// <summary>
    /// 兵种名称
    /// </summary>
    public UILabel Title_Cur;
    /// <summary>
    /// 武力
    /// </summary>
    public UILabel Wu_Cur;
    /// <summary>
    /// 体力
    /// </summary>
    public UILabel Ti_Cur;
    /// <summary>
    /// 统率力
    /// </summary>
    public UILabel Tong_Cur;
    /// <summary>
    /// 智力
    /// </summary>
    public UILabel Zhi_Cur;


    /// <summary>
    /// 兵种名称
    /// </summary>
    public UILabel Title_Up;
    /// <summary>
    /// 武力
    /// </summary>
    public UILabel Wu_Up;
    /// <summary>
    /// 体力
    /// </summary>
    public UILabel Ti_Up;
    /// <summary>
    /// 统率力
    /// </summary>
    public UILabel Tong_Up;
    /// <summary>
    /// 智力
    /// </summary>
    public UILabel Zhi_Up;
    /// <summary>
    /// 激活按钮
    /// </summary>
    public UIButton btnCall;
    public UILabel btnCallLabel;
    /// <summary>
    /// 需求等级
    /// </summary>
    public UILabel labRequireLevel;
    /// <summary>
    /// 材料表
    /// </summary>
    public UIGrid grid;
    public GameObject itemPrefab;
    //必需品
    public UILabel lbHeroPartName;
    public UILabel lbHeroPartNum;
    public UISprite lbHeroPartIcon;
    /// <summary>
    /// 需要添加星数
    /// </summary>
    public GameObject upInfoRoot;
    private GridItemBuffer<RewardElement> itemBuffer = new GridItemBuffer<RewardElement>();
    private ClientAccount account
    {
        get
        {
            return hero.owner;
        }
    }

    public override void RefreshInfo()
    {
        if (hero == null)
            return;
        bool levelUp = false;
        bool canUp = false;
        // True while the hero is still below the configured maximum star grade.
        bool maxStarGrade = hero.starGrade < _XmlSet.Instance.heroParam.global.maxStarGrade;

        Ti_Cur.text = Math.RoundInt(hero.baseStrength).ToString();
        Zhi_Cur.text = Math.RoundInt(hero.baseWits).ToString();
        Tong_Cur.text = Math.RoundInt(hero.baseCommand).ToString();
        Wu_Cur.text = Math.RoundInt(hero.basePower).ToString();
        Title_Cur.text = hero.ProfessionName();

        // Set even at the maximum grade, where upInfoRoot hides it.
        Title_Up.text = ClientHero.ProfessionName(hero.template.profession, hero.starGrade + 1);
        upInfoRoot.SetActive(maxStarGrade);
        if (maxStarGrade)
        {
            // 临时平级
            ClientHero tempHero = new ClientHero(null, hero.id);
            // 更改星级
            try
            {
                tempHero.level = hero.level;
                tempHero.starGrade = hero.starGrade + 1;

                // 属性显示
                Ti_Up.text = Math.RoundInt(tempHero.baseStrength).ToString();
                Zhi_Up.text = Math.RoundInt(tempHero.baseWits).ToString();
                Tong_Up.text = Math.RoundInt(tempHero.baseCommand).ToString();
                Wu_Up.text = Math.RoundInt(tempHero.basePower).ToString();
            }
            finally
            {
                // 释放
                if (tempHero != null)
                    tempHero.Dispose();
            }
        }
        lbHeroPartName.text = UITextLib.Text(hero.GetPartMaterial().template.name);
        lbHeroPartIcon.spriteName = hero.GetPartMaterial().template.icon;
        lbHeroPartNum.text = hero.GetPartMaterial().num.ToString() + "/" + hero.GetPartRequireNum().ToString();

        // Marks the count red and blocks the advance while the hero has fewer parts than required.
        if (hero.GetPartMaterial().num < hero.GetPartRequireNum()){
            lbHeroPartNum.color = Color.red;
            canUp = false;
        }
        else {
            lbHeroPartNum.color = Color.white;
            canUp = true;
        }

        // Star effects are keyed by the next grade as text, e.g. grade 3 looks up "4".
        string key = (hero.starGrade + 1).ToString();
        HeroStarEffect starEffect = null;
        if (_ExcelSet.Instance.heroStarEffect.Items.TryGetValue(key, out starEffect))
        {
            int heroLevel = _ExcelSet.Instance.heroStarEffect.Items[key].requireLevel;
            levelUp = hero.level >= heroLevel;

            // The NGUI colour tag shows the level red when the hero is below it.
            labRequireLevel.text = (levelUp) ?
                                string.Format("{0}{1}", UITextLib.Text("ui_Base_Level"), heroLevel) :
                                string.Format("{0}[ff0000]{1}", UITextLib.Text("ui_Base_Level"), heroLevel);

            List<ResFactorItem> items = new List<ResFactorItem>();

            // A null needMaterial leaves the grid empty and skips the pack check below.
            if (starEffect.needMaterial != null){
                PackageHelper.Instance.Parse(starEffect.needMaterial, items);
            }

            // 列表
            itemBuffer.BeginFill(grid, itemPrefab);
            foreach (ResFactorItem rr in items)
            {
                RewardElement elem = itemBuffer.Pick();
                elem.SetData(rr, RewardElement.ShowType.cost);
            }
            itemBuffer.EndFill();
        }
        else {
            // With no row for the next grade, the requirement text and the material grid are
            // cleared. starEffect stays null, so the button is disabled.
            labRequireLevel.text = string.Empty;
            itemBuffer.Clear();
        }

        // All of these must hold: required level reached, grade below the maximum, enough parts, a
        // star effect row, and any listed materials in the pack.
        btnCall.isEnabled = levelUp && maxStarGrade && canUp &&
                      starEffect != null && (starEffect.needMaterial == null || account.CheckPack(starEffect.needMaterial));
    }

    private void OnClick_Advance(GameObject sender)
    {
        ClientHero.RequestUpgrade(hero.id);

        // Stays attached until a starGrade change runs ShowAdvance to its end.
        hero.attributes.changedEvent += OnHeroChangedEvent;
        CloseAllChildWindow();
    }
    private void OnClick_AddHeroStar(GameObject sender)
    {
        UIManager.instance.winHeroBook.Show(hero.id);
    }
    private void OnHeroChangedEvent(Attributes attributes, byte key, object oldValue, object newValue)
    {
        switch (key)
        {
            case 2://starGrade
                hero.gameObject.animation.Play("attack2");
                StartCoroutine(ShowAdvance());
                break;
        }
    }

    IEnumerator ShowAdvance()
    {
        // The one-second wait lets attack2 play before win, then idle is queued after win.
        yield return new WaitForSeconds(1f);
        hero.gameObject.animation.Play("win");
        hero.gameObject.animation.PlayQueued("idle");
        FxLibrary.AddFx(fxPos, "fxHeroAdvance");
        SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxLevelUp"));
        RefreshInfo();
        string mes = string.Format(UITextLib.Text("Ui_UiTips_EnhanceHero"), ClientHero.GetHeroName(hero as elnovik.Hero), hero.ProfessionName());
        UIMessage.instance.SendMes(mes);

        // The main tutorial moves one step only when its key equals the first btAdvance key,
        // compared as text.
        if (TutorialLib.instance.tutorKey(TutorialLib.Type.Main).ToString() ==
            _ExcelSet.Instance.tutorKey.Items["btAdvance"].keys[0])
        {
            TutorialLib.instance.TutorialGo(TutorialLib.Type.Main, TutorialLib.instance.tutorKey(TutorialLib.Type.Main) + 1);
        }
        UIManager.instance.winMessageBox.SendMes_ActiveHeroMainSkill(hero);
        hero.attributes.changedEvent -= OnHeroChangedEvent;
    }
}
