using ExitGames.Client.Photon;
using elnovik;

namespace belratia.client
{
	public class ClientGameState : elnovik.GameState
	{
		/*=== 实现 ===*/
		public ClientGameState()
		{
		}
		
		/// <summary>
		/// Raises the status changed event.
		/// 添加了网络连接和恢复的监测
		/// </summary>
		/// <param name="statusCode">Status code.</param>
		public virtual void OnStatusChanged(StatusCode statusCode)
		{
			// Connect rejoins and hides the notice; Disconnect resumes and shows it; all other
			// codes are ignored.
			switch(statusCode)
			{
			case StatusCode.Connect:
				Client.instance.JoinServer(false);
				UIManager.instance.winNetNotify.Hide();
				break;
			case StatusCode.Disconnect:
				Client.instance.NetResume();
				UIManager.instance.winNetNotify.Show();
			  	break;
			}
		}

		/// <summary>
		/// Raises the join server event.
		/// </summary>
		/// <param name="login">If set to <c>true</c> login.</param>
		public virtual void OnJoinServer(bool login)
		{
		}
	}
}
