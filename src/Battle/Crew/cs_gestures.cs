/*
 * Turns one mouse or touch press into a gesture from Input.mousePosition and
 * Environment.TickCount. Callers call Began on press, Moved while dragging and Ended on release,
 * then read m_Event and the offsets. Ended decides in this order: a hold over 500 ms is ENDED, a
 * move beyond m_iSwipeDist is SWIPE, otherwise CLICK, or DOUBLECLICK if within 300 ms of the last
 * click.
 */
using UnityEngine;
using System;

public class cs_gestures
{

	public GESTURES_TYPE m_Event;
	public Vector3 m_BeginPosition;
	public Vector3 m_EndPosition;
	public uint m_uBeginTime;
	public uint m_uClickTime;
	public int m_iSwipeDist;
	public int m_iOffsetX;
	public int m_iOffsetY;
	
	private uint mTickNow;

	public cs_gestures ()
	{
		m_Event=GESTURES_TYPE.NONE;

		// The swipe threshold is a tenth of the screen width, so 1280 pixels wide gives 128,
		// compared squared against the offset.
		m_iSwipeDist=Screen.width/10;
	}

	public void Began()
	{
		m_Event=GESTURES_TYPE.BEGAN;

		m_BeginPosition.x=Input.mousePosition.x;
		m_BeginPosition.y=Input.mousePosition.y;
		m_BeginPosition.z=Input.mousePosition.z;

        m_uBeginTime = (uint)Environment.TickCount;

        mTickNow = 0;
	}

	public void Moved()
	{
		m_Event=GESTURES_TYPE.MOVED;
		
		m_EndPosition.x=Input.mousePosition.x;
		m_EndPosition.y=Input.mousePosition.y;
		m_EndPosition.z=Input.mousePosition.z;
	}

	public void Ended()
	{
		m_EndPosition.x=Input.mousePosition.x;
		m_EndPosition.y=Input.mousePosition.y;
		m_EndPosition.z=Input.mousePosition.z;
		
		m_iOffsetX=(int)(m_EndPosition.x-m_BeginPosition.x);
		m_iOffsetY=(int)(m_EndPosition.y-m_BeginPosition.y);

        mTickNow = (uint)Environment.TickCount;

		// Unsigned subtraction keeps the elapsed milliseconds right across a TickCount wrap.
		// Because hold time is tested first, a slow long drag is ENDED, not SWIPE.
		if ((mTickNow - m_uBeginTime) > (uint)500)
		{
            m_uClickTime = 0;
            m_Event = GESTURES_TYPE.ENDED;
		}
        else if (m_iOffsetX * m_iOffsetX + m_iOffsetY * m_iOffsetY > m_iSwipeDist * m_iSwipeDist)
		{
			m_uClickTime=0;
            m_Event = GESTURES_TYPE.SWIPE;
		}
		else
		{
            if ((mTickNow - m_uClickTime) > (uint)300)
			{
                m_uClickTime = mTickNow;
				m_Event=GESTURES_TYPE.CLICK;
			}
			else
			{
				m_uClickTime=0;
			    m_Event=GESTURES_TYPE.DOUBLECLICK;
			}
		}

        mTickNow = 0;
	}
	
}
