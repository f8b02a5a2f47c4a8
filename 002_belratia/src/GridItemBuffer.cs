using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Reuses grid children between refreshes. Call BeginFill, then Pick once per row, then EndFill to
/// hide the leftovers. Items are hidden, never destroyed.
/// </summary>
public class GridItemBuffer<T> where T : MonoBehaviour
{
	UIGrid grid;
	GameObject itemPrefab;
	
	int index;
	List<Item> _items = new List<Item>();

	public ReadOnlyCollection<Item> items {
		get {
			return _items.AsReadOnly();
		}
	}

	public int visibleNum {
		get {
			int num = 0;
			foreach (Item item in _items) {
				num += item.visible ? 1 : 0;
			}
			return num;
		}
	}

	public class Item
	{
		bool _visible;

		public bool visible {
			get {
				return _visible;
			}
			set {
				_visible = value;
				NGUITools.SetActive (element.gameObject, _visible);
			}
		}

		public T element;

		public Item(T _element, int _index)
		{
			_visible = true;
			element = _element;
			// Zero-padded names such as item00007 keep creation order when the grid sorts children
			// by name.
			this.element.gameObject.name = "item" + _index.ToString ("D5");
		}
	}

	public void BeginFill (UIGrid _grid, GameObject _itemPrefab)
	{
		this.grid = _grid;
		this.itemPrefab = _itemPrefab;
		this.index = 0;
	}

	public void EndFill ()
	{
		for (int i=index; i<this._items.Count; i++) {
			this._items[i].visible = false;
		}

		grid.Reposition();
	}

	/// <summary>
	/// Leaves index as it is, so Pick continues after the last filled item.
	/// </summary>
	public void BeginAppend (UIGrid _grid, GameObject _itemPrefab)
	{
		this.grid = _grid;
		this.itemPrefab = _itemPrefab;
	}

	public void EndAppend ()
	{
		grid.Reposition();
	}

	public T Pick ()
	{
		Item item = null;

		if (index < _items.Count) {
			item = _items [index];
		} else {

			GameObject obj = NGUITools.AddChild (grid.gameObject, itemPrefab);
			item = new Item (obj.GetComponent<T> (), index);
			_items.Add (item);
		}

		index++;
		item.visible = true;

		return item.element;
	}

	public void Hide(Item item)
	{
		item.visible = false;
		grid.Reposition ();
	}

	public void Hide(T element)
	{
		Item item = _items.Find (delegate (Item i) {
			return (i.element == element);
		});
		if (item != null) {
			item.visible = false;
			grid.Reposition ();
		}
	}

	/// <summary>
	/// Hides every item and resets index without repositioning the grid.
	/// </summary>
	public void Clear ()
	{
		foreach (Item item in _items) {
			item.visible = false;
		}
		index = 0;
	}
}
