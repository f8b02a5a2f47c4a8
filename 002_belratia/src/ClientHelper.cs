using UnityEngine;
using cslib;
using elnovik;
/// <summary>
/// Server states start at 1, so 0 matches none of them.
/// </summary>
public enum EServerState
{
	ESS_MAINTAIN	= 1,//维护
	ESS_NORMAL		= 2,//正常
	ESS_BUSY		= 3,//繁忙
}
/// <summary>
/// EDragFrom and EDragTo use the same values 1 to 3 for the same windows.
/// </summary>
public enum EDragFrom
{
	EDF_LIST_WIN			= 1,
	EDF_MELEE_WIN			= 2,
	EDF_CHG_WIN				= 3,
}
public enum EDragTo
{
	EDT_LIST_WIN			= 1,
	EDT_MELEE_WIN			= 2,
	EDT_CHG_WIN				= 3,
}
public enum EState
{
	None	=0,
	Start	=1,
	Running	=2,
	End		=3,
}
public interface IHeroStarCount
{	
	bool IsMax{get;}	
}
