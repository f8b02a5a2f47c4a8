using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using cslib;
using elnovik;

public class MailHelper
{
	readonly static MailHelper instance = new MailHelper();

	public static MailHelper Instance
	{
		get { return instance; }
	}

	public enum EventType
	{
		count, content
	}

	public delegate void MailEventHandler(EventType eventType, object param);

	public event MailEventHandler MailEvent;

	/// <summary>
	/// Holds the paged mail list for one mail type. The smallest loaded id is sent as the paging
	/// point. Before any mail arrives it is uint.MaxValue, which the int cast sends as -1.
	/// </summary>
	public class Group
	{
		private Mail.Type _mailType;
		private uint _minID;

		protected Dictionary<uint, ClientMail> _mails = new Dictionary<uint, ClientMail>();

		public Group(Mail.Type mailType)
		{
			_minID = uint.MaxValue;
			_mailType = mailType;
		}

		public bool Requesting { get; private set; }
		public bool EmptyResult { get; private set; }

		public ReadOnlyDictionary<uint, ClientMail> mails
		{
			get { return new ReadOnlyDictionary<uint, ClientMail>(_mails); }
		}

		public void Add(ClientMail mail)
		{
			_mails[mail.id] = mail;
			_minID = System.Math.Min(_minID, mail.id);
			// Mail that arrives while a page request is pending counts as loaded history. Only
			// mail received outside a request raises the new-mail count.
			if (!Requesting)
				instance.AddNewMailCount(mail.type);
		}

		/// <summary>
		/// Removing a mail does not raise the stored smallest id, so paging continues from where it
		/// was.
		/// </summary>
		public void Remove(ClientMail mail)
		{
			_mails.Remove(mail.id);
		}

		public void OnRequestResult(int mailCount)
		{
			// A page shorter than PageCapacity ends paging. For example, with a capacity of 10, a
			// reply of 7 sets EmptyResult, and RequestMail then sends nothing more for this group.
			if (mailCount < XmlSet.Instance.accountParam.mail.PageCapacity)
			{
				EmptyResult = true;
			}
			Requesting = false;
		}

		public void RequestMail()
		{
			// Only one request per group can be outstanding. Only OnRequestResult clears
			// Requesting, so a reply that never arrives blocks all further requests.
			if (EmptyResult)
				return;
			if (Requesting)
				return;
			var parameters = new Dictionary<byte, object>();
			parameters[0] = OperationCode.C2SMail.receive;
			parameters[1] = (int)_mailType;
			parameters[2] = (int)_minID;
			Client.instance.SendRequest((byte)OperationCode.C2S.mail, parameters);
			Requesting = true;
		}
	}

	private Dictionary<Mail.Type, int> _countDict = new Dictionary<Mail.Type, int>();
	private Dictionary<Mail.Type, Group> _mailGroups = new Dictionary<Mail.Type, Group>();

	private ClientAccount account
	{
		get { return AccountSet.Instance.self; }
	}

	public void Reset()
	{
		_countDict.Clear();
		_mailGroups.Clear();
	}

	public int GetNewMailCount()
	{
		int count = 0;
		foreach (KeyValuePair<Mail.Type, int> pair in _countDict)
		{
			count += pair.Value;
		}
		return count;
	}

	public int GetNewMailCount(Mail.Type mailType)
	{
		int count;
		if (!_countDict.TryGetValue(mailType, out count))
			return 0;
		return count;
	}

	internal void AddNewMailCount(Mail.Type mailType)
	{
		int count;
		// An absent type leaves count at 0, so the first mail of a type gives 1.
		_countDict.TryGetValue(mailType, out count);
		count++;
		_countDict[mailType] = count;

		if (MailEvent != null)
			MailEvent(EventType.count, null);
	}

	public void ClearMailCount(Mail.Type mailType)
	{
		_countDict[mailType] = 0;

		if (MailEvent != null)
			MailEvent(EventType.count, null);
	}

	private string GetMailFile(ClientAccount account)
	{
		string path = UnityEngine.Application.persistentDataPath + "/" + account.id;
		if (!System.IO.Directory.Exists(path))
		{
			System.IO.Directory.CreateDirectory(path);
		}
		string file = path + "/mail.xml";
		return file;
	}

	public void OnReceiveMailCounts(Dictionary<byte, object> parameters)
	{
		// A counts message replaces all counts and drops every loaded group along with its paging
		// state.
		_countDict.Clear();
		_mailGroups.Clear();
		foreach (KeyValuePair<byte, object> pair in parameters)
		{
			// Key 0 carries no count. Key n holds the count for Mail.Type value n-1, so key 3 is
			// type 2. Values must be boxed ints.
			if (pair.Key == 0)
				continue;
			int start = 1;
			Mail.Type mailType = (Mail.Type)(pair.Key - start);
			_countDict[mailType] = (int)pair.Value;
		}

		if (MailEvent != null)
			MailEvent(EventType.count, null);
	}

	public void OnReceiveMail(Dictionary<byte, object> parameters)
	{
		ClientMail mail = new ClientMail();
		// Values arrive boxed as int. They must be unboxed to int before the uint cast, or the
		// unbox throws InvalidCastException.
		mail.id = (uint)(int)parameters[(byte)Mail.ParameterCode.MAIL_ID];
		mail.type = (Mail.Type)(int)parameters[(byte)Mail.ParameterCode.MAIL_TYPE];
		mail.from = (uint)(int)parameters[(byte)Mail.ParameterCode.MAIL_SENDER];
		mail.to = (uint)(int)parameters[(byte)Mail.ParameterCode.MAIL_RECEIVER];
		mail.title = parameters[(byte)Mail.ParameterCode.MAIL_TITLE] as string;
		mail.content.data = parameters[(byte)Mail.ParameterCode.MAIL_TEXT] as string;
		// Parsed using the current culture's date format.
		mail.time = DateTime.Parse(parameters[(byte)Mail.ParameterCode.MAIL_TIME] as string);
		AddMail(mail);
	}

	public void OnRequestResult(Dictionary<byte, object> parameters)
	{
		Mail.Type mailType = (Mail.Type)(int)parameters[(byte)Mail.ParameterCode.GROUP_TYPE];
		int mailCount = (int)parameters[(byte)Mail.ParameterCode.SENT_COUNT];
		RetreiveGroup(mailType).OnRequestResult(mailCount);
	}

	private void AddMail(ClientMail mail)
	{
		RetreiveGroup(mail.type).Add(mail);
		if (MailEvent != null)
			MailEvent(EventType.content, mail);
	}

	public void RemoveAllMailInType(Mail.Type groupType)
	{
		Group group = RetreiveGroup(groupType);
		// Dropping the group discards its paging state. The next request builds a fresh group
		// starting from uint.MaxValue with EmptyResult cleared.
		_mailGroups.Remove(groupType);
	}

	public void RemoveMail(ClientMail mail)
	{
		RetreiveGroup(mail.type).Remove(mail);
	}

	public Group RetreiveGroup(Mail.Type mailType)
	{
		Group group;
		if (!_mailGroups.TryGetValue(mailType, out group))
		{
			group = new Group(mailType);
			_mailGroups[mailType] = group;
		}
		return group;
	}

	public void RequestMail(Mail.Type mailType)
	{
		RetreiveGroup(mailType).RequestMail();
	}

	public string GetMailText(ClientMail mail)
	{
		string str = mail.content["text"] as string;
		// When textfrom is 2, text is treated as a key and looked up through UITextLib.
		if (mail.content["textfrom"] != null && (int)mail.content["textfrom"] == 2)
			str = UITextLib.Text(str);
		if (mail.content["textparam"] != null)
			str = string.Format(str, (object[])mail.content["textparam"].ToString().Split(','));
		return str;
	}

}
