using UnityEngine;
using System.Collections.Generic;
using elnovik.excel;
using elnovik.xml;
using elnovik;
using belratia.client;

/// <summary>
/// Moves the selected building to a neighbouring slot, or sells it, with the required item and
/// deposit shown.
/// </summary>
public class UIBuildingMove : UIWindow
{
    public UISprite icoMaterial;
    public UISprite icoDeposit;
    public UIButton btLeft;
    public UIButton btUp;
    public UIButton btRight;
    public UIButton btDown;

    // count need and have
    public UILabel lbMoveMaterialCount_have;
    public UILabel lbMoveMaterialCount_need; // always 1

    public UILabel lbDepositHave;
    public UILabel lbDepositNeed;

    public GameObject SellNeedDepositBox;
    public GameObject SellButton;

    /// <summary>
    /// -1 means no neighbour in that direction. A field keeps its last value when later hidden, and
    /// only the button visibility changes.
    /// </summary>
    int leftPosition = -1;
    int upPosition = -1;
    int rightPosition = -1;
    int downPosition = -1;

    /// <summary>
    /// An empty configured id becomes null, which means moving needs no item. This is read once,
    /// when the component is created.
    /// </summary>
    string idNeedMaterial = (_XmlSet.Instance.manorParam.global.buildingMoveItem == string.Empty) ? null : _XmlSet.Instance.manorParam.global.buildingMoveItem;

    private ClientAccount account
    {
        get{ return BuildingControler.currentSelected.owner; }
    }

    ClientBuilding building
    {
        get{ return BuildingControler.currentSelected; }
    }

    public override void RefreshInfo()
    {
        if (building == null)
        {
            Close();
            return;
        }

        // The circle position table is keyed by the building position converted to a string.
        BuildCirclePosition position = _ExcelSet.Instance.buildCirclePosition.Items[building.position.ToString()];
        // A direction is offered only toward a valid slot (0 or more) that holds one of the
        // account's buildings.
        if (position.LeftPosition >= 0 && account.buildingsClone.ContainsKey(position.LeftPosition))
        {
            leftPosition = position.LeftPosition;
            NGUITools.SetActive(btLeft.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(btLeft.gameObject, false);
        }
        if (position.UpPosition >= 0 && account.buildingsClone.ContainsKey(position.UpPosition))
        {
            upPosition = position.UpPosition;
            NGUITools.SetActive(btUp.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(btUp.gameObject, false);
        }
        if (position.RightPosition >= 0 && account.buildingsClone.ContainsKey(position.RightPosition))
        {
            rightPosition = position.RightPosition;
            NGUITools.SetActive(btRight.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(btRight.gameObject, false);
        }
        if (position.DownPosition >= 0 && account.buildingsClone.ContainsKey(position.DownPosition))
        {
            downPosition = position.DownPosition;
            NGUITools.SetActive(btDown.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(btDown.gameObject, false);
        }

        // materia use item
        if (idNeedMaterial == null)
        {
            NGUITools.SetActive(icoMaterial.gameObject, false);
            NGUITools.SetActive(lbMoveMaterialCount_have.gameObject, false);
            NGUITools.SetActive(lbMoveMaterialCount_need.gameObject, false);
        }
        else
        {
            // A material the account does not hold counts as 0.
            int count = account.materialsClone.ContainsKey(idNeedMaterial) ? account.materialsClone[idNeedMaterial].num : 0;
            elnovik.excel.Material need = _ExcelSet.Instance.material.Items[idNeedMaterial];
            icoMaterial.spriteName = need.icon;
            icoMaterial.MakePixelPerfect();
            // A move always uses one item.
            lbMoveMaterialCount_need.text = "/1";
            lbMoveMaterialCount_have.text = count.ToString();
            if (count <= 0)
            {
                UITextLib.MarkText(lbMoveMaterialCount_have, UITextLib.MarkType.Red);
            }
            else
            {
                UITextLib.MarkText(lbMoveMaterialCount_have, UITextLib.MarkType.White);
            }
        }

        // Selling needs a sellable building and a player level at least the "sellBuild" level.
        // Otherwise both sell widgets are hidden and the deposit part is skipped.
        if (building.IsSellable() && _ExcelSet.Instance.tutorKey.Items["sellBuild"].level <= AccountSet.Instance.self.level)
        {
            NGUITools.SetActive(SellNeedDepositBox, true);
            NGUITools.SetActive(SellButton, true);
        }
        else
        {
            NGUITools.SetActive(SellNeedDepositBox, false);
            NGUITools.SetActive(SellButton, false);
            return;
        }
        // A zero or negative deposit cost hides the deposit box while keeping the sell button.
        if (building.SellNeedDeposit <= 0)
        {
            NGUITools.SetActive(SellNeedDepositBox, false);
        }
        else
        {
            NGUITools.SetActive(SellNeedDepositBox, true);
            lbDepositNeed.text = building.SellNeedDeposit.ToString();
            lbDepositHave.text = "/" + building.owner.deposit.ToString();
            if (building.owner.deposit < building.SellNeedDeposit)
            {
                UITextLib.MarkText(lbDepositHave, UITextLib.MarkType.Red);
            }
            else
            {
                UITextLib.MarkText(lbDepositHave, UITextLib.MarkType.White);
            }
        }
    }

    void OnClick_left()
    {
        if (Valigate())
        {
            building.RequestChangePosition(leftPosition);
        }
    }
    void OnClick_up()
    {
        if (Valigate())
        {
            building.RequestChangePosition(upPosition);
        }
    }
    void OnClick_right()
    {
        if (Valigate())
        {
            building.RequestChangePosition(rightPosition);
        }
    }
    void OnClick_down()
    {
        if (Valigate())
        {
            building.RequestChangePosition(downPosition);
        }
    }

    /// <summary>
    /// Passes when no item is needed. Otherwise at least one item is required, and a message is
    /// shown when it is missing.
    /// </summary>
    bool Valigate()
    {
        bool result = true;

        if (idNeedMaterial == null)
            return result;

        int count = account.materialsClone.ContainsKey(idNeedMaterial) ? account.materialsClone[idNeedMaterial].num : 0;

        if (count <= 0)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Building_NoMoveMaterial"));
            result = false;
        }

        return result;
    }

    void OnClick()
    {
        if (building == null)
        {
            Close();
            return;
        }

        // The deposit is checked on the client before any request is sent.
        if (building.owner.deposit < building.SellNeedDeposit)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoRMB"));
            return;
        }

        // The request carries the position under key 0 and the Sell code under key 1, the
        // same layout as the barren-land request in UIBuildingStateWindow.
        Dictionary<byte, object> requestData = new Dictionary<byte, object>();
        requestData[(byte)0] = building.position;
        requestData[(byte)1] = OperationCode.C2SBuilding.Sell;
        Client.instance.SendRequest((byte)OperationCode.C2S.building, requestData);

        SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxBuildDestroy"));

        // The building is deselected right after the request, without waiting for a reply.
        building.controller.CancleSelected();
    }
}
