/*
 * A component that shows either an arrow sprite or an elf object for a guide mark and bobs the
 * mark's local position back and forth along its pointing direction. Awake computes a start and an
 * end point from the direction and type. Update eases toward one point, then the other, switching
 * when within 0.1 on x and y. SetArrowIcon picks the sprite and enables only the child that
 * matches the type, visible only while IsVisible is true.
 */
using System;

using UnityEngine;

/// <summary>
/// 指引方向 
/// </summary>
public enum NewbieIndicationDirections
{
	None = 0,
	Up = 1,
	Down = 2,
	Left = 3,
	Right = 4
}

/// <summary>
/// 指引类型 
/// </summary>
public enum NewbieIndicationTypes
{
	Arrow = 0,
	Elf = 1
}

/// <summary>
/// 指引图标控制 
/// </summary>
[AddComponentMenu("NGUI/NewbieGuide/IndicationControl"),ExecuteInEditMode]
public class NewbieIndicationControl : MonoBehaviour
{
    /// <summary>
    /// Added to the swing distance that Awake computes.
    /// </summary>
    public float mIconOffset = 0.2f;
	
	/// <summary>
	/// 指引方向 
	/// </summary>
	public NewbieIndicationDirections mDirection	= NewbieIndicationDirections.Up;
	
	/// <summary>
	/// 指引类型 
	/// </summary>
	public NewbieIndicationTypes mType				= NewbieIndicationTypes.Arrow;

	/// <summary>
	/// 箭头图标 
	/// </summary>
	public Transform mArrow;

	/// <summary>
	/// 精灵 
	/// </summary>
	public Transform mElf;
	
	/// <summary>
	/// 是否可见 
	/// </summary>
	[SerializeField]private bool mIsVisible = false;
	
	/// <summary>
	/// 初始位置 
	/// </summary>
	private Vector3 mStartPosition;
	
	/// <summary>
	/// 结束位置 
	/// </summary>
	private Vector3 mEndPosition;
	
	/// <summary>
	/// 收敛速度 
	/// </summary>
	private int mSpeed = 3;
	
	/// <summary>
	/// 是否正向结束位置移动 
	/// </summary>
	private bool mToEnd = true;
	
	#region property
	
	/// <summary>
	/// 是否显示 
	/// </summary>
	public bool IsVisible
	{
		set
		{
			mIsVisible = value;
			SetArrowIcon( mDirection, mType );
		}
		
		get
		{
			return mIsVisible;
		}
	}
	
	#endregion

	
	/// <summary>
	/// 组件起始化 
	/// </summary>
	void Awake()
	{
		//预先保存起始里结束值 
		mStartPosition = mEndPosition = transform.localPosition;

        // Awake reads the serialized mType and mDirection; values assigned after it has run do not
        // move these points. Example: Arrow, Up, offset 0.2, at local y 0 gives start y 0 and end
        // y 0.7.
        float addition = 0;
        if (mType == NewbieIndicationTypes.Arrow)
        {
            addition = 0.5f;
        }
        // Up and Left move only the end point; Down and Right push the start one way and the end
        // the other, so their swing is twice as long (Down, Arrow: start y +0.7, end y -0.7).
        if (mDirection == NewbieIndicationDirections.Up)
        {
            mEndPosition.y += mIconOffset + addition ;
        }
        else if (mDirection == NewbieIndicationDirections.Down)
        {
            mStartPosition.y += mIconOffset + addition;
            mEndPosition.y -= mIconOffset + addition;
        }
        else if (mDirection == NewbieIndicationDirections.Left)
        {
            mEndPosition.x += mIconOffset + addition;
        }
        else if (mDirection == NewbieIndicationDirections.Right)
        {
            mStartPosition.x += mIconOffset + addition;
            mEndPosition.x -= mIconOffset + addition;
        }
	}
	
	/// <summary>
	/// 设置箭头图标 
	/// </summary>
	public void SetArrowIcon( NewbieIndicationDirections direction, NewbieIndicationTypes type )
	{
		string name = string.Empty;
		switch(direction)
		{
			// Left, Right and Down all set the arrow's x scale to -1; only Up uses 1.
			case NewbieIndicationDirections.None:
				break;
			case NewbieIndicationDirections.Left:
				name = "spr_left";
				if( null != mArrow ) mArrow.localScale = new Vector3(-1, 1, 1);
				break;
				
			case NewbieIndicationDirections.Right:
                name = "spr_right";
                if( null != mArrow ) mArrow.localScale = new Vector3(-1, 1, 1);
				break;
				
			case NewbieIndicationDirections.Up:
                name = "spr_up";
                if( null != mArrow ) mArrow.localScale = new Vector3(1, 1, 1);
				break;
				
			case NewbieIndicationDirections.Down:
                name = "spr_down";
                if( null != mArrow ) mArrow.localScale = new Vector3(-1, 1, 1);
				break;
		}
		
		if( string.Empty != name && null != mArrow )
		{
			UISprite s = mArrow.GetComponent<UISprite>();
			if( null != s )
			{
				s.spriteName = name;
			}
		}

		// If the type is Arrow but mArrow is missing, control falls to the elf branch, so the elf
		// is shown instead.
		if( type == NewbieIndicationTypes.Arrow && mArrow != null )//如果需要显示引导箭头则激活mArrow，否则把mArrow隐藏 
		{
			mArrow.gameObject.SetActive( mIsVisible );
			if( mElf != null )
			{
				mElf.gameObject.SetActive( false );
			}
		}
		else if( mElf != null )//否则激活mElf 
		{
			mElf.gameObject.SetActive( mIsVisible );

			if( mArrow != null )
			{
				mArrow.gameObject.SetActive( false );
			}
		}
	}
	
	
	/// <summary>
	/// Update is called once per frame.Update this instance.
	/// </summary>
	void Update ()
	{
		// Reset every frame, so any other value stored in mSpeed is overwritten.
		mSpeed = 3;
		if( mIsVisible  && mDirection != NewbieIndicationDirections.None)
		{
			Vector3 pos = transform.localPosition;
			if( mToEnd )
			{
				Vector3 p = transform.localPosition;
				// Lerp with t = deltaTime * 3 covers about 5% of the remaining gap per frame at 60
				// fps (1/60 * 3 = 0.05), so the motion slows as it nears the target. The closeness
				// test uses the position from before this move and ignores z.
				transform.localPosition = Vector3.Lerp( p , mEndPosition , Time.deltaTime * mSpeed);
				if( System.Math.Abs((double)(pos.x - mEndPosition.x)) < 0.1 && System.Math.Abs ( (double) (pos.y - mEndPosition.y )) < 0.1 )
				{
					mToEnd = false;
				}
			}
			else
			{
				Vector3 p = transform.localPosition;
				transform.localPosition = Vector3.Lerp( p , mStartPosition , Time.deltaTime * mSpeed);
				if( System.Math.Abs((double)(pos.x - mStartPosition.x)) < 0.1 && System.Math.Abs ( (double) (pos.y - mStartPosition.y )) < 0.1 )
				{
					mToEnd = true;
				}
			}
		}
		else
		{
			// A hidden mark, or one with direction None, snaps back to the start point every
			// frame.
			transform.localPosition = mStartPosition;
		}
	}
}
