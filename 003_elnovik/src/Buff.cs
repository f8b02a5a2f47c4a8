namespace elnovik
{
    /// <summary>
    /// A running buff: one buff row of the buff table, held by a hero for a number of bouts.
    /// </summary>
    public class Buff
    {
        /// <summary>
        /// The time of a buff that never runs out (innate and relation buffs).
        /// </summary>
        public const int permanentTime = -1;

        /// <summary>Buff表ID</summary>
        public string id { get; private set; }
        /// <summary>
        /// Bouts left before the buff runs out; permanentTime (-1) for a buff that never does.
        /// </summary>
        public int time { get; internal set; }
        /// <summary>Buff表数据</summary>
        public excel.Buff template { get; private set; }

        public bool permanent
        {
            get { return time == permanentTime; }
        }

        /// <summary>
        /// An ID missing from the buff table throws KeyNotFoundException, as every table lookup by
        /// ID does.
        /// </summary>
        public Buff(string buffId, int _time)
        {
            id = buffId;
            time = _time;
            template = excel._ExcelSet.Instance.buff.Items[buffId];
        }
    }
}
