/*
 * One science record: its ids, owning account, level, and a saved flag that starts false.
 */
namespace elnovik {
    /// <summary>
    /// 科技对象类
    /// </summary>
    public class Science {
        public int id;

        public uint account;

        public string science_id;

        public int level;

        public bool isSaved = false;
    }
}
