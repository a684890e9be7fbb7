/*
 * Classifies a press by time alone, without reading position: Ended reports ENDED for a hold over
 * 500 ms, otherwise CLICK, or DOUBLECLICK when the press ends within 300 ms of the previous click.
 */
using UnityEngine;
using System;

public class cs_succinct_gestures 
{
	// Gestures
	public GESTURES_TYPE m_eGesture;
	private uint m_uiBeginTime;
	private uint m_uiClickTime;

	public cs_succinct_gestures ()
	{
		m_eGesture=GESTURES_TYPE.NONE;
	}
	
	public void Began()
	{
		m_eGesture=GESTURES_TYPE.BEGAN;
		
		m_uiBeginTime=(uint)Environment.TickCount;
		
	}
	
	public void Moved()
	{
		m_eGesture=GESTURES_TYPE.MOVED;
	}
	
	public void Ended()
	{
		uint mtickNow=(uint)Environment.TickCount;
				
		// Unsigned subtraction keeps the elapsed time right across a TickCount wrap.
		if (mtickNow-m_uiBeginTime > (uint)500)
		{
			m_uiClickTime=0;
			m_eGesture=GESTURES_TYPE.ENDED;
		}
		else 
		{
			if (mtickNow-m_uiClickTime > (uint)300)
			{
				m_uiClickTime=mtickNow;
				m_eGesture=GESTURES_TYPE.CLICK;
			}
			else
			{
				m_uiClickTime=0;
				m_eGesture=GESTURES_TYPE.DOUBLECLICK;
			}
		}
	}
		
}
