using System.Collections.Generic;
using belratia;
using belratia.client;
using elnovik;
using elnovik.xml;

public class UIGarrisonChallengeWindow : UIWindow {
    public UIGarrisonRoot           rootWindow;
    public UIGarrisonChallengeElement[]  uiHeros;
    public UIGarrisonChallengeElement[]  uiEnemys;

    Garrison       garrison{get{return rootWindow.garrison;}}
    Garrison       garrisonClone{get{return rootWindow.garrisonClone;}}
    elnovik.excel.Stage stageInfo { get { return rootWindow.stageInfo; } }
    List<ClientHero> heros = new List<ClientHero>();
    List<ClientHero> enemys = new List<ClientHero>();

     protected override void OnClosed() {
        base.OnClosed();
        DisposeHeroes();
    }

    /// <summary>
    /// Releases every hero listed for display and empties both lists, so each refresh starts from
    /// zero entries.
    /// </summary>
    void DisposeHeroes() {
        foreach (var item in heros) {
            if(item != null) item.DisposeIfNoOwner();
        }
        heros.Clear();
        foreach (var item in enemys) {
            if (item != null) item.DisposeIfNoOwner();
        }
        enemys.Clear();
    }

    void RefreshWar() {
        ClientHero hero = null;
        for (int i = 0; i < uiHeros.Length; i++) {
            hero = garrisonClone.leaderGroup.hero as ClientHero;
            uiHeros[i].refresh(hero);
        }
        var enemy = Client.instance.gsRandomWar.Opponent;
        if (enemy != null) {
            // The enemy leader is listed first, and any group holding that same hero is skipped so
            // it appears once.
            var enemyMaster = enemy.encounterGarrison.leaderGroup.hero as ClientHero;
            if(enemyMaster != null)
                enemys.Add(enemyMaster);
            foreach (var item in enemy.encounterGarrison.groups) {
                if(item.hero != enemyMaster)
                    enemys.Add(item.hero as ClientHero);
            }
        }
        for (int i = 0; i < uiEnemys.Length; i++) {
            // Slots past the end of the enemy list show the lock state.
            if (uiEnemys[i] != null) uiEnemys[i].refresh(i < enemys.Count ? enemys[i] : null);
        }
    }

    void RefreshChanllenge() {
        ClientHero hero = null;
        for (int i = 0; i < uiHeros.Length; i++) {
            hero = garrisonClone.leaderGroup.hero as ClientHero;
            uiHeros[i].refresh(hero);
        }
        string heroId = string.Empty;
        for (int i = 0; i < stageInfo.heroes.Count; i++) {
            heroId = stageInfo.heroes[i];
            if (heroId != null) {
                // These heroes are built with no owner from the stage's hero id and are passed to
                // DisposeIfNoOwner on the next refresh or on close.
                ClientHero characterHero = new ClientHero(null, heroId);
                enemys.Add(characterHero);
            }
        }

        for (int i = 0; i < uiEnemys.Length; i++) {
            if (uiEnemys[i] != null) uiEnemys[i].refresh(i < enemys.Count ? enemys[i] : null);
        }
    }

    /// <summary>
    /// With no leader in the clone, masterPos moves to a group holding a hero; if several hold one,
    /// the last in groups order wins.
    /// </summary>
    void RefreshMaster() {
        if (garrisonClone.leaderGroup.hero == null) {
            foreach (var item in garrisonClone.groups) {
                if (item != null && item.hero != null) {
                    garrisonClone.masterPos = item.position;
                }
            }
        }
    }

    public override void RefreshInfo() {
        if (garrison == null) return;
        if (garrisonClone == null) return;
        // Heroes from the previous refresh are released before the lists are refilled.
        DisposeHeroes();
        RefreshMaster();
        if (rootWindow.stageID == _XmlSet.Instance.battleParam.stage.randomWar) {
            RefreshWar();
        } else {
            RefreshChanllenge();
        }
    }
}
