using System;
using System.Collections.Generic;
using System.Linq;
using elnovik;
using elnovik.excel;
using belratia.client;

public class ClientMission : elnovik.Mission
{
	public delegate void FinishReadyEvent(ClientMission mission);
	public delegate void FactorChangedEvent(ClientMission mission, List<ResFactorItem> factorItems);

	public event FinishReadyEvent finishReadyEvent;
	public event FactorChangedEvent factorChangedEvent;

	bool _finishReady = false;

	public List<ResFactorItem> factorItems = new List<ResFactorItem>();

	public ClientAccount owner { get { return base.owner as ClientAccount; } }

	public ClientMission(elnovik.MissionGroup _group, string _id) : base(_group, _id) { }

	public bool finishReady
	{
		get { return _finishReady; }
		set 
		{
			// The event fires only on an actual change, not on repeated sets.
			if ( value == _finishReady ) return;

			_finishReady = value;

			if ( finishReadyEvent != null ) finishReadyEvent(this);
		}
	}
	
	/// <summary>
	/// Compares the current items with the old list by index and fires at most once, passing the
	/// old list. Same count, types and holdNum means no event.
	/// </summary>
	public void RaiseFactorChangedEvent(List<ResFactorItem> oldFactorItems)
	{
		if (factorChangedEvent == null) return;
		
		if (factorItems.Count != oldFactorItems.Count)
		{
			factorChangedEvent(this, oldFactorItems);
			return;
		}
		
		for (int i=0; i<factorItems.Count; ++i)
		{
			ResFactorItem factorItem = factorItems[i];
			ResFactorItem oldFactorItem = oldFactorItems[i];
			if (factorItem.type != oldFactorItem.type || factorItem.holdNum != oldFactorItem.holdNum)
			{
				factorChangedEvent(this, oldFactorItems);
				return;
			}
		}
	}
}
