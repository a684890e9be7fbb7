/*
 * Global enums for graphics quality, instance kind, fashion state, fight result and account type,
 * plus delegates for network receive, packet events and completion callbacks.
 */
using System.Diagnostics;

public enum GraphicState
{
    NIL,
    HIGH_GRAPHIC,
    MIDDLE_GRAPHIC,
    SMOOTH_GRAPHIC,
};

/// <summary>
/// project脚本：全局枚举型
/// </summary>
public enum InstanceType : int
{
    Normal = 0,   // 普通副本
    Elite = 1,    // 精英副本
    Demon = 2,    // 魔神副本
};


public enum FashionState
{
    /// <summary>
    /// NO_OBTAIN is the only non-negative state, and every other fashion state counts down from -1
    /// to -4.
    /// </summary>
    NO_OBTAIN = 0, // 没有获取
    VALID_INACTIVE = -1, //可激活未激活
    EXPIRE_INACTIVE = -2,
    ACTIVATE = -3,//激活
    LOCKED = -4,//没解锁
}

public enum FightResult
{
    FAILED = 0,
    VICTORY = 1,
    EXIT = 2,
    STOPPED = 3,
};

/// <summary>
/// FS脚本：全局delegate函数声明
/// </summary>
public delegate ZM_ERRORCODE FnOnRecvData(byte[] pReciveBuffer, int i32BufferSize, out int i32RemainSize);
public delegate ZM_ERRORCODE FnOnEvent(cs_packet_event_base csPacketEventBase);

public delegate void FunctionCompleteEvent();

public enum JoyUserType
{
    AccountTypeGuest = 0,
    AccountTypeJoy = 1,
    AccountTypeFacebook = 2,
    AccountTypeGoogle = 3
}
