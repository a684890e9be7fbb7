using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// 与游戏服务器的TCP连接
/// 连接: 后台线程带超时连接, 结果经 ThreadEventDispatcher 在主线程回调
/// 接收: 接收线程把收到的字节追加到接收缓冲区; 主线程 Recv() 用 cs_decode_packet 解包, 每次返回一个消息
/// 发送: cs_player 把 cs_encode_packet 编好的消息交给 Send
/// 服务器断开或出错时, 缓冲区里的消息处理完后, 由 Recv() 在主线程通知当前的重连处理器
/// </summary>
public class cs_network
{
    public enum ConnectResult
    {
        Success,
        Timeout,
        Failed,
    }

    public delegate void ConnectCallback(ConnectResult result);

    private Socket m_Socket;

    // 收到还没解包的字节 (接收线程写, 主线程读), 由 m_kLock 保护
    private readonly object m_kLock = new object();
    private byte[] m_pReciveBuffer = new byte[65536 * 2];
    private int m_i32ReciveSize;

    // 主线程: 解出的消息
    private cs_decode_packet m_DecodePacket;
    private Queue<cs_packet_event_base> m_kEventQueue = new Queue<cs_packet_event_base>();

    private volatile bool m_bConnected;
    private volatile bool m_bClosed;
    private volatile bool m_bDisconnected;
    private bool m_bDisconnectNotified;

    public cs_network()
    {
        m_DecodePacket = new cs_decode_packet(OnDecodeEvent);
    }

    /// <summary>
    /// 异步连接 ip:port, 超过 i32TimeoutMs 毫秒未连上即失败; 结果在主线程回调 onConnect
    /// </summary>
    public void ConnectTo(string ip, int port, int i32TimeoutMs, ConnectCallback onConnect)
    {
        Thread connectThread = new Thread(delegate()
        {
            ConnectResult result = Connect(ip, port, i32TimeoutMs);
            Singleton<ThreadEventDispatcher>.Instance.AddEvent(new Callback(delegate()
            {
                // 连接结果到达前已经关闭(被新的连接替换)的, 不再回调
                if (m_bClosed || onConnect == null)
                {
                    return;
                }
                onConnect(result);
            }));
        });
        connectThread.IsBackground = true;
        connectThread.Start();
    }

    private ConnectResult Connect(string ip, int port, int i32TimeoutMs)
    {
        Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
        try
        {
            IAsyncResult ar = socket.BeginConnect(ip, port, null, null);
            if (!ar.AsyncWaitHandle.WaitOne(i32TimeoutMs))
            {
                Debuger.LogWarning("cs_network connect " + ip + ":" + port + " timeout");
                socket.Close();
                return ConnectResult.Timeout;
            }
            socket.EndConnect(ar);
        }
        catch (Exception e)
        {
            Debuger.LogWarning("cs_network connect " + ip + ":" + port + " failed: " + e.Message);
            socket.Close();
            return ConnectResult.Failed;
        }

        lock (m_kLock)
        {
            if (m_bClosed)
            {
                socket.Close();
                return ConnectResult.Failed;
            }
            socket.NoDelay = true;
            m_Socket = socket;
            m_bConnected = true;
        }

        Thread recvThread = new Thread(delegate() { RecvThread(socket); });
        recvThread.IsBackground = true;
        recvThread.Start();

        Debuger.Log("cs_network connected to " + ip + ":" + port);
        return ConnectResult.Success;
    }

    private void RecvThread(Socket socket)
    {
        byte[] pBuffer = new byte[16384];
        while (!m_bClosed)
        {
            int i32Size;
            try
            {
                i32Size = socket.Receive(pBuffer, 0, pBuffer.Length, SocketFlags.None);
            }
            catch (Exception e)
            {
                if (!m_bClosed)
                {
                    Debuger.LogWarning("cs_network receive failed: " + e.Message);
                    m_bDisconnected = true;
                }
                return;
            }

            if (i32Size <= 0)
            {
                if (!m_bClosed)
                {
                    Debuger.LogWarning("cs_network the server closed the connection");
                    m_bDisconnected = true;
                }
                return;
            }

            lock (m_kLock)
            {
                if (m_i32ReciveSize + i32Size > m_pReciveBuffer.Length)
                {
                    byte[] pNewBuffer = new byte[Math.Max(m_pReciveBuffer.Length * 2, m_i32ReciveSize + i32Size)];
                    Buffer.BlockCopy(m_pReciveBuffer, 0, pNewBuffer, 0, m_i32ReciveSize);
                    m_pReciveBuffer = pNewBuffer;
                }
                Buffer.BlockCopy(pBuffer, 0, m_pReciveBuffer, m_i32ReciveSize, i32Size);
                m_i32ReciveSize += i32Size;
            }
        }
    }

    private void OnDecodeEvent(cs_packet_event_base EventBase)
    {
        m_kEventQueue.Enqueue(EventBase);
    }

    /// <summary>
    /// 主线程: 取下一个服务器消息, 没有时返回 null
    /// </summary>
    public cs_packet_event_base Recv()
    {
        if (m_bClosed && !m_bDisconnected)
        {
            return null;
        }

        if (m_kEventQueue.Count == 0)
        {
            DecodeRecived();
        }

        if (m_kEventQueue.Count > 0)
        {
            return m_kEventQueue.Dequeue();
        }

        if (m_bDisconnected && !m_bDisconnectNotified)
        {
            m_bDisconnectNotified = true;
            CloseSocket();

            cs_player player = Game.CSStart.m_csPlayer;
            if (player != null && player.m_ReconnecHandler != null)
            {
                player.m_ReconnecHandler.OnNetworkDisconnected();
            }
        }

        return null;
    }

    private void DecodeRecived()
    {
        lock (m_kLock)
        {
            if (m_i32ReciveSize == 0)
            {
                return;
            }

            int i32RemainSize;
            ZM_ERRORCODE ret = m_DecodePacket.DecodePacket(m_pReciveBuffer, m_i32ReciveSize, out i32RemainSize);
            if (ret != ZM_ERRORCODE.OK)
            {
                // 无法再对齐消息边界: 丢弃缓冲区, 按断线处理
                Debuger.LogError("cs_network decode failed: " + ret);
                m_i32ReciveSize = 0;
                m_bDisconnected = true;
                return;
            }

            // 末尾不完整的消息留到下次
            Buffer.BlockCopy(m_pReciveBuffer, m_i32ReciveSize - i32RemainSize, m_pReciveBuffer, 0, i32RemainSize);
            m_i32ReciveSize = i32RemainSize;
        }
    }

    /// <summary>
    /// 主线程: 发送一个编好的消息 (pBuffer 的前 i32Size 个字节)
    /// </summary>
    public void Send(byte[] pBuffer, int i32Size)
    {
        if (m_bClosed || !m_bConnected || m_bDisconnected)
        {
            Debuger.LogWarning("cs_network send dropped, not connected");
            // 关闭后 (如长时间无操作被踢) 玩家再发请求: 按断线处理
            m_bDisconnected |= m_bClosed;
            return;
        }

        try
        {
            int i32Sent = 0;
            while (i32Sent < i32Size)
            {
                i32Sent += m_Socket.Send(pBuffer, i32Sent, i32Size - i32Sent, SocketFlags.None);
            }
        }
        catch (Exception e)
        {
            Debuger.LogWarning("cs_network send failed: " + e.Message);
            m_bDisconnected = true;
        }
    }

    /// <summary>
    /// 关闭连接: 不再回调连接结果, 不再返回消息, 也不通知断线, 直到再有请求要发送
    /// </summary>
    public void Close()
    {
        m_bClosed = true;
        CloseSocket();
        m_kEventQueue.Clear();
    }

    private void CloseSocket()
    {
        Socket socket;
        lock (m_kLock)
        {
            socket = m_Socket;
            m_Socket = null;
            m_bConnected = false;
        }
        if (socket != null)
        {
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
        }
    }
}
