/*
 * Holds a troop's data: an id and owning account from construction, a mission name, remaining time
 * and an optional garrison.
 */
namespace elnovik
{
    /// <summary>
    /// 部队数据
    /// </summary>
    public class March
    {
        public int id = 0;
        public string mission;
        public float leftTime;

        public Garrison garrison = null;  

        protected Account owner = null;

        public March(Account _owner, int _id)
        {
            owner = _owner;
            id = _id;
        }
    }
}
