/*
 * Shows one preview in a UI viewport under ModelRoot: either an item model with an optional glow
 * effect, or a role model with optional drag rotation, plus a separate one-off effect. Each create
 * call remembers the inputs it last built from. It rebuilds only when those inputs change or the
 * instance is gone, and otherwise reuses the existing object. CreateItemModel destroys any role or
 * mount model, and CreateRoleModel destroys any item model and its effect. The coordY overloads
 * move ModelRoot vertically before delegating, and that position stays for later calls. Remove
 * clears every instance and cached input.
 */
using System;
using UnityEngine;

public class GameModel : MonoBehaviour
{
    /// <summary>
    /// Given the UI camera in Start, before the viewport is enabled.
    /// </summary>
    public UIViewport Viewport;
    public Transform ModelRoot;

    /// <summary>
    /// One-off effect from CreateEffect; it is replaced on every call, not cached.
    /// </summary>
    private GameObject mEffect;
    private GameObject mItemEffect;
    private GameObject mItemModel;
    private GameObject mRoleModel;
    private GameObject mMountModel;

    /// <summary>
    /// Cache keys: the item fields are compared in CreateItemModel and CreateItemEffect, the role
    /// fields in CreateRoleModel.
    /// </summary>
    private string mModelPrefab;
    private string mModelSubPrefab;
    private string mModelEffect;
    private string mRoleSkin;
    private string mRoleWeapon;
    private string mRoleFashionWeapon;
    /// <summary>
    /// -1 marks that no role has been built. Comparing it with a uint career widens both to long,
    /// so -1 never matches and the first role call always builds.
    /// </summary>
    private int mRoleCareer = -1;
    private bool mRoleHighPoly;
    private bool mIsCityRole;
    /// <summary>
    /// Animation states fed back into the csCommon switch helpers on each FixedUpdate.
    /// </summary>
    private string mRoleState;
    private string mMountState;
    private bool mPlayRoleAnim;
    private bool mPlayMountAnim;


    void Start()
    {
        if (null != Viewport)
        {
            Viewport.sourceCamera = GameUI.UICamera;
            Viewport.enabled = true;
        }
    }

    void FixedUpdate()
    {
        // Each tick passes the stored state to the switch helper and keeps the state it returns.
        // This happens only while animation is enabled and the model exists.
        if (mPlayRoleAnim && null != mRoleModel)
        {
            mRoleState = csCommon.RoleAnimationSwitch(mRoleModel, mRoleState);
        }
        if (mPlayMountAnim && null != mMountModel)
        {
            mMountState = csCommon.HorseAnimationSwitch(mMountModel, mMountState);
        }
    }

    /// <summary>
    /// Destroys everything and resets all cache keys, so the next create call always builds fresh;
    /// mRoleCareer goes back to -1 for that reason.
    /// </summary>
    public void Remove()
    {
        GameUITool.DestroyImmediate(mEffect);
        mEffect = null;
        GameUITool.DestroyImmediate(mItemEffect);
        mItemEffect = null;
        GameUITool.DestroyImmediate(mItemModel);
        mItemModel = null;
        GameUITool.DestroyImmediate(mRoleModel);
        mRoleModel = null;
        GameUITool.DestroyImmediate(mMountModel);
        mMountModel = null;

        mModelPrefab = null;
        mModelSubPrefab = null;
        mModelEffect = null;
        mRoleSkin = null;
        mRoleWeapon = null;
        mRoleFashionWeapon = null;
        mRoleCareer = -1;
        mRoleHighPoly = false;
        mIsCityRole = false;
        mRoleState = null;
        mMountState = null;
    }

    /// <summary>
    /// Leaves the item, role and mount models and the item effect in place.
    /// </summary>
    public void DestroyEffect()
    {
        GameUITool.DestroyImmediate(mEffect);
        mEffect = null;
    }

    /// <summary>
    /// 创建道具模型
    /// </summary>
    /// <param name="effectType">特效类型 0:无 1-2绿 3-4蓝 5-6紫 7-8橙</param>
    public void CreateItemModel(string prefab, string subName, uint effectType)
    {
        // Switching to an item drops the role and mount models. The item model itself is reused
        // when prefab and sub name match the cached pair.
        GameUITool.DestroyImmediate(mRoleModel);
        mRoleModel = null;
        GameUITool.DestroyImmediate(mMountModel);
        mMountModel = null;

        if (null == mItemModel || mModelPrefab != prefab || mModelSubPrefab != subName)
        {
            mModelPrefab = prefab;
            mModelSubPrefab = subName;
            GameUITool.DestroyImmediate(mItemModel);
            mItemModel = GameUITool.CreateItemModel(ModelRoot, prefab, subName, 0);
        }

        // Runs even when the model is reused, so the effect can change without rebuilding the
        // model.
        CreateItemEffect(effectType);
    }

    /// <summary>
    /// 创建道具特效
    /// </summary>
    public void CreateItemEffect(uint effectType)
    {
        // Traced: 1 gives "effect_lv_1", 4 gives "effect_lan_2", 7 gives "effect_cen_1" and 8
        // gives "effect_cen_2". Both 0 and anything from 9 up remove the effect.
        if (effectType > 0 && effectType < 3)//自定义特效，分为2个等级 颜色统一绿色
        {
            CreateItemEffect("effect_lv_" + effectType);
        }
        else if (effectType > 2 && effectType < 5)//自定义特效，分为2个等级 颜色统一蓝色
        {
            CreateItemEffect("effect_lan_" + (effectType - 2));
        }
        else if (effectType > 4 && effectType < 7)//自定义特效，分为2个等级 颜色统一紫色
        {
            CreateItemEffect("effect_zi_" + (effectType - 4));
        }
        else if (effectType > 6 && effectType < 9)//自定义特效，分为2个等级 颜色统一橘黄色
        {
            CreateItemEffect("effect_cen_" + (effectType - 6));
        }
        else
        {
            GameUITool.DestroyImmediate(mItemEffect);
            mItemEffect = null;
        }
    }

    public void CreateItemEffect(string effectName)
    {
        // Rebuilt only when the name changes or no effect exists. A failed creation leaves
        // mItemEffect null, so the next call tries again.
        if (null == mItemEffect || effectName != mModelEffect)
        {
            mModelEffect = effectName;
            GameUITool.DestroyImmediate(mItemEffect);
            mItemEffect = GameUITool.CreateEffect(ModelRoot, effectName);

            if (null != mItemEffect)
            {
                RenderQueueSet set = mItemEffect.AddComponent<RenderQueueSet>();
                // The render queue is set only on a newly created effect; a reused effect keeps
                // its component.
                set.SetRenderQ = 3018;
            }
        }
    }

    /// <summary>
    /// 创建指定特效
    /// </summary>
    public void CreateEffect(string effectName, string soundName)
    {
        // Unlike the item effect, this one is always replaced, even with the same name; the sound
        // plays only for a non-empty name.
        GameUITool.DestroyImmediate(mEffect);
        mEffect = GameUITool.CreateEffect(ModelRoot, effectName);
        
        if (!String.IsNullOrEmpty(soundName))
        {
            UI.PlaySound(soundName);
        }
    }


    /// <summary>
    /// 创建装备模型
    /// </summary>
    public void CreateEquipModel(uint itemID)
    {
        // Each Create...Model wrapper reads prefab, sub name and shine type for the item ID from
        // its own table and passes them to CreateItemModel.
        CreateItemModel(dbc.m_Table.GetEquipPrefabName(itemID), dbc.m_Table.GetEquipPrefabSubName(itemID), dbc.m_Table.GetEquipShineType(itemID));
    }

    /// <summary>
    /// 创建装备碎片模型
    /// </summary>
    public void CreateMaterialFragModel(uint itemID)
    {
        CreateItemModel(dbc.m_Table.GetEquipFragmentPrefabName(itemID), dbc.m_Table.GetEquipFragmentPrefabSubName(itemID), dbc.m_Table.GetEquipFragmentShineType(itemID));
    }

    /// <summary>
    /// 创建符石模型
    /// </summary>
    public void CreateRunestoneModel(uint itemID)
    {
        CreateItemModel(dbc.m_Table.GetRunestonePrefabName(itemID), dbc.m_Table.GetRunestonePrefabSubName(itemID), dbc.m_Table.GetRunestoneShineType(itemID));
    }

    /// <summary>
    /// 创建基础材料模型
    /// </summary>
    public void CreateMaterialModel(uint itemID)
    {
        CreateItemModel(dbc.m_Table.GetEquipMaterialPrefabName(itemID), dbc.m_Table.GetEquipMaterialPrefabSubName(itemID), dbc.m_Table.GetEquipMaterialShineType(itemID));
    }

    /// <summary>
    /// 创建坐骑进丹道具模型
    /// </summary>
    public void CreateMountAdvancePillModel(uint itemID)
    {
        CreateItemModel(dbc.m_Table.GetHorseUpgradMaterialPrefabName(itemID), dbc.m_Table.GetHorseUpgradMaterialPrefabSubName(itemID), dbc.m_Table.GetHorseUpgradMaterialShineType(itemID));
    }


	/// <summary>
	/// 创建图标信息模型
	/// </summary>
	public void CreateIconInfoModel(uint itemID)
	{
		CreateItemModel(dbc.m_Table.GetIconInfoPrefabName(itemID), dbc.m_Table.GetIconInfoPrefabSubName(itemID), dbc.m_Table.GetIconInfoShineType(itemID));
	}

    /// <summary>
    /// 创建时装精华模型
    /// </summary>
    public void CreateFashionEssenceModel(uint itemID)
    {
        CreateItemModel(dbc.m_Table.GetFashionEssencePrefabName(itemID), dbc.m_Table.GetFashionEssencePrefabSubName(itemID), dbc.m_Table.GetFashionEssenceShineType(itemID));
    }
    
    public void CreateItemModel(string prefab, string subName, uint effectType, int coordY)
    {
        // Only Y changes; X and Z are kept, and the new Y stays for later calls that take no
        // coordY.
        ModelRoot.localPosition = new Vector3(ModelRoot.localPosition.x, coordY, ModelRoot.localPosition.z);

        CreateItemModel(prefab, subName, effectType);
    }

    public void CreateEquipModel(uint itemID, int coordY)
    {
        ModelRoot.localPosition = new Vector3(ModelRoot.localPosition.x, coordY, ModelRoot.localPosition.z);

        CreateItemModel(dbc.m_Table.GetEquipPrefabName(itemID), dbc.m_Table.GetEquipPrefabSubName(itemID), dbc.m_Table.GetEquipShineType(itemID));
    }

    public void CreateMaterialFragModel(uint itemID, int coordY)
    {
        ModelRoot.localPosition = new Vector3(ModelRoot.localPosition.x, coordY, ModelRoot.localPosition.z);

        CreateItemModel(dbc.m_Table.GetEquipFragmentPrefabName(itemID), dbc.m_Table.GetEquipFragmentPrefabSubName(itemID), dbc.m_Table.GetEquipFragmentShineType(itemID));
    }

    public void CreateRunestoneModel(uint itemID, int coordY)
    {
        ModelRoot.localPosition = new Vector3(ModelRoot.localPosition.x, coordY, ModelRoot.localPosition.z);

        CreateItemModel(dbc.m_Table.GetRunestonePrefabName(itemID), dbc.m_Table.GetRunestonePrefabSubName(itemID), dbc.m_Table.GetRunestoneShineType(itemID));
    }

    public void CreateMaterialModel(uint itemID, int coordY)
    {
        ModelRoot.localPosition = new Vector3(ModelRoot.localPosition.x, coordY, ModelRoot.localPosition.z);

        CreateItemModel(dbc.m_Table.GetEquipMaterialPrefabName(itemID), dbc.m_Table.GetEquipMaterialPrefabSubName(itemID), dbc.m_Table.GetEquipMaterialShineType(itemID));
    }

    public void CreateMountAdvancePillModel(uint itemID, int coordY)
    {
        ModelRoot.localPosition = new Vector3(ModelRoot.localPosition.x, coordY, ModelRoot.localPosition.z);

        CreateItemModel(dbc.m_Table.GetHorseUpgradMaterialPrefabName(itemID), dbc.m_Table.GetHorseUpgradMaterialPrefabSubName(itemID), dbc.m_Table.GetHorseUpgradMaterialShineType(itemID));
    }

    public void CreateIconInfoModel(uint itemID, int coordY)
    {
        ModelRoot.localPosition = new Vector3(ModelRoot.localPosition.x, coordY, ModelRoot.localPosition.z);

        CreateItemModel(dbc.m_Table.GetIconInfoPrefabName(itemID), dbc.m_Table.GetIconInfoPrefabSubName(itemID), dbc.m_Table.GetIconInfoShineType(itemID));
    }

    public void CreateFashionEssenceModel(uint itemID, int coordY)
    {
        ModelRoot.localPosition = new Vector3(ModelRoot.localPosition.x, coordY, ModelRoot.localPosition.z);

        CreateItemModel(dbc.m_Table.GetFashionEssencePrefabName(itemID), dbc.m_Table.GetFashionEssencePrefabSubName(itemID), dbc.m_Table.GetFashionEssenceShineType(itemID));
    }

    public void CreateHolyWeaponModel(uint itemID)
    {
        // The cache check uses only the prefab. The model is loaded from the horse_weapon folder
        // of the UI bundle and set at the root's origin with unit scale and a -72 degree Z
        // rotation.
        string prefab = dbc.m_Table.GetHolyWeaponPrefabName(itemID);
        if (null == mItemModel || prefab != mModelPrefab)
        {
            mModelPrefab = prefab;
            GameUITool.DestroyImmediate(mItemModel);
            mItemModel = GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "prefabs/char/common/horse_weapon/", prefab)) as GameObject;
            mItemModel.transform.parent = ModelRoot;
            mItemModel.transform.localPosition = Vector3.zero;
            mItemModel.transform.localScale = Vector3.one;
            mItemModel.transform.localRotation = Quaternion.Euler(0, 0, -72);
        }
    }
    private void CreateRoleModel(uint career, string skin, string weapon, string fashionWeapon, bool highPoly, bool isCity, bool isRotated, string anim, bool playAnim)
    {
        // Switching to a role drops the item model and its effect.
        GameUITool.DestroyImmediate(mItemEffect);
        mItemEffect = null;
        GameUITool.DestroyImmediate(mItemModel);
        mItemModel = null;

        // Any changed look parameter, or a change in playAnim, rebuilds the model. Otherwise the
        // existing model just plays anim on loop, if one is given.
        if (null == mRoleModel || mRoleCareer != career || mRoleSkin != skin || mRoleWeapon != weapon || mRoleFashionWeapon != fashionWeapon || mRoleHighPoly != highPoly || mIsCityRole != isCity || playAnim != mPlayRoleAnim)
        {
            // Storing playAnim here also makes FixedUpdate start or stop switching animations.
            mPlayRoleAnim = playAnim;
            mRoleCareer = (int)career;
            mRoleSkin = skin;
            mRoleWeapon = weapon;
            mRoleFashionWeapon = fashionWeapon;
            mRoleHighPoly = highPoly;
            mIsCityRole = isCity;

            GameUITool.DestroyImmediate(mRoleModel);
            mRoleModel = GameUITool.CreateFashionModel(ModelRoot, career, skin, weapon, fashionWeapon, highPoly, isCity, anim);
        }
        else if (!string.IsNullOrEmpty(anim))
        {
            mRoleModel.animation.Play(anim);
            mRoleModel.animation[anim].wrapMode = WrapMode.Loop;
        }

        // Applied on both paths, so toggling isRotated alone adds or removes the drag component
        // without a rebuild.
        if (null != mRoleModel)
        {
            ModelDragRotate rotate = mRoleModel.GetComponent<ModelDragRotate>();
            if (isRotated)
            {
                if (null == rotate)
                {
                    mRoleModel.AddComponent<ModelDragRotate>();
                }
            }
            else
            {
                GameUITool.Destroy(rotate);
            }
        }
    }

    /// <summary>
    /// Affects only the current role model's drag rotation.
    /// </summary>
    public void DestroyModelRotate()
    {
        if (null != mRoleModel)
        {
            GameUITool.Destroy(mRoleModel.GetComponent<ModelDragRotate>());
        }
    }

    /// <summary>
    /// 创建时装模型
    /// </summary>
    public void CreateFashionModel(uint career, string skin, string fashionWeapon, bool highPoly, bool isCity, bool isRotated, string anim, bool playAnim)
    {
        // Fashion variants pass a null weapon; role variants pass a null fashion weapon.
        CreateRoleModel(career, skin, null, fashionWeapon, highPoly, isCity, isRotated, anim, playAnim);
    }

    public void CreateFashionModel(uint career, string skin, string fashionWeapon, bool highPoly, bool isCity, string anim, bool playAnim, int coordY)
    {
        ModelRoot.localPosition = new Vector3(ModelRoot.localPosition.x, coordY, ModelRoot.localPosition.z);

        // The coordY variants always pass isRotated false, so any drag-rotate component is
        // removed.
        CreateRoleModel(career, skin, null, fashionWeapon, highPoly, isCity, false, anim, playAnim);
    }

    /// <summary>
    /// playAnim defaults to true, so FixedUpdate drives the role's animation unless a caller turns
    /// it off.
    /// </summary>
    public void CreateRoleModel(uint career, string skin, string weapon, bool highPoly, bool isCity, bool isRotated, string anim, bool playAnim = true)
    {
        CreateRoleModel(career, skin, weapon, null, highPoly, isCity, isRotated, anim, playAnim);
    }

    public void CreateRoleModel(uint career, string skin, string weapon, bool highPoly, bool isCity, string anim, bool playAnim, int coordY)
    {
        ModelRoot.localPosition = new Vector3(ModelRoot.localPosition.x, coordY, ModelRoot.localPosition.z);

        CreateRoleModel(career, skin, weapon, null, highPoly, isCity, false, anim, playAnim);
    }
}
