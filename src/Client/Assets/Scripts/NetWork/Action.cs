/*
 * Declares the ActionHandler callback and three small action types. sActionappraiser pairs two
 * uint properties, and CActionDispatcherBase pairs a uint type with an object. CAction stores one
 * handler and a list of path positions: AddAct replaces the handler and returns an empty byte
 * array, and OnUpdate calls that handler with null.
 */
using System;
using System.Collections.Generic;

public delegate void ActionHandler( GameFrameWork.Action.CActionDispatcherBase ac);

namespace GameFrameWork
{
	namespace Action
	{
		//动作信息 
		public struct sActionappraiser
		{
			//动作属性类型 
			public uint bitType{
				set;
				get;
			}
			
			//动作属性量 
			public uint bitCount{
				set;
				get;
			}
			
			/// <summary>
			/// Chaining to this() lets a struct constructor assign auto-properties, whose backing
			/// fields must be initialized first.
			/// </summary>
			public sActionappraiser(uint type, uint count) : this()
			{
				bitType = type;
				bitCount = count;
			}
		}
		
		//动作基类 
		public class CActionDispatcherBase: System.Object
		{
			#region Property
			public uint type
			{
				set;
				get;
			}
			
			/// <summary>
			/// 对象 
			/// </summary>
			public System.Object instance
			{
				set;
				get;
			}
			
			#endregion Property
			
			public CActionDispatcherBase(uint tp, System.Object inst)
			{
				type = tp;
				instance = inst;
			}
		}
		
		
		//动作的数据类 包含动作的属性列表 

		public class CAction
		{
			ActionHandler mActHandler;
			
			#region Property
			/// <summary>
			/// 路径点信息 
			/// </summary>
			private List<UnityEngine.Vector3> mPositions;
			
			/// <summary>
			/// The property hands out the stored list itself, so changes through it change
			/// mPositions.
			/// </summary>
			public List<UnityEngine.Vector3> PositionOfPath
			{
				set
				{
					mPositions = value;
				}
				get
				{
					return mPositions;
				}
			}
			#endregion Property
			
			//序列化 
			/*
			所有动作的描述 种类和数量 
			*/
			public byte[] AddAct(ActionHandler act)
			{
				// Each call replaces the previous handler; only the last one is kept.
				mActHandler = act;
				return new byte[]{};
			}
			
			public void OnUpdate()
			{
				// Calling OnUpdate before any AddAct throws, since mActHandler is still null.
				mActHandler(null);  //null is param
			}
			
		
		}
	}
}
