/*
 * Keeps, per uint event type, a singly linked list of listener delegates, ordered so that lower
 * ListenerPriority values run first and equal priorities run in registration order, and invokes
 * them when the type is dispatched. Registration and removal all go through AddListener and
 * RemoveListener, and every DispatchEvent overload walks the list from its head node. While a
 * dispatch runs, mDispatching makes registration fail and turns removal into a request queued in
 * mDelObjects, which ProcessDelEvents replays once the dispatch ends. mExecutes keeps one
 * EventObject from running twice in a dispatch and is emptied afterwards.
 */
using System;
using System.Collections.Generic;
using GameFrameWork.NetListener;

/// <summary>
/// OppoUserType below declares the same three names with the same values, 0 to 2.
/// </summary>
public enum NGameUserType
{
	AccountTypeGuest = 0x0,	//游客（设备）
	AccountTypeGame321 = 0x1,	//Game321账号
	AccountTypeFacebook = 0x2  //Facebook帐号
}

public enum OppoUserType
{
	AccountTypeGuest = 0x0,	//游客（设备）
	AccountTypeGame321 = 0x1,	//Game321账号
	AccountTypeFacebook = 0x2  //Facebook帐号
}

/// <summary>
/// 记录监听的方法 
/// </summary>
class EventObject
{
	/// <summary>
	/// Holds whichever delegate shape was registered; each dispatch overload casts it back with
	/// "as", so only a listener of the matching shape is called directly.
	/// </summary>
	public Delegate method;
	/// <summary>
	/// Compared numerically: HIGHEST (0) sorts before NORMAL (5).
	/// </summary>
	public ListenerPriority priority;
}

/// <summary>
/// 事件管理器 
/// </summary>
class EventManager
{
	public delegate void EventDelegate();	// 无参事件代理 (在类里声明, 以免与NGUI的EventDelegate类重名)
	
	/// <summary>
	/// One listener per node. The head node is the object stored in mEvents and is never swapped
	/// out: insertion before it and removal of it both rewrite its fields in place. A freshly
	/// created head holds a null eventObject until the first listener is placed in it.
	/// </summary>
	class EventList
	{
		public EventList next;
		
		public EventObject eventObject;
	}
	
	/// <summary>
	/// 是否在派发事件 
	/// </summary>
	bool mDispatching = false;
	
	//记录代理方法 
	private System.Collections.Generic.Dictionary<uint, EventList> mEvents = new System.Collections.Generic.Dictionary<uint, EventList>();
	
	//当前派发中已执行的方法清单 
	private System.Collections.Generic.HashSet<EventObject> mExecutes = new System.Collections.Generic.HashSet<EventObject>();
	
	//派发中需要删除的方法清单 
	private System.Collections.Generic.HashSet<uint> mDelEvents = new System.Collections.Generic.HashSet<uint>();
	
	//派发中需要删除的方法对象清单 
	private System.Collections.Generic.List<KeyValuePair<uint, EventObject>> mDelObjects = new System.Collections.Generic.List<KeyValuePair<uint, EventObject>>();
	
	/// <summary>
	/// 注册事件 
	/// </summary>
	/// <param name="eventType"> 事件类型 </param>
	/// <param name="eventDelegate"> 事件触发时执行的方法 </param>
	/// <param name="priority"> 事件优先级 </param>
	public bool RegisterEvent( uint eventType, EventDelegate eventDelegate,  ListenerPriority priority = ListenerPriority.NORMAL)
	{
		// False comes back only when AddListener refuses during a dispatch; a duplicate
		// registration still returns true.
		return AddListener<EventObject, EventList>(eventType, mEvents, new EventObject{method = eventDelegate,priority = priority}) != null;
	}

	/// <summary>
	/// 注销事件 
	/// </summary>
	/// <param name="eventType"> 事件类型 </param>
	public void UnregisterEvent( uint eventType, EventDelegate eventDelegate )
	{
		// The new EventObject only carries the delegate; removal matches on delegate equality, so
		// priority is ignored and the first matching node goes, whatever its priority.
		RemoveListener<EventObject, EventList>(eventType, mEvents, new EventObject{method = eventDelegate});
	}

	/// <summary>
	/// Same as the parameterless overload; the delegate's shape decides which DispatchEvent
	/// overload will call it.
	/// </summary>
	public bool RegisterEvent<T>( uint eventType, EventDelegate<T> eventDelegate,  ListenerPriority priority = ListenerPriority.NORMAL)
	{
		return AddListener<EventObject, EventList>(eventType, mEvents, new EventObject{method = eventDelegate,priority = priority}) != null;
	}
	
	/// <summary>
	/// 注销事件 
	/// </summary>
	/// <param name="eventType"> 事件类型 </param>
	public void UnregisterEvent<T>( uint eventType, EventDelegate<T> eventDelegate)
	{
		RemoveListener<EventObject, EventList>(eventType, mEvents, new EventObject{method=eventDelegate});
	}
	
	public bool RegisterEvent<T0,T1>( uint eventType, EventDelegate<T0,T1> eventDelegate,  ListenerPriority priority = ListenerPriority.NORMAL)
	{
		return AddListener<EventObject, EventList>(eventType, mEvents, new EventObject{method = eventDelegate,priority = priority}) != null;
	}
	
	/// <summary>
	/// 注销事件 
	/// </summary>
	/// <param name="eventType"> 事件类型 </param>
	public void UnregisterEvent<T0,T1>( uint eventType, EventDelegate<T0,T1> eventDelegate)
	{
		RemoveListener<EventObject, EventList>(eventType, mEvents, new EventObject{method=eventDelegate});
	}
	
	public bool RegisterEvent<T0,T1,T2>( uint eventType, EventDelegate<T0,T1,T2> eventDelegate,  ListenerPriority priority = ListenerPriority.NORMAL)
	{
		return AddListener<EventObject, EventList>(eventType, mEvents, new EventObject{method = eventDelegate,priority = priority}) != null;
	}
	
	/// <summary>
	/// 注销事件 
	/// </summary>
	/// <param name="eventType"> 事件类型 </param>
	public void UnregisterEvent<T0,T1,T2>( uint eventType, EventDelegate<T0,T1,T2> eventDelegate)
	{
		RemoveListener<EventObject, EventList>(eventType, mEvents, new EventObject{method=eventDelegate});
	}
	
	//添加事件 
	EventObject AddListener<T, TList>(uint eventType, Dictionary<uint, TList> events,  EventObject eventObject) where TList : EventList, new()
	{
		//如果派发事件时，另外的地方注册事件 则禁止本次注册 
		if( mDispatching )
		{
			// The registration is dropped, not queued, and the caller sees false.
			Debuger.LogError(eventType + " is IsDispatching can not register ");
			return null;
		}
		
		TList head;
		if( !events.TryGetValue( eventType, out head ) )
		{
			// The empty head made here is filled by the null-slot branch on the first pass of the
			// loop.
			events[eventType] = head = new TList();
		}
		
		// 遍历注册的方法和优先级 
		do
		{
			
			//检测是否已经添加过 
			if( head.eventObject != null && (head.eventObject.method.Equals(eventObject.method) && head.eventObject.priority == eventObject.priority) )
			{
				// A duplicate needs both an equal delegate and the same priority; the same
				// delegate at another priority becomes a second node, and both nodes run on
				// dispatch because mExecutes tracks EventObject instances.
				Debuger.LogWarning("repeat registration eventType: " + (EventConst)eventType);
				return eventObject;
			}
			
			//如果存在方法为空位 则先规划空位进行添加 
			if( head.eventObject == null )
			{
				// Only a head that has just been created above is empty, since removal never
				// leaves a null in a node.
				head.eventObject = eventObject;
				return eventObject;
			}
			
			//检查优先级 如果存在优先级比较高的方法插入到当前方法前 
			if( head.eventObject != null && head.eventObject.priority > eventObject.priority )
			{
				//包装当前方法及下一级优先级列表 
				TList tempList = new TList();
				// Example: list [HIGHEST, NORMAL], adding SECOND. At HIGHEST, 0 > 1 is false, so
				// move on; at NORMAL, 5 > 1, so NORMAL is copied into a new node, SECOND takes
				// this node and the result is [HIGHEST, SECOND, NORMAL].
				tempList.eventObject = head.eventObject;
				tempList.next = head.next;
				
				//执行注册的方法 
				head.eventObject = eventObject;
				head.next = tempList;
				return eventObject;
			}
			
			//存在下一个优先级 
			if( head.next != null )
			{
				head = (TList)head.next;
				continue;
			}

			//添加新的优先级 
			head.next = new TList();
			head = (TList)head.next;
			head.eventObject = eventObject;
			return eventObject;
			
		} while (true);
	}
	
	//移除事件 
	void RemoveListener<T, TList>(uint eventType, Dictionary<uint, TList> events,  EventObject eventObject) where TList : EventList, new()
	{

		TList head;
		if( !events.TryGetValue( eventType, out head ) )
		{
			return ;
		}

		// During a dispatch the list is left untouched because the dispatch loop is walking it;
		// each node with an equal delegate queues one deferred removal.
		if( mDispatching )
		{
			do
			{
				if( head.eventObject == null )
				{
					break;
				}
				//添加到删除栈中 
				if( head.eventObject.method.Equals(eventObject.method) )
				{
					mDelEvents.Add(eventType);
					mDelObjects.Add(new KeyValuePair<uint, EventObject>(eventType, eventObject));
				}

				//存在下一个优先级 
				if( head.next != null )
				{
					head = (TList)head.next;
					continue;
				}

				break;
			} while (true);
			return;
		}

		// Outside a dispatch only the first node with an equal delegate is removed, then the
		// method returns.
		TList prev = null;
		do
		{
			if( head.eventObject == null )
			{
				break;
			}
			//监视下一级优先级并删除 
			if( head.eventObject.method.Equals(eventObject.method) )
			{
				//如果下级优先级存在 则覆盖删除当前的方法 
				if( head.next != null )
				{
					// The successor's listener is pulled into this node and the successor
					// unlinked, which keeps the head object held by mEvents valid.
					head.eventObject = head.next.eventObject;
					head.next = head.next.next;
				}
				else if( prev != null )
				{
					//移除末尾的方法 
					prev.next = null;
				}
				else
				{
					//预先设置当前列表为null 避免运行GC 
					ListUtils.m_ListPool.Release(events[eventType]);
					// When the last node goes, the event type leaves the dictionary, so a later
					// RegisterEvent builds a new head.
					events[eventType] = null;
					//从派发器中移除当前类型 

					events.Remove( eventType );
				}

				return;
			}

			//存在下一个优先级 
			if( head.next != null )
			{
				prev = head;
				head = (TList)head.next;
				continue;
			}

			break;
		} while (true);
	}
	
	/// <summary>
	/// 派发事件 
	/// </summary>
	public void DispatchEvent( uint eventType)
	{
		DispatchEvent(eventType,null);
	}

	/// <summary>
	/// 派发事件 
	/// </summary>
	public void DispatchEvent(uint eventType , System.Action callback )
	{
		EventList head;
		// An unregistered type does nothing, and the callback is not called either.
		if( !mEvents.TryGetValue( eventType, out head ) )
		{
			return ;
		}

		if( head.eventObject != null )
		{
			// Set before any listener runs so that registrations made from inside a listener are
			// refused and removals are deferred.
			mDispatching = true;
			try
			{
			do
			{
				//存在派发队列里 
				if( !mExecutes.Contains(head.eventObject) )
				{
					// A listener registered with another delegate shape fails the cast; then the
					// callback, if given, runs in its place, once for each such listener. Example:
					// one EventDelegate<int> listener, dispatched here with a callback, means the
					// callback runs once.
					EventDelegate eventObj = head.eventObject.method as EventDelegate;
					if( eventObj != null )
					{
						eventObj();
					}
					else if( callback != null )
					{
						callback();
					}

					// Every node's EventObject is added, so a second visit to the same instance in
					// this dispatch is skipped.
					mExecutes.Add( head.eventObject );
				}


				//存在下一个优先级 
				if( head.next != null )
				{
					head = head.next;
					continue;
				}
				break;
			} while (true);
			}
			finally
			{
				// Runs even when a listener throws: the state is reset and queued removals are
				// applied, then the exception propagates.
				mExecutes.Clear();
				mDispatching = false;
				ProcessDelEvents();
			}
		}
	}

	/// <summary>
	/// 派发事件 
	/// </summary>
	public void DispatchEvent<T>( uint eventType, T param)
	{
		DispatchEvent(eventType,param,null);
	}


	
	/// <summary>
	/// 派发事件 
	/// </summary>
	public void DispatchEvent<T>( uint eventType, T param, System.Action<T> callback )
	{
		EventList head;
		if( !mEvents.TryGetValue( eventType, out head ) )
		{
			return ;
		}
		
		if( head.eventObject != null )
		{
			mDispatching = true;
			try
			{
			do
			{
				//存在派发队列里 
				if( !mExecutes.Contains(head.eventObject) )
				{
					// Same walk as the parameterless overload; only the cast and the arguments
					// differ.
					EventDelegate<T> eventObj = head.eventObject.method as EventDelegate<T>;
					if( eventObj != null )
					{
						eventObj( param );
					}
					else if( callback != null )
					{
						callback( param );
					}
					
					mExecutes.Add( head.eventObject );
				}
				
				
				//存在下一个优先级 
				if( head.next != null )
				{
					head = head.next;
					continue;
				}
				break;
			} while (true);
			}
			finally
			{
				mExecutes.Clear();
				mDispatching = false;
				ProcessDelEvents();
			}
		}
	}

	/// <summary>
	/// 派发事件 
	/// </summary>
	public void DispatchEvent<T0, T1>(uint eventType, T0 param0, T1 param1)
	{
		DispatchEvent(eventType,param0,param1,null);
	}

	/// <summary>
	/// 派发事件 
	/// </summary>
	public void DispatchEvent<T0, T1>(uint eventType, T0 param0, T1 param1, System.Action<T0, T1> callback)
	{
		EventList head;
		if (!mEvents.TryGetValue(eventType, out head))
		{
			return;
		}

		if (head.eventObject != null)
		{
			mDispatching = true;
			try
			{
			do
			{
				//存在派发队列里 
				if (!mExecutes.Contains(head.eventObject))
				{
					EventDelegate<T0, T1> eventObj = head.eventObject.method as EventDelegate<T0, T1>;
					if (eventObj != null)
					{
						eventObj(param0, param1);
					}
					else if (callback != null)
					{
						callback(param0, param1);
					}

					mExecutes.Add(head.eventObject);
				}


				//存在下一个优先级 
				if (head.next != null)
				{
					head = head.next;
					continue;
				}
				break;
			} while (true);
			}
			finally
			{
				mExecutes.Clear();
				mDispatching = false;
				ProcessDelEvents();
			}
		}
	}

	
	/// <summary>
	/// 派发事件 
	/// </summary>
	public void DispatchEvent<T0,T1,T2>( uint eventType, T0 param0,T1 param1,T2 param2)
	{
		DispatchEvent(eventType,param0,param1,param2,null);
	}

	public void DispatchEvent<T0,T1,T2>( uint eventType, T0 param0, T1 param1, T2 param2 ,System.Action<T0,T1,T2> callback)
	{
		EventList head;
		if( !mEvents.TryGetValue( eventType, out head ) )
		{
			return;
		}
		
		if( head.eventObject != null )
		{
			mDispatching = true;
			try
			{
			do
			{
				//存在派发队列里 
				if( !mExecutes.Contains(head.eventObject) )
				{
					EventDelegate<T0,T1,T2> eventObj = head.eventObject.method as EventDelegate<T0,T1,T2>;
					if( eventObj != null )
					{
						eventObj( param0, param1, param2 );
					}
					else if(callback!=null)
					{
						callback(param0,param1,param2);
					}
					
					mExecutes.Add( head.eventObject );
				}
				
				
				//存在下一个优先级 
				if( head.next != null )
				{
					head = head.next;
					continue;
				}
				break;
			} while (true);
			}
			finally
			{
				mExecutes.Clear();
				mDispatching = false;
				ProcessDelEvents();
			}
		}
	}

	//派发结束后执行派发中记录的删除 
	void ProcessDelEvents()
	{
		// No removals were queued during the dispatch.
		if( mDelObjects.Count == 0 )
		{
			return;
		}
		// The queue is copied and cleared first, so the replay works over a fixed set of entries.
		List<KeyValuePair<uint, EventObject>> dels = new List<KeyValuePair<uint, EventObject>>(mDelObjects);
		mDelObjects.Clear();
		mDelEvents.Clear();
		foreach( KeyValuePair<uint, EventObject> del in dels )
		{
			// Each entry removes one node with an equal delegate; two matches queued during the
			// dispatch mean two removals now.
			RemoveListener<EventObject, EventList>(del.Key, mEvents, del.Value);
		}
	}

	/// <summary>
	/// 建下当前注册的事件 
	/// </summary>
	public void OutPut()
	{
		foreach( KeyValuePair<uint, EventList> map in mEvents )
		{
			// The key is cast to EventConst only to make the log line readable.
			Debuger.Log("当前注册类型为: "+ (EventConst)map.Key );
			EventList head = map.Value;

			// A head with no listener yet is skipped.
			if( head.eventObject != null )
			{
				do
				{
					//输出回调事件 
					Debuger.Log("回调函数为: "+head.eventObject.method  + " 优先级: "+head.eventObject.priority);

					//存在下一个优先级 
					if( head.next != null )
					{
						head = head.next;
						continue;
					}
					break;
				} while (true);
			}
		}
	}
	
	/// <summary>
	/// 清除当前所有注册的事件 
	/// </summary>
	public void Clear()
	{
		// Drops every registration and the per-dispatch execution set.
		mExecutes.Clear();
		mDelEvents.Clear();
		mEvents.Clear();
	}
}
