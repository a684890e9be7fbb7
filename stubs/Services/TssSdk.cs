// Plain stand-in for Tencent's TSS anti-cheat SDK (the Unity plug-in "TssSdk" over the native library).
// Nothing is scanned: the calls are recorded (state, user info, data received from the server). Once it
// knows its user and the game is in front, each tss_get_report_data gives a report for the game to relay to
// the game server (a short text naming the user, the role and the reports so far), in native memory laid
// out as the game reads it: u16 length, then the data pointer at byte 2.
using System;
using System.Runtime.InteropServices;

public static class TssSdk
{
	public enum EENTRYID
	{
		ENTRY_ID_QZONE = 1,
		ENTRY_ID_MM = 2,
		ENTRY_ID_OTHERS = 3,
	}

	public enum EGAMESTATUS
	{
		GAME_STATUS_FRONTEND = 1,
		GAME_STATUS_BACKEND = 2,
	}

	/// <summary>The report data layout: a length and a pointer to the bytes.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public class AntiDataInfo
	{
		public ushort anti_data_len;
		public IntPtr anti_data;
	}

	// What the stand-in was told (read by tests).
	public static uint GameId { get; private set; }
	public static bool Initialized { get; private set; }
	public static EGAMESTATUS GameStatus { get; private set; }
	public static EENTRYID EntryId { get; private set; }
	public static string OpenId { get; private set; }
	public static string AppId { get; private set; }
	public static uint WorldId { get; private set; }
	public static string RoleId { get; private set; }
	public static int AntiDataReceived { get; private set; }

	/// <summary>Starts the SDK for a game id; 0 = success.</summary>
	public static uint TssSdkInit(uint gameId)
	{
		GameId = gameId;
		Initialized = true;
		GameStatus = EGAMESTATUS.GAME_STATUS_FRONTEND;
		// a fresh SDK: no user yet, nothing given or received
		OpenId = AppId = RoleId = null;
		WorldId = 0;
		ReportsGiven = AntiDataReceived = 0;
		LastAntiData = null;
		Console.WriteLine("[TssSdk] init, game id " + gameId);
		return 0;
	}

	public static void TssSdkSetGameStatus(EGAMESTATUS gameStatus)
	{
		GameStatus = gameStatus;
	}

	public static void TssSdkSetUserInfoEx(EENTRYID entryId, string openId, string appId, uint worldId, string roleId)
	{
		EntryId = entryId;
		OpenId = openId;
		AppId = appId;
		WorldId = worldId;
		RoleId = roleId;
		Console.WriteLine("[TssSdk] user " + entryId + " " + openId + ", world " + worldId + ", role " + roleId);
	}

	public static int ReportsGiven { get; private set; }
	public static byte[] LastAntiData { get; private set; }

	/// <summary>Anti-cheat data the game server sent for the SDK.</summary>
	public static void TssSdkRcvAntiData(byte[] data, ushort length)
	{
		AntiDataReceived += length;
		LastAntiData = data;
	}

	public static bool Is64bit()
	{
		return IntPtr.Size == 8;
	}

	/// <summary>The SDK's pending report (an AntiDataInfo in native memory), IntPtr.Zero when it has none:
	/// before it knows its user or while the game is in the background.</summary>
	public static IntPtr tss_get_report_data()
	{
		if (RoleId == null || GameStatus != EGAMESTATUS.GAME_STATUS_FRONTEND)
		{
			return IntPtr.Zero;
		}
		ReportsGiven++;
		byte[] report = System.Text.Encoding.UTF8.GetBytes("tss report " + ReportsGiven + " " + OpenId + " " + RoleId);
		IntPtr data = Marshal.AllocHGlobal(report.Length);
		Marshal.Copy(report, 0, data, report.Length);
		IntPtr info = Marshal.AllocHGlobal(sizeof(ushort) + IntPtr.Size);
		Marshal.WriteInt16(info, 0, (short)report.Length);
		Marshal.WriteIntPtr(info, sizeof(ushort), data);
		return info;
	}

	/// <summary>Frees a report given by tss_get_report_data.</summary>
	public static void tss_del_report_data(IntPtr info)
	{
		if (info == IntPtr.Zero)
		{
			return;
		}
		Marshal.FreeHGlobal(Marshal.ReadIntPtr(info, sizeof(ushort)));
		Marshal.FreeHGlobal(info);
	}
}
