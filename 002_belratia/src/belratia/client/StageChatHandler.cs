namespace belratia.client {
	using elnovik.excel;
	using System.Collections.Generic;
	using UnityEngine;

	public class StageChatHandler {
		private class ChatList : List<StageChat> {

		}

		Dictionary<string, ChatList> chatDict = new Dictionary<string, ChatList>();

		public GsBattle battleState { get { return Client.instance.gsBattle; } }
		public ClientBattle battle { get { return battleState.battle; } }
		public BsChallenge challenge { get { return battle.bsChallenge; } }

		public StageChatHandler() {
		}

		/// <summary>
		/// Groups this stage's chat lines by hero ID and drops all others; run it before raising
		/// events for a new stage.
		/// </summary>
		public void Reset(string stageID) {
			chatDict.Clear();
			foreach (var item in _ExcelSet.Instance.stageChat.Items) {
				if (item.Value.stageID != stageID) {
					continue;
				}
				ChatList chatList = null;
				if (!chatDict.ContainsKey(item.Value.heroID)) {
					chatList = new ChatList();
					chatDict[item.Value.heroID] = chatList;
				} else {
					chatList = chatDict[item.Value.heroID];
				}
				chatList.Add(item.Value);
			}
		}

		/// <summary>
		/// side 1 matches only the current bout's host troop, side 2 only the first target's troop,
		/// any other value matches both.
		/// </summary>
		private bool CheckSide(ClientTroop troop, StageChat sc) {
			switch (sc.side) {
			case 1:	// 攻方
				return troop == challenge.Bout.Host.Troop;
			case 2:	// 守方
				return troop == challenge.Bout.FirstTarget.Troop;
			default:
				return true;
			}
		}

		private void RaiseEvent(ClientTroop troop, StageChat.ObjectType objectType, StageChat.Event eventType) {
			// Lines are found by the troop leader's hero; a leader with no lines shows nothing.
			if (!chatDict.ContainsKey(troop.leaderGroup.hero.id)) {
				return;
			}
			ChatList chatList = chatDict[troop.leaderGroup.hero.id];
			foreach (StageChat item in chatList) {
				if (!CheckSide(troop, item)) {
					continue;
				}
				// boutMin and boutMax are inclusive bounds on the bout index.
				if (item.boutMin > battleState.boutIndex || item.boutMax < battleState.boutIndex) {
					continue;
				}
				if (item.objType != objectType) {
					continue;
				}
				if (item.eventType != eventType) {
					continue;
				}
				// Every matching line is shown with its own delay, so one event can show several
				// lines.
				troop.leaderGroup.hero.uiState.ShowChat(
					UITextLib.Text(item.textID),
					item.delayTime
					);
			}
		}

		public void RaiseEventPair(ClientTroop troop, StageChat.Event eventType) {
			// The given troop acts as host and its opponent as target for the same event.
			RaiseEvent(troop, StageChat.ObjectType.host, eventType);	// 攻方
			RaiseEvent(troop.opponent, StageChat.ObjectType.target, eventType);	// 守方
		}
	}
}
