using System;
using elnovik;
using elnovik.excel;

public class ClientMissionFaction : elnovik.MissionFaction
{
	public delegate void OnStateChanged();
	public event OnStateChanged stateEvent;

	public ClientMissionFaction(elnovik.MissionTree _tree, string _id) : base(_tree, _id) { }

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
