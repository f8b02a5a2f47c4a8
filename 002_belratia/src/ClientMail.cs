using System;
using elnovik;
using elnovik.excel;
using Message = System.String;

/// <summary>
/// Client mail adds a local read flag on top of elnovik.Mail.
/// </summary>
public class ClientMail : elnovik.Mail
{
	public bool read;		
}
