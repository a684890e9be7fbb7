/*
 * Animates the main texture of this object, or of a child named in m_Child. Type 0 advances one
 * entry of m_fuvOffset per StepProcess call and holds the last entry once the list runs out. Type
 * 1 sets the texture scale to one cell of an m_x by m_y grid in Init, then in each Update after
 * m_fDelay chooses a cell from elapsed time and offsets to it, filling the grid left to right from
 * the top row. Start resolves the transform, calls Init and records the start time.
 */
using UnityEngine;

public class js_uv_animaiton : MonoBehaviour {
	public Vector2[]		m_fuvOffset;
	int						m_i32Frames;//frameindex
	public string						m_Child;//aniComponentName
	public int				m_i32Type;//0 :atlas:x x... 1:x1 x2 101
	public float			m_x = 2;	//1 shifts 
	public float			m_y = 2;	//2
	public float			m_fDuration = 1;//3//animation time
	public float			m_fDelay = 0;//4
	
	private	Transform		m_vTransform;
	
	private int				m_i32FramesX;
	private int				m_i32FramesY;
	private float			m_fStepX;
	private float			m_fStepY;
	private float			m_fTimeStart;
	
	void Start () 
	{
		if(m_Child != null && m_Child != string.Empty)
		{
			m_vTransform = transform.FindChild(m_Child);
		}
		else
		{
			m_vTransform = transform;
		}
		
		Init();
		
		m_fTimeStart = Time.timeSinceLevelLoad;
	}
	
	public void	Init()
	{
		m_i32Frames = 0;
		
		m_fStepX = 1.0f/m_x;
		m_fStepY = 1.0f/m_y;
		
		m_i32FramesX = 0;
		m_i32FramesY = 0;
		
		if(m_vTransform == null)
		{
			if(m_Child != null && m_Child != string.Empty)
			{
				m_vTransform = transform.FindChild(m_Child);
			}
			else
			{
				m_vTransform = transform;
			}
		}
		
		if(m_i32Type == 1)//type
		{
			Vector2 vScale;
			vScale.x = m_fStepX;
			vScale.y = m_fStepY;
			
			m_vTransform.renderer.material.SetTextureScale ("_MainTex", vScale);
		}
	}

	public void	StepProcess()
	{
		if(m_i32Type == 0)
		{
			if(m_fuvOffset.Length == 0)
				return;
			
			Vector2 vProService;
			if(m_i32Frames >= m_fuvOffset.Length)
			{
				vProService = m_fuvOffset[m_fuvOffset.Length - 1];//false offset
			}
			else
			{
				vProService = m_fuvOffset[m_i32Frames];//exuting
			}
			m_i32Frames ++;
			
			m_vTransform.renderer.material.SetTextureOffset ("_MainTex", vProService);
		}
	}
	
	void Update()
	{
		if(m_i32Type == 1)
		{
			Vector2 vOffset;
            
            float t = Time.timeSinceLevelLoad-m_fTimeStart-m_fDelay;
			if(t < 0)
				return;
			if(t > m_fDuration)
				t = m_fDuration;
			
			// With m_x = m_y = 2 and duration 1, t = 0.5 gives cell (int)(3 * 0.5) = 1, so column
			// 1, row 0, offset (0.5, 0.5); the last cell, 3, is reached only once t is clamped to
			// the duration.
			int i32Presentframe = (int)(m_x * m_y - 1);
            i32Presentframe = (int)((float)i32Presentframe * t/m_fDuration);
			
			m_i32FramesX = (int)(i32Presentframe % m_x);
			m_i32FramesY = (int)(i32Presentframe /m_x);//divide model
			
			vOffset.x = m_fStepX * m_i32FramesX;
			vOffset.y = m_fStepY * (m_y - 1 - m_i32FramesY); //remaining offset
			
			m_vTransform.renderer.material.SetTextureOffset ("_MainTex", vOffset);
		}
	}
}
