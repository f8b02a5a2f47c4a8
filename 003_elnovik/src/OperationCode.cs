/*
 * Gives names to the numbers that messages carry. S2C and C2S are the one-byte top-level operation
 * codes. The nested enums supply either the sub-codes of one message family or the integer keys
 * under which that family's values are stored. Several enums hold sub-codes and keys together, so
 * their members share values and a number means something only within the message being read.
 * ParameterCode, DataKey, BattleRequestCode and SpeedUpBy add further key and option sets outside
 * the OperationCode class. Everything here is a constant, so there is no state and no call order
 * to keep.
 */
using System;

namespace elnovik
{
    /// <summary>
    /// Has no members of its own and serves only to group the nested enums, which are reached as
    /// OperationCode.S2C, OperationCode.C2SBuilding and so on.
    /// </summary>
    public class OperationCode
    {
        /// <summary>
        /// Byte-backed, so a code must stay within 0 to 255 to fit in one byte. Codes run 0 to 69
        /// with no gaps. The same name can carry another number in C2S: join is 21 here but 0
        /// there, and gameState is 12 here but 4 there. Casting a code from one enum to the other
        /// by number therefore gives the wrong name.
        /// </summary>
        public enum S2C : byte
        {
            exception = 0,                  // [G]
            accountHeadList = 1,            // [G]
            account = 2,                    // [G]
            appointAccount = 3,             // [G]
            building = 4,                   // [G]
            hero = 5,                       // [G]
            garrison = 6,                   // [G]
            march = 7,                      // [G]
            material = 8,                   // [G]
            equip = 9,                      // [G]
            mission = 10,                   // [G]
            missionOperate = 11,            // [G]
            gameState = 12,                 // [G]
            heroMenu = 13,                  // [G]
            battle = 14,                    // [G]
            serverTime = 15,                // [G]
            supplies = 16,                  // [G]
            domain = 17,                    // [G]
            tutorial = 18,                  // [G]
            attention = 19,                 // [G]
            mail = 20,                      // [G]
            join = 21,                      // [G]
            challengeHero = 22,             // [G]
            randomWar = 23,                 // [G]
            defense = 24,                   // [G]
            timer = 25,                     // [G]
            checkAccAndNick = 26,           // [GC]
            competition = 27,               // [G]
            addsoldier = 28,                // [G]
            plantHavest = 29,               // [G]
            factoryHavest = 30,             // [G]
            selectCamp = 31,                // [G]
            skill = 32,                     // [G]
            rankinglist = 33,               // [G]
            feedback = 34,                  // [G]           
            notice = 35,                    // [G]  
			activationkey = 36,				// [GC]
			orandanceHavest = 37,			// [G]
			dailysignin = 38,				// [G]
			queryrewarddaily = 39,			// [G]
            store = 40,                     // [G]
            queryAffair = 41,               // [G]
            freeHeroAffair = 42,            // [G]
            affair = 43,                    // [G]
            equipUpgradeFail = 44,          // [G]
            affairClear = 45,               // [G]
            materialFinish = 46,            // [G]
            trainingPlace = 47,             // [G]
            rmbRewardComplete = 48,         // [G]
            scrollNotice = 49,              // [G]
            charge=50,                      // [G]
            science = 51,                   // [G]
            responseTrade = 52,             // [G]
            accountQueryRepair= 53,         // [G]
            responseBehavior = 54,          // [G]
            openBox=55,                     // [GC]
            makeUp = 56,                    // [GC]
            handBook = 57,                  // [GC]
            sweepFinish = 58,               // [GC]
            returnPVPList = 59,             // [GC]
            pvpBattleEnd = 60,              // [GC]	
            SlotMachineEnd = 61,            // [G]
			ContinusLoginDayNum = 62,		//	[G]
			GetAccountInviteCode = 63,		// [G]
			UseInviteCode = 64,				// [GC]
			GetLevelRewardShow = 65,		// [G]
			GetPayRewardShow = 66,			// [G]
            ChitChat = 67,                  // [G]  
			depositSweepFinish = 68,		// [G]
            freeSweepFinish = 69,			// [G]
            /// <summary>
            /// Count follows the last code, so it is 70, the number of codes, and can size an array
            /// indexed by S2C. New codes go before it, or Count stops matching the number of codes.
            /// </summary>
            Count
        }

        /// <summary>
        /// Byte-backed like S2C, with codes 0 to 86 and no gaps. Of the names found in both enums,
        /// only equip (9), mission (10) and charge (50) have the same value in each.
        /// </summary>
        public enum C2S : byte
        {
            join = 0,							// [SC]
            login = 1,							// [SC]
            building = 2,						// [SC]
            heroSelect = 3,						// [SC]
            gameState = 4,                      // [S]
            battle = 5,                         // [S] 
            challenge = 6,                      // [SC] 
            garrison = 7,                       // [S]
            hero = 8,                           // [S]
            equip = 9,                          // [S]
            mission = 10,                       // [S]
            domain = 11,                        // [S]
            tutorial = 12,                      // [S]
            school = 13,                        // [S]
            friend = 14,                        // [S]
            logout = 15,                        // [S]
            challengeHero = 16,                 // [S]
            randomWar = 17,                     // [S]
            queryAccount = 18,                  // [SC]
            defense = 19,                       // [S]
            register = 20,                      // [SC]
            checkAccAndNick = 21,               // [SC]
            visit = 22,                         // [SC]
            assist = 23,                        // [SC]
            deleteAccount = 24,                 // [SC]
            mail = 25,                          // [SC]
            selectCamp = 26,                    // [S]
            upPrestige = 27,                    // [S]
            upRank = 28,                        // [S]
            skill = 29,                         // [S]
            rankinglist = 30,                   // [S]
            notice = 31,                        // [S]
            feedback = 32,                      // [S]
			activationkey = 33,					// [SC]
			dailysignin = 34,					// [S]
			rewarddaily=35,						// [S]
			queryrewarddaily=36,				// [S]
            store = 37,                         // [S]
            queryAffair = 38,                   // [S]
            executeAffair = 39,                 // [S]
            freeHeroAffair = 40,                // [S]
            executeAffairPass = 41,             // [S]
            executeAffairDelete = 42,           // [S]
            executeFullAffair = 43,             // [S]
            queryAffairConfirm = 44,            // [S]
            material = 45,                      // [S]
            levy = 46,                          // [S]
            rankReward = 47,                    // [S]
            upgradeSoldierLevel = 48,           // [S]
            queryRmbReward = 49,                // [S]
            charge = 50,                        // [S]
            gamePause = 51,                     // [S]
            Trade = 52,                         // [S]
            DailyMission = 53,                  // [S]
            queryBehavior = 54,                 // [S]
            queryBehaviorReward = 55,           // [S]
            requestHeroStar = 56,               // [S]
            requestFreeHeroStar = 57,           // [S]
            queryCatchHero = 58,                // [S]
            queryCatchHeroBattle = 59,          // [S]
            addHeroExp = 60,                    // [S]
            dayAndNightAction = 61,             // [S]
            combinHeroStar = 62,                // [S]
            buyAction = 63,                     // [S]
            queryNoticeAll = 64,                // [S]
            freeGetSummonItem = 65,             // [S]
            depositSummonHero = 66,             // [S]
            depositBuyHeroLimit = 67,           // [S]
            BuyTaoFaLing = 68,                  // [S]
            BuyLoyalty = 69,                    // [S]
            BuyProsperity = 70,                 // [S]      
            GetPVPList = 71,                    // [S]   
            PVPBattleStar = 72,					// [S]  
            moreDepositBuy = 73,				// [S]  
            moreDepositGet = 74,				// [S]  
            BuySlotMachineCount = 75,           // [S]
            SlotMachineStart = 76,              // [S]
            SlotMachineEnd = 77,                // [S]
			ContinusLoginDayNum = 78,			// [S]
			GetAccountInviteCode = 79,			// [S]
			UseInviteCode = 80,					// [S]
			GetInviteReword = 81,				// [S]
			GetLevelRewardShow = 82,			// [S]
			GetPayRewardShow = 83,				// [S]
			GetLevelReward = 84,				// [S]
			GetPayReward = 85,					// [S]
            ChitChat = 86,                      // [S]
            /// <summary>
            /// Count is 87, one past ChitChat at 86, and so equals the number of request codes.
            /// </summary>
            Count
        }

        /// <summary>
        /// No base type is given, so this enum and every later one except C2SChitChat is
        /// int-backed, unlike the byte-backed S2C and C2S.
        /// </summary>
        public enum C2SAffair
        {
            nightVisit = 0,
            quickGather = 1,
            conscription = 2,
            exercise = 3,
        }

        /// <summary>
        /// Only Build is given a value and the rest count up from it, so Speedup is 5, Water 9 and
        /// ChangePosition 11. Inserting or reordering a member changes the number of every member
        /// after it.
        /// </summary>
        public enum C2SBuilding
        {
            Build = 0,
            Upgrade,
            Sell,
            Produce,
            Harvest,
            Speedup,
            FreeHero,
            ChangeState,
            DraftSolider,
            Water,
            Combine,
            ChangePosition,
        }

        public enum C2SGarrison
        {
            Setup = 0,
            Query,
        }

        /// <summary>
        /// Implicit numbering from Upgrade at 0 gives Handbook 4, HandbookFirst 6 and Delete 7.
        /// </summary>
        public enum C2SHero
        {
            Upgrade = 0,
            Summon,
            SummonClearCD,
            Exchange,
            Handbook,
            HeroExchange,
            HandbookFirst,
            Delete,
        }

        /// <summary>
        /// Counting on from Operate at 0, Sweep is 4, DepositSweep 5 and FreeSweep 6.
        /// </summary>
        public enum C2SMission
        {
            Operate = 0,
            QueryMarch,
            QueryReward,
            QuerySupply,
            Sweep,
            DepositSweep,
            FreeSweep,
        }

        /// <summary>
        /// Values count up from receive at 0, so rewared is 2 and deleteInType 3.
        /// </summary>
        public enum C2SMail
        {
            receive = 0,
            delete,
            rewared,
            deleteInType,
        }

        public enum C2SSchool
        {
            Battle = 0
        }

        public enum C2SAttention
        {
            Add = 0,
            Remove,
            Find,
            RequestAttention,
            Chat,
            Assist,
        }

        public enum C2SDomain
        {
            Operate = 0,
            QueryCounties,
            QueryCities,
        }

        /// <summary>
        /// Stake is 3, Escape 4 and Manual ends the list at 5. This Stake is a sub-code, separate
        /// from the Stake class and its Type enum.
        /// </summary>
        public enum C2SBattle
        {
            Ready = 0,
            Chat,
            Qte,
            Stake,
            Escape,
            Manual
        }

        /// <summary>
        /// Seek through RobResource take 0 to 6, with Reset at 3.
        /// </summary>
        public enum C2SRandomWar
        {
            Seek = 0,
            Start,
            Prey,
            Reset, // PVP匹配重置
            Appoint,//指定匹配
            AvoidWar,//免战
            RobResource,//掠夺资源
        }

        /// <summary>
        /// Values run from Random at 0 up to Refresh at 5, with Start at 3 and ReTry at 4.
        /// </summary>
        public enum C2SChallengeHero
        {
            Random = 0,
            Reset,
            Giveup,
            Start,
            ReTry,
            Refresh,
        }

        public enum C2SDefense
        {
            Setup = 0,
            Query,
        }

        public enum C2SEquip
        {
            Upgrade = 0,
            Use,
            Break,
            DepositBreak,
        }

        public enum C2SLogin
        {
            auto = 0,
            manual = 1,
        }

        public enum C2SSkill
        {
            learn = 0,
            forget = 1,
            forgetVIP = 2,
            unlock = 3,
        }

        public enum C2SMaterial
        {
            use = 0,
            delete = 1,
        }

        public enum C2SStore
        {
            query = 0,
            buy = 1,
        }

        public enum C2STrade
        {
            tradeList = 0,
            tradeBuy = 1,
            tradeSale = 2,
        }

        public enum C2SCharge
        {
            query = 0,          // 请求充值model
            buy = 1,            // 客户端充值成功，请求购买
        }

        /// <summary>
        /// The order differs from C2SStore and C2SCharge, where query is 0. Here beginMission is 0
        /// and query is 2.
        /// </summary>
        public enum C2SDailyMission
        {
            beginMission = 0,   // 领取每日任务
            reward = 1,         // 领取完成任务的奖励
            query = 2,          // 请求每日任物的信息
        }

        /// <summary>
        /// Byte-backed like the top-level codes, so the value fits in one byte. world is 0 and
        /// whisper 1.
        /// </summary>
        public enum C2SChitChat : byte
        {
            world = 0,
            whisper = 1,
        }

        #region S2C - 子操作码定义

        public enum S2CMissionOperate
        {
            Focus = 0,
            Finish,
        }

        public enum S2CDomain
        {
            Focus = 0,
            CountyInfo,
            CityInfo
        }

        /// <summary>
        /// The sub-codes Add to Assist take 0 to 5, and the keys below restart at 0. So Account
        /// equals Add, Mode equals Remove, AttentionEventType and AttentionUser both equal
        /// FoundList at 2, and HelpTimes equals AddFans at 3. An == test therefore matches across
        /// the two groups, and Enum.ToString on a shared value may give either name.
        /// </summary>
        public enum S2CAttention
        {
            Add = 0,
            Remove,
            FoundList,
            AddFans,
            RemoveFans,
            Assist,

            // message keys; FoundList carries account ids from key 3 on
            Account = 0,
            Mode = 1,
            AttentionEventType = 2,
            /// <summary>
            /// Has the same value as AttentionEventType, so both name key 2. Which one applies
            /// depends on the message that carries it.
            /// </summary>
            AttentionUser = 2,
            HelpTimes = 3,
        }

        /// <summary>
        /// The sub-codes start at 1, so count, content and requestResult are 1 to 3 and none of
        /// them equals Mode at 0.
        /// </summary>
        public enum S2CMail
        {
            count = 1,
            content,
            requestResult,

            // message keys
            Mode = 0,
        }

        /// <summary>
        /// The sub-codes start at 1; 0 is only a message key.
        /// </summary>
        public enum S2CGarrison
        {
            /// <summary>
            /// Because the keys below also start low, sync has the same value as Mode, and remove
            /// the same as Location. A value alone cannot say which of the two is meant.
            /// </summary>
            sync = 1,
            remove = 2,

            // message keys
            Account = 0,
            Mode = 1,
            Location = 2,
        }

        public enum S2CException
        {
            reconnectFailure = 0,   //断线重连失败
            loginOverlap = 1,       //重复登陆
            accountLost = 2,        //账户丢失
        }

        public enum S2CRandomWar
        {
            Mode = 0,
            Find,
        }

        /// <summary>
        /// Stage, Fighter and Ready take 0 to 2, then AskChat is set to 4, so no member has the
        /// value 3.
        /// </summary>
        public enum S2CBattle
        {
            Stage = 0,
            Fighter,
            Ready,
            /// <summary>
            /// Every later member counts on from this 4: Bout is 7, Result 16 and StartBout 21.
            /// </summary>
            AskChat = 4,
            AskQte,
            AskStake,
            Bout,
            ChatResult,
            QteResult,
            StakeResult,
            ChallengeResult,
            Morale,
            SkillBout,
            MeleeResult,
            State,
            Result,
            Manual,
            FastChallenge,
            Skill,
            InitChallenge,
            StartBout,
        }

        /// <summary>
        /// sync and Code are both 0, and operateResult and AccountID are both 1, so the sub-codes
        /// and the keys overlap in value.
        /// </summary>
        public enum S2CSkill
        {
            sync = 0,
            operateResult,

            // message keys; sync goes on with SkillTree.SyncKey
            Code = 0,
            AccountID = 1,
            HeroID = 2,
            SkillSlot = 3,
        }

        public enum S2CStore
        {
            item = 0,
            gcBuy,
        }

        public enum SkillResult
        {
            slotSuccess = 0,
            slotFailed
        }

        /// <summary>
        /// The results start at 1 (success 1, herobusy 2, timesout 3), so they match the keys id,
        /// account and affairday. Only AccountId is 0.
        /// </summary>
        public enum S2CAffair
        {
            success = 1,
            herobusy,
            timesout,

            // keys of the affair and affairClear messages
            AccountId = 0,
            id = 1,
            account = 2,
            affairday = 3,
            heroIndex = 4,
            heroExcelID = 5,
            affairType = 6,
            star = 7,
            createtime = 8,
        }

        /// <summary>
        /// item, pay and result are 0 to 2, so pay equals Key and result equals Pack in value.
        /// Price is key 5.
        /// </summary>
        public enum S2CCharge
        {
            item = 0,
            pay,
            result,

            // keys of an item message, after the sub-code in key 0
            Key = 1,
            Pack = 2,
            PackPlus = 3,
            PackFirst = 4,
            Price = 5,
        }

        #endregion // - 子操作码定义

        /// <summary>
        /// No member is 0, so default(BoutDataType), the value of an unset field, matches neither
        /// action nor life.
        /// </summary>
        public enum BoutDataType
        {
            action = 1,
            life = 2,
        }

        #region Message keys

        /// <summary>
        /// Keys of the join request, sent before login.
        /// </summary>
        public enum C2SJoinGame
        {
            UID = 0,
            Login = 1,
            GCUID = 2,
            Name = 3,
        }

        /// <summary>
        /// Keys of the affair requests (freeHeroAffair, queryAffairConfirm).
        /// </summary>
        public enum P
        {
            PLAYER_STRING = 0,
            PLAYER_INT1 = 1,
            PLAYER_INT2 = 2,
            PLAYER_INT3 = 3,
        }

        public enum S2CAppointAccount
        {
            Account = 0,
            WatchMode = 1,
            ChangeScene = 2,
        }

        /// <summary>
        /// The building's own attributes follow from key 2 (BuildingAttributes).
        /// </summary>
        public enum S2CBuilding
        {
            Account = 0,
            Location = 1,
        }

        public enum S2CCompetition
        {
            Account = 0,
            CompetitionRank = 1,
            MatchRank = 2,
            History = 3,
            WelfareTime = 4,
            CompetitionTime = 5,
        }

        public enum S2CDefense
        {
            Account = 0,
            Abbr = 1,
        }

        public enum S2CMarch
        {
            Account = 0,
            Location = 1,
            Page = 2,
            Time = 3,
            System = 4,
        }

        public enum S2CMission
        {
            Account = 0,
            Mission = 1,
            Progress = 2,
            Status = 3,
        }

        public enum S2CScience
        {
            Account = 0,
            ScienceID = 1,
            SHString = 2,
            IntLevel = 3,
        }

        /// <summary>
        /// Holds the single key HeroID at 0. It is the only S2C key set in this region without an
        /// Account key.
        /// </summary>
        public enum S2CSelectCamp
        {
            HeroID = 0,
        }

        public enum S2CTimer
        {
            Account = 0,
            SystemId = 1,
            Time = 2,
        }

        public enum S2CTutorial
        {
            Account = 0,
            TutorialID = 1,
            Step = 2,
        }

        public enum S2CAccountQueryRepairTime
        {
            Account = 0,
            EventType = 1,
            EventData = 2,
        }

        #endregion
    }

    /// <summary>
    /// Keys of the account requests, and of the account values in replies, one Key enum per
    /// message family.
    /// </summary>
    public static class ParameterCode
    {
        /// <summary>
        /// Nested in ParameterCode, so it does not clash with OperationCode.C2SHero. Code that uses
        /// both should write the full name, for example ParameterCode.C2SHero.Key.HeroID.
        /// </summary>
        public static class C2SHero
        {
            public enum Key
            {
                SubFunction = 0,
                ID = 1,
                Num = 2,
                HeroID = 3,
                Exp = 4,
            }
        }

        public static class C2SAccount
        {
            public enum Key
            {
                Type = 0,
                Num = 1,
                Force = 2,
                Last = 3,
                ResType = 4,
            }
        }

        /// <summary>
        /// Id, Num and Args are the keys of queryAccount; the garrison keys follow those of
        /// S2CGarrison, and SelfGarrisonPos starts the six (hero, soldier) pairs.
        /// </summary>
        public static class S2CAccount
        {
            /// <summary>
            /// FreeSoldier at 3 is the first key after S2CGarrison's own keys, which end with
            /// Location at 2. SelfGarrisonPos at 5 is the last named member, and no keys after it
            /// are given names here.
            /// </summary>
            public enum Key
            {
                Id = 0,
                Num = 1,
                Args = 2,
                FreeSoldier = 3,
                SelfGarrisonSelfMasterPos = 4,
                SelfGarrisonPos = 5,
            }
        }

        public static class C2SDailyMission
        {
            public enum Key
            {
                ID = 0,
                Num = 1,
            }
        }

        public static class Tutorial
        {
            public enum Key
            {
                ID = 0,
                Value = 1,
            }
        }

        public static class C2ACInvite
        {
            public enum Key
            {
                Type = 0,
                Num = 1,
            }
        }

        public static class C2SBehavior
        {
            public enum Key
            {
                Index = 0,
            }
        }

        public static class C2SCampaign
        {
            public enum Key
            {
                CampaignID = 0,
            }
        }

        public static class C2SRank
        {
            public enum Key
            {
                Num = 0,
            }
        }
    }

    /// <summary>
    /// Keys of the hero and equip requests.
    /// </summary>
    public enum DataKey
    {
        /// <summary>
        /// The member OperationCode at key 0 belongs to this enum and is unrelated in type to the
        /// OperationCode class. HeroID, EquipType and EquipIndex follow at 1 to 3.
        /// </summary>
        OperationCode = 0,
        HeroID = 1,
        EquipType = 2,
        EquipIndex = 3,
    }

    /// <summary>
    /// Keys of the battle messages; key 0 holds the S2CBattle or C2SBattle sub-code.
    /// </summary>
    public enum BattleRequestCode
    {
        /// <summary>
        /// Keys are reused from message to message. Seven members (StageID, AId, ATroop,
        /// BattleMode, SelfWin, ManualOperate, SyncManualOperate) are all 1, AGarrisonIndex and
        /// FightPoint are both 2, and BId and StoryId are both 3. Only Code at 0 and BGarrisonIndex
        /// at 4 have a value of their own, and Enum.ToString on 1 cannot tell the others apart.
        /// </summary>
        Code = 0,
        StageID = 1,
        AId = 1,
        AGarrisonIndex = 2,
        BId = 3,
        BGarrisonIndex = 4,
        ATroop = 1,
        BattleMode = 1,
        SelfWin = 1,
        FightPoint = 2,
        StoryId = 3,
        ManualOperate = 1,
        SyncManualOperate = 1,
    }

    /// <summary>
    /// How a building speed-up is paid, key 2 of the request.
    /// </summary>
    public enum SpeedUpBy
    {
        item = 0,
        staticVal = 1,
    }
}
