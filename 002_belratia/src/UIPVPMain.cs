using System;
using UnityEngine;
using elnovik;
using elnovik.xml;

public class UIPVPMain : UIWindow {
    public UILabel lbPVPNum;
    public UILabel lbStartTime;
    public UILabel lbInfo;
    public UILabel lbHeroNum;
    public UILabel lbTips;
    public UIGrid rootHeroList;
    public GameObject uiHeroList;
    public UIPVPWindow pvpWindow;
    public ClientAccount self { get { return AccountSet.Instance.self; } }

    private GridItemBuffer<UIHeroList> itemBuffer = new GridItemBuffer<UIHeroList>();
 
    public void RefreshMainInfo() 
    {
        // The second comma field of PVPCountLevelAndCount is the daily limit: with "5,10" and
        // pvpCount 3 this shows "3/10". A value without a comma throws.
        lbPVPNum.text = self.pvpCount.ToString() + "/" + self.PVPCountLevelAndCount.Split(',')[1];
        lbStartTime.text = UITextLib.Text("ui_HeroFight_LordInfo02") + _XmlSet.Instance.accountParam.PVPBeginTime.ToString() + ":00-" + _XmlSet.Instance.accountParam.PVPEndTime.ToString() + ":00";
        // Shows the next level's first field and how many more battles it allows: current "5,10"
        // and next "8,12" give 8 and 2.
        lbInfo.text = string.Format(UITextLib.Text("ui_HeroFight_LordInfo01"), self.PVPCountNextLevelAndCount.Split(',')[0], (Convert.ToInt32(self.PVPCountNextLevelAndCount.Split(',')[1])) - ((Convert.ToInt32(self.PVPCountLevelAndCount.Split(',')[1]))));

        itemBuffer.BeginFill(rootHeroList, uiHeroList);
        int count = 0;
        foreach (var item in self.heroesClone.Keys)
        {
            // Only quality 3 heroes at or above the configured hero level are listed.
            if (self.heroesClone[item].template.quality == 3 && self.heroesClone[item].level >= _XmlSet.Instance.accountParam.PVPBeginLevel_Hero)
            {
                UIHeroList pbHeroList = itemBuffer.Pick();
                pbHeroList.hero = self.heroesClone[item] as belratia.client.ClientHero;
                pbHeroList.winParent = pvpWindow;
                count++;
            }
        }
        itemBuffer.EndFill();

       

        // Shows eligible heroes over the total hero count.
        lbHeroNum.text = string.Format("{0}{1}", UITextLib.Text("ui_HeroFight_Info03"), count.ToString() + "/" + self.heroNum.ToString());


        // The tip is shown only when no hero qualifies.
        if (count > 0)
        {
            lbTips.gameObject.SetActive(false);
        }
        else
        {
            lbTips.gameObject.SetActive(true);
        }
    }
}
