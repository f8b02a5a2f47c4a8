/*
 * Tracks the quantity of one material held by an owner. The constructor finds the material's
 * template by id in the _ExcelSet material table.
 */
using elnovik.excel;

namespace elnovik
{
    /// <summary>
    /// 材料实例
    /// 
    /// 材料实例只保存材料累积量，材料模板是通过the_Excel_Gen生成的。
    /// 
    /// 拥有者可以把材料添加到实例上，也可以从实例上扣除。
    /// </summary>
    public class Material
    {
        /// <summary>
        /// 材料数量
        /// </summary>
        public int num
        {
            get;
            set;
        }

        /// <summary>
        /// 材料对应模板的关键字
        /// </summary>
        public string id
        {
            get;
            private set;
        }
        /// <summary>
        /// 材料对应的模板
        /// </summary>
        public elnovik.excel.Material template
        {
            get { return this._template; }
        }
        private elnovik.excel.Material _template = null;

        public Material(string _id)
        {
            this.id = _id;
            // When the id has no entry, template stays null, so callers must check it before
            // reading template data.
            if (!_ExcelSet.Instance.material.Items.TryGetValue(this.id, out this._template))
            {
                this._template = null;
            }
        }
    }
}
