using UnityEngine;
using belratia.client;

public class UIBattleSkillWindow : UIWindow
{
    // UIBuilder
    public UIBattleSkillTroop skillTroopSelf;
    public UIBattleSkillTroop skillTroopOpponent;

    public GsBattle battleState
    {
        get { return Client.instance.gsBattle; }
    }

    public ClientBattle battle
    {
        get { return battleState.battle; }
    }

    /// <summary>
    /// Both overrides are empty, so the base open and close never run from here. Only RefreshInfo
    /// fills the two troops.
    /// </summary>
    public override void Open()
    {
    }

    public override void Close()
    {
    }

    public override void RefreshInfo()
    {
        skillTroopSelf.Show(battle.selfTroop);
        skillTroopOpponent.Show(battle.enemyTroop);
    }

}
