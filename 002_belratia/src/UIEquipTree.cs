using UnityEngine;
using elnovik.excel;
using cslib;
using belratia.client;
using elnovik;
using elnovik.xml;

//——— 装备树
public class UIEquipTree : MonoBehaviour {

    // 窗口
    public UIEquipWindow winEquip;

    //类型
    public Equip.Type equipType;

    //子节点
    public UIEquipNode[] uiNodes;

    //有效性
    private bool valid = true;
    
    void Start () {
        // 引用窗口
        if (winEquip == null){
            // Falls back to the nearest parent window when none is assigned.
            winEquip = NGUITools.FindInParents<UIEquipWindow>(gameObject);
        }
        Refresh();
    }

    // 刷新节点
    public void Refresh()
    {
        // 验证
        bool newValid = winEquip.hero.equips != null && winEquip.hero.equips.ContainsKey(equipType);
        // valid starts true, so a first Refresh with no tree hides the nodes; later calls toggle
        // them only when validity changes.
        if (newValid != valid)
        {
            foreach (UIEquipNode child in uiNodes)
                NGUITools.SetActive(child.gameObject, newValid);
            valid = newValid;
        }
        if (!newValid)
            return;

        // 刷新
        elnovik.EquipTree tree = winEquip.hero.equips[equipType];
        for (int i = 0; i < tree.nodes.Length; i++)
        {
        }

    }
    
    /// <summary>
    /// Disabling the tree destroys it for good, so it has to be created again to show it.
    /// </summary>
    private void OnDisable()
    {
        // 销毁自己
        NGUITools.Destroy(gameObject);
    }
}
