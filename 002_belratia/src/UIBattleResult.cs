using UnityEngine;
using belratia.client;
using elnovik;

/// <summary>
/// Shows the win or lose panel and the soldiers spent. Closing it always opens the reward window.
/// </summary>
public class UIBattleResult : UIWindow
{
    public UIBattleRewardWindow winReward;
    
    public UIWindow winWin;
    public UIWindow winLose;

    public UILabel labSoldier;

    public GsBattle battleState
    {
        get { return Client.instance.gsBattle; }
    }

    public ClientBattle battle
    {
        get { return battleState.battle; }
    }

    bool _isWin;

    public void ShowResult( bool isWin,float time)
    {
        stayTime = time;
        Open();
        _isWin = isWin;
        SfxLibrary.instance.PauseMusic(true);
        
        if (isWin)
        {
            OpenChildWindow(winWin);
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("BattleWin"));
        }
        else
        {
            OpenChildWindow(winLose);
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("BattleLose"));
        }

        // Soldiers spent is the maximum minus what is left, e.g. 1000 max with 640 left shows 360.
        int subSoldier = cslib.Math.WideInt(battle.selfTroop.soldierMax) - cslib.Math.WideInt(battle.selfTroop.soldier);
        labSoldier.text = string.Format(UITextLib.Text("ui_Soldier_Consume"),subSoldier);
    }

    protected override void OnClosed()
    {
        winReward.Open();

        // Music resumes only after a win. After a loss it stays paused.
        if ( _isWin )
        {
            SfxLibrary.instance.PauseMusic(false);
        }
    }
}
