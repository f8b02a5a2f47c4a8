using System;
using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// One line a troop leader says in a stage's battle when an event happens.
    /// </summary>
    public class StageChat : ExcelItem
    {
        /// <summary>
        /// Whose line it is for an event raised for a pair of troops.
        /// </summary>
        public enum ObjectType
        {
            host = 0,
            target = 1,
        }

        /// <summary>
        /// The battle moments that raise lines.
        /// </summary>
        public enum Event
        {
            BATTLE_ANIM_START = 0,
            BATTLE_BIDTIME_START,
            BATTLE_QTE_START,
            BATTLE_QTE_END,
            BATTLE_ACC_CLASH,
            BATTLE_VICTORY_END_START,
        }

        /// <summary>关卡ID</summary>
        public string stageID { get; private set; }
        /// <summary>The speaking hero's ID (the leader of the troop)</summary>
        public string heroID { get; private set; }
        /// <summary>1: the attacker, 2: the defender, anything else: both</summary>
        public int side { get; private set; }
        /// <summary>The earliest bout (inclusive)</summary>
        public int boutMin { get; private set; }
        /// <summary>The latest bout (inclusive)</summary>
        public int boutMax { get; private set; }
        public ObjectType objType { get; private set; }
        public Event eventType { get; private set; }
        /// <summary>文本ID</summary>
        public string textID { get; private set; }
        /// <summary>The delay (seconds)</summary>
        public float delayTime { get; private set; }

        /// <summary>
        /// Nine cells, in the order of the properties. The two enum cells take the member name or
        /// its number; an empty one gives the zero member, and an unknown one throws.
        /// </summary>
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 9)
                return false;

            stageID = NullOrData(data.Dequeue());
            heroID = NullOrData(data.Dequeue());
            side = Convert.ToInt32(data.Dequeue());
            boutMin = Convert.ToInt32(data.Dequeue());
            boutMax = Convert.ToInt32(data.Dequeue());
            var objType = NullOrData(data.Dequeue());
            this.objType = objType == null ? 0 : (ObjectType)Enum.Parse(typeof(ObjectType), objType);
            var eventType = NullOrData(data.Dequeue());
            this.eventType = eventType == null ? 0 : (Event)Enum.Parse(typeof(Event), eventType);
            textID = NullOrData(data.Dequeue());
            delayTime = Convert.ToSingle(data.Dequeue());
            return true;
        }
    }
}
