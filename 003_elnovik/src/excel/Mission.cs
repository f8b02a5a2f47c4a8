using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using cslib;

namespace elnovik.excel
{
    public class Mission : ExcelItem
    {
        /// <summary>
        /// 后继任务数量
        /// </summary>
        public const int subsequentMissionNum = 3;

        /// <summary>
        /// 完成因子参数数量
        /// </summary>
        public const int completeFactorParamNum = 3;

        /// <summary>
        /// 备注
        /// </summary>
        public string note { get; private set; }

        /// <summary>
        /// 分组
        /// </summary>
        public string group { get; private set; }

        /// <summary>
        /// 索引
        /// </summary>
        public int index { get; private set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; private set; }

        /// <summary>
        /// 任务描述
        /// </summary>
        public string description { get; private set; }

        /// <summary>
        /// 达到这个等级时刷新这个任务
        /// </summary>
        public int level { get; private set; }

        /// <summary>
        /// 触发这个任务的英雄（满足这个英雄在场景上也刷新）(准确来说传递的是ExcelHero表格的id)
        /// </summary>
        public string hero { get; private set; }

        public enum CompleteFactor
        {
            WinStage,                   //达到指定地图、关卡的指定难度时胜利（参数请参考excel_stages.xlsx）
            HaveBuilding,               //拥有某种等级的建筑（参数：建筑物getway）
            ReachEconomy,               //达到某个经济值
            ReachPolitics,              //达到某个政治值
            ReachMilitary,              //达到某个军事值
            ReachInfluence,             //达到某个影响力
            ReachDiplomacy,             //达到某个外交值
            HaveMaterial,               //拥有某种材料（参数：材料UUID、数量N）
            HaveHero,                   //拥有某个英雄(参数：英雄UUID、英雄等级)
            March,                      //一次出击（参数：stage中的地图id，关卡id）
            SpaceLand,                  //占领几块空白区域土地
            ExpectMission,              //期望完成某个任务(参数：missionUUID)
            RandomWar,                  //征讨alphaUUID(参数：alphaUUID、alpha数量或arrayMarch标识符、arrayMarch数量)
            AssistTimes,                //援助多少次
            RobTimes,                   //掠夺多少次
            Equip,                      //装备某个等级的装备(参数：装备获取途径equipGotWay[4])
            Reap,                       //从奖励箱中收取资源
            HaveReward,                 //拥有某个奖励包中的全部物品（参数：奖励包）
            OpenOrdnance,               //打开兵工厂
            FillHeroPosition,           //布阵
            AddFriend,                  //添加好友
            OpenFriend,                 //打开好友界面
            OpenShop,                   //打开商店
            AddAchievements,
        };

        /// <summary>
        /// 完成因子
        /// </summary>
        public CompleteFactor completeFactor { get; private set; }

        /// <summary>
        /// 完成因子参数
        /// </summary>
        private List<string> _completeFactorParams = new List<string>();

        public ReadOnlyCollection<string> completeFactorParams
        {
            get
            {
                // The wrapper reads the live list, so a later FillData changes what earlier
                // callers see.
                return _completeFactorParams.AsReadOnly();
            }
        }

        /// <summary>
        /// 奖励资源包
        /// </summary>
        public string rewardPack { get; private set; }

        /// <summary>
        /// 后续任务
        /// </summary>
        private List<string> _subsequentMissions = new List<string>();

        public ReadOnlyCollection<string> subsequentMissions
        {
            get
            {
                return _subsequentMissions.AsReadOnly();
            }
        }

        /// <summary>
        /// 最大允许次数，为0则无限
        /// </summary>
        public int maxFightCount { get; private set; }

        public override bool FillData(Queue<string> data)
        {
            // The row must have exactly 16 cells: five header fields, three follow-ups, level,
            // hero, factor, three factor parameters, reward pack and attempt count. On any other
            // count it returns false before any field changes.
            if(data.Count != 16)
                return false;

            note = data.Dequeue();
            group = data.Dequeue();
            // A non-numeric cell throws here instead of returning false.
            index = Convert.ToInt32(data.Dequeue());
            name = data.Dequeue();
            description = data.Dequeue();
            string missionIndex = null;
            // Cleared first so filling the same object again replaces the follow-ups rather than
            // appending to them.
            _subsequentMissions.Clear();
            for(int i = 0; i < subsequentMissionNum; i++)
            {
                // Cells that come back null are skipped, so the list can hold fewer than three and
                // later entries move to earlier positions.
                missionIndex = NullOrData(data.Dequeue());
                if(missionIndex != null)
                    _subsequentMissions.Add(missionIndex);
            }

            level = Convert.ToInt32(data.Dequeue());
            hero = NullOrData(data.Dequeue());
            // Any integer is cast without a range check. Stored numbers map to members by
            // declaration order from zero, so reordering or inserting members changes what
            // existing rows mean.
            completeFactor = (CompleteFactor)Convert.ToInt32(data.Dequeue());
            string factorParams = null;
            _completeFactorParams.Clear();
            for(int i = 0; i < completeFactorParamNum; i++)
            {
                // As with follow-ups, parameters that come back null are skipped, so a parameter's
                // position in the list may differ from its column.
                factorParams = NullOrData(data.Dequeue());
                if(factorParams != null)
                    _completeFactorParams.Add(factorParams);
            }
            rewardPack = NullOrData(data.Dequeue());
            maxFightCount = Convert.ToInt32(data.Dequeue());

            return true;
        }
    };
}
