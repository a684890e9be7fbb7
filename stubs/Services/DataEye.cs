// Plain stand-in for the DataEye analytics SDK for Unity (DCAgent, DCAccount, DCCoin, DCEvent, DCItem,
// DCLevels, DCTask, DCVirtualCurrency). Nothing is sent: every call is recorded in DCAgent.Records and
// printed. The SDK's enums (DCAccountType, DCGender, DCTaskType) ship with the game's code, which this
// assembly can't see, so those parameters take any enum value and record its name.
using System;
using System.Collections.Generic;
using System.Globalization;

public class DCAgent
{
	static DCAgent s_Instance;

	/// <summary>Every call made, oldest first: "Class.method arg1 arg2 ...".</summary>
	public static readonly List<string> Records = new List<string>();

	public string AppId { get; private set; }
	public string ChannelId { get; private set; }
	public bool Paused { get; private set; }

	public static DCAgent getInstance()
	{
		if (s_Instance == null)
		{
			s_Instance = new DCAgent();
		}
		return s_Instance;
	}

	public void initWithAppIdAndChannelId(string appId, string channelId)
	{
		AppId = appId;
		ChannelId = channelId;
		Record("DCAgent.initWithAppIdAndChannelId", appId, channelId);
	}

	public void OnApplicationPause(bool pause)
	{
		Paused = pause;
		Record("DCAgent.OnApplicationPause", pause);
	}

	public static void onKillProcessOrExit()
	{
		Record("DCAgent.onKillProcessOrExit");
	}

	internal static void Record(string call, params object[] args)
	{
		string line = call;
		foreach (object a in args)
		{
			line += " " + Convert.ToString(a, CultureInfo.InvariantCulture);
		}
		lock (Records)
		{
			Records.Add(line);
		}
		Console.WriteLine("[DataEye] " + line);
	}
}

public static class DCAccount
{
	public static string AccountId { get; private set; }

	public static void login(string accountId)
	{
		AccountId = accountId;
		DCAgent.Record("DCAccount.login", accountId);
	}

	public static void logout()
	{
		DCAgent.Record("DCAccount.logout", AccountId);
		AccountId = null;
	}

	public static void setAccountType(Enum accountType) { DCAgent.Record("DCAccount.setAccountType", accountType); }
	public static void setAge(int age) { DCAgent.Record("DCAccount.setAge", age); }
	public static void setGender(Enum gender) { DCAgent.Record("DCAccount.setGender", gender); }
	public static void setLevel(int level) { DCAgent.Record("DCAccount.setLevel", level); }
	public static void setGameServer(string server) { DCAgent.Record("DCAccount.setGameServer", server); }
}

public static class DCCoin
{
	public static void setCoinNum(int num, string coinType) { DCAgent.Record("DCCoin.setCoinNum", num, coinType); }
	public static void gain(string id, string coinType, int gain, int left) { DCAgent.Record("DCCoin.gain", id, coinType, gain, left); }
	public static void lost(string id, string coinType, int lost, int left) { DCAgent.Record("DCCoin.lost", id, coinType, lost, left); }
}

public static class DCEvent
{
	public static void onEvent(string eventId) { DCAgent.Record("DCEvent.onEvent", eventId); }
}

public static class DCItem
{
	public static void get(string itemId, string itemType, int itemCount, string reason) { DCAgent.Record("DCItem.get", itemId, itemType, itemCount, reason); }
	public static void buy(string itemId, string itemType, int itemCount, int virtualCurrency, string currencyType, string consumePoint) { DCAgent.Record("DCItem.buy", itemId, itemType, itemCount, virtualCurrency, currencyType, consumePoint); }
	public static void consume(string itemId, string itemType, int itemCount, string reason) { DCAgent.Record("DCItem.consume", itemId, itemType, itemCount, reason); }
}

public static class DCLevels
{
	public static void begin(string levelId) { DCAgent.Record("DCLevels.begin", levelId); }
	public static void complete(string levelId) { DCAgent.Record("DCLevels.complete", levelId); }
	public static void fail(string levelId, string failPoint) { DCAgent.Record("DCLevels.fail", levelId, failPoint); }
}

public static class DCTask
{
	public static void begin(string taskId, Enum taskType) { DCAgent.Record("DCTask.begin", taskId, taskType); }
	public static void complete(string taskId) { DCAgent.Record("DCTask.complete", taskId); }
	public static void fail(string taskId, string reason) { DCAgent.Record("DCTask.fail", taskId, reason); }
}

public static class DCVirtualCurrency
{
	public static void paymentSuccess(string orderId, double currencyAmount, string currencyType, string paymentType) { DCAgent.Record("DCVirtualCurrency.paymentSuccess", orderId, currencyAmount, currencyType, paymentType); }
	public static void paymentSuccessInLevel(string orderId, double currencyAmount, string currencyType, string paymentType, string levelId) { DCAgent.Record("DCVirtualCurrency.paymentSuccessInLevel", orderId, currencyAmount, currencyType, paymentType, levelId); }
}
