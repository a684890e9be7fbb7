/*
 * Fits the logo GUITexture to the screen once in Awake by scaling its pixel inset by screen height
 * over 640 and centring it.
 */
using UnityEngine;

public class cs_logo_show : MonoBehaviour 
{
	public GUITexture _logoTexture;
			
	void Awake()
	{
		//计算缩放logo大小需要的量
		float t_ScreenHeight = Screen.height;
		// Heights under 640 count as 640, so the logo never shrinks; a 1280-high screen gives a
		// rate of 2 and doubles the inset.
		if(t_ScreenHeight < 640)
		{
			t_ScreenHeight = 640;	
		}
		//计算当前屏幕相对于iPhone4屏幕的缩放比例
		float t_Rate = t_ScreenHeight / 640;
		//Logo自动调整大小bug处理
		Rect t_LogoState = _logoTexture.pixelInset;
		t_LogoState.width = _logoTexture.pixelInset.width * t_Rate;
		t_LogoState.height = _logoTexture.pixelInset.height * t_Rate;
		t_LogoState.x = (Screen.width - t_LogoState.width) / 2;
		t_LogoState.y = (Screen.height - t_LogoState.height) / 2;
			
		_logoTexture.pixelInset = t_LogoState;
	}
		
		//-----------------------------------start------------------------------------//
	void Start () 
	{
			
	}
}
