using elnovik.excel;
using UnityEngine;

public class UIItemMessage : UIWindow 
{
	public UILabel labItemName;
	public UILabel labItemNum;
	public UISprite icoItem;
	
	private elnovik.excel.Material _item;
	private int _num;
	
	public void Show(elnovik.excel.Material item, int num)
	{
		_item = item;
		_num = num;
		stayTime = 0.5f;
		Open(true);
	}
	
	public override void RefreshInfo ()
	{
		labItemName.text = UITextLib.Text(_item.name);
		// Positive counts show green with a plus sign; zero and negatives show red, e.g. 3 gives
		// "+3", -2 gives "-2".
		labItemNum.text = _num > 0 ? string.Format("[00ff00]+{0}",_num) : string.Format("[ff0000]{0}",_num);
		icoItem.spriteName = _item.icon;
	}
}
