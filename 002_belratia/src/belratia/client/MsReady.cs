namespace belratia.client {
	using elnovik;
	using elnovik.excel;
	using elnovik.xml;
	using UnityEngine;

	/**
	 * 格斗机制：（双方）出兵预备状态
	*/
	public class MsReady : MeleeState {
		private ClientAccount account { get { return melee.account; } }

		protected override void OnEnter(cslib.State prev) {
			base.OnEnter(prev);
			CreateSoldiers();
			// Camera A is used only when the melee's account owns troop A; any other account sees
			// camera B.
			battleState.ChangeCamera(account == troopA.account ? battleState.bc_camMeleeA : battleState.bc_camMeleeB);
			battleUI.StartMelee();
			{
				battleState.bc_meleeFrame.SetActive(true);
				melee.RefreshMeleeFrame();
			}
		}

		protected override void OnUpdate(float deltaTime) {
			// 时间到，则进入出兵过程
			if (timer >= (meleeParam as BattleParam.Bout).ReadyTime) {
				// With no bouts queued, play stops after the ready time instead of starting a
				// bout.
				if (melee.boutQueue.Count > 0) {
					melee.PlayCurrent();
				} else {
					melee.StopPlay();
				}
			}
		}

		private void CreateSoldiers() {
			// Six group slots per troop; a slot without a hero gets no soldiers and no hp display.
			for (int i = 0; i < 6; i++) {
				if (troopA.groups[i].hero != null) {
					ClientTroop.Group group = troopA.groups[i] as ClientTroop.Group;
					group.CreateEntities_Melee(battleState.bc_groupA[i].transform, battleState.bc_rushA[i].transform);
					group.hero.uiState.winMeleeInfo.ShowHpInfo(group.soldierMax);
				}
				if (troopB.groups[i].hero != null) {
					ClientTroop.Group group = troopB.groups[i] as ClientTroop.Group;
					group.CreateEntities_Melee(battleState.bc_groupB[i].transform, battleState.bc_rushB[i].transform);
					group.hero.uiState.winMeleeInfo.ShowHpInfo(group.soldierMax);
				}
			}
		}
	}
}
