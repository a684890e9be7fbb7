// Plain stand-in for the game's servers: requests that several parts of the game share, each part handling
// its own sub-commands. The request's handler reads the sub-command (the first field of the body) and passes
// the rest of the request to the method marked [SubHandles(request, sub-command)] in any GameTcpServer file;
// a sub-command no file handles is logged and left unanswered.
//   ZM_CID_GOD_SEAL_OPERATE: u8 RunestoneOperateType (0 inlay, 1 cultivate, 2/3 replace/abandon, 4 remove, ...)
//   ZM_CID_EQUIP_LEVELUP: u16 ZM_PACKAGE_TYPE of the thing levelled up (0 bag, 100 worn equipment, 101 star positions)
//   ZM_CID_PACKAGE_OBJECT_MOVE: u16 ZM_PACKAGE_TYPE the thing moves from (0 bag, 1 soul bag, 100 worn equipment, ...)
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZM.GameServer
{
    /// <summary>Marks a GameTcpServer method `void M(GameSession session, PacketReader request)` as the handler
    /// of one sub-command of a shared request; the request is read past the sub-command.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class SubHandlesAttribute : Attribute
    {
        public readonly Cid Id;
        public readonly uint Command;
        public SubHandlesAttribute(Cid id, uint command) { Id = id; Command = command; }
    }

    public partial class GameTcpServer
    {
        Dictionary<KeyValuePair<Cid, uint>, Handler> mSubHandlers;

        void DispatchSub(Cid id, uint command, GameSession session, PacketReader request)
        {
            if (mSubHandlers == null)
            {
                mSubHandlers = new Dictionary<KeyValuePair<Cid, uint>, Handler>();
                foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    foreach (SubHandlesAttribute s in m.GetCustomAttributes<SubHandlesAttribute>())
                        mSubHandlers.Add(new KeyValuePair<Cid, uint>(s.Id, s.Command), (Handler)m.CreateDelegate(typeof(Handler), this));
            }
            Handler handler;
            if (session.Role == null || !mSubHandlers.TryGetValue(new KeyValuePair<Cid, uint>(id, command), out handler))
            {
                Log("[game] session " + session.Id + " " + id + " " + command + ": no handler, unanswered");
                return;
            }
            handler(session, request);
        }

        [Handles(Cid.ZM_CID_GOD_SEAL_OPERATE)]
        void OnGodSealOperate(GameSession session, PacketReader request)
        {
            DispatchSub(Cid.ZM_CID_GOD_SEAL_OPERATE, request.U8(), session, request);
        }

        [Handles(Cid.ZM_CID_EQUIP_LEVELUP)]
        void OnEquipLevelup(GameSession session, PacketReader request)
        {
            DispatchSub(Cid.ZM_CID_EQUIP_LEVELUP, request.U16(), session, request);
        }

        [Handles(Cid.ZM_CID_PACKAGE_OBJECT_MOVE)]
        void OnPackageObjectMove(GameSession session, PacketReader request)
        {
            DispatchSub(Cid.ZM_CID_PACKAGE_OBJECT_MOVE, request.U16(), session, request);
        }
    }
}
