using System;
using System.Collections.Generic;
using System.Linq;
using elnovik.excel;
using elnovik.xml;

namespace elnovik
{
    /// <summary>
    /// The game's account model over cslib.Account. It holds what the server syncs (the
    /// attributes, heroes, buildings, garrisons, materials, ...) and the rules the client reads
    /// from the tables. Each *Clone property returns a copy, so a caller may change the account
    /// while walking it.
    /// </summary>
    public abstract class Account : cslib.Account
    {
        #region Enum
        /// <summary>
        /// The account's state, carried as an int in AccountHead.
        /// </summary>
        public enum AccountState
        {
            Activate = 0,
            /// <summary>
            /// Deactivated: the head cannot start a game.
            /// </summary>
            DeActivate = 1,
        }

        /// <summary>
        /// The camp, cast from an int cell (excel Commodity, xml HeroInit.camp). None is 0, the camp of
        /// an account that has not chosen yet.
        /// </summary>
        public enum CampKey
        {
            None = 0,
            Wei = 1,
            Shu = 2,
            Wu = 3,
        }

        /// <summary>
        /// The VIP level: the vip attribute, which is also the key of the vip table row.
        /// </summary>
        public enum VipLevel
        {
            none = 0,
        }

        /// <summary>
        /// The type of a Query entry, and of the Receive that answers it: Attribute takes
        /// SyncKeys, Hero takes hero IDs.
        /// </summary>
        public enum QueryCategory
        {
            Attribute = 0,
            Hero = 1,
            Garrison = 2,
            Competition = 4,
        }

        /// <summary>
        /// Keys of a reply that reports a change to the account: the account id, what changed
        /// (for the material message, the material ID) and the new amount.
        /// </summary>
        public enum ResponseParameterKey : byte
        {
            account = 0,
            reason = 1,
            num = 2,
        }

        /// <summary>
        /// The keys of the account message, each a property of the account (see
        /// AccountAttributes). The message carries the account id under id.
        /// </summary>
        public enum SyncKey : byte
        {
            id = 0,
            name = 1,
            nickname = 2,
            camp = 3,
            level = 4,
            exp = 5,
            money = 6,
            wood = 7,
            food = 8,
            deposit = 9,
            landNum = 10,
            vip = 11,
            vipCreatetime = 12,
            rank = 13,
            prosperity = 14,
            loyalty = 15,
            soldierLevel = 16,
            leadingRole = 17,
            heroNum = 18,
            luck = 19,
            actionPower = 20,
            liveness = 21,
            fighting = 22,
            soldier = 23,
            score = 24,
            levy = 25,
            levyForce = 26,
            prestigeLevel = 27,
            prestigeExp = 28,
            affairTimes = 29,
            encounterGarrisonID = 30,
            extraActionPower = 31,
            profileID = 32,
            protectRes = 33,
            againstToken = 34,
            challengeTimes = 35,
            maxChallenge = 36,
            challengeCostMoney = 37,
            challengeCostFlush = 38,
            catchHero = 39,
            catchHeroToday = 40,
            tradeTimes = 41,
            preyTimes = 42,
            fastSupplyTime = 43,
            sweepCount = 44,
            depositSweepCount = 45,
            SweepCostDeposit = 46,
            depositRobCount = 47,
            depositRobCost = 48,
            depositNoticeCost = 49,
            pvpCount = 50,
            rmbActionBuyCount = 51,
            BuyActionCostDeposit = 52,
            buyTaoFaLingCount = 53,
            BuyTaoFaLingCostDeposit = 54,
            BuyHeroLimitCostDeposit = 55,
            RecoverProsperityAndLoyaltyCost = 56,
            prosperityMax = 57,
            loyaltyMax = 58,
            prosperityFactor = 59,
            restoreDay = 60,
            restoreNight = 61,
            paid = 62,
            paidActive = 63,
            payrewarded = 64,
            signDays = 65,
            buyHeroLimitNum = 66,
            dailyMissionID = 67,
            dailyMissionState = 68,
            dailyBehaviorCount = 69,
            moreDeposit = 70,
            moreDepositToday = 71,
            slotMachineCount = 72,
            slotMachineBuyCount = 73,
            equipTimes = 74,
            reapTimes = 75,
            RobTimes = 76,
            assistTimes = 77,
            competitionRank = 78,
            compositeRank = 79,
            fightingRank = 80,
            foodRank = 81,
            levelRank = 82,
            moneyRank = 83,
            MaxGarrisonHeroNum = 84,
        }
        #endregion

        #region Const
        /// <summary>
        /// The value of a finished tutorial, above every step; a tutorial with no record reads as
        /// finished.
        /// </summary>
        public const int tutorialFinishValue = int.MaxValue;

        /// <summary>
        /// The material ID in a material group that stands for the account's leading role.
        /// </summary>
        public const string defaultHeroMaterial = "Hero_Default";
        #endregion

        #region Event
        public delegate void HeroChangedEvent(Account account, Hero hero, bool add);
        /// <summary>
        /// Raised after a hero is added (add true) or removed (add false).
        /// </summary>
        public event HeroChangedEvent heroChangedEvent = null;
        #endregion

        #region Synced attributes
        public AccountAttributes attributes { get; private set; }

        public string name { get; set; }
        public string nickname { get; set; }
        public CampKey camp { get; set; }
        public int level { get; set; }
        public int exp { get; set; }
        public int money { get; set; }
        public int wood { get; set; }
        public int food { get; set; }
        /// <summary>
        /// Gold, the paid currency.
        /// </summary>
        public int deposit { get; set; }
        /// <summary>
        /// The number of plots: buildings holds positions 0 to landNum - 1.
        /// </summary>
        public int landNum { get; set; }
        /// <summary>
        /// VIP level, the key of the vip table row.
        /// </summary>
        public int vip { get; set; }
        public DateTime vipCreatetime { get; set; }
        /// <summary>
        /// The hall rank, zero-based; the key of the centerData row.
        /// </summary>
        public int rank { get; set; }
        public int prosperity { get; set; }
        public int loyalty { get; set; }
        public int soldierLevel { get; set; }
        /// <summary>
        /// The leading role's hero ID; null until a role is created.
        /// </summary>
        public string leadingRole { get; set; }
        public int heroNum { get; set; }
        public int luck { get; set; }
        /// <summary>
        /// 行动力
        /// </summary>
        public int actionPower { get; set; }
        public int liveness { get; set; }
        public int fighting { get; set; }
        public int soldier { get; set; }
        public int score { get; set; }
        /// <summary>
        /// Normal levies left today.
        /// </summary>
        public int levy { get; set; }
        /// <summary>
        /// Forced levies left today.
        /// </summary>
        public int levyForce { get; set; }
        public int prestigeLevel { get; set; }
        public int prestigeExp { get; set; }
        public int affairTimes { get; set; }
        /// <summary>
        /// Key of the garrison that meets attackers (see encounterGarrison).
        /// </summary>
        public int encounterGarrisonID { get; set; }
        /// <summary>
        /// Extra actions gained by assisting friends.
        /// </summary>
        public int extraActionPower { get; set; }
        public int profileID { get; set; }
        public int protectRes { get; set; }
        /// <summary>
        /// 讨伐令
        /// </summary>
        public int againstToken { get; set; }
        public int challengeTimes { get; set; }
        public int maxChallenge { get; set; }
        public int challengeCostMoney { get; set; }
        public int challengeCostFlush { get; set; }
        public int catchHero { get; set; }
        public int catchHeroToday { get; set; }
        public int tradeTimes { get; set; }
        public int preyTimes { get; set; }
        public int fastSupplyTime { get; set; }
        public int sweepCount { get; set; }
        public int depositSweepCount { get; set; }
        public int SweepCostDeposit { get; set; }
        public int depositRobCount { get; set; }
        public int depositRobCost { get; set; }
        public int depositNoticeCost { get; set; }
        public int pvpCount { get; set; }
        public int rmbActionBuyCount { get; set; }
        public int BuyActionCostDeposit { get; set; }
        public int buyTaoFaLingCount { get; set; }
        public int BuyTaoFaLingCostDeposit { get; set; }
        public int BuyHeroLimitCostDeposit { get; set; }
        public int RecoverProsperityAndLoyaltyCost { get; set; }
        public int prosperityMax { get; set; }
        public int loyaltyMax { get; set; }
        /// <summary>
        /// Scales the output of tax and draft products.
        /// </summary>
        public float prosperityFactor { get; set; }
        public int restoreDay { get; set; }
        public int restoreNight { get; set; }
        public int paid { get; set; }
        public int paidActive { get; set; }
        /// <summary>
        /// IDs of the top-up rewards taken, comma separated.
        /// </summary>
        public string payrewarded { get; set; }
        /// <summary>
        /// The sign-in days, as JSON.
        /// </summary>
        public string signDays { get; set; }
        /// <summary>
        /// Hero slots bought above the rank's limit.
        /// </summary>
        public int buyHeroLimitNum { get; set; }
        public int dailyMissionID { get; set; }
        public int dailyMissionState { get; set; }
        public int dailyBehaviorCount { get; set; }
        public int moreDeposit { get; set; }
        public int moreDepositToday { get; set; }
        /// <summary>
        /// Spins played.
        /// </summary>
        public int slotMachineCount { get; set; }
        /// <summary>
        /// Spins bought.
        /// </summary>
        public int slotMachineBuyCount { get; set; }
        public int equipTimes { get; set; }
        public int reapTimes { get; set; }
        public int RobTimes { get; set; }
        public int assistTimes { get; set; }
        public int competitionRank { get; set; }
        public int compositeRank { get; set; }
        public int fightingRank { get; set; }
        public int foodRank { get; set; }
        public int levelRank { get; set; }
        public int moneyRank { get; set; }
        public int MaxGarrisonHeroNum { get; set; }
        #endregion

        #region Data
        /// <summary>
        /// 竞技
        /// </summary>
        public Competition competition { get; private set; }

        /// <summary>
        /// The day's affairs, keyed by hero index.
        /// </summary>
        public Dictionary<int, DayAffair> dayAffairs = new Dictionary<int, DayAffair>();

        private MissionTree _missionTree = null;
        /// <summary>
        /// Built by NewMissionTree on first use, from the mission table.
        /// </summary>
        public MissionTree missionTree
        {
            get
            {
                if (_missionTree == null)
                    _missionTree = NewMissionTree();
                return _missionTree;
            }
        }

        private Dictionary<string, Hero> heroes = new Dictionary<string, Hero>();
        private Dictionary<int, Building> buildings = new Dictionary<int, Building>();
        private Dictionary<int, Garrison> garrisons = new Dictionary<int, Garrison>();
        protected Dictionary<string, Science> sciences = new Dictionary<string, Science>();
        private Dictionary<string, Material> materials = new Dictionary<string, Material>();
        private Dictionary<int, March> marches = new Dictionary<int, March>();
        private Dictionary<int, Timer> timers = new Dictionary<int, Timer>();
        private Dictionary<string, Tutorial> tutorials = new Dictionary<string, Tutorial>();
        private Dictionary<string, Defense> defenses = new Dictionary<string, Defense>();
        private List<Attention> attentions = new List<Attention>();
        private List<Fans> fans = new List<Fans>();

        /// <summary>
        /// Keyed by hero ID.
        /// </summary>
        public Dictionary<string, Hero> heroesClone
        {
            get { lock (heroes) return new Dictionary<string, Hero>(heroes); }
        }
        /// <summary>
        /// Keyed by position.
        /// </summary>
        public Dictionary<int, Building> buildingsClone
        {
            get { lock (buildings) return new Dictionary<int, Building>(buildings); }
        }
        /// <summary>
        /// Keyed by garrison key (location).
        /// </summary>
        public Dictionary<int, Garrison> garrisonsClone
        {
            get { lock (garrisons) return new Dictionary<int, Garrison>(garrisons); }
        }
        /// <summary>
        /// Keyed by science id (science_id).
        /// </summary>
        public Dictionary<string, Science> sciencesClone
        {
            get { lock (sciences) return new Dictionary<string, Science>(sciences); }
        }
        /// <summary>
        /// Keyed by material ID. A material used up stays with num 0.
        /// </summary>
        public Dictionary<string, Material> materialsClone
        {
            get { lock (materials) return new Dictionary<string, Material>(materials); }
        }
        /// <summary>
        /// Keyed by march ID.
        /// </summary>
        public Dictionary<int, March> marchDataClone
        {
            get { lock (marches) return new Dictionary<int, March>(marches); }
        }
        /// <summary>
        /// Keyed by timer key; each value counts down to 0.
        /// </summary>
        public Dictionary<int, Timer> timersClone
        {
            get { lock (timers) return new Dictionary<int, Timer>(timers); }
        }
        /// <summary>
        /// The accounts this one follows, in the order they were added.
        /// </summary>
        public List<Attention> attentionsClone
        {
            get { lock (attentions) return new List<Attention>(attentions); }
        }

        /// <summary>
        /// The garrison at encounterGarrisonID, or null while the account has none there.
        /// </summary>
        public Garrison encounterGarrison
        {
            get
            {
                Garrison garrison;
                lock (garrisons) return garrisons.TryGetValue(encounterGarrisonID, out garrison) ? garrison : null;
            }
        }
        #endregion

        #region Rules
        /// <summary>
        /// The vip table row of the account's vip level.
        /// </summary>
        public VIP vipRecord
        {
            get { return _ExcelSet.Instance.vip.Items[vip.ToString()]; }
        }

        public VipLevel GetVipLevel
        {
            get { return (VipLevel)vip; }
        }

        /// <summary>
        /// The rank's hero limit (centerData.hero) plus the slots bought (buyHeroLimitNum).
        /// </summary>
        public int HeroNumLimit
        {
            get { return _ExcelSet.Instance.centerData.Items[rank.ToString()].hero + buyHeroLimitNum; }
        }

        /// <summary>
        /// Share of the build cost refunded when a building is sold (manorParam global).
        /// </summary>
        public float depreciation
        {
            get { return _XmlSet.Instance.manorParam.global.depreciation; }
        }

        public int SlotMachineBuyOneCountCost
        {
            get { return _XmlSet.Instance.accountParam.SlotMachineBuyOneCountCost; }
        }

        /// <summary>
        /// Free spins for consecutive login days: the slotMachineCount row whose key, a login-day
        /// threshold, is the largest not above days; 0 below the first threshold.
        /// </summary>
        public int SlotMachineCount(int days)
        {
            int best = -1;
            int count = 0;
            foreach (var item in _ExcelSet.Instance.slotMachineCount.Items)
            {
                int threshold = Convert.ToInt32(item.Key);
                if (threshold <= days && threshold > best)
                {
                    best = threshold;
                    count = item.Value.PlayCount;
                }
            }
            return count;
        }

        /// <summary>
        /// "level,count" of the pvpCount row for the account level: the row with the largest level
        /// not above it (the first row when the account is below every row).
        /// </summary>
        public string PVPCountLevelAndCount
        {
            get
            {
                var rows = _ExcelSet.Instance.pvpCount.Items.Values.OrderBy(r => r.level).ToList();
                PVPCount row = rows.LastOrDefault(r => r.level <= level) ?? rows.First();
                return string.Format("{0},{1}", row.level, row.count);
            }
        }

        /// <summary>
        /// "level,count" of the next pvpCount row above the account level; the current row once
        /// there is none.
        /// </summary>
        public string PVPCountNextLevelAndCount
        {
            get
            {
                PVPCount row = _ExcelSet.Instance.pvpCount.Items.Values.OrderBy(r => r.level).FirstOrDefault(r => r.level > level);
                return row == null ? PVPCountLevelAndCount : string.Format("{0},{1}", row.level, row.count);
            }
        }

        /// <summary>
        /// Heroes that work in no building and stand in no garrison.
        /// </summary>
        public int freeHeroNum
        {
            get { return heroesClone.Values.Count(h => !h.IsBusy()); }
        }

        /// <summary>
        /// Accounts followed both ways (Relation.friend).
        /// </summary>
        public int friendNum
        {
            get { return attentionsClone.Count(a => FindFans(a.accountID) != null); }
        }

        public Relation GetRelation(uint accountID)
        {
            Relation relation = Relation.none;
            if (FindAttention(accountID) != null) relation |= Relation.attention;
            if (FindFans(accountID) != null) relation |= Relation.fans;
            return relation;
        }

        /// <summary>
        /// True when the account holds everything the material group lists, by the rule
        /// PackageHelper and MissionHelper apply: each resource (heroExp counts as none held) and
        /// the first maxItems items, the default hero material standing for the leading role.
        /// </summary>
        public bool CheckPack(string packID)
        {
            MaterialGroup group = _ExcelSet.Instance.materialGroup.Items[packID];
            if (group.money > money || group.food > food || group.wood > wood || group.deposit > deposit
                || group.accountExp > exp || group.heroExp > 0 || group.prestigeExp > prestigeExp
                || group.token > againstToken)
                return false;
            int counted = 0;
            foreach (MaterialGroup.Item item in group.items)
            {
                if (++counted > group.maxItems)
                    break;
                string materialID = item.material == defaultHeroMaterial ? leadingRole : item.material;
                if (item.num > GetMaterial(materialID).num)
                    return false;
            }
            return true;
        }
        #endregion

        public Account(uint _id)
            : base(_id)
        {
            attributes = new AccountAttributes(this);
            competition = new Competition();
        }

        /// <summary>
        /// 新剧情树构造
        /// </summary>
        protected virtual MissionTree NewMissionTree() { return new MissionTree(this); }

        /// <summary>
        /// The full query asks for every category whole.
        /// </summary>
        protected override void QueryFull()
        {
            var dict = new Dictionary<int, List<object>>();
            foreach (QueryCategory category in Enum.GetValues(typeof(QueryCategory)))
                dict[(int)category] = null;
            Query(dict);
        }

        #region Finders
        public Hero FindHero(string heroId)
        {
            if (heroId == null) return null;
            Hero hero;
            lock (heroes) return heroes.TryGetValue(heroId, out hero) ? hero : null;
        }

        /// <summary>
        /// The building the hero works in, or null.
        /// </summary>
        public Building FindBuildingByHero(Hero hero)
        {
            if (hero == null) return null;
            foreach (Building building in buildingsClone.Values)
                if (building.hero == hero.id)
                    return building;
            return null;
        }

        /// <summary>
        /// The garrison the hero is placed in, or null.
        /// </summary>
        public Garrison FindGarrisonByHero(Hero hero)
        {
            if (hero == null) return null;
            foreach (Garrison garrison in garrisonsClone.Values)
                if (garrison.ContainsHero(hero.id))
                    return garrison;
            return null;
        }

        /// <summary>
        /// The march of the mission, or null.
        /// </summary>
        public March FindMarchByMission(string missionID)
        {
            foreach (March march in marchDataClone.Values)
                if (march.mission == missionID)
                    return march;
            return null;
        }

        /// <summary>
        /// The first building, by position, whose table row is of that type, or null.
        /// </summary>
        public Building FindBuilding(Building.Type type)
        {
            foreach (Building building in buildingsClone.Values.OrderBy(b => b.position))
                if (building.template != null && building.template.type == type)
                    return building;
            return null;
        }

        /// <summary>
        /// Number of buildings of that building table ID.
        /// </summary>
        public int CountBuilding(string excelID)
        {
            return buildingsClone.Values.Count(b => b.excelID == excelID);
        }

        /// <summary>
        /// Never null: a material the account has no record of reads as a new one with num 0.
        /// </summary>
        public Material GetMaterial(string materialID)
        {
            Material material;
            lock (materials)
            {
                if (materials.TryGetValue(materialID, out material))
                    return material;
            }
            return new Material(materialID);
        }

        public Tutorial FindTutorial(string tutorialID)
        {
            Tutorial tutorial;
            lock (tutorials) return tutorials.TryGetValue(tutorialID, out tutorial) ? tutorial : null;
        }

        public Attention FindAttention(uint accountID)
        {
            lock (attentions) return attentions.Find(a => a.accountID == accountID);
        }

        public Fans FindFans(uint accountID)
        {
            lock (fans) return fans.Find(f => f.accountID == accountID);
        }

        /// <summary>
        /// A "having" relation holds when the account owns the record's hero and every partner.
        /// </summary>
        public bool CheckRelation(HeroRelation record)
        {
            if (FindHero(record.self) == null) return false;
            foreach (string heroID in record.heroes)
                if (FindHero(heroID) == null) return false;
            return true;
        }
        #endregion

        #region Mutators
        protected void _AddHero(Hero hero)
        {
            lock (heroes) heroes[hero.id] = hero;
            if (heroChangedEvent != null) heroChangedEvent(this, hero, true);
        }

        /// <summary>
        /// The removed hero is disposed after the event, which also detaches it from this account.
        /// </summary>
        protected void _RemoveHero(Hero hero)
        {
            lock (heroes)
            {
                if (!heroes.Remove(hero.id)) return;
            }
            if (heroChangedEvent != null) heroChangedEvent(this, hero, false);
            hero.Dispose();
        }

        /// <summary>
        /// Puts the building at its position, replacing what stood there.
        /// </summary>
        protected void _AddBuilding(Building building)
        {
            lock (buildings) buildings[building.position] = building;
        }

        protected void _AddGarrison(Garrison garrison)
        {
            lock (garrisons) garrisons[garrison.key] = garrison;
        }

        protected void _RemoveGarrison(int garrisonKey)
        {
            lock (garrisons) garrisons.Remove(garrisonKey);
        }

        /// <summary>
        /// Get-or-create: returns the march with that ID, adding it when new.
        /// </summary>
        protected March _AddMarch(int marchID)
        {
            lock (marches)
            {
                March march;
                if (!marches.TryGetValue(marchID, out march))
                {
                    march = new March(this, marchID);
                    marches[marchID] = march;
                }
                return march;
            }
        }

        /// <summary>
        /// Replaces the defense of the same city.
        /// </summary>
        protected void _AddDefense(Defense defense)
        {
            lock (defenses) defenses[defense.city] = defense;
        }

        protected void _SetMaterial(string materialID, int num)
        {
            lock (materials)
            {
                Material material;
                if (!materials.TryGetValue(materialID, out material))
                {
                    material = new Material(materialID);
                    materials[materialID] = material;
                }
                material.num = num;
            }
        }

        protected void _SetTimer(int key, float value)
        {
            lock (timers)
            {
                Timer timer;
                if (timers.TryGetValue(key, out timer))
                    timer.value = value;
                else
                    timers[key] = new Timer(key, value);
            }
        }

        protected void _SetTutorial(string tutorialID, int value)
        {
            lock (tutorials)
            {
                Tutorial tutorial;
                if (!tutorials.TryGetValue(tutorialID, out tutorial))
                {
                    tutorial = new Tutorial(tutorialID);
                    tutorials[tutorialID] = tutorial;
                }
                tutorial.value = value;
            }
        }

        /// <summary>
        /// Appends, so the newest followed account is last.
        /// </summary>
        protected void _AddAttention(Attention attention)
        {
            lock (attentions) attentions.Add(attention);
        }

        protected void _RemoveAttention(Attention attention)
        {
            lock (attentions) attentions.Remove(attention);
        }

        protected void _AddFans(Fans _fans)
        {
            lock (fans) fans.Add(_fans);
        }

        protected void _RemoveFans(Fans _fans)
        {
            lock (fans) fans.Remove(_fans);
        }
        #endregion
    }
}
