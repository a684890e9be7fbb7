// Plain stand-in for the game's servers: the TCP game server on 127.0.0.1. It reads the client's frames
// (GameProtocol.cs), hands each request to the handler of its packet id and sends the handler's answers,
// built from the request and the in-memory GameState. Not the game's server: a small replacement so that
// the client's own code can run.
//
// Adding a request handler: in a new file, `public partial class GameTcpServer` with a method
// `[Handles(Cid.ZM_CID_XXX)] void OnXxx(GameSession session, PacketReader request)` that reads the body
// in the order the client's encoder writes it and answers with session.Send(new PacketWriter(Sid.ZM_SID_YYY)...),
// writing the fields in the order the client's decoder reads them. Handlers run one at a time (under Lock).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace ZM.GameServer
{
    /// <summary>Marks a GameTcpServer method as the handler of a request packet id.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class HandlesAttribute : Attribute
    {
        public readonly Cid Id;
        public HandlesAttribute(Cid id) { Id = id; }
    }

    public partial class GameTcpServer : IDisposable
    {
        public delegate void Handler(GameSession session, PacketReader request);

        public readonly GameState State;
        /// <summary>Held while a request is handled: the state and the sessions change only under it.</summary>
        public readonly object Lock = new object();
        public Action<string> Log = Console.WriteLine;
        /// <summary>Requests of these ids are read and left unanswered, as a busy or lost server would.</summary>
        public readonly HashSet<Cid> Unanswered = new HashSet<Cid>();
        public int Port { get; private set; }

        readonly Dictionary<Cid, Handler> mHandlers = new Dictionary<Cid, Handler>();
        readonly List<GameSession> mSessions = new List<GameSession>();
        TcpListener mListener;
        uint mLastSessionId;

        public GameTcpServer(string dataFile)
        {
            State = GameState.Load(dataFile);
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (HandlesAttribute h in m.GetCustomAttributes<HandlesAttribute>())
                    mHandlers.Add(h.Id, (Handler)m.CreateDelegate(typeof(Handler), this));
        }

        /// <summary>Listens on 127.0.0.1 at the port (0: any free one; Port tells which).</summary>
        public void Start(int port)
        {
            mListener = new TcpListener(IPAddress.Loopback, port);
            mListener.Start();
            Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
            TcpListener listener = mListener;
            new Thread(() => Accept(listener)) { IsBackground = true, Name = "stand-in game server" }.Start();
            mWarWatch = new Timer(_ => WatchGuildWar(), null, 1000, 1000);      // GameTcpServer.GuildWar.cs
            Log("[game] tcp on 127.0.0.1:" + Port);
        }

        /// <summary>Stops listening and drops every connection, as a server that went down.</summary>
        public void Stop()
        {
            if (mListener != null) mListener.Stop();
            mListener = null;
            if (mWarWatch != null) mWarWatch.Dispose();
            foreach (GameSession s in Sessions) s.Close();
            lock (Lock) foreach (FrameClock war in mWars.Values) war.Until = 0;     // its guild wars end with it
        }

        public void Dispose() { Stop(); }

        /// <summary>The connections still open, oldest first.</summary>
        public GameSession[] Sessions
        {
            get { lock (mSessions) return mSessions.Where(s => s.Connected).ToArray(); }
        }

        void Accept(TcpListener listener)
        {
            while (true)
            {
                Socket socket;
                try { socket = listener.AcceptSocket(); }
                catch (Exception) { return; }
                socket.NoDelay = true;
                GameSession session;
                lock (mSessions)
                {
                    session = new GameSession(this, ++mLastSessionId, socket);
                    mSessions.Add(session);
                }
                Log("[game] session " + session.Id + " from " + socket.RemoteEndPoint);
                new Thread(session.Receive) { IsBackground = true, Name = "stand-in game session " + session.Id }.Start();
            }
        }

        internal void Dispatch(GameSession session, Cid id, byte[] body)
        {
            lock (Lock)
            {
                session.Requests.Add(id);
                Handler handler;
                if (Unanswered.Contains(id))
                    Log("[game] session " + session.Id + " " + id + ": left unanswered");
                else if (!mHandlers.TryGetValue(id, out handler))
                    Log("[game] session " + session.Id + " " + id + ": no handler, unanswered");
                else
                {
                    Log("[game] session " + session.Id + " " + id);
                    try { handler(session, new PacketReader(body)); }
                    catch (FormatException e)
                    {
                        Log("[game] session " + session.Id + " " + id + ": bad request (" + e.Message + "), closing");
                        session.Close();
                    }
                }
            }
        }
    }

    /// <summary>One client connection: its frame counter, who it is once authenticated, what it sent.</summary>
    public class GameSession
    {
        public readonly uint Id;
        public readonly GameTcpServer Server;

        // set by the handlers
        public Account Account;
        public Role Role;
        public string Version;
        public string SessionUtc;
        public string Sign;
        public string DeviceId;
        public int Platform;
        public int ServerId;

        /// <summary>Every request id read, in order (handled or not).</summary>
        public readonly List<Cid> Requests = new List<Cid>();
        /// <summary>Anti-cheat reports the client relayed (ZM_CID_TSS_DATA).</summary>
        public readonly List<byte[]> TssReports = new List<byte[]>();

        readonly Socket mSocket;
        readonly object mSendLock = new object();
        uint mCounter;
        volatile bool mClosed;

        internal GameSession(GameTcpServer server, uint id, Socket socket)
        {
            Server = server;
            Id = id;
            mSocket = socket;
        }

        public bool Connected { get { return !mClosed; } }

        /// <summary>Sends the packets in one write (the client may read them in one receive).</summary>
        public void Send(params PacketWriter[] packets)
        {
            List<byte> all = new List<byte>();
            foreach (PacketWriter p in packets) all.AddRange(p.ToArray());
            Server.Log("[game] session " + Id + " <- " + string.Join(", ", packets.Select(p => p.Id)));
            SendRaw(all.ToArray());
        }

        /// <summary>Sends bytes as they are.</summary>
        public void SendRaw(byte[] bytes)
        {
            lock (mSendLock)
            {
                if (mClosed) return;
                try { mSocket.Send(bytes); }
                catch (Exception) { Close(); }
            }
        }

        /// <summary>Tells the client why it is sent away (ZM_SID_DISCONNECT), then closes the connection.</summary>
        public void Kick(int code, int param)
        {
            Send(new PacketWriter(Sid.ZM_SID_DISCONNECT).U8((uint)code).I32(param));
            Close();
        }

        /// <summary>Drops the connection: its role logs out.</summary>
        public void Close()
        {
            if (mClosed) return;
            mClosed = true;
            if (Role != null) Role.Logout = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            try { mSocket.Shutdown(SocketShutdown.Both); } catch (Exception) { }
            mSocket.Close();
            Server.Log("[game] session " + Id + " closed");
        }

        internal void Receive()
        {
            byte[] buffer = new byte[ClientFrame.MaxSize * 2];
            int size = 0;
            while (!mClosed)
            {
                int n;
                try { n = mSocket.Receive(buffer, size, buffer.Length - size, SocketFlags.None); }
                catch (Exception) { n = 0; }
                if (n <= 0) break;
                size += n;
                // every whole frame in the buffer; a partial one waits for the rest
                int pos = 0;
                while (size - pos >= ClientFrame.HeaderSize)
                {
                    ushort id;
                    int frame;
                    if (!ClientFrame.ReadHeader(buffer, pos, mCounter + 1, out id, out frame))
                    {
                        Server.Log("[game] session " + Id + ": frame header out of step, closing");
                        Close();
                        return;
                    }
                    if (size - pos < frame) break;
                    mCounter++;
                    byte[] body = new byte[frame - ClientFrame.HeaderSize];
                    Array.Copy(buffer, pos + ClientFrame.HeaderSize, body, 0, body.Length);
                    pos += frame;
                    Server.Dispatch(this, (Cid)id, body);
                }
                Array.Copy(buffer, pos, buffer, 0, size - pos);
                size -= pos;
            }
            Close();
        }
    }
}
