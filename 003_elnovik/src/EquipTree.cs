/*
 * Builds a hero's fixed 14-node equipment upgrade tree from the equipTree config entry named by
 * its excel id, and passes selection and level changes on to subscribers. The constructor records
 * the owner and id, then builds every node through GenerateTree. After that it clears the
 * selection to -1, which raises selectEvent. Nodes hand level changes to OnNodeLevelChanged, which
 * raises them again as upgradeEvent.
 */
using elnovik.excel;

namespace elnovik {
    /// <summary>
    /// 装备升级树类
    /// </summary>
    public class EquipTree {
        /// <summary>
        /// 升级链
        /// </summary>
        public const int nodeNum = 14;

        /// <summary>
        /// 选中改变事件
        /// </summary>
        /// <param name="tree">升级树</param>
        /// <param name="selected">被选中的口诀下标</param>
        public delegate void SelectEvent(EquipTree tree, int selected);

        /// <summary>
        /// 口诀升级事件
        /// </summary>
        /// <param name="node">升级链节点</param>
        /// <param name="oldLevel">旧等级</param>
        public delegate void UpgradeEvent(EquipNode node, int oldLevel);


        // 选中改变时调用
        public event SelectEvent selectEvent = null;

        // 升级完毕事件
        public event UpgradeEvent upgradeEvent = null;


        /// <summary>
        /// 装备种类
        /// </summary>
        public Equip.Type type { get; private set; }

        /// <summary>
        /// 装备数组
        /// </summary>
        public EquipNode[] nodes { get; private set; }
        /// <summary>
        /// Backing field for selected; -1 means no node is chosen.
        /// </summary>
        private int _selected;

        /// <summary>
        /// excel的ID
        /// </summary>
        public string excel { get; private set; }

        /// <summary>
        /// 所属武将
        /// </summary>
        public Hero owner { get; private set; }

        /// <summary>
        /// 被选择的节点下标
        /// </summary>
        public int selected {
            get {
                return _selected;
            }
            // Every assignment raises selectEvent, even when the value does not change, and the
            // value is not checked against the range of nodes.
            set {
                _selected = value;

                if (selectEvent != null) {
                    selectEvent(this, _selected);
                }
            }
        }

        public EquipTree(Hero _owner, string excel_id) {
            owner = _owner;
            excel = excel_id;
            GenerateTree();
            // Runs after GenerateTree and goes through the property rather than the field, so it
            // raises selectEvent.
            selected = -1;
        }
        
        /// <summary>
        /// 加载Excel装备信息，装备信息是相对固定的，各个英雄用此共享数据
        /// </summary>
        private void GenerateTree() {
            // Only the entry's type is read from this lookup; excel must name an entry of the
            // equipTree config.
            var tree = _ExcelSet.Instance.equipTree.Items[excel];
            var data = _ExcelSet.Instance.equipData;
            type = (Equip.Type)tree.type;
            // The nodes form six layers: 0 alone, then 1-3, 4-6, 7-9, 10-12, and 13 alone. Each
            // node is attached to every node of the layer before it; for example, node 7 is
            // attached to 4, 5 and 6. Nodes are created in index order, so each Attach target
            // already exists, and each node is Reset before it is attached.
            nodes = new EquipNode[nodeNum];

            nodes[0] = new EquipNode(this, 0);
            nodes[0].Reset();

            nodes[1] = new EquipNode(this, 1);
            nodes[1].Reset();
            nodes[1].Attach(nodes[0]);

            nodes[2] = new EquipNode(this, 2);
            nodes[2].Reset();
            nodes[2].Attach(nodes[0]);

            nodes[3] = new EquipNode(this, 3);
            nodes[3].Reset();
            nodes[3].Attach(nodes[0]);

            nodes[4] = new EquipNode(this, 4);
            nodes[4].Reset();
            nodes[4].Attach(nodes[1]);
            nodes[4].Attach(nodes[2]);
            nodes[4].Attach(nodes[3]);

            nodes[5] = new EquipNode(this, 5);
            nodes[5].Reset();
            nodes[5].Attach(nodes[1]);
            nodes[5].Attach(nodes[2]);
            nodes[5].Attach(nodes[3]);

            nodes[6] = new EquipNode(this, 6);
            nodes[6].Reset();
            nodes[6].Attach(nodes[1]);
            nodes[6].Attach(nodes[2]);
            nodes[6].Attach(nodes[3]);

            nodes[7] = new EquipNode(this, 7);
            nodes[7].Reset();
            nodes[7].Attach(nodes[4]);
            nodes[7].Attach(nodes[5]);
            nodes[7].Attach(nodes[6]);

            nodes[8] = new EquipNode(this, 8);
            nodes[8].Reset();
            nodes[8].Attach(nodes[4]);
            nodes[8].Attach(nodes[5]);
            nodes[8].Attach(nodes[6]);

            nodes[9] = new EquipNode(this, 9);
            nodes[9].Reset();
            nodes[9].Attach(nodes[4]);
            nodes[9].Attach(nodes[5]);
            nodes[9].Attach(nodes[6]);

            nodes[10] = new EquipNode(this, 10);
            nodes[10].Reset();
            nodes[10].Attach(nodes[7]);
            nodes[10].Attach(nodes[8]);
            nodes[10].Attach(nodes[9]);

            nodes[11] = new EquipNode(this, 11);
            nodes[11].Reset();
            nodes[11].Attach(nodes[7]);
            nodes[11].Attach(nodes[8]);
            nodes[11].Attach(nodes[9]);

            nodes[12] = new EquipNode(this, 12);
            nodes[12].Reset();
            nodes[12].Attach(nodes[7]);
            nodes[12].Attach(nodes[8]);
            nodes[12].Attach(nodes[9]);

            nodes[13] = new EquipNode(this, 13);
            nodes[13].Reset();
            nodes[13].Attach(nodes[10]);
            nodes[13].Attach(nodes[11]);
            nodes[13].Attach(nodes[12]);
        }
        /// <summary>
        /// Takes a node and its previous level and raises upgradeEvent; it does nothing when no
        /// handler is subscribed.
        /// </summary>
        internal void OnNodeLevelChanged(EquipNode node, int oldLevel) {
            if (upgradeEvent != null) {
                upgradeEvent(node, oldLevel);
            }
        }
    }
}
