using System;
using cslib;

namespace elnovik
{
    /// <summary>
    /// Maps the keys of Account.SyncKey onto the properties of the owning account, so the account
    /// message fills the account and its events carry old and new values.
    /// </summary>
    public class AccountAttributes : Attributes
    {
        /// <summary>
        /// Set once by the constructor; every key reads and writes this one account.
        /// </summary>
        public Account owner { get; private set; }

        public AccountAttributes(Account _owner)
        {
            owner = _owner;
        }

        /// <summary>
        /// Keys outside Account.SyncKey read as null.
        /// </summary>
        protected override object GetAttribute(byte key)
        {
            // Each key needs a case here and in SetAttribute with the same boxed type, or a value
            // read here cannot be written back. A key missing here reads as null even when
            // SetAttribute stores it.
            switch ((Account.SyncKey)key)
            {
                // The only getter that converts: the id is boxed as an int whatever owner.id is
                // declared as, so a reader must unbox it as int. SetAttribute has no id case, so
                // this value only goes out.
                case Account.SyncKey.id: return (int)owner.id;
                case Account.SyncKey.name: return owner.name;
                case Account.SyncKey.nickname: return owner.nickname;
                // Boxed as the camp enum, not as an int; SetAttribute accepts either, so a value
                // read here can be written back unchanged.
                case Account.SyncKey.camp: return owner.camp;
                case Account.SyncKey.level: return owner.level;
                case Account.SyncKey.exp: return owner.exp;
                case Account.SyncKey.money: return owner.money;
                case Account.SyncKey.wood: return owner.wood;
                case Account.SyncKey.food: return owner.food;
                case Account.SyncKey.deposit: return owner.deposit;
                case Account.SyncKey.landNum: return owner.landNum;
                case Account.SyncKey.vip: return owner.vip;
                case Account.SyncKey.vipCreatetime: return owner.vipCreatetime;
                case Account.SyncKey.rank: return owner.rank;
                case Account.SyncKey.prosperity: return owner.prosperity;
                case Account.SyncKey.loyalty: return owner.loyalty;
                case Account.SyncKey.soldierLevel: return owner.soldierLevel;
                case Account.SyncKey.leadingRole: return owner.leadingRole;
                case Account.SyncKey.heroNum: return owner.heroNum;
                case Account.SyncKey.luck: return owner.luck;
                case Account.SyncKey.actionPower: return owner.actionPower;
                case Account.SyncKey.liveness: return owner.liveness;
                case Account.SyncKey.fighting: return owner.fighting;
                case Account.SyncKey.soldier: return owner.soldier;
                case Account.SyncKey.score: return owner.score;
                case Account.SyncKey.levy: return owner.levy;
                case Account.SyncKey.levyForce: return owner.levyForce;
                case Account.SyncKey.prestigeLevel: return owner.prestigeLevel;
                case Account.SyncKey.prestigeExp: return owner.prestigeExp;
                case Account.SyncKey.affairTimes: return owner.affairTimes;
                case Account.SyncKey.encounterGarrisonID: return owner.encounterGarrisonID;
                case Account.SyncKey.extraActionPower: return owner.extraActionPower;
                case Account.SyncKey.profileID: return owner.profileID;
                case Account.SyncKey.protectRes: return owner.protectRes;
                case Account.SyncKey.againstToken: return owner.againstToken;
                case Account.SyncKey.challengeTimes: return owner.challengeTimes;
                case Account.SyncKey.maxChallenge: return owner.maxChallenge;
                case Account.SyncKey.challengeCostMoney: return owner.challengeCostMoney;
                case Account.SyncKey.challengeCostFlush: return owner.challengeCostFlush;
                case Account.SyncKey.catchHero: return owner.catchHero;
                case Account.SyncKey.catchHeroToday: return owner.catchHeroToday;
                case Account.SyncKey.tradeTimes: return owner.tradeTimes;
                case Account.SyncKey.preyTimes: return owner.preyTimes;
                case Account.SyncKey.fastSupplyTime: return owner.fastSupplyTime;
                case Account.SyncKey.sweepCount: return owner.sweepCount;
                case Account.SyncKey.depositSweepCount: return owner.depositSweepCount;
                case Account.SyncKey.SweepCostDeposit: return owner.SweepCostDeposit;
                case Account.SyncKey.depositRobCount: return owner.depositRobCount;
                case Account.SyncKey.depositRobCost: return owner.depositRobCost;
                case Account.SyncKey.depositNoticeCost: return owner.depositNoticeCost;
                case Account.SyncKey.pvpCount: return owner.pvpCount;
                case Account.SyncKey.rmbActionBuyCount: return owner.rmbActionBuyCount;
                case Account.SyncKey.BuyActionCostDeposit: return owner.BuyActionCostDeposit;
                case Account.SyncKey.buyTaoFaLingCount: return owner.buyTaoFaLingCount;
                case Account.SyncKey.BuyTaoFaLingCostDeposit: return owner.BuyTaoFaLingCostDeposit;
                case Account.SyncKey.BuyHeroLimitCostDeposit: return owner.BuyHeroLimitCostDeposit;
                case Account.SyncKey.RecoverProsperityAndLoyaltyCost: return owner.RecoverProsperityAndLoyaltyCost;
                case Account.SyncKey.prosperityMax: return owner.prosperityMax;
                case Account.SyncKey.loyaltyMax: return owner.loyaltyMax;
                case Account.SyncKey.prosperityFactor: return owner.prosperityFactor;
                case Account.SyncKey.restoreDay: return owner.restoreDay;
                case Account.SyncKey.restoreNight: return owner.restoreNight;
                case Account.SyncKey.paid: return owner.paid;
                case Account.SyncKey.paidActive: return owner.paidActive;
                case Account.SyncKey.payrewarded: return owner.payrewarded;
                case Account.SyncKey.signDays: return owner.signDays;
                case Account.SyncKey.buyHeroLimitNum: return owner.buyHeroLimitNum;
                case Account.SyncKey.dailyMissionID: return owner.dailyMissionID;
                case Account.SyncKey.dailyMissionState: return owner.dailyMissionState;
                case Account.SyncKey.dailyBehaviorCount: return owner.dailyBehaviorCount;
                case Account.SyncKey.moreDeposit: return owner.moreDeposit;
                case Account.SyncKey.moreDepositToday: return owner.moreDepositToday;
                case Account.SyncKey.slotMachineCount: return owner.slotMachineCount;
                case Account.SyncKey.slotMachineBuyCount: return owner.slotMachineBuyCount;
                case Account.SyncKey.equipTimes: return owner.equipTimes;
                case Account.SyncKey.reapTimes: return owner.reapTimes;
                case Account.SyncKey.RobTimes: return owner.RobTimes;
                case Account.SyncKey.assistTimes: return owner.assistTimes;
                case Account.SyncKey.competitionRank: return owner.competitionRank;
                case Account.SyncKey.compositeRank: return owner.compositeRank;
                case Account.SyncKey.fightingRank: return owner.fightingRank;
                case Account.SyncKey.foodRank: return owner.foodRank;
                case Account.SyncKey.levelRank: return owner.levelRank;
                case Account.SyncKey.moneyRank: return owner.moneyRank;
                case Account.SyncKey.MaxGarrisonHeroNum: return owner.MaxGarrisonHeroNum;
            }
            // A string property that holds null also returns null, so null alone does not tell an
            // unknown key from a known key without a value.
            return null;
        }

        /// <summary>
        /// Unknown keys are ignored, and so is id: the account keeps the id it was created with.
        /// String values use "as"; the others are unboxing casts, which throw unless the boxed type
        /// matches exactly (an int for the counters, a float for prosperityFactor, a DateTime for
        /// vipCreatetime, an int or CampKey for camp).
        /// </summary>
        protected override void SetAttribute(byte key, object value)
        {
            // A new key needs a case here as well as in GetAttribute; without one, writes to it
            // vanish without an error.
            switch ((Account.SyncKey)key)
            {
                // With "as", a value of any other type becomes null instead of throwing, so a
                // wrongly typed value clears the stored one. The same holds for nickname,
                // leadingRole, payrewarded and signDays.
                case Account.SyncKey.name: owner.name = value as string; break;
                case Account.SyncKey.nickname: owner.nickname = value as string; break;
                // No range check: an int with no named CampKey is stored as it is.
                case Account.SyncKey.camp: owner.camp = (Account.CampKey)value; break;
                // A null value throws NullReferenceException on this and every other value-type
                // key, while a null for a string key just stores null.
                case Account.SyncKey.level: owner.level = (int)value; break;
                case Account.SyncKey.exp: owner.exp = (int)value; break;
                case Account.SyncKey.money: owner.money = (int)value; break;
                case Account.SyncKey.wood: owner.wood = (int)value; break;
                case Account.SyncKey.food: owner.food = (int)value; break;
                case Account.SyncKey.deposit: owner.deposit = (int)value; break;
                case Account.SyncKey.landNum: owner.landNum = (int)value; break;
                case Account.SyncKey.vip: owner.vip = (int)value; break;
                case Account.SyncKey.vipCreatetime: owner.vipCreatetime = (DateTime)value; break;
                case Account.SyncKey.rank: owner.rank = (int)value; break;
                case Account.SyncKey.prosperity: owner.prosperity = (int)value; break;
                case Account.SyncKey.loyalty: owner.loyalty = (int)value; break;
                case Account.SyncKey.soldierLevel: owner.soldierLevel = (int)value; break;
                case Account.SyncKey.leadingRole: owner.leadingRole = value as string; break;
                case Account.SyncKey.heroNum: owner.heroNum = (int)value; break;
                case Account.SyncKey.luck: owner.luck = (int)value; break;
                case Account.SyncKey.actionPower: owner.actionPower = (int)value; break;
                case Account.SyncKey.liveness: owner.liveness = (int)value; break;
                case Account.SyncKey.fighting: owner.fighting = (int)value; break;
                case Account.SyncKey.soldier: owner.soldier = (int)value; break;
                case Account.SyncKey.score: owner.score = (int)value; break;
                case Account.SyncKey.levy: owner.levy = (int)value; break;
                case Account.SyncKey.levyForce: owner.levyForce = (int)value; break;
                case Account.SyncKey.prestigeLevel: owner.prestigeLevel = (int)value; break;
                case Account.SyncKey.prestigeExp: owner.prestigeExp = (int)value; break;
                case Account.SyncKey.affairTimes: owner.affairTimes = (int)value; break;
                case Account.SyncKey.encounterGarrisonID: owner.encounterGarrisonID = (int)value; break;
                case Account.SyncKey.extraActionPower: owner.extraActionPower = (int)value; break;
                case Account.SyncKey.profileID: owner.profileID = (int)value; break;
                case Account.SyncKey.protectRes: owner.protectRes = (int)value; break;
                case Account.SyncKey.againstToken: owner.againstToken = (int)value; break;
                case Account.SyncKey.challengeTimes: owner.challengeTimes = (int)value; break;
                case Account.SyncKey.maxChallenge: owner.maxChallenge = (int)value; break;
                case Account.SyncKey.challengeCostMoney: owner.challengeCostMoney = (int)value; break;
                case Account.SyncKey.challengeCostFlush: owner.challengeCostFlush = (int)value; break;
                case Account.SyncKey.catchHero: owner.catchHero = (int)value; break;
                case Account.SyncKey.catchHeroToday: owner.catchHeroToday = (int)value; break;
                case Account.SyncKey.tradeTimes: owner.tradeTimes = (int)value; break;
                case Account.SyncKey.preyTimes: owner.preyTimes = (int)value; break;
                case Account.SyncKey.fastSupplyTime: owner.fastSupplyTime = (int)value; break;
                case Account.SyncKey.sweepCount: owner.sweepCount = (int)value; break;
                case Account.SyncKey.depositSweepCount: owner.depositSweepCount = (int)value; break;
                case Account.SyncKey.SweepCostDeposit: owner.SweepCostDeposit = (int)value; break;
                case Account.SyncKey.depositRobCount: owner.depositRobCount = (int)value; break;
                case Account.SyncKey.depositRobCost: owner.depositRobCost = (int)value; break;
                case Account.SyncKey.depositNoticeCost: owner.depositNoticeCost = (int)value; break;
                case Account.SyncKey.pvpCount: owner.pvpCount = (int)value; break;
                case Account.SyncKey.rmbActionBuyCount: owner.rmbActionBuyCount = (int)value; break;
                case Account.SyncKey.BuyActionCostDeposit: owner.BuyActionCostDeposit = (int)value; break;
                case Account.SyncKey.buyTaoFaLingCount: owner.buyTaoFaLingCount = (int)value; break;
                case Account.SyncKey.BuyTaoFaLingCostDeposit: owner.BuyTaoFaLingCostDeposit = (int)value; break;
                case Account.SyncKey.BuyHeroLimitCostDeposit: owner.BuyHeroLimitCostDeposit = (int)value; break;
                case Account.SyncKey.RecoverProsperityAndLoyaltyCost: owner.RecoverProsperityAndLoyaltyCost = (int)value; break;
                case Account.SyncKey.prosperityMax: owner.prosperityMax = (int)value; break;
                case Account.SyncKey.loyaltyMax: owner.loyaltyMax = (int)value; break;
                // A boxed double or int throws InvalidCastException even when the number fits a
                // float exactly, as 1.5 does.
                case Account.SyncKey.prosperityFactor: owner.prosperityFactor = (float)value; break;
                case Account.SyncKey.restoreDay: owner.restoreDay = (int)value; break;
                case Account.SyncKey.restoreNight: owner.restoreNight = (int)value; break;
                case Account.SyncKey.paid: owner.paid = (int)value; break;
                case Account.SyncKey.paidActive: owner.paidActive = (int)value; break;
                case Account.SyncKey.payrewarded: owner.payrewarded = value as string; break;
                case Account.SyncKey.signDays: owner.signDays = value as string; break;
                case Account.SyncKey.buyHeroLimitNum: owner.buyHeroLimitNum = (int)value; break;
                case Account.SyncKey.dailyMissionID: owner.dailyMissionID = (int)value; break;
                case Account.SyncKey.dailyMissionState: owner.dailyMissionState = (int)value; break;
                case Account.SyncKey.dailyBehaviorCount: owner.dailyBehaviorCount = (int)value; break;
                case Account.SyncKey.moreDeposit: owner.moreDeposit = (int)value; break;
                case Account.SyncKey.moreDepositToday: owner.moreDepositToday = (int)value; break;
                case Account.SyncKey.slotMachineCount: owner.slotMachineCount = (int)value; break;
                case Account.SyncKey.slotMachineBuyCount: owner.slotMachineBuyCount = (int)value; break;
                case Account.SyncKey.equipTimes: owner.equipTimes = (int)value; break;
                case Account.SyncKey.reapTimes: owner.reapTimes = (int)value; break;
                case Account.SyncKey.RobTimes: owner.RobTimes = (int)value; break;
                case Account.SyncKey.assistTimes: owner.assistTimes = (int)value; break;
                case Account.SyncKey.competitionRank: owner.competitionRank = (int)value; break;
                case Account.SyncKey.compositeRank: owner.compositeRank = (int)value; break;
                case Account.SyncKey.fightingRank: owner.fightingRank = (int)value; break;
                case Account.SyncKey.foodRank: owner.foodRank = (int)value; break;
                case Account.SyncKey.levelRank: owner.levelRank = (int)value; break;
                case Account.SyncKey.moneyRank: owner.moneyRank = (int)value; break;
                case Account.SyncKey.MaxGarrisonHeroNum: owner.MaxGarrisonHeroNum = (int)value; break;
            }
        }
    }
}
