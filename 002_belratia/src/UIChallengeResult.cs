using UnityEngine;
using elnovik;
using belratia.client;

public class UIChallengeResult : UIWindow
{
    public GameObject bgWin;
    public GameObject bgLose;
    public UILabel labMorale_self;
    public UILabel labMorale_enemy;
    public UILabel labBuffer_self;
    public UILabel labBuffer_enemy;

    public GsBattle battleState
    {
        get { return Client.instance.gsBattle; }
    }

    public ClientBattle battle
    {
        get { return battleState.battle; }
    }

    /// <summary>
    /// Server responses are held while this window is open. OnClose resumes them.
    /// </summary>
    protected override void OnOpen()
    {
        Client.instance.SuspendResponse();
    }

    public override void RefreshInfo()
    {
        if (battleState == null)
            return;

        // The opponent is whichever troop is not the player's.
        ClientTroop troop = battle.selfTroop == battle.troopA ? battle.troopB : battle.troopA;
        bool isWin = battle.selfTroop.winChallenge;
        bgWin.SetActive(isWin);
        bgLose.SetActive(!isWin);
        // One morale value is used for both sides: the opponent's on a win and the player's own on
        // a loss. The two labels differ only by the flipped win flag.
        float morale = !isWin ? battle.selfTroop.morale : troop.morale;
        labMorale_self.text = MoraleString(morale, isWin);
        labMorale_enemy.text = MoraleString(morale, !isWin);

        float moraleAttackFactor = Battle.CalcMoraleAttackFactor(battle.selfTroop, battle.enemyTroop);
        float moraleDefenceFactor = Battle.CalcMoraleDefenseFactor(battle.selfTroop, battle.enemyTroop);
  
        float moraleAttackFactorOpponent = Battle.CalcMoraleAttackFactor(battle.enemyTroop, battle.selfTroop);
        float moraleDefenceFactorOpponent = Battle.CalcMoraleDefenseFactor(battle.enemyTroop, battle.selfTroop);
        // Factors become whole percentages by truncation, e.g. an attack factor of 1.2 shows 20 on
        // a win and 0.85 shows 15 on a loss. The opponent's loss value is floored at 0, so a
        // factor above 1 shows 0.
        labBuffer_self.text = isWin ? 
            string.Format(UITextLib.Text("ui_MoraleBuffer_Win"), (int)((moraleAttackFactor - 1f) * 100f)) : 
            string.Format(UITextLib.Text("ui_MoraleBuffer_Lose"), (int)((1f - moraleAttackFactor) * 100f));
        labBuffer_enemy.text = !isWin ?
            string.Format(UITextLib.Text("ui_MoraleBuffer_Win"), (int)((moraleAttackFactorOpponent - 1f) * 100f)) :
            string.Format(UITextLib.Text("ui_MoraleBuffer_Lose"), (int)(System.Math.Max(0f, 1f - moraleAttackFactorOpponent) * 100f));

    }

    /// <summary>
    /// At or below 0.25 is the first tier, at or below 0.75 the second, and above that the third.
    /// For example 0.5 gives the second tier.
    /// </summary>
    string MoraleString(float morale,bool isWin)
    {
        if (isWin)
        {
            if (morale <= 0.25)
            {
                return UITextLib.Text("ui_MoraleResult_Up1st");
            }
            else if (morale <= 0.75)
            {
                return UITextLib.Text("ui_MoraleResult_Up2nd");
            }
            else
            {
                 return UITextLib.Text("ui_MoraleResult_Up3rd");
            }
        }
        else
        {
            if (morale <= 0.25)
            {
                return UITextLib.Text("ui_MoraleResult_Down1st");
            }
            else if (morale <= 0.75)
            {
                return UITextLib.Text("ui_MoraleResult_Down2nd");
            }
            else
            {
                return UITextLib.Text("ui_MoraleResult_Down3rd");
            }
        }
    }

    void OnClick()
    {
        Close();
    }

    protected override void OnClose()
    {
        Client.instance.ResumeResponse();
    }
}
