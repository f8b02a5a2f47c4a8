using elnovik;
using elnovik.xml;
using elnovik.excel;

public class ClientMissionTree : elnovik.MissionTree
{
	public ClientMissionTree(ClientAccount _owner) : base(_owner) { }

	public ClientAccount owner { get { return base.owner as ClientAccount; } }

	/// <summary>
	/// These factory overrides make the base tree build client subclasses, whose state events the
	/// client raises.
	/// </summary>
	protected override elnovik.MissionFaction NewFaction(string _factionID) { return new ClientMissionFaction(this, _factionID); }
	protected override elnovik.MissionGroup NewGroup(elnovik.MissionFaction _faction, string _groupID) { return new ClientMissionGroup(_faction, _groupID); }
	protected override elnovik.Mission NewMission(elnovik.MissionGroup _group, string _missionID) { return new ClientMission(_group, _missionID); }
}
