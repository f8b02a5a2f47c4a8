using UnityEngine;
using belratia.client;

public class UIBattleSkillTroop : MonoBehaviour
{
    // UIBuilder
    public UIGrid grid;
    public UIBattleSkillHero[] heroes;


    public ClientTroop troop { get; private set; }

    public GsBattle battleState
    {
        get { return Client.instance.gsBattle; }
    }

    public ClientBattle battle
    {
        get { return battleState.battle; }
    }


    /// <summary>
    /// In a challenge only the leader group's hero is shown. In a melee every slot with a hero is
    /// shown. Any other final state leaves the slots unchanged. Assumes six groups and six panels.
    /// </summary>
    public void Show( ClientTroop _troop)
    {
        troop = _troop;

        if (battle.finalState == battle.bsChallenge)
        {
            for (int i = 0; i < 6; i++)
            {
                if (troop.leaderGroup == troop.groups[i])
                {
                    heroes[i].Show( troop.groups[i].hero as ClientHero);
                }
                else
                {
                    heroes[i].Hide();
                }
            }
        }
        else if (battle.finalState == battle.bsMelee)
        {
            for (int i = 0; i < 6; i++)
            {
                if (troop.groups[i].hero != null)
                {
                    heroes[i].Show(troop.groups[i].hero as ClientHero);
                }
                else
                {
                    heroes[i].Hide();
                }
            }
        }

        grid.Reposition();
    }
}
