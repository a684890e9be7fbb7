using UnityEngine;
using System;

// Loading the game's assets (from the loaded bundle of their kind, else from Resources; see cs_asset_bundle)
// and building role and mount models out of them.
public class csCommon
{
	// where objects that are out of play are parked
	public static Vector3 m_Far = new Vector3(10000.0f, 10000.0f, 10000.0f);

	public static csRandom m_csRandom = new csRandom(Environment.TickCount & 0x7fffffff);

	// the running battle scene
	public static csSceneControl m_jsSceneControl;

	private const string HAND_BONE = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/wuqi1";

	private csCommon() {}

	// the asset vszName: from the bundle when one is loaded, else from Resources at vszPath + vszName
	public static UnityEngine.Object LoadObject(cs_asset_bundle.Bundle vBundle, string vszPath, string vszName)
	{
		return Load(vBundle, vszPath, vszName, typeof(UnityEngine.Object));
	}

	public static TextAsset LoadText(cs_asset_bundle.Bundle vBundle, string vszPath, string vszName)
	{
		return Load(vBundle, vszPath, vszName, typeof(TextAsset)) as TextAsset;
	}

	public static AudioClip LoadAudio(cs_asset_bundle.Bundle vBundle, string vszPath, string vszName)
	{
		return Load(vBundle, vszPath, vszName, typeof(AudioClip)) as AudioClip;
	}

	private static UnityEngine.Object Load(cs_asset_bundle.Bundle vBundle, string vszPath, string vszName, Type type)
	{
		if (string.IsNullOrEmpty(vszName))
		{
			return null;
		}
		if (vBundle != null)
		{
			return vBundle.Load(vszName, type);
		}
		return Resources.Load(vszPath + vszName, type);
	}

	// shows an object in play at the transform it belongs to, or takes it out of play
	public static void SetGameObjectActive(GameObject vObj, bool blActive, Transform vTransform)
	{
		if (vObj == null)
		{
			return;
		}
		if (blActive && vTransform != null && vTransform != vObj.transform)
		{
			vObj.transform.position = vTransform.position;
			vObj.transform.rotation = vTransform.rotation;
		}
		vObj.SetActive(blActive);
	}

	// loads the models of the fight roles [i32Start, i32Start + i32Num): the role, its weapons (the
	// second hand's weapon in the second half of pWeapon), its mount weapon and its fashion weapon
	public static void UpdateRoleFightData(int i32Start, int i32Num, cs_fight_role[] pcsFightRole, GameObject[] pRole, GameObject[] pWeapon, GameObject[] pHorseWeapon, GameObject[] pFashionWeapon)
	{
		for (int i = i32Start; i < i32Start + i32Num; i++)
		{
			cs_fight_role csFightRole = pcsFightRole[i];
			if (csFightRole == null)
			{
				continue;
			}

			int iIndex = (int)csFightRole.m_uCareer + 1;
			string szWeaponPath = "prefabs/char/common/role" + iIndex + "/";

			pRole[i] = LoadObject(cs_asset_bundle.m_RoleBundle, "prefabs/char/fight/role" + iIndex + "/", csFightRole.m_szDressName) as GameObject;
			if (pRole[i] == null)
			{
				Debuger.LogError("UpdateRoleFightData: no role prefab " + csFightRole.m_szDressName);
			}

			pWeapon[i] = LoadObject(cs_asset_bundle.m_WeaponBundle, szWeaponPath, csFightRole.m_szWeaponName) as GameObject;
			pWeapon[pWeapon.Length / 2 + i] = LoadObject(cs_asset_bundle.m_WeaponBundle, szWeaponPath, csFightRole.m_szWeaponName + "_1") as GameObject;
			pHorseWeapon[i] = LoadObject(cs_asset_bundle.m_WeaponBundle, "prefabs/char/common/horse_weapon/", dbc.m_Table.GetHolyWeaponPrefabName(csFightRole.m_uiHorseWeaponID)) as GameObject;
			pFashionWeapon[i] = LoadObject(cs_asset_bundle.m_WeaponBundle, szWeaponPath, csFightRole.m_szFashionWeaponName) as GameObject;
		}
	}

	// a role model for show (UI, role choice): the city model (the low-poly "-city" one unless blHighPoly)
	// or the fight model, wearing vszSkin, with its weapon or fashion weapon in hand; null without a model
	public static GameObject RoleFashionCreate(Vector3 vPos, Quaternion vRotation, bool blHighPoly, uint u32Career, string vszSkin, string vszWeapon, string vszFashionWeapon, bool blCity)
	{
		int iIndex = (int)u32Career + 1;
		string szRolePath = "prefabs/char/" + (blCity ? "city" : "fight") + "/role" + iIndex + "/";
		string szRoleName = (blCity && !blHighPoly) ? vszSkin + "-city" : vszSkin;
		string szWeaponPath = "prefabs/char/common/role" + iIndex + "/";

		GameObject rolePrefab = LoadObject(cs_asset_bundle.m_RoleBundle, szRolePath, szRoleName) as GameObject;
		if (rolePrefab == null)
		{
			Debuger.LogError("RoleFashionCreate: no role prefab " + szRolePath + szRoleName);
			return null;
		}
		GameObject role = GameObject.Instantiate(rolePrefab, vPos, vRotation) as GameObject;

		GameObject weapon = Create(cs_asset_bundle.m_WeaponBundle, szWeaponPath, vszWeapon, vPos, vRotation);
		GameObject weapon1 = null;
		if (weapon != null)
		{
			weapon1 = Create(cs_asset_bundle.m_WeaponBundle, szWeaponPath, vszWeapon + "_1", vPos, vRotation);
		}
		GameObject fashionWeapon = Create(cs_asset_bundle.m_WeaponBundle, szWeaponPath, vszFashionWeapon, vPos, vRotation);

		if (weapon != null)
		{
			cCommon.CombRole(role, weapon, weapon1, null, fashionWeapon);
		}
		else if (fashionWeapon != null)
		{
			Transform hand = role.transform.FindChild(HAND_BONE);
			if (hand != null)
			{
				fashionWeapon.transform.position = hand.position;
				fashionWeapon.transform.rotation = hand.rotation;
				fashionWeapon.transform.parent = hand;
			}
			else
			{
				fashionWeapon.transform.parent = role.transform;
			}
		}

		cCommon.SetRoleDressSkin(vszSkin, role);
		if (!string.IsNullOrEmpty(vszWeapon))
		{
			cCommon.SetRoleWeaponSkin(vszWeapon, role);
		}
		cCommon.SetRoleHorseWeaponSkin(100, role);

		return role;
	}

	// a role model for show in its dress with its weapon (RoleFashionCreate without a fashion weapon); null without a model
	public static GameObject RoleCreate(Vector3 vPos, Quaternion vRotation, bool blHighPoly, uint u32Career, string vszSkin, string vszWeapon, bool blCity)
	{
		return RoleFashionCreate(vPos, vRotation, blHighPoly, u32Career, vszSkin, vszWeapon, null, blCity);
	}

	// a shown role's idle animations, switched when the one playing ends (cCommon.RoleAnimationSwitch); the state
	// stays as it is while there is no model
	public static string RoleAnimationSwitch(GameObject vObject, string vState)
	{
		if (vObject == null)
		{
			return vState;
		}
		return cCommon.RoleAnimationSwitch(vObject, vState);
	}

	// a shown mount's idle animations: the breathing idle and the random one (idle1) take turns, each played once;
	// the state stays as it is while there is no model
	public static string HorseAnimationSwitch(GameObject vObject, string vState)
	{
		if (vObject == null || vObject.animation == null)
		{
			return vState;
		}
		if (string.IsNullOrEmpty(vState) || !vObject.animation.IsPlaying(vState))
		{
			vState = vState == "idle" ? "idle1" : "idle";
			if (!vObject.animation[vState])
			{
				vState = "idle";
			}
			vObject.animation.Play(vState);
			vObject.animation[vState].wrapMode = WrapMode.Once;
		}
		return vState;
	}

	// a mount model for show, wearing vszSkin; null without a model
	public static GameObject HorseCreate(Vector3 vPos, Quaternion vRotation, string vszSkin)
	{
		GameObject horsePrefab = LoadObject(cs_asset_bundle.m_HorseBundle, "prefabs/char/fight/horse/", vszSkin) as GameObject;
		if (horsePrefab == null)
		{
			Debuger.LogError("HorseCreate: no horse prefab " + vszSkin);
			return null;
		}
		GameObject horse = GameObject.Instantiate(horsePrefab, vPos, vRotation) as GameObject;
		cCommon.SetHorseSkin(vszSkin, horse);
		return horse;
	}

	private static GameObject Create(cs_asset_bundle.Bundle vBundle, string vszPath, string vszName, Vector3 vPos, Quaternion vRotation)
	{
		GameObject prefab = LoadObject(vBundle, vszPath, vszName) as GameObject;
		if (prefab == null)
		{
			return null;
		}
		return GameObject.Instantiate(prefab, vPos, vRotation) as GameObject;
	}
}
