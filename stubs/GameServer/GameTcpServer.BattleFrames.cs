// Plain stand-in for the game's servers: a multiplayer fight (a level whose fight data says multi player, e.g.
// a party instance) is played in frames the server deals, by one clock for all its players. From the fight's start
// the server sends the same frame (ZM_SID_MULTI_PLAYER_FRAME_SYNC) every 33 ms to the players it has a connection of,
// each carrying the control commands the players sent since the last (ZM_CID_CONTROL_COMMAND: taps, swipes, skills,
// auto fight), stamped with the sender's player index; the clients advance their fight only by these frames. A
// player who joins a running fight (a guild war) first gets the frames so far (ZM_SID_MULTI_PLAYER_DATA), then the
// live ones. A player's frames stop when its reward is asked, it leaves (PLAYER_LEAVE) or its connection is gone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>ZM_CONTROL_COMMAND: the commands with a point (SWIPE, SET_POS, DOUBLE_CLICK, ROB_FLAG) and the
        /// kill statistics of a guild fight.</summary>
        const uint ControlSwipe = 6, ControlRobFlag = 9, ControlStatistics = 200;
        /// <summary>The frame clock of a multiplayer fight, milliseconds.</summary>
        public int FrameMs = 33;
        /// <summary>The most bytes of the frames so far in one ZM_SID_MULTI_PLAYER_DATA.</summary>
        const int ReplayPart = 60000;

        /// <summary>A multiplayer fight's frames: who plays it (each player's fight, connection and player index), the
        /// commands waiting for the next frame, the frames so far as a joiner replays them (up to the frame written last);
        /// a guild war's clock also holds the fight all play and the end of its time (Unix seconds), till which it runs
        /// without players. Ended once its timer is stopped.</summary>
        public class FrameClock
        {
            public readonly List<FramePlayer> Players = new List<FramePlayer>();
            public int Frame;
            public readonly List<uint[]> Commands = new List<uint[]>();
            public Timer Timer;
            public bool Ended;
            public Fight Fight;
            public long Until;
            public readonly List<byte> Played = new List<byte>();
            public int PlayedFrame;
        }

        public class FramePlayer
        {
            public Role Role;
            public Fight Fight;
            public GameSession Session;
            public int Index;
        }

        readonly Dictionary<ulong, FrameClock> mClocks = new Dictionary<ulong, FrameClock>();

        /// <summary>The frames of the role's multiplayer fight (null: none running).</summary>
        public FrameClock FramesOf(Role role)
        {
            FrameClock c;
            return role != null && mClocks.TryGetValue(role.Id, out c) ? c : null;
        }

        /// <summary>Starts dealing the frames of a multiplayer fight to the connections of the roles that play it (each
        /// in its fight), one clock for all.</summary>
        FrameClock StartFrames(List<GameSession> sessions)
        {
            FrameClock clock = new FrameClock();
            foreach (GameSession session in sessions) JoinFrames(clock, session, PlayersOf(session.Role).IndexOf(session.Role));
            clock.Timer = new Timer(_ => Tick(clock), null, FrameMs, FrameMs);
            return clock;
        }

        /// <summary>The role of the connection (in the clock's fight) plays it as player <paramref name="index"/> from the
        /// next frame; if the clock runs, it first gets the frames so far (u8 last, the bytes; in parts, the last marked).</summary>
        void JoinFrames(FrameClock clock, GameSession session, int index)
        {
            if (clock.Frame > 0)
            {
                List<byte> played = clock.Played.ToList();
                if (clock.Frame > clock.PlayedFrame) WriteFrames(played, clock.Frame - clock.PlayedFrame, new List<uint[]>());
                for (int i = 0; i < played.Count; i += ReplayPart)
                    session.Send(new PacketWriter(Sid.ZM_SID_MULTI_PLAYER_DATA).U8(i + ReplayPart >= played.Count ? 1u : 0u).Bin(played.Skip(i).Take(ReplayPart).ToArray()));
            }
            clock.Players.Add(new FramePlayer { Role = session.Role, Fight = FightOf(session.Role), Session = session, Index = index });
            mClocks[session.Role.Id] = clock;
        }

        /// <summary>Frames as the replay holds them (csSceneControl.MultiPlayerSync): u8 the frames since the last written,
        /// u8 count, the commands of the last of them; more than 255 frames first take entries of 255 without commands.</summary>
        static void WriteFrames(List<byte> to, int frames, List<uint[]> commands)
        {
            for (; frames > 255; frames -= 255) to.AddRange(new byte[] { 255, 0 });
            to.Add((byte)frames);
            to.Add((byte)commands.Count);
            to.AddRange(CommandBytes(commands));
        }

        /// <summary>The commands of a frame, live or replayed: each u8 player, u8 command and for the commands with a
        /// point its u32 x and z.</summary>
        static IEnumerable<byte> CommandBytes(List<uint[]> commands)
        {
            foreach (uint[] c in commands)
            {
                yield return (byte)c[0];
                yield return (byte)c[1];
                if (c[1] < ControlSwipe || c[1] > ControlRobFlag) continue;
                foreach (byte b in BitConverter.GetBytes(c[2]).Concat(BitConverter.GetBytes(c[3]))) yield return b;
            }
        }

        /// <summary>One frame to each player: the commands gathered (u32 frame, u16 count, the commands). A player whose
        /// fight is over or who is gone gets no more; the clock ends with its last player (a guild war's, at its end).</summary>
        void Tick(FrameClock clock)
        {
            lock (Lock)
            {
                foreach (FramePlayer p in clock.Players.Where(p => FightOf(p.Role) != p.Fight || !p.Session.Connected).ToList())
                {
                    clock.Players.Remove(p);
                    if (mClocks.ContainsKey(p.Role.Id) && mClocks[p.Role.Id] == clock) mClocks.Remove(p.Role.Id);
                }
                if (clock.Players.Count == 0 && DateTimeOffset.UtcNow.ToUnixTimeSeconds() >= clock.Until)
                {
                    if (clock.Fight != null) GuildWarEnded(clock);      // GameTcpServer.GuildWar.cs
                    clock.Timer.Dispose();
                    clock.Ended = true;
                    return;
                }
                clock.Frame++;
                List<uint[]> commands = clock.Commands.ToList();
                clock.Commands.Clear();
                if (commands.Count > 0)
                {
                    WriteFrames(clock.Played, clock.Frame - clock.PlayedFrame, commands);
                    clock.PlayedFrame = clock.Frame;
                }
                byte[] frame = new PacketWriter(Sid.ZM_SID_MULTI_PLAYER_FRAME_SYNC).U32((uint)clock.Frame).U16((uint)commands.Count)
                    .Each(CommandBytes(commands), (w, b) => w.U8(b)).ToArray();
                // sent as they are, unlogged: thirty a second
                foreach (FramePlayer p in clock.Players) p.Session.SendRaw(frame);
            }
        }

        /// <summary>cs_encode_packet.ControlCommand: u8 command, then u32 x, z, frame (the guild fight's statistics:
        /// u32 frames, u8 count, u16 kills and deaths each). The command waits for the fight's next frame; a player who
        /// leaves (PLAYER_LEAVE, the guild war's quit) leaves its fight.</summary>
        [Handles(Cid.ZM_CID_CONTROL_COMMAND)]
        void OnControlCommand(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            if (command == ControlStatistics) return;
            uint x = request.U32(), z = request.U32();
            request.U32();
            FrameClock clock = FramesOf(session.Role);
            if (clock == null)
            {
                Log("[game] session " + session.Id + " control command " + command + " outside a multiplayer fight: ignored");
                return;
            }
            AddCommand(clock, session.Role, command, x, z);
            if (command == ControlRobFlagSuccess && clock.Fight != null) clock.Fight.Owner = x == 0 ? 0 : 1;   // a guild war's statue robbed
            if (command == ControlPlayerLeave) mFights.Remove(session.Role.Id);
        }

        void AddCommand(FrameClock clock, Role role, uint command, uint x, uint z)
        {
            clock.Commands.Add(new[] { (uint)clock.Players.First(p => p.Role == role).Index, command, x, z });
        }
    }
}
