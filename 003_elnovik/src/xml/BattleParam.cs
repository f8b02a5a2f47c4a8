/*
 * Turns an XML battle-settings document into typed objects that the rest of the program reads
 * through the public fields. loadData parses the string, fills Global, Stage, StakeGrade and Chat
 * directly, then hands the challenge, challenge_auto and melee elements to Bout constructors,
 * which read their own timing children. Almost every value sits in a value attribute of a named
 * child element. A missing element or attribute makes the load throw part way, and the section
 * fields already assigned by then stay in place.
 */
using System;
using System.Xml;

namespace elnovik.xml
{
    public class BattleParam : _Config
    {
        /// <summary>
        /// Each section field stays null until loadData runs, and every call replaces it with a new
        /// object.
        /// </summary>
        public Global global;

        public Stage stage;

        public Chat chat;

        /// <summary>
        /// challenge and challenge_auto share the ChallengeBout layout but are read from the
        /// challenge and challenge_auto elements respectively.
        /// </summary>
        public ChallengeBout challenge;

        public ChallengeBout challenge_auto;

        public MeleeBout melee;

        public StakeGrade stakeGrade;

        public class Global
        {
            public bool useMonsterAI;
            public bool defaultUseAI;
            public string defaultAttackSkill;
            public string defaultDefenseSkill;
        }
        public class Stage
        {
            public string newbie01;
            public string newbie02;
            public string newbie03;
            public string randomWar;
        }
        public class StakeGrade
        {
            public float attackTimeMin;
            public float attackTimeMax;
            public float perfectRange;
            public float greatRange;
        }
        public class Chat
        {
            public float time;
            public float chooseTime;
        }
        /// <summary>
        /// Shared timing block for one bout kind: root must hold readyTime, rushTime, retreatTime,
        /// manaTime, damageTime and endingTime children, each with a value attribute parsed as a
        /// float.
        /// </summary>
        public class Bout
        {
            public Bout(XmlNode root)
            {
                // Convert.ToSingle parses with the current culture, so text such as 1.5 depends on
                // the machine's decimal separator.
                ReadyTime = Convert.ToSingle(root["readyTime"].Attributes["value"].Value);
                RushTime = Convert.ToSingle(root["rushTime"].Attributes["value"].Value);
                RetreatTime = Convert.ToSingle(root["retreatTime"].Attributes["value"].Value);
                ManaTime = Convert.ToSingle(root["manaTime"].Attributes["value"].Value);
                DamageTime = Convert.ToSingle(root["damageTime"].Attributes["value"].Value);
                EndingTime = Convert.ToSingle(root["endingTime"].Attributes["value"].Value);
            }
            /// <summary>
            /// Setters are internal, so code outside this assembly sees these timings as read-only.
            /// </summary>
            public float ReadyTime { get; internal set; }
            public float RushTime { get; internal set; }
            public float RetreatTime { get; internal set; }
            public float ManaTime { get; internal set; }
            public float DamageTime { get; internal set; }
            public float EndingTime { get; internal set; }
        }
        public class ChallengeBout : Bout
        {
            public float StakeTime { get; internal set; }
            /// <summary>
            /// The base constructor runs first, so the six shared timings are read before
            /// stakeTime, and a failure in either stops construction.
            /// </summary>
            public ChallengeBout(XmlNode root)
                : base(root)
            {
                StakeTime = Convert.ToSingle(root["stakeTime"].Attributes["value"].Value);
            }
        }
        public class MeleeBout : Bout
        {
            public float GongjianTime { get; internal set; }
            public float QixieTime { get; internal set; }
            public float DaoshiTime { get; internal set; }
            public float GejiTime { get; internal set; }

            /// <summary>
            /// Melee adds four more required timing children on top of the six read by Bout.
            /// </summary>
            public MeleeBout(XmlNode root)
                : base(root)
            {
                GongjianTime = Convert.ToSingle(root["gongjianTime"].Attributes["value"].Value);
                QixieTime = Convert.ToSingle(root["qixieTime"].Attributes["value"].Value);
                DaoshiTime = Convert.ToSingle(root["daoshiTime"].Attributes["value"].Value);
                GejiTime = Convert.ToSingle(root["gejiTime"].Attributes["value"].Value);
            }
        }


        //read xml config data to a structured data
        public override void loadData(string data)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(data);
            XmlNode rootNode = xmldoc.DocumentElement;

            XmlNode globalNode = rootNode["global"];
            global = new Global();

            // Convert.ToBoolean accepts only true or false in any letter case; any other text,
            // such as 1, throws FormatException.
            global.useMonsterAI = Convert.ToBoolean(globalNode["useMonsterAI"].Attributes["value"].Value);
            global.defaultUseAI = Convert.ToBoolean(globalNode["defaultUseAI"].Attributes["value"].Value);
            // Skill identifiers are kept as the raw attribute strings with no check here.
            global.defaultAttackSkill = globalNode["defaultAttackSkill"].Attributes["value"].Value;
            global.defaultDefenseSkill = globalNode["defaultDefenseSkill"].Attributes["value"].Value;

            XmlNode stageNode = rootNode["stage"];
            stage = new Stage();

            stage.newbie01 = stageNode["newbie01"].Attributes["value"].Value;
            stage.newbie02 = stageNode["newbie02"].Attributes["value"].Value;
            stage.newbie03 = stageNode["newbie03"].Attributes["value"].Value;
            stage.randomWar = stageNode["randomWar"].Attributes["value"].Value;

            XmlNode stakeGradeNode = rootNode["stakeGrade"];
            stakeGrade = new StakeGrade();

            stakeGrade.attackTimeMin = Convert.ToSingle(stakeGradeNode["attackTimeMin"].Attributes["value"].Value);
            stakeGrade.attackTimeMax = Convert.ToSingle(stakeGradeNode["attackTimeMax"].Attributes["value"].Value);
            stakeGrade.perfectRange = Convert.ToSingle(stakeGradeNode["perfectRange"].Attributes["value"].Value);
            stakeGrade.greatRange = Convert.ToSingle(stakeGradeNode["greatRange"].Attributes["value"].Value);

            XmlNode chatNode = rootNode["chat"];
            chat = new Chat();
            chat.time = Convert.ToSingle(chatNode["time"].Attributes["value"].Value);
            chat.chooseTime = Convert.ToSingle(chatNode["chooseTime"].Attributes["value"].Value);

            // The indexer yields null when the element is absent, and the Bout constructor then
            // throws while indexing it.
            challenge = new ChallengeBout(rootNode["challenge"]);
            challenge_auto = new ChallengeBout(rootNode["challenge_auto"]);

            melee = new MeleeBout(rootNode["melee"]);
        }
    }
}
