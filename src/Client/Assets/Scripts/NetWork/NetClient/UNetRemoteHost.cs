/*
 * Wraps one socket for a client connection. CreateTcpSocket or CreateUdpSocket must run first,
 * since every other socket call uses socket_to. Connect then connects synchronously, and
 * startReceive and startSend begin async operations. Their completion callbacks build a
 * CNetHostEventArgs and pass it to every callback in the listener dictionary they use: receive
 * completions go to the connect listeners, send completions to the send listeners. Listeners are
 * keyed by any object, one callback per key. Close shuts the socket down, closes it and empties
 * all four dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using GameClient;
using GameDefine;
using Debugger;

namespace GameFrameWork
{
	public class CNetHostEventArgs
	{
		public string stampType  = null;
		public Socket socketObj  = null;
		public SocketError error = SocketError.Success;
		public int bytes = 0;
		
		/// <summary>
		/// Always allocates a new instance; bytes stays 0 until the caller fills it in.
		/// </summary>
		public static void Set(out CNetHostEventArgs e, string t, Socket s, SocketError r)
		{
			e = new CNetHostEventArgs();
			e.stampType = t;
			e.socketObj = s;
			e.error = r;
			
		}
	}
	
	//定义连接类 
	public class CNetRemoteHost
	{
		#region member variable

		/// <summary>
		/// 主动连接端 
		/// </summary>
		private System.Net.Sockets.Socket socket_to;
		
		public System.Net.Sockets.Socket getSocket()
		{
			return socket_to;
		}
		
		/// <summary>
		/// 连接事件列表 
		/// </summary>
		private Dictionary<System.Object, System.Action<CNetRemoteHost,CNetHostEventArgs>> connectListener
		= new Dictionary<System.Object, System.Action<CNetRemoteHost,CNetHostEventArgs>>();
		
		/// <summary>
		/// 发送事件列表 
		/// </summary>
		private Dictionary<System.Object, System.Action<CNetRemoteHost,CNetHostEventArgs>> sendListener = new
		Dictionary<System.Object, System.Action<CNetRemoteHost,CNetHostEventArgs>>();
		
		
		/// <summary>
		/// 连接关闭事件列表 
		/// </summary>
		private Dictionary<System.Object, System.Action<CNetRemoteHost,CNetHostEventArgs>> closeListener = new
		Dictionary<System.Object, System.Action<CNetRemoteHost,CNetHostEventArgs>>();
		
		/// <summary>
		/// 错误事件列表 
		/// </summary>
		private Dictionary<System.Object, System.Action<CNetRemoteHost,CNetHostEventArgs>> errorListener = new
		Dictionary<System.Object, System.Action<CNetRemoteHost,CNetHostEventArgs>>();
		
		
		#endregion
		
		#region clean

		private void Clear()
		{
			if( null != connectListener )
			{
				connectListener.Clear();
			}
            if (null != sendListener)
            {
                sendListener.Clear();
            }
            if (null != closeListener)
            {
                closeListener.Clear();
            }
            if (null != errorListener)
            {
                errorListener.Clear();
            }
		}
		#endregion
		
		/// <summary>
		/// 链接服务器 
		/// </summary>
		public void Connect(System.Net.IPEndPoint p)
		{
			// Blocks until connected or throws.
			socket_to.Connect( p );
		}
		
		public void startReceive(System.Byte[] buffer, int offset, int count, System.Net.Sockets.SocketFlags socketFlags)
		{
			// The state object is NetManager's remote host; the callback does not read it and ends
			// the operation on socket_to directly.
			socket_to.BeginReceive( buffer, offset, count, socketFlags, new System.AsyncCallback(RecvAsyncCallBack),
			                       GameClient.NetManager.Instance.getRemoteHost() );
		}
		
		public void startSend(System.Byte[] buffer, int offset, int count, System.Net.Sockets.SocketFlags socketFlags)
		{
			socket_to.BeginSend( buffer, offset, count, socketFlags, new System.AsyncCallback(SendAsyncCallBack),
			                    GameClient.NetManager.Instance.getRemoteHost() );
		}
		
		void SendAsyncCallBack(IAsyncResult ar)
		{
			CNetHostEventArgs e;
			try
			{
				System.Net.Sockets.SocketError err;
				// This EndSend overload reports socket errors through err. Any exception,
				// including one thrown by a listener inside SendHandler, is caught here and
				// discarded.
				int n = socket_to.EndSend( ar, out err );
				// socketObj is taken from NetManager's remote host, not from this instance's
				// socket_to.
				CNetHostEventArgs.Set( out e , "SendAsync", GameClient.NetManager.Instance.getRemoteHost().getSocket(),
				                      err );
				e.bytes = n;
				SendHandler( this, e );
			}catch{}
		}
		
		void RecvAsyncCallBack(IAsyncResult ar)
		{
			CNetHostEventArgs e;
			try
			{
				System.Net.Sockets.SocketError err;
				int n = socket_to.EndReceive( ar, out err );
				// Zero bytes with Success on a stream socket means the peer closed the connection,
				// so it is reported as Disconnecting. Example: TCP, n = 0, Success gives error
				// Disconnecting and bytes 0.
				if( n == 0 && err == System.Net.Sockets.SocketError.Success && socket_to.SocketType == System.Net.Sockets.SocketType.Stream )
				{
					err = System.Net.Sockets.SocketError.Disconnecting;
				}
				CNetHostEventArgs.Set( out e , "RecvAsync", GameClient.NetManager.Instance.getRemoteHost().getSocket(),
				                      err );
				e.bytes = n;
				// No new receive is started here, so each startReceive yields one completion;
				// receiving again needs another startReceive call.
				ConnectedHandler( this, e );
			}catch{}
		}
		
		/// <summary>
		/// 连接处理方法 
		/// </summary>
		void ConnectedHandler(System.Object sender, CNetHostEventArgs res)
		{
			// Runs on every receive completion, not only after a connect.
			Console.WriteLine( "连接成功" );
			// Runs on the thread that completes the async operation. A listener that adds or
			// removes keys during this loop makes the enumerator throw, and the catch in the
			// callback discards it.
			foreach(System.Object key in connectListener.Keys)
			{
				connectListener[key](GameClient.NetManager.Instance.getRemoteHost(), res);
			}
		}
		
		void SendHandler(System.Object sender, CNetHostEventArgs res)
		{
			foreach(System.Object key in sendListener.Keys)
			{
				sendListener[key](GameClient.NetManager.Instance.getRemoteHost(), res);
			}
		}
		
		/// <summary>
		/// 监听发生连接的对象 
		/// </summary>
		public void AddConnectListener(System.Object key, System.Action<CNetRemoteHost,CNetHostEventArgs> method)
		{
			// The same key with the same delegate is a no-op; the same key with another delegate
			// replaces the old one.
			if( connectListener.ContainsKey( key ) && connectListener[key] == method )
			{
				return;
			}
			connectListener[key] = method;
		}
		
		/// <summary>
		/// 注销监听 
		/// </summary>
		public void RemoveConnectListener(System.Object key)
		{
			// Removing a key that is not present does nothing.
			connectListener.Remove( key );
		}
		
		/// <summary>
		/// 监听发送 
		/// </summary>
		public void AddSendListener(System.Object key, System.Action<CNetRemoteHost,CNetHostEventArgs> method)
		{
			if( sendListener.ContainsKey( key ) && sendListener[key] == method )
			{
				return;
			}
			sendListener[key] = method;
		}
		
		/// <summary>
		/// 注销发送 
		/// </summary>
		public void RemoveSendListener(System.Object key)
		{
			sendListener.Remove( key );
		}
		
		
		/// <summary>
		/// 监听发生关闭的对象 
		/// </summary>
		public void AddCloseListener(System.Object key, System.Action<CNetRemoteHost,CNetHostEventArgs> method)
		{
			if( closeListener.ContainsKey( key ) && closeListener[key] == method )
			{
				return;
			}
			closeListener[key] = method;
		}
		
		/// <summary>
		/// 注销监听 
		/// </summary>
		public void RemoveCloseListener(System.Object key)
		{
			closeListener.Remove( key );
		}
		
		/// <summary>
		/// 监听发生错误的对象 
		/// </summary>
		public void AddErrorListener(System.Object key, System.Action<CNetRemoteHost,CNetHostEventArgs> method)
		{
			if( errorListener.ContainsKey( key ) && errorListener[key] == method )
			{
				return;
			}
			errorListener[key] = method;
		}
		
		/// <summary>
		/// 注销监听 
		/// </summary>
		public void RemoveErrorListener(System.Object key)
		{
			errorListener.Remove( key );
		}

		/// <summary>
		/// 创建socket 
		/// </summary>
		public void CreateTcpSocket()
		{
			//1.创建套接字 
			socket_to = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
			                                          System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp );
		}
		
		public void CreateUdpSocket()
		{
			socket_to = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
			                                          System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp );
		}

        public void Close()
        {
            // With no socket created, Close does nothing.
            if (null != socket_to)
            {
                try
                {
                    // If Shutdown or Close throws, as Shutdown can on a socket that never
                    // connected, Clear is skipped and only the error is logged.
                    socket_to.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                    socket_to.Close();
                    Clear();
                }
                catch (System.Exception ex)
                {
                    DebugHelper.Log(" socket_to close error " + ex.ToString());
                }
            } 
        }        
	}
}
