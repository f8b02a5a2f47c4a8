using UnityEngine;
using System.Collections.Generic;
using belratia.client;

/// <summary>
/// The relation buffs of both troops in battle: the player's on the left, the opponent's on the
/// right, for the challenge or, once the melee runs, for the melee.
/// </summary>
public class UIBattleRelationBuffWindow : UIWindow
{
    public UIAnchor leftAnchor;
    public UIAnchor rightAnchor;
    public UIGrid gridLeft;
    public UIGrid gridRight;
    public GameObject itemPrefab;

    GridItemBuffer<uiRelationBuffShow> leftBuffer = new GridItemBuffer<uiRelationBuffShow>();
    GridItemBuffer<uiRelationBuffShow> rightBuffer = new GridItemBuffer<uiRelationBuffShow>();

    public override void RefreshInfo()
    {
        ClientBattle battle = Client.instance.gsBattle.battle;
        bool melee = battle.finalState is BsMelee;
        Fill(leftBuffer, gridLeft, battle.selfTroop, melee);
        Fill(rightBuffer, gridRight, battle.enemyTroop, melee);
    }

    void Fill(GridItemBuffer<uiRelationBuffShow> buffer, UIGrid grid, ClientTroop troop, bool melee)
    {
        Dictionary<string, RelationShow> shows = melee ? troop.RelationBuffWhenMelle : troop.RelationBuffWhenChallenge;
        buffer.BeginFill(grid, itemPrefab);
        int index = 0;
        foreach (RelationShow show in shows.Values)
            buffer.Pick().SetData(index++, show);
        buffer.EndFill();
    }
}
