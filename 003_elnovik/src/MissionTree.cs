/*
 * Builds the logic-side mission graph for one account from the excel tables. Each mission row is
 * placed under a MissionGroup, and each group under the MissionFaction found through the group's
 * hero row. Missions are then linked both ways through their subsequentMissions lists, and Refresh
 * computes states once the graph exists. The faction, group and mission objects come from
 * overridable factory methods.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using cslib;
using elnovik.excel;


namespace elnovik
{
	/// <summary>
	/// 说明：剧情树类之一 主要用于逻辑层面的剧情状态计算和执行
	/// </summary>
	public class MissionTree
    {
		private Account _owner;
		public Account owner {
			get {
				return _owner;
			}
			private set {
				_owner = value;
			}
		}

		#region	阵容列表和剧情表
		/// <summary>
		/// Exposed through factions as a read-only wrapper created on each call over this live
		/// dictionary, so callers see later changes but cannot edit it.
		/// </summary>
		private Dictionary<string, MissionFaction> _factions = new Dictionary<string,MissionFaction>();
		public ReadOnlyDictionary<string, MissionFaction> factions {
			get {
				return new ReadOnlyDictionary<string, MissionFaction>(_factions);
			}
		}
		
		private Dictionary<string, Mission> _missions = new Dictionary<string,Mission>();
		public ReadOnlyDictionary<string, Mission> missions {
			get {
				return new ReadOnlyDictionary<string,Mission>(_missions);
			}
		}
		#endregion


		/// <summary>
		/// These factories are called from the constructor, so an override runs before a derived
		/// class's constructor body has executed.
		/// </summary>
		protected virtual MissionFaction NewFaction (string _factionID) {
			return new MissionFaction (this, _factionID);
		}
		protected virtual MissionGroup NewGroup (MissionFaction _faction, string _groupID) {
			return new MissionGroup(_faction, _groupID);
		}

		protected virtual Mission NewMission(MissionGroup _group, string _missionID) {
			return new Mission(_group, _missionID);
		}

		/// <summary>
		/// 构造方法
		/// </summary>
		/// <param name='_owner'>
		/// 剧情树所属方
		/// </param>
		public MissionTree (Account _owner)
		{
			this.owner = _owner;

			#region		- 依据excel构造剧情列表
			foreach (KeyValuePair<string, elnovik.excel.Mission> item in excel._ExcelSet.Instance.mission.Items) {

				MissionGroup group = RetrieveGroup(item.Value.group);
				_missions[item.Key] = NewMission(group, item.Key);

			}
			#endregion

			#region		- 为所有剧情建立关联
			foreach (KeyValuePair<string, Mission> item in _missions) {
				// Every listed ID must be a key of _missions; a missing one makes the indexer
				// throw KeyNotFoundException and construction fails.
				foreach (string missionID in item.Value.record.subsequentMissions) {
					Mission subsequentMission = _missions[missionID];
					item.Value.nextMissions.Add(subsequentMission);
					subsequentMission.prevMissions.Add(item.Value);
				}
			}
			#endregion

			Refresh();
		}

        //在玩家等级变化/剧情推进/副本战胜之后，需要刷新
		public void Refresh () {
			// Every faction and group is reset to Locked and level int.MaxValue before the
			// missions refresh, so each pass starts from the same baseline rather than from the
			// previous result.
			foreach (KeyValuePair<string, MissionFaction> item in _factions) {
				item.Value.state = Mission.State.Locked;
				item.Value.level = int.MaxValue;
				foreach (KeyValuePair<string, MissionGroup> item2 in item.Value.groups) {
					item2.Value.state = Mission.State.Locked;
					item2.Value.level = int.MaxValue;
				}
			}
			foreach (KeyValuePair<string, Mission> item in _missions) {item.Value.Refresh();}
		}

		private MissionGroup RetrieveGroup (string groupID) {
			// Resolves the mission group row, then its hero row, then the hero's faction, creating
			// the faction the first time it is seen.
			elnovik.excel.MissionGroup group_excel = excel._ExcelSet.Instance.missionGroup.Items[groupID];
			elnovik.excel.Hero hero_excel = excel._ExcelSet.Instance.hero.Items[group_excel.hero];
			MissionFaction faction = RetrieveFaction(hero_excel.faction);
			if (faction.groups.ContainsKey(groupID)) {
				return faction.groups[groupID];
			} else {
				MissionGroup newGroup = NewGroup(faction, groupID);
				return newGroup;
			}
		}
		private MissionFaction RetrieveFaction (string factionID) {
			if (_factions.ContainsKey(factionID)) {
				return _factions[factionID];
			} else {
				MissionFaction newFaction = NewFaction(factionID);
				_factions[factionID] = newFaction;
				return newFaction;
			}
		}
    }
}
