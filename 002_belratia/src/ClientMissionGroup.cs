using System;
using elnovik;
using elnovik.excel;

public class ClientMissionGroup : elnovik.MissionGroup
{
	public delegate void OnStateChanged();
	public event OnStateChanged stateEvent;

	public ClientMissionGroup(elnovik.MissionFaction _faction, string _id) : base(_faction, _id) { }

	/// <summary>
	/// stateEvent fires on every set, even when the state is unchanged.
	/// </summary>
	public override elnovik.Mission.State state
	{
		get { return base.state; }	
		set 
		{ 
			base.state = value;
			if ( stateEvent != null ) stateEvent();
		}
	}
}
