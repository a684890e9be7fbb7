using GameFrameWork;

namespace GameClient
{
	/// <summary>
	/// 网络管理器: 持有与服务器的连接(CNetRemoteHost)
	/// </summary>
	public class NetManager
	{
		private static NetManager mInstance;

		public static NetManager Instance
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = new NetManager();
				}
				return mInstance;
			}
		}

		private CNetRemoteHost mRemoteHost = new CNetRemoteHost();

		public CNetRemoteHost getRemoteHost()
		{
			return mRemoteHost;
		}
	}
}
