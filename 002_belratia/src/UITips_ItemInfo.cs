using UnityEngine;
using elnovik;
using elnovik.excel;
using cslib;

public class UITips_ItemInfo : MonoBehaviour 
{
	public UILabel labName;
	public UISprite ico;
	public UILabel lbNum;
	
	private string _itemID;
	
	private ClientAccount self
	{
		get { return AccountSet.Instance.self; }
	}
	
	/// <summary>
	/// Shows the owned count only; each label is optional and skipped when not assigned.
	/// </summary>
	public void Refresh(string itemId)
	{
		_itemID = itemId;
		elnovik.Material mate = self.GetMaterial (itemId);
		
		if (labName != null)
		{
			labName.text = UITextLib.Text(mate.template.name) ;
		}
		if (ico != null)
		{
			ico.spriteName = mate.template.icon;
		}
		if (lbNum != null)
		{
			lbNum.text = mate.num.ToString();
		}
	}
	/// <summary>
	/// Opens the tip for the id last passed to Refresh; does nothing when the account has no such
	/// material.
	/// </summary>
	void OnClick()
	{
		elnovik.Material mate = self.GetMaterial (_itemID);
		if (mate != null)
		{
			UIManager.instance.winItemTips.Show(mate.id);
			UIMessage.SelectedShow(gameObject);
		}
	}

	/// <summary>
	/// Shows owned against required, e.g. 3 owned of 5 needed gives "3/5".
	/// </summary>
	public void Refresh (string itemId, int num)
	{
		_itemID = itemId;
		elnovik.Material mate = self.GetMaterial (itemId);
		
		if (labName != null)
		{
			labName.text = UITextLib.Text(mate.template.name) ;
		}
		if (ico != null)
		{
			ico.spriteName = mate.template.icon;
		}
		if (lbNum != null)
		{
			lbNum.text = string.Format ("{0}/{1}", mate.num, num);
		}
	}
	
	
}
