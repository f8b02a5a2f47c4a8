using System.Collections.Generic;
using cslib;
using elnovik.excel;
using elnovik.xml;

namespace elnovik {
	/*
		装备节点
		1.和等级/global.xml/upgradeLevel/有关
	 */
	public class EquipNode {
		private
		int _level = 0;

		public int level {
			get { return _level; }
			set {
				var _tree = _ExcelSet.Instance.equipTree.Items[owner.excel];
				var _data = _ExcelSet.Instance.equipData;

				if (_level == value) return;

				int old = _level;

				// Advance links only go forward, so lowering the level rebuilds from the base item
				// at level 0.
				if (_level > value) Reset();

				while (_level < value) {
					_level++;
					// Level 1 keeps the base item from Reset; each step above it follows one
					// advance link, so going from 0 to 3 follows two.
					if (_level > 1) equip = _data.Items[equip.advance];
				}

				if (prevNodes != null) {
					foreach (var node in prevNodes) {
						node.Refresh();
					}
				}
				// Later nodes unlock from this node's level, so they re-check their active state.
				if (nextNodes != null) {
					foreach (var node in nextNodes) {
						node.Refresh();
					}
				}

				owner.OnNodeLevelChanged(this, old);
			}
		}

		public bool active { get; private set; }

		public EquipData equip { get; private set; }

		public EquipTree owner { get; private set; }

		public int index { get; private set; }

		public List<EquipNode> prevNodes { get; private set; }

		public List<EquipNode> nextNodes { get; private set; }

		public EquipNode(EquipTree _owner, int _index) {
			owner = _owner;
			index = _index;
			active = true;
			prevNodes = new List<EquipNode>();
			nextNodes = new List<EquipNode>();
		}

		public void Attach(EquipNode prev) {
			prevNodes.Add(prev);
			prev.nextNodes.Add(this);

			Refresh();
		}

		public void Refresh() {
			active = IsActive();
		}

		private bool IsActive() {
			var param = _XmlSet.Instance.equipParam;

			// A node with no predecessor is always active.
			if (prevNodes.Count == 0) return true;

			foreach (var node in prevNodes) {
				if (node.level >= param.global.upgradeLevel) return true;
			}

			return false;
		}

		public void Reset() {
			var equipTree = _ExcelSet.Instance.equipTree.Items[owner.excel];
			var equipData = _ExcelSet.Instance.equipData;

			equip = equipData.Items[equipTree.nodes[index]];
			_level = 0;
		}
	}
}
