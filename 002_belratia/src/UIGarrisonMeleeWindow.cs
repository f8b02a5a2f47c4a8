using System;
using System.Collections.Generic;
using belratia;
using belratia.client;
using elnovik;
using elnovik.xml;

public class UIGarrisonMeleeWindow : UIWindow {
    public UIGarrisonRoot           rootWindow;
    public UIGarrisonWindow         garrisonWindow;
    public List<GarrisonRelation>   relation;
    List<GarrisonHeroGroup>         heroGroups;
    UIGarrisonEnemyHero[]           enemyHeros;

    
    private Garrison       garrison{get{return rootWindow.garrison;}}
    private Garrison       garrisonClone{get{return rootWindow.garrisonClone;}}
    private elnovik.excel.Stage stageInfo { get { return rootWindow.stageInfo; } }

    public override void RefreshInfo() {
        if (rootWindow.stageID == _XmlSet.Instance.battleParam.stage.randomWar){
            RefreshWar(); 
        }else{
            RefreshMelee();
        }
        // Relations are drawn after the slots are refreshed, in both modes.
        RefreshRelation();
    }

    void RefreshRelation() {
        foreach (var item in relation) {
            ShowARelation(item);
            ShowBRelation(item);
        }
    }

    string TranslateRelation(GarrisonRelation.ERelation result) {
        if (result == GarrisonRelation.ERelation.E_KE) return "BattleKe";
        if (result == GarrisonRelation.ERelation.E_SHENG) return "BattleSheng";
        return string.Empty;        
    }

    /// <summary>
    /// The icon on side A shows A's result against B; any result other than ke or sheng hides it.
    /// </summary>
    void ShowARelation(GarrisonRelation r) {
        string spriteName = TranslateRelation(r.A2B());
        if (string.IsNullOrEmpty(spriteName)==true){
            r.A.iconRelation.enabled = false;
        } else {
            r.A.iconRelation.spriteName = spriteName;
            r.A.iconRelation.enabled = true;
        }
    }

    /// <summary>
    /// The same rule applies to side B, using B's result against A.
    /// </summary>
    void ShowBRelation(GarrisonRelation r) {
        string spriteName = TranslateRelation(r.B2A());
        if (string.IsNullOrEmpty(spriteName) == true) {
            r.B.icoRelation.enabled = false; 
        } else {
            r.B.icoRelation.spriteName = spriteName;
            r.B.icoRelation.enabled = true;
        }
    }

    void RefreshMelee() {
        heroGroups = garrisonWindow.heroGroups;
        enemyHeros = garrisonWindow.enemyHeros;
        if (garrison == null) return;
        int indexP = 0;
        int iHeroNum = Math.Min(6, garrison.owner.heroNum);
        // All six player slots are shown, and each slot's index equals its position.
        for (int i = 0; i < 6; i++ ) {
            heroGroups[i].gameObject.SetActive(true);
            heroGroups[i].index = indexP++;
            heroGroups[i].Refresh();
        }
        indexP = 0;
        // Stage hero ids are read by position for six slots; a hero is built only for a non-null
        // id.
        for (int i = 0; i < 6; i++) {
            enemyHeros[i].heroId = stageInfo.heroes[i];
            if (stageInfo.heroes[i] != null) {
                enemyHeros[i].hero = new ClientHero(null, stageInfo.heroes[i]);
            }
            enemyHeros[i].Index = indexP++;
            enemyHeros[i].Refresh();
        }
    }

    void RefreshWar() {
        heroGroups = garrisonWindow.heroGroups;
        enemyHeros = garrisonWindow.enemyHeros;
        if (garrison == null) return;
        int indexP = 0;
        int iHeroNum = garrison.owner.freeHeroNum;
        if (garrison != garrison.owner.encounterGarrison) iHeroNum += garrison.heroNum;
        for (int i = 0; i < 6; i++) {
            heroGroups[i].gameObject.SetActive(true);
            heroGroups[i].index = indexP++;
            heroGroups[i].Refresh();
        }
        for (int i = indexP; i < 6; i++) {
            heroGroups[i].gameObject.SetActive(false);
        }
        IList<ClientHero> enemyHeroList = new List<ClientHero>();
        var enemy = Client.instance.gsRandomWar.Opponent;
        if (enemy != null) {
            // Every opponent group is added in order, with empty groups as null, so list positions
            // match enemy slots.
            foreach (var item in enemy.encounterGarrison.groups) {
                enemyHeroList.Add(item.hero as ClientHero);
            }
        }
        
        ClientHero hero = null;
        indexP = 0;
        for (int i = 0; i < 6; i++) {
            hero = i < enemyHeroList.Count ? enemyHeroList[i] : null;
            if (hero != null) {
                enemyHeros[i].hero = hero;
                enemyHeros[i].heroId = hero.id;
            }
            else {
                enemyHeros[i].heroId = string.Empty;
            }
            enemyHeros[i].Index = indexP++;
            enemyHeros[i].Refresh();
        }
    }

}
