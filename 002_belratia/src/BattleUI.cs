using UnityEngine;
using System.Collections.Generic;
using belratia.client;

/// <summary>
/// Battle screen (Scene_Battle.btUI): both troops' panels, the action bar, the skill and relation
/// buff windows, chat lines, ready marks, the mode choice and the results. GestureExecutor and
/// QteExecutor sit on the same object.
/// </summary>
public class BattleUI : MonoBehaviour
{
    const float chatTime = 2f;
    const float resultTime = 3f;

    public UIBattleTroopInfo winSelfInfo;
    public UIBattleTroopInfo winEnemyInfo;
    public UIBattleActionWindow winBtAction;
    public UIBattleSkillWindow battleSkillWindow;
    public UIBattleRelationBuffWindow battleRelationBuffWindow;

    public UIMessageWindow winChatSelf;
    public UIMessageWindow winChatEnemy;
    public UIWindow winModeCtrl;
    public UIChallengeResult winChallengeResult;
    public UIBattleResult winResult;

    public GameObject objSelfReady;
    public GameObject objArmyReady;
    public UILabel labBout;

    GsBattle battleState
    {
        get { return Client.instance.gsBattle; }
    }

    public void SetSelfReady(bool ready)
    {
        objSelfReady.SetActive(ready);
    }

    public void SetArmyReady(bool ready)
    {
        objArmyReady.SetActive(ready);
    }

    /// <summary>
    /// Shows a line of the hero on its side: the opponent's on the enemy side. A text key is
    /// shown as its text.
    /// </summary>
    public void ShowChat(string heroID, string text, bool isEnemy)
    {
        UIMessageWindow win = isEnemy ? winChatEnemy : winChatSelf;
        win.icoMes.spriteName = ClientHero.GetHeroRes(heroID);
        win.Show(UITextLib.Text(text) ?? text, chatTime);
    }

    public void StartChallenge()
    {
        winSelfInfo.Open();
        winEnemyInfo.Open();
        winBtAction.Open();
        UpdateBoutInfo();
    }

    /// <summary>
    /// The melee shows each hero's hp over the hero, so the challenge panels close.
    /// </summary>
    public void StartMelee()
    {
        winBtAction.Close();
        winSelfInfo.Close();
        winEnemyInfo.Close();
    }

    public void UpdateBoutInfo()
    {
        labBout.text = battleState.boutIndex.ToString();
    }

    public void ShowChallengeResult()
    {
        winChallengeResult.Open();
    }

    /// <summary>
    /// Offers manual or automatic play for chooseTime seconds; without a choice the server keeps
    /// its own.
    /// </summary>
    public void ShowBattleModeCtrl(float chooseTime)
    {
        winModeCtrl.stayTime = chooseTime;
        winModeCtrl.Open();
    }

    void OnClick_Manual(GameObject sender)
    {
        ChooseMode(true);
    }

    void OnClick_Auto(GameObject sender)
    {
        ChooseMode(false);
    }

    void ChooseMode(bool manual)
    {
        if (winModeCtrl.state != UIWindow.State.Opened)
            return;
        battleState.RequestManual(manual);
        winModeCtrl.Close();
    }

    /// <summary>
    /// Shows the result, then the rewards of rewardPack drawn with chanceList. Server responses
    /// wait until the reward window closes (it resumes them).
    /// </summary>
    public void OnBattleEnd(bool isWin, string rewardPack, int fightPoint, List<float> chanceList)
    {
        Client.instance.SuspendResponse();

        UIBattleRewardWindow winReward = winResult.winReward;
        winReward.isWin = isWin;
        winReward.rewardPack = rewardPack;
        winReward.fightPoint = fightPoint;
        winReward.chanceList = chanceList;

        winResult.ShowResult(isWin, resultTime);
    }
}
