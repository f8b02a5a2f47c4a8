using UnityEngine;

public class UIBuildingInfoWindow : UIWindow
{
    public ClientBuilding thisBuilding;

    public UILabel labName;
    public UILabel labDesc;
    public UILabel labLv;
    public UISprite icoBuild;
    public TweenPosition twPos;

    public float xOffset;

    public override void RefreshInfo()
    {
        if (thisBuilding == null)
            return;

        // 显示偏移
        twPos.to = new Vector3(xOffset, 0, 0);

        labName.text = UITextLib.Text(thisBuilding.template.name);
        labDesc.text = UITextLib.Text(thisBuilding.template.description);
        labLv.text = thisBuilding.template.level.ToString();
        // The icon sprite name is the prefab name with "_Icon" appended.
        icoBuild.spriteName = thisBuilding.template.unityPrefab + "_Icon";
    }
}
