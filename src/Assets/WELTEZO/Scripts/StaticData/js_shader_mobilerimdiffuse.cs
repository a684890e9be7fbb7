/*
 * Pulses two float properties on this object's skinned-mesh material, each moving in a triangle
 * wave between its min and max over its own period, with time counted from Start.
 */
using UnityEngine;

public class js_shader_mobilerimdiffuse : MonoBehaviour {
	
	// RimPower
	public float		m_vRimPowerMin = 0.5f;
	public float		m_vRimPowerMax = 9.5f;
	public float		m_vRimPowerTime = 2f;
	
	// ColorPower
	public float		m_vColorPowerMin = 0.5f;
	public float		m_vColorPowerMax = 9.5f;
	public float		m_vColorPowerTime = 3f;
	
	private float		m_vTime;
	
	// Use this for initialization
	void Start () 
	{
		m_vTime = Time.timeSinceLevelLoad;
	}
	
	/// <summary>
	/// Example: period 2 and 1.5 s elapsed give t = 1.5, folded to 0.5, so the result is 0.5 * (9.5
	/// - 0.5) + 0.5 = 5.0. A period of zero makes t NaN.
	/// </summary>
	float GetValue(float vMin, float vMax, float vRimPowerTime)
	{
		float t = Time.timeSinceLevelLoad-m_vTime;
		
		t = (t % vRimPowerTime) / vRimPowerTime * 2;
		
		if(t > 1)
			t = 2 - t;
		
		return t*(vMax-vMin)+vMin;
	}
	
	// Update is called once per frame
	void Update () 
	{
		SkinnedMeshRenderer vSkinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
		
		vSkinnedMeshRenderer.material.SetFloat("_RimPower", GetValue(m_vRimPowerMin, m_vRimPowerMax, m_vRimPowerTime));
		
		vSkinnedMeshRenderer.material.SetFloat("_InnerColorPower", GetValue(m_vColorPowerMin, m_vColorPowerMax, m_vColorPowerTime));
	}
}
