using System.Collections.Generic; //for List
using elnovik;

public class ClientGarrison : elnovik.Garrison
{
	public ClientGarrison(ClientAccount _owner, int _key) : base(_owner, _key)
	{
	}
	
	/// <summary>
	/// This is null when the owner is not a ClientAccount.
	/// </summary>
	public ClientAccount owner	{get{return base.owner as ClientAccount;}}
}
