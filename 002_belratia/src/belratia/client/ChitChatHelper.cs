using System;
using System.Collections.Generic;
using cslib;
using elnovik;

namespace belratia.client
{
	internal class ChitChatHelper
	{
		static readonly ChitChatHelper instance = new ChitChatHelper();

		public static ChitChatHelper Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// 发送消息给服务器,再由服务器转发
		/// </summary>
		/// <param name="infoText">消息</param>
		public void SendInfo_C2S(string infoText)
		{
			var sendParam = new Dictionary<byte, object>();
			// The same range goes to the server and to the local echo, so both copies land in the
			// same channel.
			byte nRange = UIManager.instance.winChitChat.rangeType;
			sendParam[0] = nRange;
			int nAccountID = (int) AccountSet.Instance.self.id;
			sendParam[1] = nAccountID;
			sendParam[2] = infoText;
			//发送指令到服务器
			Client.instance.SendRequest((byte)OperationCode.C2S.ChitChat, sendParam);
			//本地先显示
			DateTime time = DateTime.Now;
			string sayText = UITextLib.Text("ui_WinChat_Say");
			// Shown at once under the local "say" label. ReceiveInfo_S2C drops the echoed copy
			// whose nickname matches the player's own.
			UIManager.instance.winChitChat.AddFormatInfo(nRange, sayText, infoText);
		}

		//收到服务器端转发来的消息
		public void ReceiveInfo_S2C(Dictionary<byte, object> parameters)
		{
			//取出消息
			string nickName = Convert.ToString(parameters[1]);
			// The player's own messages were already shown by SendInfo_C2S, so they are filtered
			// out here by comparing nicknames.
			if (AccountSet.Instance.self.nickname != nickName)
			{
				byte range = Convert.ToByte(parameters[0]);
				string text = Convert.ToString(parameters[2]);
				UIManager.instance.winChitChat.AddFormatInfo(range, nickName, text);
			}
		}
	}
}
