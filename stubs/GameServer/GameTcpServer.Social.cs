// Plain stand-in for the game's servers: chat, friends, vigor gifts between (QQ) friends, mail and the other
// players' details. At login the role's sync carries its friend list and auto-accept setting, the private
// messages and friend requests waiting for it, the vigor gifts (what it may take, what it gave today) and the first page of each
// mail list. In the world the server answers chat (ZM_CID_MESSAGE: world, private, guild), the friend operations
// (ZM_CID_CHAT_OPERATE), the online state of players (ZM_CID_CHECK_ROLE, by name, id or platform account),
// another player's details (ZM_CID_OTHER_ROLE_INFO: that role's sync), the vigor gifts (ZM_CID_FRIENDSHIP_GIFT),
// a QQ/WeChat share (ZM_CID_QQ_SHARE_OPERATE, counted; the client reads no answer), more mail
// (ZM_CID_MAIL_GET) and reading a mail (ZM_CID_MAIL_READ, which hands over a reward mail's attachments).
// Players of the state without a client (RoleSocial.Online) stand in for people playing elsewhere: they are
// online, take friends as their auto-accept says and answer a private message with their RoleSocial.Reply.
// Every packet is written in the order the client's decoder reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>ZM_MESSAGE_OPERATE_COMMAND: world, private, guild.</summary>
        const uint ChatWorld = 0, ChatPersonal = 1, ChatGuild = 3;
        /// <summary>ZM_CHAT_OPERATE_COMMAND.</summary>
        const uint FriendRequest = 0, FriendAccept = 1, FriendReject = 2, FriendDelete = 3, FriendAutoOn = 4, FriendAutoOff = 5;
        /// <summary>ZM_SYSTEM_NOTIFY of the friend operations.</summary>
        const uint NotifyFriendReqEd = 11, NotifyFriendDel = 12, NotifyFriendDelEd = 13, NotifyFriendAccept = 14,
            NotifyFriendAcceptEd = 15, NotifyFriendDeny = 16, NotifyFriendDenyEd = 17;
        /// <summary>ZM_CHECK_ROLE_TYPE and the states of a checked player (PLAYER_STATE: 3 no such player).</summary>
        const uint CheckByName = 0, CheckByAccount = 1, CheckByRoleId = 2;
        const uint PlayerOnline = 1, PlayerOffline = 2, PlayerNone = 3;
        /// <summary>ZM_SYNC_TYPE.OTHER_ROLE: the data that follows is another player's role.</summary>
        const uint SyncOtherRole = 1;
        /// <summary>emFriendShipGiftSubID.</summary>
        const uint GiftBaseInfo = 0, GiftFuncSet = 1, GiftGet = 2, GiftGetAll = 3, GiftToMeList = 4, GiftToMe = 5,
            GiftToOther = 7, GiftToOthersList = 8;
        /// <summary>FriendshipGiftErrorCode: the friend takes no gifts, given to them today already, not given
        /// to me, the day's gifts given, the day's gifts taken.</summary>
        const int GiftErrorRefused = 62, GiftErrorOnce = 64, GiftErrorNotFound = 65, GiftErrorSendMax = 67, GiftErrorTakeMax = 68;
        /// <summary>Result codes the client shows for chat and friends: the friend request waits for the other's
        /// consent (9), the player is offline (40), a friend list is full (6).</summary>
        const int ErrorWaitAudit = 9, ErrorOffline = 40;
        /// <summary>ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_EMAIL: a reward mail's attachments.</summary>
        const uint RewardTypeEmail = 39;
        /// <summary>The client's icon-info items a mail may give: coins, ingots, vigor.</summary>
        const uint MailCoin = 1000, MailIngot = 1001, MailVigor = 1004;

        /// <summary>Mails of each kind (0 system, 1 reward) already sent to each session.</summary>
        readonly Dictionary<uint, int[]> mMailsSent = new Dictionary<uint, int[]>();

        /// <summary>The social part of a role's sync at login.</summary>
        List<PacketWriter> SocialSync(GameSession session, Role role)
        {
            NewSocialDay(role);
            lock (mMailsSent) mMailsSent[session.Id] = new int[2];
            List<PacketWriter> sync = new List<PacketWriter> { FriendList(role), FightFriendList(role), AutoAcceptInfo(role) };
            foreach (ChatLine line in role.Social.Messages) sync.Add(Message(ChatPersonal, line.From, line.Text, true));
            role.Social.Messages.Clear();
            foreach (ulong id in role.Social.Requests)
            {
                Role asking = State.FindRole(id);
                if (asking != null) sync.Add(FriendRequestNotify(asking));
            }
            sync.Add(GiftBase(role));
            sync.Add(GiftList(GiftToMeList, role.Social.GiftsFrom));
            sync.Add(GiftList(GiftToOthersList, role.Social.GiftsTo));
            sync.Add(MailPage(session, role, 0));
            sync.Add(MailPage(session, role, 1));
            return sync;
        }

        /// <summary>The session playing the role, null when no client plays it.</summary>
        GameSession SessionOf(Role role)
        {
            return Sessions.FirstOrDefault(s => s.Role == role);
        }

        bool IsOnline(Role role)
        {
            return role.Social.Online || SessionOf(role) != null;
        }

        /// <summary>The role's combat power as the other players see it: that of its battle attributes.</summary>
        int CombatPower(Role role)
        {
            return RoleBattleAttrs(role)[EquipRules.AttrCombatPower];
        }

        // ---------------------------------------------------------------- chat

        /// <summary>Chat (cs_encode_packet.MessageOperate: u8 channel, the receiver's name for a private message,
        /// the text). World: every player in the world reads it. Private: the sender and the receiver, who must
        /// be online (else RESULT_ANSWER 40); a stand-in player answers with its reply. Guild: the members of the
        /// sender's guild who are online.</summary>
        [Handles(Cid.ZM_CID_MESSAGE)]
        void OnMessage(GameSession session, PacketReader request)
        {
            uint channel = request.U8();
            string to = channel == ChatPersonal ? request.Str() : null;
            string text = request.Str();
            Role role = session.Role;
            if (role == null || text.Length == 0) return;
            switch (channel)
            {
                case ChatPersonal:
                    Role receiver = RoleNamed(to);
                    if (receiver == null || receiver == role)
                    {
                        session.Send(Refusal(Cid.ZM_CID_MESSAGE, ErrorNotExists, channel));
                        return;
                    }
                    if (!IsOnline(receiver))
                    {
                        session.Send(Refusal(Cid.ZM_CID_MESSAGE, ErrorOffline, channel));
                        return;
                    }
                    session.Send(Message(ChatPersonal, receiver.Name, text, false));
                    GameSession other = SessionOf(receiver);
                    if (other != null) other.Send(Message(ChatPersonal, role.Name, text, true));
                    else if (!string.IsNullOrEmpty(receiver.Social.Reply)) session.Send(Message(ChatPersonal, receiver.Name, receiver.Social.Reply, true));
                    return;
                case ChatGuild:
                    string guild = GuildName(role);
                    if (guild.Length == 0) return;
                    foreach (GameSession s in Sessions)
                        if (s.Role != null && GuildName(s.Role) == guild) s.Send(Message(ChatGuild, role.Name, text, false));
                    return;
                default:
                    foreach (GameSession s in Sessions)
                        if (s.Role != null) s.Send(Message(channel, role.Name, text, false));
                    return;
            }
        }

        /// <summary>ZM_SID_MESSAGE: u8 channel, u8 from a GM, the speaker's (for a private message sent: the
        /// receiver's) name, u8 sent to me (private only), the text.</summary>
        static PacketWriter Message(uint channel, string name, string text, bool toMe)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_MESSAGE).U8(channel).U8(0).Str(name);
            if (channel == ChatPersonal) w.U8(toMe ? 1u : 0u);
            return w.Str(text);
        }

        // ---------------------------------------------------------------- friends

        /// <summary>A friend operation (cs_encode_packet.ChatOperate: u8 command, then the player's name except for
        /// the auto-accept switches). A request to a player who accepts by himself makes them friends at once;
        /// otherwise it waits in his requests (RESULT_ANSWER 9). Accepting, refusing and deleting answer with the
        /// system notice and the friend list; the other player, if playing, gets his notice and list.</summary>
        [Handles(Cid.ZM_CID_CHAT_OPERATE)]
        void OnChatOperate(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            string name = command == FriendAutoOn || command == FriendAutoOff ? null : request.Str();
            Role role = session.Role;
            if (role == null) return;
            if (command == FriendAutoOn || command == FriendAutoOff)
            {
                role.Social.AutoAccept = command == FriendAutoOn;
                session.Send(AutoAcceptInfo(role));
                return;
            }
            Role other = RoleNamed(name);
            if (other == null || other == role)
            {
                session.Send(Refusal(Cid.ZM_CID_CHAT_OPERATE, ErrorNotExists, command));
                return;
            }
            switch (command)
            {
                case FriendRequest:
                    if (role.Social.Friends.Contains(other.Id)) return;
                    if (role.Social.Friends.Count >= State.Config.FriendMax || other.Social.Friends.Count >= State.Config.FriendMax)
                    {
                        session.Send(Refusal(Cid.ZM_CID_CHAT_OPERATE, ErrorFull, command));
                        return;
                    }
                    if (other.Social.AutoAccept)
                    {
                        MakeFriends(role, other);
                        session.Send(SystemNotify(NotifyFriendAcceptEd, other.Name), FriendList(role), FightFriendList(role));
                        Tell(other, FriendList(other), FightFriendList(other));
                        return;
                    }
                    if (!other.Social.Requests.Contains(role.Id)) other.Social.Requests.Add(role.Id);
                    session.Send(Refusal(Cid.ZM_CID_CHAT_OPERATE, ErrorWaitAudit, command));
                    Tell(other, FriendRequestNotify(role));
                    return;
                case FriendAccept:
                    if (!role.Social.Requests.Remove(other.Id))
                    {
                        session.Send(Refusal(Cid.ZM_CID_CHAT_OPERATE, ErrorNotExists, command));
                        return;
                    }
                    if (role.Social.Friends.Count >= State.Config.FriendMax || other.Social.Friends.Count >= State.Config.FriendMax)
                    {
                        session.Send(SystemNotify(NotifyFriendDeny, other.Name), Refusal(Cid.ZM_CID_CHAT_OPERATE, ErrorFull, command), FriendList(role));
                        return;
                    }
                    MakeFriends(role, other);
                    session.Send(SystemNotify(NotifyFriendAccept, other.Name), FriendList(role), FightFriendList(role));
                    Tell(other, SystemNotify(NotifyFriendAcceptEd, role.Name), FriendList(other), FightFriendList(other));
                    return;
                case FriendReject:
                    role.Social.Requests.Remove(other.Id);
                    session.Send(SystemNotify(NotifyFriendDeny, other.Name), FriendList(role));
                    Tell(other, SystemNotify(NotifyFriendDenyEd, role.Name));
                    return;
                case FriendDelete:
                    role.Social.Friends.Remove(other.Id);
                    other.Social.Friends.Remove(role.Id);
                    session.Send(SystemNotify(NotifyFriendDel, other.Name), FriendList(role), FightFriendList(role));
                    Tell(other, SystemNotify(NotifyFriendDelEd, role.Name), FriendList(other), FightFriendList(other));
                    return;
            }
            session.Send(Refusal(Cid.ZM_CID_CHAT_OPERATE, ErrorNotExists, command));
        }

        static void MakeFriends(Role a, Role b)
        {
            if (!a.Social.Friends.Contains(b.Id)) a.Social.Friends.Add(b.Id);
            if (!b.Social.Friends.Contains(a.Id)) b.Social.Friends.Add(a.Id);
            a.Social.Requests.Remove(b.Id);
            b.Social.Requests.Remove(a.Id);
        }

        /// <summary>Sends the packets to the role's client, if one plays it.</summary>
        void Tell(Role role, params PacketWriter[] packets)
        {
            GameSession s = SessionOf(role);
            if (s != null) s.Send(packets);
        }

        /// <summary>ZM_SID_PACKAGE_CHAT_INFO with the friend list: u8 0, u16 count, then each friend
        /// (cs_decode_packet.DecodePacketFriendBase).</summary>
        PacketWriter FriendList(Role role)
        {
            List<Role> friends = role.Social.Friends.Select(id => State.FindRole(id)).Where(r => r != null).ToList();
            return new PacketWriter(Sid.ZM_SID_PACKAGE_CHAT_INFO).U8(0).U16((uint)friends.Count)
                .Each(friends, (w, f) => w.Str(f.Name).Str(GuildName(f)).U8((uint)f.Career).U16((uint)f.Level)
                    .U32((uint)CombatPower(f)).U8(IsOnline(f) ? 1u : 0u)
                    .U8(0).U8(0)                // wine bought, god fights together
                    .U32(0).U32(0));            // god and goddess invitations
        }

        /// <summary>ZM_SID_FIGHT_FRIEND_LIST of the friends who may fight with the role (cs_decode_packet.DecodePacketFightFriendList):
        /// u8 0 (FRIEND), u8 count, then each friend: name, skin, horse skin (no horse models are shipped), weapon,
        /// u32 combat power, u16 level, u8 1 (a friend), u8 career, u8 VIP, u8 QQ VIP.</summary>
        PacketWriter FightFriendList(Role role)
        {
            List<Role> friends = role.Social.Friends.Select(id => State.FindRole(id)).Where(r => r != null).ToList();
            return new PacketWriter(Sid.ZM_SID_FIGHT_FRIEND_LIST).U8(0).U8((uint)friends.Count)
                .Each(friends, (w, f) => w.Str(f.Name).Str(Skin(f)).Str("").Str(f.Weapon).U32((uint)CombatPower(f)).U16((uint)f.Level)
                    .U8(1).U8((uint)f.Career).U8((uint)f.VipLevel).U8((uint)QQMember(f.Shop.OpenId)));
        }

        /// <summary>ZM_SID_PACKAGE_CHAT_INFO with the auto-accept setting: u8 1, u8 auto-accept off.</summary>
        static PacketWriter AutoAcceptInfo(Role role)
        {
            return new PacketWriter(Sid.ZM_SID_PACKAGE_CHAT_INFO).U8(1).U8(role.Social.AutoAccept ? 0u : 1u);
        }

        /// <summary>ZM_SID_SYSTEM_NOTIFY of a friend operation: u16 notice, the player's name.</summary>
        static PacketWriter SystemNotify(uint notice, string name)
        {
            return new PacketWriter(Sid.ZM_SID_SYSTEM_NOTIFY).U16(notice).Str(name);
        }

        /// <summary>The notice of a friend request, with what the request's row shows of the one asking: u8 career,
        /// u16 level, u32 combat power.</summary>
        PacketWriter FriendRequestNotify(Role asking)
        {
            return SystemNotify(NotifyFriendReqEd, asking.Name).U8((uint)asking.Career).U16((uint)asking.Level).U32((uint)CombatPower(asking));
        }

        // ---------------------------------------------------------------- players

        /// <summary>The state of players (cs_encode_packet.EncodePacketPlayerState: u8 how, u8 count, then names,
        /// platform accounts or u64 role ids): ZM_SID_CHECK_ROLE, u8 count, u8 how, then each player: u8 state
        /// (1 online, 2 offline, 3 none) and, for one that exists, u64 id, name, the account (by account only),
        /// u8 takes no vigor gifts, u8 career, u8 level, u8 QQ VIP, u32 combat power. An account stands for its
        /// first role.</summary>
        [Handles(Cid.ZM_CID_CHECK_ROLE)]
        void OnCheckRole(GameSession session, PacketReader request)
        {
            uint how = request.U8();
            int count = request.U8();
            List<KeyValuePair<string, Role>> found = new List<KeyValuePair<string, Role>>();
            for (int i = 0; i < count; i++)
            {
                if (how == CheckByRoleId)
                {
                    found.Add(new KeyValuePair<string, Role>(null, State.FindRole(request.U64())));
                    continue;
                }
                string key = request.Str();
                if (how == CheckByAccount)
                {
                    Account account = State.Accounts.FirstOrDefault(a => a.Uid == key);
                    found.Add(new KeyValuePair<string, Role>(key, account == null ? null : account.Roles.FirstOrDefault()));
                }
                else found.Add(new KeyValuePair<string, Role>(key, RoleNamed(key)));
            }
            PacketWriter w = new PacketWriter(Sid.ZM_SID_CHECK_ROLE).U8((uint)found.Count).U8(how);
            foreach (KeyValuePair<string, Role> p in found)
            {
                Role r = p.Value;
                if (r == null)
                {
                    w.U8(PlayerNone);
                    continue;
                }
                w.U8(IsOnline(r) ? PlayerOnline : PlayerOffline).U64(r.Id).Str(r.Name);
                if (how == CheckByAccount) w.Str(p.Key);
                w.U8(r.Social.RefuseGifts ? 1u : 0u).U8((uint)r.Career).U8((uint)r.Level).U8((uint)QQMember(r.Shop.OpenId)).U32((uint)CombatPower(r));
            }
            session.Send(w);
        }

        /// <summary>Another player's details (cs_encode_packet.OtherRoleInfo: the name): that role's sync as the
        /// client reads another role's (SYNC_START/END of OTHER_ROLE around its base attributes, its character,
        /// its skills, its worn equipment and its battle attributes); an unknown name is refused (RESULT_ANSWER 5).</summary>
        [Handles(Cid.ZM_CID_OTHER_ROLE_INFO)]
        void OnOtherRoleInfo(GameSession session, PacketReader request)
        {
            Role other = RoleNamed(request.Str());
            if (other == null)
            {
                session.Send(Refusal(Cid.ZM_CID_OTHER_ROLE_INFO, ErrorNotExists, 0));
                return;
            }
            GameSession playing = SessionOf(other);
            List<PacketWriter> sync = new List<PacketWriter> {
                new PacketWriter(Sid.ZM_SID_SYNC_START).U32(SyncOtherRole),
                RoleBaseAttrPacket(playing, other),     // GameTcpServer.Shop.cs
                CharPacket(other),                      // GameTcpServer.Growth.cs
                CharSkillPacket(other),
                WornPacket(other, Enumerable.Range(0, EquipRules.Slots)) };
            sync.AddRange(other.Equip.Worn.Select(i => ItemAttrPacket(other, PackageWorn, i)));
            sync.Add(RoleBattleAttrPacket(other));
            sync.Add(new PacketWriter(Sid.ZM_SID_SYNC_END).U32(SyncOtherRole));
            session.Send(sync.ToArray());
        }

        /// <summary>The role's place in its guild (GuildMemberData.Position: 0 president ... 3 member; 3 without one).</summary>
        int GuildRank(Role role)
        {
            GuildData guild = GuildOf(role);
            GuildMemberData member = guild == null ? null : guild.Members.FirstOrDefault(m => m.Name == role.Name);
            return member == null ? 3 : member.Position;
        }

        // ---------------------------------------------------------------- vigor gifts

        /// <summary>Today's gifts start over on a new day (the server's local day).</summary>
        void NewSocialDay(Role role)
        {
            long today = LocalNow() / 86400;
            if (role.Social.Day == today) return;
            role.Social.Day = today;
            role.Social.GiftsTo.Clear();
            role.Social.GiftsTaken = 0;
        }

        /// <summary>Vigor gifts between friends (cs_encode_packet.EncodePacketFriendshipGift: u8 command, then the
        /// role id to give to or take from, or for the switch u8 1 while gifts are taken, 0 while refused).
        /// Giving: once a day to each, up to the day's gifts, not to one who refuses them; the friend, if playing,
        /// is told. Taking (one or all): up to the day's gifts taken, each worth State.Social.GiftVigor; the counts
        /// and the role's attributes follow. The switch turns refusing gifts over.</summary>
        [Handles(Cid.ZM_CID_FRIENDSHIP_GIFT)]
        void OnFriendshipGift(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            Role role = session.Role;
            if (role == null) return;
            NewSocialDay(role);
            RoleSocial social = role.Social;
            switch (command)
            {
                case GiftToOther:
                {
                    ulong id = request.U64();
                    Role friend = State.FindRole(id);
                    int error = 0;
                    if (friend == null) error = GiftErrorNotFound;
                    else if (social.GiftsTo.Contains(id)) error = GiftErrorOnce;
                    else if (social.GiftsTo.Count >= State.Social.GiftSendMax) error = GiftErrorSendMax;
                    else if (friend.Social.RefuseGifts) error = GiftErrorRefused;
                    if (error != 0)
                    {
                        session.Send(GiftAnswer(command, error));
                        return;
                    }
                    social.GiftsTo.Add(id);
                    if (!friend.Social.GiftsFrom.Contains(role.Id)) friend.Social.GiftsFrom.Add(role.Id);
                    session.Send(GiftAnswer(command, 0).U64(id));
                    Tell(friend, GiftList(GiftToMe, new List<ulong> { role.Id }));
                    return;
                }
                case GiftGet:
                {
                    ulong id = request.U64();
                    if (!social.GiftsFrom.Contains(id))
                    {
                        session.Send(GiftAnswer(command, GiftErrorNotFound));
                        return;
                    }
                    if (social.GiftsTaken >= State.Social.GiftTakeMax)
                    {
                        session.Send(GiftAnswer(command, GiftErrorTakeMax));
                        return;
                    }
                    social.GiftsFrom.Remove(id);
                    social.GiftsTaken++;
                    role.Vigor += State.Social.GiftVigor;
                    session.Send(GiftAnswer(command, 0).U64(id), GiftBase(role), RoleAttrPacket(role));
                    return;
                }
                case GiftGetAll:
                {
                    int left = State.Social.GiftTakeMax - social.GiftsTaken;
                    if (social.GiftsFrom.Count == 0 || left <= 0)
                    {
                        session.Send(GiftAnswer(command, social.GiftsFrom.Count == 0 ? GiftErrorNotFound : GiftErrorTakeMax));
                        return;
                    }
                    int taken = Math.Min(left, social.GiftsFrom.Count);
                    social.GiftsFrom.RemoveRange(0, taken);
                    social.GiftsTaken += taken;
                    role.Vigor += taken * State.Social.GiftVigor;
                    session.Send(GiftAnswer(command, 0), GiftBase(role), RoleAttrPacket(role));
                    return;
                }
                case GiftFuncSet:
                    social.RefuseGifts = request.U8() != 0;
                    session.Send(GiftAnswer(command, 0).U8(social.RefuseGifts ? 1u : 0u));
                    return;
            }
            session.Send(GiftAnswer(command, GiftErrorNotFound));
        }

        /// <summary>ZM_SID_FRIENDSHIP_GIFT: u8 command, u32 result, then the command's fields.</summary>
        static PacketWriter GiftAnswer(uint command, int result)
        {
            return new PacketWriter(Sid.ZM_SID_FRIENDSHIP_GIFT).U8(command).I32(result);
        }

        /// <summary>The gift counts: u8 refusing gifts, u8 taken today, u8 the day's most.</summary>
        PacketWriter GiftBase(Role role)
        {
            return GiftAnswer(GiftBaseInfo, 0).U8(role.Social.RefuseGifts ? 1u : 0u).U8((uint)role.Social.GiftsTaken).U8((uint)State.Social.GiftTakeMax);
        }

        /// <summary>A list of players of a gift command: u8 count, then each: u8 state, u64 id, name, u8 refusing
        /// gifts, u8 career, u8 level, u32 combat power, u8 QQ VIP.</summary>
        PacketWriter GiftList(uint command, List<ulong> ids)
        {
            List<Role> roles = ids.Select(id => State.FindRole(id)).Where(r => r != null).ToList();
            return GiftAnswer(command, 0).U8((uint)roles.Count)
                .Each(roles, (w, r) => w.U8(IsOnline(r) ? PlayerOnline : PlayerOffline).U64(r.Id).Str(r.Name)
                    .U8(r.Social.RefuseGifts ? 1u : 0u).U8((uint)r.Career).U8((uint)r.Level).U32((uint)CombatPower(r)).U8((uint)QQMember(r.Shop.OpenId)));
        }

        /// <summary>A share to QQ or WeChat friends (cs_encode_packet.EncodePacketQQShareOperate: u8 what was
        /// shared, u8 1): counted with the role; the client reads no answer.</summary>
        [Handles(Cid.ZM_CID_QQ_SHARE_OPERATE)]
        void OnQQShareOperate(GameSession session, PacketReader request)
        {
            uint operate = request.U8();
            request.U8();
            if (session.Role != null) session.Role.Social.Shares.Add(operate);
        }

        // ---------------------------------------------------------------- mail

        /// <summary>The next page of a mail list (cs_encode_packet.EncodePacketGetMail: u8 0 system, 1 reward).</summary>
        [Handles(Cid.ZM_CID_MAIL_GET)]
        void OnMailGet(GameSession session, PacketReader request)
        {
            int kind = request.U8() != 0 ? 1 : 0;
            if (session.Role != null) session.Send(MailPage(session, session.Role, kind));
        }

        /// <summary>ZM_SID_MAIL_ADD with the next State.Social.MailPage mails of a kind: u8 count, u8 reward mails,
        /// then each: u32 id, u32 type, title, u32-length text, u32 expiry (UTC), u8 attachments (u32 item,
        /// u32 count, u8 stars); u8 1 when more follow.</summary>
        PacketWriter MailPage(GameSession session, Role role, int kind)
        {
            int[] sent;
            lock (mMailsSent)
                if (!mMailsSent.TryGetValue(session.Id, out sent)) mMailsSent[session.Id] = sent = new int[2];
            List<Mail> all = role.Social.Mails.Where(m => (m.Reward ? 1 : 0) == kind).ToList();
            List<Mail> page = all.Skip(sent[kind]).Take(State.Social.MailPage).ToList();
            sent[kind] += page.Count;
            PacketWriter w = new PacketWriter(Sid.ZM_SID_MAIL_ADD).U8((uint)page.Count).U8((uint)kind);
            foreach (Mail m in page)
            {
                byte[] text = Encoding.UTF8.GetBytes(m.Text ?? "");
                w.U32(m.Id).U32((uint)kind).Str(m.Title).U32((uint)text.Length);
                foreach (byte b in text) w.U8(b);
                w.U32(m.Expire).U8((uint)m.Items.Count).Each(m.Items, (x, i) => x.U32(i.Id).U32((uint)i.Count).U8((uint)i.Stars));
            }
            return w.U8(sent[kind] < all.Count ? 1u : 0u);
        }

        /// <summary>Reading a mail (cs_encode_packet.EncodePacketReadMail: u32 mail id): it is read; the first
        /// reading of a reward mail hands over its attachments (coins, ingots and vigor to the role, equipment
        /// materials to its material store, other items to its bag: the attributes, the bag, the materials and the
        /// reward answer follow). ZM_SID_MAIL_READ: u32 error (5 no
        /// such mail), u32 mail id.</summary>
        [Handles(Cid.ZM_CID_MAIL_READ)]
        void OnMailRead(GameSession session, PacketReader request)
        {
            uint id = request.U32();
            Role role = session.Role;
            if (role == null) return;
            Mail mail = role.Social.Mails.FirstOrDefault(m => m.Id == id);
            if (mail == null)
            {
                session.Send(new PacketWriter(Sid.ZM_SID_MAIL_READ).I32(ErrorNotExists).U32(id));
                return;
            }
            List<PacketWriter> answer = new List<PacketWriter>();
            if (mail.Reward && !mail.Read)
            {
                List<uint> given = new List<uint>();
                List<int> materials = new List<int>();
                bool bag = false;
                foreach (MailItem item in mail.Items)
                {
                    int material = EquipRules.MaterialIndex(item.Id);
                    if (item.Id == MailCoin) role.Money += (uint)item.Count;
                    else if (item.Id == MailIngot) role.Rmb += item.Count;
                    else if (item.Id == MailVigor) role.Vigor += item.Count;
                    else if (material >= 0)
                    {
                        role.Equip.AddMaterial(material, item.Count);
                        materials.Add(material);
                    }
                    else
                    {
                        AddToBag(role, item.Id, item.Count);
                        bag = true;
                    }
                    given.Add(item.Id);
                    given.Add((uint)item.Count);
                }
                answer.Add(RoleAttrPacket(role));
                if (bag) answer.Add(BagPacket(role));
                if (materials.Count > 0) answer.Add(MaterialPacket(role, materials));
                answer.Add(RewardAnswer(RewardTypeEmail, given.ToArray()));
            }
            mail.Read = true;
            answer.Add(new PacketWriter(Sid.ZM_SID_MAIL_READ).U32(0).U32(id));
            session.Send(answer.ToArray());
        }
    }

    /// <summary>The social rules (GameState.Social).</summary>
    public class SocialRules
    {
        /// <summary>Mails sent in one MAIL_ADD.</summary>
        [JsonPropertyName("mail_page")] public int MailPage { get; set; } = 5;
        /// <summary>The vigor a friend's gift gives, the gifts a role may take and give a day.</summary>
        [JsonPropertyName("gift_vigor")] public int GiftVigor { get; set; } = 6;
        [JsonPropertyName("gift_take_max")] public int GiftTakeMax { get; set; } = 10;
        [JsonPropertyName("gift_send_max")] public int GiftSendMax { get; set; } = 20;
    }

    /// <summary>A role's friends, chat and mail (Role.Social).</summary>
    public class RoleSocial
    {
        /// <summary>A player of the state without a client, kept in the world (a stand-in for one playing elsewhere),
        /// and what he answers to a private message.</summary>
        [JsonPropertyName("online")] public bool Online { get; set; }
        [JsonPropertyName("reply")] public string Reply { get; set; }
        /// <summary>Private messages that wait for the role; it gets them when it enters the world.</summary>
        [JsonPropertyName("messages")] public List<ChatLine> Messages { get; set; } = new List<ChatLine>();
        /// <summary>Friends and the players who asked to become friends (role ids); requests are taken at once
        /// while auto-accept is on.</summary>
        [JsonPropertyName("friends")] public List<ulong> Friends { get; set; } = new List<ulong>();
        [JsonPropertyName("friend_requests")] public List<ulong> Requests { get; set; } = new List<ulong>();
        [JsonPropertyName("auto_accept")] public bool AutoAccept { get; set; }
        /// <summary>Vigor gifts: the friends whose gift waits to be taken, those given to today, the gifts taken
        /// today, and whether the role refuses gifts.</summary>
        [JsonPropertyName("vigor_gifts_from")] public List<ulong> GiftsFrom { get; set; } = new List<ulong>();
        [JsonPropertyName("vigor_gifts_to")] public List<ulong> GiftsTo { get; set; } = new List<ulong>();
        [JsonPropertyName("vigor_gifts_taken")] public int GiftsTaken { get; set; }
        [JsonPropertyName("refuse_vigor_gifts")] public bool RefuseGifts { get; set; }
        /// <summary>The local day (days since 1970) the day's gifts count from.</summary>
        [JsonIgnore] public long Day = -1;
        /// <summary>The QQ/WeChat shares made (ZM_QQ_SHARE_OPERATE of each).</summary>
        [JsonIgnore] public List<uint> Shares = new List<uint>();
        [JsonPropertyName("mails")] public List<Mail> Mails { get; set; } = new List<Mail>();
    }

    /// <summary>A private message: who sent it and what he said.</summary>
    public class ChatLine
    {
        [JsonPropertyName("from")] public string From { get; set; }
        [JsonPropertyName("text")] public string Text { get; set; }
    }

    /// <summary>A mail: a system notice, or a reward mail whose attachments the first reading hands over.</summary>
    public class Mail
    {
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("reward")] public bool Reward { get; set; }
        [JsonPropertyName("title")] public string Title { get; set; }
        [JsonPropertyName("text")] public string Text { get; set; }
        /// <summary>When it expires (UTC seconds).</summary>
        [JsonPropertyName("expire")] public uint Expire { get; set; }
        [JsonPropertyName("items")] public List<MailItem> Items { get; set; } = new List<MailItem>();
        [JsonPropertyName("read")] public bool Read { get; set; }
    }

    /// <summary>A mail's attachment: an item id (icon-info items 1000-1019 are coins, ingots, vigor, ...), the count
    /// and, for equipment, its stars.</summary>
    public class MailItem
    {
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("count")] public int Count { get; set; } = 1;
        [JsonPropertyName("stars")] public int Stars { get; set; }
    }
}
