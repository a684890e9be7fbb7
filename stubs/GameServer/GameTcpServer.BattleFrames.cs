// Plain stand-in for the game's servers: a multiplayer fight (a level whose fight data says multi player, e.g.
// a party instance) is played in frames the server deals. From the fight's start the server sends a frame
// (ZM_SID_MULTI_PLAYER_FRAME_SYNC) every 33 ms to the players it has a connection of, each carrying the control
// commands the players sent since the last (ZM_CID_CONTROL_COMMAND: taps, swipes, skills, auto fight), stamped
// with the sender's player index; the clients advance their fight only by these frames. The frames stop when
// the fight's reward is asked or the connection is gone.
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

        /// <summary>A multiplayer fight's frames: who plays it, the commands waiting for the next frame.</summary>
        public class FrameClock
        {
            public Fight Fight;
            public GameSession Session;
            public int Player;
            public int Frame;
            public readonly List<uint[]> Commands = new List<uint[]>();
            public Timer Timer;
        }

        readonly Dictionary<ulong, FrameClock> mClocks = new Dictionary<ulong, FrameClock>();

        /// <summary>The frames of the role's multiplayer fight (null: none running).</summary>
        public FrameClock FramesOf(Role role)
        {
            FrameClock c;
            return role != null && mClocks.TryGetValue(role.Id, out c) ? c : null;
        }

        /// <summary>Starts dealing the frames of a multiplayer fight to the role's connection.</summary>
        void StartFrames(GameSession session, Role role, Fight fight)
        {
            FrameClock old;
            if (mClocks.TryGetValue(role.Id, out old)) old.Timer.Dispose();
            FrameClock clock = new FrameClock { Fight = fight, Session = session, Player = PlayersOf(role).IndexOf(role) };
            mClocks[role.Id] = clock;
            clock.Timer = new Timer(_ => Tick(role, clock), null, FrameMs, FrameMs);
        }

        /// <summary>One frame: the commands gathered (u32 frame, u16 count, each u8 player, u8 command and for the
        /// commands with a point its u32 x and z), or the clock's end once the fight is over or the player gone.</summary>
        void Tick(Role role, FrameClock clock)
        {
            lock (Lock)
            {
                if (FightOf(role) != clock.Fight || !clock.Session.Connected)
                {
                    clock.Timer.Dispose();
                    if (mClocks.ContainsKey(role.Id) && mClocks[role.Id] == clock) mClocks.Remove(role.Id);
                    return;
                }
                clock.Frame++;
                List<uint[]> commands = clock.Commands.ToList();
                clock.Commands.Clear();
                // sent as they are, unlogged: thirty a second
                clock.Session.SendRaw(new PacketWriter(Sid.ZM_SID_MULTI_PLAYER_FRAME_SYNC).U32((uint)clock.Frame).U16((uint)commands.Count)
                    .Each(commands, (w, c) =>
                    {
                        w.U8(c[0]).U8(c[1]);
                        if (c[1] >= ControlSwipe && c[1] <= ControlRobFlag) w.U32(c[2]).U32(c[3]);
                    }).ToArray());
            }
        }

        /// <summary>cs_encode_packet.ControlCommand: u8 command, then u32 x, z, frame (the guild fight's statistics:
        /// u32 frames, u8 count, u16 kills and deaths each). The command waits for the fight's next frame.</summary>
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
            clock.Commands.Add(new[] { (uint)clock.Player, command, x, z });
        }
    }
}
