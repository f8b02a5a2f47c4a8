using UnityEngine;
using cslib;
using elnovik.excel;
using elnovik;

public class UICenterUpWindow : UIWindow 
{
#region UI Objects
    public GameObject posFx;
    public UILabel lbUpInfo;
#endregion

	//about clientaccount of self
    private ClientAccount self { get { return AccountSet.Instance.self; } }

    public override void RefreshInfo()
    {
        
        FxLibrary.AddFx(posFx, "fxUiShine");
        SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxLevelUp"));

        //要获取的兵源
        CenterData centerData = _ExcelSet.Instance.centerData.Items[self.rank.ToString()];
        // Reads the row after the current rank, so this window relies on that row existing.
        CenterData centerDataNext = _ExcelSet.Instance.centerData.Items[(self.rank + 1).ToString()];

        // Rank 0 grants 3 lands. Higher ranks report the next row's landNum minus the current row's landNum.
        int getLandNum = (self.rank < 1) ? 3 : (centerDataNext.landNum - centerData.landNum);
        lbUpInfo.text = string.Format(UITextLib.Text("ui_CenterLvUp_Info"), centerDataNext.id, centerDataNext.hero, getLandNum, centerDataNext.money, centerDataNext.soldier);
    }
}
