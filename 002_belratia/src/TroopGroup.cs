using UnityEngine;
using System.Collections.Generic;
using elnovik;
using elnovik.excel;

public class TroopGroup : MonoBehaviour {

	public List<TroopHero>	 heroList=new List<TroopHero>();
	
	public void Refresh()
	{		
		for (int i = 0; i < heroList.Count; i++)
		{			
			// A slot's index is its list position, which picks its garrison group.
			heroList[i].index = i;
            heroList[i].Refresh();
		}
	}

}
