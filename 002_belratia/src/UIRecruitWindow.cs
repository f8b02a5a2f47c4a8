using System;
using UnityEngine;
using elnovik;
using elnovik.xml;
using elnovik.excel;
using belratia.client;

/// <summary>
/// Hero-led recruiting with food (product slot 0) or drafting with gold (product slot 2) at the
/// selected building.
/// </summary>
public class UIRecruitWindow : UIWindow
{
  public UISprite icoSelectedHero;
  public UILabel labHeroName;
  public UILabel labKeyAttrName;
  public UILabel labCurSolider;
  public UILabel labRecruitOutput;
  public UILabel labDraftOutput;
  public UILabel labPayFood;
  public UILabel labTime;
  public UILabel labLoyalty;
  public UILabel labPayGold;

  public UIBuildHero winBdHero;

  public UILabel labPrompt;
  public UIButton btFoodRecruit;
  public UIButton btGoldDraft;
  public UILabel labDraftLimit;
  private Product _draftGold;
  private Product _recruitFood;

  private ClientAccount account { get { return AccountSet.Instance.current; } }

  protected override void OnOpen()
  {
    labPrompt.text = UITextLib.Text("ui_Prompt_SelectHero_Recruit");
  }

  public override void RefreshInfo()
  {
    var bd = BuildingControler.currentSelected;
    winBdHero.winParent = this;
    winBdHero.bdType = bd.type;
    labKeyAttrName.text = winBdHero.GetKeyAttrName();
    _draftGold = _ExcelSet.Instance.product.Items[bd.template.products[2]];
    _recruitFood = _ExcelSet.Instance.product.Items[bd.template.products[0]];

    ManorParam.Prosperity pr = _XmlSet.Instance.manorParam.prosperity;
    // Loyalty loss is sqrt(standard / increase × loyalty) / decrease, truncated. With standard
    // 100, increase 4, loyalty 16 and decrease 2: sqrt(400) is 20, divided by 2 is 10, shown as
    // "-10".
    var loyaltyBalance = (int)(Math.Sqrt(pr.standard / pr.increase * account.loyalty) / pr.decrease);
    labLoyalty.text = string.Format("-{0}", loyaltyBalance);

    labCurSolider.text = account.soldier.ToString();

    var charming = 1f;
    if (winBdHero.curSelectHero != null)
    {
      var calcParam = _ExcelSet.Instance.calcParam.Items["HeroOperate"];
      // The hero bonus is output × power × calcParam[1], truncated. Output 100, power 50 and a
      // factor of 0.01 give "+50".
      charming = winBdHero.curSelectHero.power * calcParam[1];
      var prosperityFactor = account.prosperityFactor;
      labRecruitOutput.text = string.Format("[ffffff]{0}[00ff00]+{1}", _recruitFood.output, (int)(_recruitFood.output * charming));
      labDraftOutput.text = string.Format("[ffffff]{0}[00ff00]+{1}", _draftGold.output, (int)(_draftGold.output * charming));
    }
    else
    {
      labRecruitOutput.text = "+0";
      labDraftOutput.text = "+0";
    }

    labTime.text = UIMessage.TimeDisplay(_recruitFood.time);

    if (winBdHero.curSelectHero == null)
    {
      icoSelectedHero.spriteName = "IcoPlusbg";
      labHeroName.text = string.Empty;
    }
    else
    {
      icoSelectedHero.spriteName = ClientHero.GetHeroRes(winBdHero.curSelectHero.id);
      labHeroName.text = ClientHero.GetHeroName(winBdHero.curSelectHero);
    }

    icoSelectedHero.MakePixelPerfect();

    // Both buttons need a hero. Whether they are enabled depends on affordability, and red cost
    // text matches a disabled button.
    var isShow = (winBdHero.curSelectHero != null);
    btFoodRecruit.gameObject.SetActive(isShow);
    btGoldDraft.gameObject.SetActive(isShow);

    btFoodRecruit.isEnabled = (account.food >= _recruitFood.price);
    btGoldDraft.isEnabled = (account.money >= _draftGold.price);

    labPayFood.text = string.Format("{0}/{1}", _recruitFood.price, account.food);
    labPayGold.text = string.Format("{0}/{1}", _draftGold.price, account.money);
    labPayFood.color = btFoodRecruit.isEnabled ? Color.white : Color.red;
    labPayGold.color = btGoldDraft.isEnabled ? Color.white : Color.red;

    // Drafting needs building level 5. This runs after the hero check, so it decides the draft
    // button's final visibility.
    if (bd.template.level < 5)
    {
      btGoldDraft.gameObject.SetActive(false);
      labDraftLimit.text = UITextLib.Text("ui_Prompt_Require") + ":Lv5";
    }
    else
    {
      labDraftLimit.text = string.Empty;
      btGoldDraft.gameObject.SetActive(true);
    }
  }

  private void OnClick_SelectHero(GameObject sender)
  {
    UIMessage.SelectedShow(sender);
    labPrompt.text = string.Empty;
    OpenChildWindow(winBdHero);
  }

  void OnClick_GoldDraft()
  {
    if (winBdHero.curSelectHero == null)
    {
      UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_SelectHero"));
      return;
    }
    var bd = BuildingControler.currentSelected;
    // The price is checked again on click because resources may have changed since RefreshInfo.
    if (account.money < _draftGold.price)
    {
      UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoMoney"), UITextLib.MarkType.Red);
    }
    else
    {
      bd.RequestDraftSolider(bd.template.products[2], winBdHero.curSelectHero.id);
        // After the request, the hero choice and building selection are cleared. The tutorial chat
        // starts half a second later.
        UIMessage.instance.StartDelayCall(0.5f, () => {
            TutorialLib.instance.StartMissionChat("recruit");
        });
        winBdHero.curSelectHero = null;
      BuildingControler.currentSelected.controller.CancleSelected();
    }
  }

  /// <summary>
  /// Same flow as drafting, but paid with food through a state change to WORKING.
  /// </summary>
  void OnClick_FoodRecruit()
  {
    if (winBdHero.curSelectHero == null)
    {
      UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_SelectHero"));
      return;
    }
    var bd = BuildingControler.currentSelected;
    if (account.food < _recruitFood.price)
    {
      UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoFood"), UITextLib.MarkType.Red);
    }
    else
    {
      bd.RequestChangeState(bd.template.products[0], elnovik.Building.State.WORK, winBdHero.curSelectHero.id);
        UIMessage.instance.StartDelayCall(0.5f, () => {
            TutorialLib.instance.StartMissionChat("recruit");
        });
        winBdHero.curSelectHero = null;
      BuildingControler.currentSelected.controller.CancleSelected();
    }
  }
}
