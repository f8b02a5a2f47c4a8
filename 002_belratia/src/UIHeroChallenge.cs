using System.Collections;
using UnityEngine;

/// <summary>
/// Practice-challenge screen: the hero's model and tips, practice rewards, and the cost of a reset.
/// </summary>
public class UIHeroChallenge : UIWindow
{
    public Transform heroPos;
    public UIHeroTips winHeroTips;
    public UIPracticeReward uiReward;
    public UIPracticeFinish uiFinish;
    public UILabel labResetCost;
    public UIMutexGameObject uiMutexObj;
    private GameObject objHero;

    private ClientAccount self
    {
        get
        {
            return AccountSet.Instance.self;
        }
    }

    public override void RefreshInfo()
    {
        RefreshCost();
    }

    private void RefreshCost()
    {
        labResetCost.text = self.challengeCostFlush.ToString();
        // Equal money still counts as affordable; the cost turns red only when money is below
        // challengeCostFlush.
        labResetCost.color = self.money >= self.challengeCostFlush ? Color.white : Color.red;
    }

    public void SetHero(belratia.client.ClientHero hero)
    {
        if (objHero != null)
            UnityEngine.Object.Destroy(objHero);
        Open(true);
        this.winHeroTips.thisHero = hero;
        OpenChildWindow((UIWindow)this.winHeroTips, true);
        this.StartCoroutine(CreatHeroModel(hero));
    }

    public void SetReward(string packID)
    {
        this.uiReward.Show(packID);
    }

    public void SetFinishReward(string packID)
    {
        uiFinish.packID = packID;
        uiFinish.Open();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // lastWin chooses which of the mutually exclusive groups is shown.
        this.uiMutexObj.SwitchGroup(Client.instance.gsPractice.lastWin);
    }

    protected override void OnClose()
    {
        base.OnClose();
        if (objHero != null)
            UnityEngine.Object.Destroy((Object)objHero);
    }

    private IEnumerator CreatHeroModel(belratia.client.ClientHero hero)
    {
        if (objHero != null)
            Object.Destroy((Object)objHero);
        // Object.Destroy takes effect at the end of the frame, so the new model is spawned only
        // after the old one is gone.
        yield return (object)new WaitForEndOfFrame();
        hero.CreateInstance(this.heroPos.position);
        hero.gameObject.animation.Play("win");
        hero.gameObject.animation.PlayQueued("idle");
        objHero = hero.gameObject;
    }
}
