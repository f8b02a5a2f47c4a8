namespace belratia.client {
	using elnovik;
	using elnovik.excel;
	using System.Collections.Generic;
	using System.IO.Compression;
	using UnityEngine;

	public class ServerData {

		private Dictionary<string, bool> suppliesFull;

		public List<elnovik.Notice> Notices = new List<elnovik.Notice>();
		public elnovik.DomainTree domainTree;

		public static ServerData instance { get; private set; }

		public ServerData() {
			// The most recently constructed instance becomes the static instance.
			instance = this;
		}

		/// <summary>
		/// 初始化
		/// </summary>
		public void Initialize() {
			// Resets the supplies map and the domain tree, then requests the notices.
			suppliesFull = new Dictionary<string, bool>();
			domainTree = new elnovik.DomainTree();

			GetNotices();
		}

		/// <summary>
		/// 设置粮是否满
		/// </summary>
		public void SetSuppliesFull(string key, bool value) {
			suppliesFull[key] = value;
		}

		/// <summary>
		/// 粮是否满
		/// </summary>
		public bool IsSuppliesFull(string key) {
			// Unknown keys count as not full.
			return suppliesFull.ContainsKey(key) ? suppliesFull[key] : false;
		}
	
		
		/// <summary>
		/// 获取公告
		/// </summary>
		public void GetNotices() {
			Dictionary<byte, object> param = new Dictionary<byte, object>();
			// The reply is not handled here; this method does not fill Notices.
			Client.instance.SendRequest((byte)OperationCode.C2S.notice, param);
		}
	}
}
