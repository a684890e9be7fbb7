// Plain stand-in for the game's servers: a purchase (ZM_CID_PURCHASE, cs_encode_packet.Purchase: u8 command,
// then that command's fields) goes to the method marked [Purchases(command)], in any GameTcpServer file; a
// command no file handles is answered "not exists". The answer the client reads is ZM_SID_PURCHASE_ANSWER
// (u8 command, u16 error, u8 index).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZM.GameServer
{
    /// <summary>Marks a GameTcpServer method `void M(GameSession session, PacketReader request)` as the handler of
    /// a purchase command (the game's ZM_PURCHASE_COMMAND number); the request is read past the command.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PurchasesAttribute : Attribute
    {
        public readonly uint Command;
        public PurchasesAttribute(uint command) { Command = command; }
    }

    public partial class GameTcpServer
    {
        Dictionary<uint, Handler> mPurchases;

        [Handles(Cid.ZM_CID_PURCHASE)]
        void OnPurchase(GameSession session, PacketReader request)
        {
            if (mPurchases == null)
            {
                mPurchases = new Dictionary<uint, Handler>();
                foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    foreach (PurchasesAttribute p in m.GetCustomAttributes<PurchasesAttribute>())
                        mPurchases.Add(p.Command, (Handler)m.CreateDelegate(typeof(Handler), this));
            }
            uint command = request.U8();
            Handler handler;
            if (session.Role == null || !mPurchases.TryGetValue(command, out handler))
            {
                Log("[game] session " + session.Id + " purchase " + command + ": no such purchase");
                session.Send(PurchaseAnswer(command, ErrorNotExists, 0));
                return;
            }
            handler(session, request);
        }

        /// <summary>ZM_SID_PURCHASE_ANSWER: u8 command, u16 error (0 bought), u8 index.</summary>
        static PacketWriter PurchaseAnswer(uint command, int error, uint index)
        {
            return new PacketWriter(Sid.ZM_SID_PURCHASE_ANSWER).U8(command).U16((uint)error).U8(index);
        }
    }
}
