using UnityEngine;

/// <summary>
/// 把怪物/角色的蒙皮动作烘焙成逐帧网格：
/// 怪物只有身体一份；角色分身体、武器、坐骑武器三份，各自烘焙并填到各自的网格上
/// </summary>
public class cs_mesh_braker
{
	private cs_mesh_braker_base m_MeshNormal;
	private cs_mesh_braker_base m_MeshWeapon;
	private cs_mesh_braker_base m_MeshHorseWeapon;

	private static void SetDefaultMesh(MeshFilter vMeshFilter, Mesh[] pMesh)
	{
		if (vMeshFilter == null || pMesh == null || pMesh.Length <= 0)
		{
			return;
		}
		vMeshFilter.mesh = pMesh[0];
	}

	/// <summary>
	/// 烘焙怪物
	/// </summary>
	public void Init(GameObject vMonster, GameObject vMonster2, string[] pBoneNormal, string[] pBonedead01, string[] pBonedead02, string[] pBonedead03, string[] pBonedead04, MeshFilter vMeshFilter)
	{
		m_MeshNormal = new cs_mesh_braker_base();
		m_MeshNormal.Init(vMonster, vMonster2, pBoneNormal, pBonedead01, pBonedead02, pBonedead03, pBonedead04);
		SetDefaultMesh(vMeshFilter, m_MeshNormal.GetMeshByName("walk"));
	}

	/// <summary>
	/// 烘焙角色：身体、武器、坐骑武器
	/// </summary>
	public void InitRole(GameObject vRole, string[] pBoneNormal, MeshFilter vMeshFilter, string[] pBoneWeapon, MeshFilter vMeshFilterWeapon, string[] pBoneHorseWeapon, MeshFilter vMeshFilterHorseWeapon)
	{
		m_MeshNormal = new cs_mesh_braker_base();
		m_MeshNormal.InitRole(vRole, pBoneNormal, false);
		SetDefaultMesh(vMeshFilter, m_MeshNormal.GetMeshByName("idle"));

		m_MeshWeapon = new cs_mesh_braker_base();
		m_MeshWeapon.InitRole(vRole, pBoneWeapon, false);
		SetDefaultMesh(vMeshFilterWeapon, m_MeshWeapon.GetMeshByName("idle"));

		m_MeshHorseWeapon = new cs_mesh_braker_base();
		m_MeshHorseWeapon.InitRole(vRole, pBoneHorseWeapon, true);
		SetDefaultMesh(vMeshFilterHorseWeapon, m_MeshHorseWeapon.GetMeshByName("horse-idle"));
	}

	public void UnInit()
	{
		if (m_MeshNormal != null)
		{
			m_MeshNormal.UnInit();
			m_MeshNormal = null;
		}
		if (m_MeshWeapon != null)
		{
			m_MeshWeapon.UnInit();
			m_MeshWeapon = null;
		}
		if (m_MeshHorseWeapon != null)
		{
			m_MeshHorseWeapon.UnInit();
			m_MeshHorseWeapon = null;
		}
	}

	public Mesh[] GetMeshNormalByName(string vName)
	{
		return m_MeshNormal.GetMeshByName(vName);
	}

	public Mesh[] GetMeshWeaponByName(string vName)
	{
		if (m_MeshWeapon == null)
		{
			return null;
		}
		return m_MeshWeapon.GetMeshByName(vName);
	}

	public Mesh[] GetMeshHorseWeaponByName(string vName)
	{
		if (m_MeshHorseWeapon == null)
		{
			return null;
		}
		return m_MeshHorseWeapon.GetMeshByName(vName);
	}

	public cs_Vector2[] GetVector2NormalByName(string vName)
	{
		return m_MeshNormal.GetVector2ByName(vName);
	}
}
