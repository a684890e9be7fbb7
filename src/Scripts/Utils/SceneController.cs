/*
 * Base MonoBehaviour for scene controllers; it maps Unity's Awake, Start, Update and OnDestroy
 * onto the OnAwake, OnStart, OnUpdate and OnQuit hooks. Around those hooks it sets up and releases
 * DeviceProxy, and on destroy it clears the thread and main event dispatchers and the level data.
 * It skips a frame's update when Escape opens the exit popup, and closes the network connection
 * after config.non_input_kick_ms without a mouse press. Subclasses register events through the
 * typed helpers, and every registration is dropped on destroy.
 */
using System;
using UnityEngine;



public abstract class SceneController : MonoBehaviour
{
	public SceneController()
	{

	}

	void Awake()
	{
		// The static timestamp is seeded only by the first controller, so idle time carries across
		// scene changes.
		if (mLastInputTime == 0)
		{
			mLastInputTime = (uint)(Environment.TickCount);
		}

		OnAwake();
	}

	void Start()
	{
		DeviceProxy.Init(config.device);

		OnStart();
	}

	void Update()
	{
		//对于部分界面需要使用Escape键退出的情况,依赖于UnrealUI层再支持UP层输入
		//依赖UI层输入可以让自动寻路时无法响应UI输入的情况(比如更换装备等)
		if(mDisableEscapeKeyDown == false && CheckEscapeKeyDown()  )   
			return;

		OnUpdate();
		
		// Elapsed time uses uint wraparound, so it stays correct when TickCount overflows: a last
		// input at 4294967290 and a current tick of 10 give 16 ms. A limit of 0 turns the idle
		// kick off.
		var tickcount = (uint)(Environment.TickCount);
		
		if (Input.GetMouseButton(0))
		{
			mLastInputTime = tickcount;
		}
		else if (config.non_input_kick_ms > 0 && (tickcount - mLastInputTime) > config.non_input_kick_ms)
		{
	        if (null != Game.CSStart)
	        {
	        	if (Game.CSStart.m_network != null)
	        	{
					Game.CSStart.m_network.Close();
	        	}
			}
		}
	}

	void OnDestroy()
	{
		Singleton<ThreadEventDispatcher>.Instance.Clear();
		
		// Registrations are removed before OnQuit runs, so no events reach the subclass while it
		// shuts down.
		mEventRegister.UnregisterAll();
		Singleton<EventDispatcher>.Instance.Cleanup();

		OnQuit();

		LevelData.Clear();
		DeviceProxy.Uninit();
	}

	//register
	protected void RegisterEvent(GameEvent eventId, Callback handler)
	{
		mEventRegister.Register((int)eventId, handler);
	}
	
	protected void RegisterEvent<T>(GameEvent eventId, Callback<T> handler)
	{
		mEventRegister.Register<T>((int)eventId, handler);
	}
	
	protected void RegisterEvent<T, U>(GameEvent eventId, Callback<T, U> handler)
	{
		mEventRegister.Register<T, U>((int)eventId, handler);
	}
	
	protected void RegisterEvent<T, U, V>(GameEvent eventId, Callback<T, U, V> handler)
	{
		mEventRegister.Register<T, U, V>((int)eventId, handler);
	}

	protected void UnregisterEvent(GameEvent eventId)
	{
		mEventRegister.Unregister((int)eventId);
	}

	protected void UnregisterAllEvent()
	{
		mEventRegister.UnregisterAll();
	}

	protected bool DisableEscapeKeyDown
	{
		set { mDisableEscapeKeyDown = value; }
	}
	
	private bool CheckEscapeKeyDown()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (UI.PromptUI != null)
			{
				UI.PromptUI.ShowPopupPanel(PopupType.EXIT_GAME);
				return true;	// 弹出退出框时阻塞生命周期.
			}
		}
		
		return false;
	}
	
	protected abstract void OnAwake();
	protected abstract void OnStart();
	protected abstract void OnUpdate();
	protected abstract void OnQuit();

	private static uint mLastInputTime = 0;

	private bool mDisableEscapeKeyDown = false;
	private EventRegister mEventRegister = new EventRegister();
}
