using UnityEngine;
using elnovik.excel;
using elnovik;

public class UIEquipNode : MonoBehaviour 
{	
    public int index;
	public UISprite icoEquip;
    public UILabel labEquipLv;
    public UISprite backGround;	
	public UISprite icoEquiped;
	public UIEquipWindow winEquip;

	private EquipNode _node;
	private bool _selected;

	
	public void RefreshInfo(elnovik.EquipTree tree)
	{
		_node = tree.nodes[index];
		icoEquip.spriteName = _node.equip.name;
		
		// Inactive nodes are dimmed to 30% grey.
		icoEquip.color = _node.active ? Color.white : new Color (0.3f, 0.3f, 0.3f);
		
		labEquipLv.enabled = _node.level > 0;
		labEquipLv.text = _node.level.ToString();
		// The equipped mark needs the node made and selected in its tree.
		icoEquiped.enabled = (_node.level > 0) && tree.selected == index;
	}
	
	void OnClick()
	{
		if (!_selected) OnSelected();
	}
	
	/// <summary>
	/// One node is selected per window: the current one is deselected before this one takes its
	/// place and opens its info.
	/// </summary>
	public void OnSelected()
	{
		if (_selected) return;
		if (winEquip.curSelectedNode != null)
		{
			winEquip.curSelectedNode.CancleSelected();
		}
		
		winEquip.curSelectedNode = this;
		
		backGround.color = new Color (0, 1, 0);
		
		winEquip.OpenEquipInfo(index);
		_selected = true;		
	}
	
	public void CancleSelected()
	{
		if (!_selected) return;
		
		backGround.color = new Color (1, 1, 1);
		
		_selected = false;
	}
	
	/// <summary>
	/// Disabling deselects, so the green highlight is not left on a hidden node.
	/// </summary>
	void OnDisable()
	{
		CancleSelected();
	}

}
