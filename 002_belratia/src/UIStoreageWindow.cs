using System.Collections.Generic;
using elnovik;
using UnityEngine;
using elnovik.excel;
using elnovik.xml;

/// <summary>
/// Storage screen. It lists the account's materials in a pooled grid, filtered by tag, and lets the
/// selected item be used or deleted.
/// </summary>
public class UIStoreageWindow : UIWindow
{

    public UIPanel confirmPanel;
    public UIGrid grid;
    public GameObject packPrefeb;

    public UILabel lbDescription;

	public UIButton btDel;
	public UIButton btUse;
    public UILabel labUse;

    public BelratiaDraggablePanel draggablePanel;
    public UIStorageRewardWindow winReward;

    GridItemBuffer<UIStoreageElement> itemBuffer = new GridItemBuffer<UIStoreageElement>();
    UIStoreageElement selected;

    private ClientAccount _currentAccount
    {
        get { return AccountSet.Instance.self; }
    }
    elnovik.excel.VIP vipRecord;

    protected override void OnOpen()
    {
        // The VIP row is cached on open because CheckMaterial compares action power and tokens
        // against its caps.
        vipRecord = _ExcelSet.Instance.vip.Items[_currentAccount.vip.ToString()];
        // Added here and removed in OnClose, so finished material operations refresh the list only
        // while the window is open. Removing a new delegate of the same method still unsubscribes
        // it.
        Client.instance.response[OperationCode.S2C.materialFinish].Event += new Client.ResponseHandler.EventWrapper.ResponseEvent(Response_MaterialFinish);
        
        base.OnOpen();
    }
    protected override void OnClose()
    {
        Client.instance.response[OperationCode.S2C.materialFinish].Event -= new Client.ResponseHandler.EventWrapper.ResponseEvent(Response_MaterialFinish);
        
        base.OnClose();
    }
    public int displayType;

    public override void RefreshInfo()
    {
        // BeginFill and EndFill bracket the pass, and each Pick hands out a pooled element.
        itemBuffer.BeginFill(grid, packPrefeb);
        foreach (var material in _currentAccount.materialsClone)
        {
            // Entries with an empty id or the literal "null", or ids missing from the material
            // table, are skipped before the table is indexed.
            if (string.IsNullOrEmpty(material.Value.id) || material.Value.id == "null") continue;
            if (!_ExcelSet.Instance.material.Items.ContainsKey(material.Value.id)) continue;

            var excel = _ExcelSet.Instance.material.Items[material.Value.id];

            if (material.Value.num <= 0) continue;
			// displayType 0 shows every tag. Any other value shows only materials with that tag.
			if (displayType != 0 && excel.tag != displayType) continue;

            if (!excel.canDisplay) continue;

            var packel = itemBuffer.Pick();
            packel.checkBox.radioButtonRoot = grid.gameObject.transform;
            packel.Show(material.Value);                    //show icon
            packel.winStoreage = this;                    //set callback storeagewindow     
            packel.checkBox.isChecked = false;
        }

        itemBuffer.EndFill();

        // The buttons and description follow the selection. With nothing selected, both buttons
        // are hidden and the text is cleared.
        if (selected != null)
        {
            var curMat = _ExcelSet.Instance.material.Items[selected.material.id];
            btUse.gameObject.SetActive(curMat.canUse);
            btDel.gameObject.SetActive(curMat.canDelete);

            lbDescription.text = UITextLib.Text(curMat.description);
        }
        else
        {
            btUse.gameObject.SetActive(false);
            btDel.gameObject.SetActive(false);
            lbDescription.text = string.Empty;
        }
    }

    public void OnPackSelected(object param)
    {
        selected = param as UIStoreageElement;

        RefreshInfo();

		// Tag 4 items get the "break" caption on the use button instead of "use".
		if (selected.material.template.tag == 4)
		{
			labUse.text = UITextLib.Text("ui_material_break");
		}
		else
		{
			labUse.text = UITextLib.Text("ui_material_use");
		}
    }

    public void btnUse_Click(GameObject sender)
    {
        UIMessage.SelectedShow(sender);

        if (selected == null) return;

		var currentMat = _ExcelSet.Instance.material.Items[selected.material.id];

		if (!currentMat.canUse)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Storage_NoForUse"));
			return;
		}

		// useType 0 and 2 check the group's caps first. useType 1 is a box that may need its key
		// item in stock.
		if (currentMat.useType == 0)
		{
			if (!CheckMaterial(currentMat.usedMaterialGroup)) return;
			
			_currentAccount.MaterialUse(selected.material.id);
		}
		else if(currentMat.useType == 1)
		{
			var curBox = _XmlSet.Instance.boxConfig.Boxes[currentMat.id];

			//if key
			if (!string.IsNullOrEmpty(curBox.boxKey))
			{
				if (_currentAccount.GetMaterial(curBox.boxKey).num <= 0)
				{
					var boxKey = _ExcelSet.Instance.material.Items[curBox.boxKey];
					UIMessage.instance.SendMes(string.Format("缺少物品：{0}", UITextLib.Text(boxKey.name)));
					return;
				}
			}

			_currentAccount.MaterialUse(selected.material.id);
		}
		else if (currentMat.useType == 2)
		{
			if (!CheckMaterial(currentMat.usedMaterialGroup)) return;
			_currentAccount.MaterialUse(selected.material.id);
		}
    }

    public void btnDelete_Click(GameObject sender)
    {
        // Nothing is deleted here. Deletion happens only in ConfirmOk.
        NGUITools.SetActive(confirmPanel.gameObject, true);
    }

	public void Response_MaterialFinish(Dictionary<byte, object> parameters)
	{
		RefreshInfo();
	}
	
	/// <summary>
	/// Returns false when using the group would exceed a cap: action power or tokens at the VIP
	/// limit, or challenges at their max. Each failing cap sends its own message. An empty or
	/// unknown group passes.
	/// </summary>
	public bool CheckMaterial(string rewardPack)
	{
		bool Okey = true;

		if (!string.IsNullOrEmpty(rewardPack))
		{
			if (_ExcelSet.Instance.materialGroup.Items.ContainsKey(rewardPack))
			{
				var curRewardPack = _ExcelSet.Instance.materialGroup.Items[rewardPack];

				if ((curRewardPack.action != 0) &&(_currentAccount.actionPower >= this.vipRecord.action))
				{
					UIMessage.instance.SendMes(UITextLib.Text("ui_Storage_FullAction"));
					Okey = false;
				}

				if ((curRewardPack.token != 0) && (_currentAccount.againstToken >= this.vipRecord.token))
				{
					UIMessage.instance.SendMes(UITextLib.Text("ui_Storage_FullToken"));
					Okey = false;
				}

				if ((curRewardPack.challengeTimes != 0) && (_currentAccount.challengeTimes >= _currentAccount.maxChallenge))
				{
					UIMessage.instance.SendMes(UITextLib.Text("ui_Storage_FullYanWu"));
					Okey = false;
				}
			}
		}

		return Okey;
	}

    public void ChangeStoreType(GameObject go)
    {
        var param = go.GetComponent<UIButtonMessageParam>();
        displayType = param.paramInt;

        // Switching tabs clears the selection, because the selected element may be filtered out.
        // The list then springs back to its origin.
        if (selected != null)
        {
            selected.checkBox.isChecked = false;
            selected.OnActivate(false);
            selected = null;
        }

        SpringPanel.Begin(draggablePanel.gameObject, Vector3.zero, 6.28f);
        RefreshInfo();
        
    }

    /// <summary>
    /// canDelete is checked again here. If it fails, the message is shown and the confirm panel
    /// stays open.
    /// </summary>
    public void ConfirmOk()
    {
        if (selected != null)
        {
            var curMat = _ExcelSet.Instance.material.Items[selected.material.id];
            if (!curMat.canDelete)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Storage_NoForDelete"));
                return;
            }

            UIMessage.instance.SendMes(UITextLib.Text("ui_Storage_Delete"));
            _currentAccount.MaterialDelete(selected.material.id);
        }

        NGUITools.SetActive(confirmPanel.gameObject, false);
    }

    public void ConfirmCancle()
    {
        NGUITools.SetActive(confirmPanel.gameObject, false);
    }
}
