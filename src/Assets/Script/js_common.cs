/*
 * Static helpers shared by the game client. They cover motion-curve interpolation, screen-space
 * health bars and digit sprites, a seeded random wrapper, and toggling skins on role and horse
 * models by enabling or disabling SkinnedMeshRenderers named in config lists. They also build and
 * tear down city role models, run cone-shaped hit tests, copy state into the fight panel, compute
 * checksums over fight packets and take benchmark samples of skill casts and damage. Every
 * list-based skin setter first disables all lists in its group and then enables one, so only the
 * chosen list's renderers stay on. RoleUpdate calls RoleDestory first, then rebuilds the model,
 * weapons and horse and applies their skins. The checksum helpers nest, each section scaled by its
 * own multiplier before GetFightDataCheckSum adds them up.
 */
using UnityEngine;
using System;

internal class cCommon
{
	/// <summary>
	/// Scratch vector reused by CastJudgeBase and RotationToPoint to hold a flat XZ direction. Its
	/// y is written as 0 on each use, so no earlier caller's value carries over.
	/// </summary>
	private static Vector3 m_Vector3Temp = new Vector3(0,0,0);

    //  m_pBattleAttr 下标
    private const int BATTLE_ATTR_MAX_MP                = 1;
    /// <summary>
    /// Indices into a character's m_pBattleAttr array, read by UpdateFightPanel and SampleAttack.
    /// Slots 0, 3, 12 and 13 are not named here and are never read through these constants.
    /// </summary>
    private const int BATTLE_ATTR_MAX_SP                = 2;
    private const int BATTLE_ATTR_MP                    = 4;
    private const int BATTLE_ATTR_SP                    = 5;
    private const int BATTLE_ATTR_ATTACK_MINIMUM        = 6;
    private const int BATTLE_ATTR_ATTACK_MAXIMUM        = 7;
    private const int BATTLE_ATTR_DEFENSE               = 8;
    private const int BATTLE_ATTR_PER_ATTACK_MINIMUM    = 9;
    private const int BATTLE_ATTR_PER_ATTACK_MAXIMUM    = 10;
    private const int BATTLE_ATTR_PER_DEFENSE           = 11;
    private const int BATTLE_ATTR_CRIT_LEVEL            = 14;
    private const int BATTLE_ATTR_CRIT_DAMAGE           = 15;

    //  m_pPassiveSkillBattleAttr 下标
    private const int PASSIVE_ATTR_PER_ATTACK_MINIMUM   = 0;
    /// <summary>
    /// Indices into a passive skill's m_pPassiveSkillBattleAttr array. SampleAttack reads the
    /// per-damage bonus at 4, 5 or 8 depending on the defender's type.
    /// </summary>
    private const int PASSIVE_ATTR_PER_ATTACK_MAXIMUM   = 1;
    private const int PASSIVE_ATTR_PER_DEFENSE          = 2;
    private const int PASSIVE_ATTR_MONSTER_PER_DAMAGE   = 4;
    private const int PASSIVE_ATTR_BOSS_PER_DAMAGE      = 5;
    private const int PASSIVE_ATTR_PVP_PER_DAMAGE       = 8;

    //  技能属性下标
    private const int SKILL_ATTR_DAMAGE                 = 0;
    /// <summary>
    /// Indices into the plain int skill attribute array that SampleAttack receives as
    /// pSkillBattleAttr.
    /// </summary>
    private const int SKILL_ATTR_PER_DAMAGE             = 1;

    //  m_pBaseAttr 下标及类型
    private const int BASE_ATTR_TYPE                    = 2;
    /// <summary>
    /// Values compared with the defender's m_pBaseAttr[BASE_ATTR_TYPE] in SampleAttack to choose
    /// which passive damage bonus to record; any other value records 0.
    /// </summary>
    private const int AI_TYPE_MONSTER                   = 1;
    private const int AI_TYPE_BOSS                      = 2;
    private const int AI_TYPE_PVP                       = 3;

    public static float GetMove(float[] pAttackMoveStep, int iMaxStep, float fCurrentTime)
    {   //  计算 pAttackMoveStep 里面数值，应该对应现在运行时间 fCurrentTime 的分量
        int     iStep;
        // Only the fractional part of the time is used, so the curve repeats every second. C# %
        // keeps the sign, so fCurrentTime is expected to be non-negative. iMaxStep must be at
        // least 1 and no larger than the array. Example: 5 steps and time 2.6 give fraction 0.6,
        // which spans 4 segments as 2.4, so iStep is 2 and the weight is 0.4; the result is
        // step[2]*0.6 + step[3]*0.4.
        float   fTemp   = fCurrentTime % 1;

        fTemp *= iMaxStep - 1;
        iStep = (int)fTemp;
        fTemp -= iStep;

        // Since the fraction is below 1, this case is reached when iMaxStep is 1 or float rounding
        // lands exactly on the last segment; returning the last value keeps iStep + 1 inside the
        // array.
        if (iStep >= (iMaxStep - 1))
        {
            return pAttackMoveStep[iMaxStep - 1];
        }

        return pAttackMoveStep[iStep] * (1 - fTemp) + pAttackMoveStep[iStep + 1] * fTemp;
    }

    public static void DrawCharBlood(Vector3 position, int iWidth, int iHeight,
        float fProgress, Texture2D BloodBlack, Texture2D BloodRed)
    {
        // WorldToScreenPoint measures y from the bottom of the screen, while the rects below
        // measure from the top, so y is flipped with Screen.height. iWidth / 2 and iHeight / 2 are
        // integer divisions, so odd sizes shift the bar by half a pixel.
        Vector2 screenspos          = Camera.main.WorldToScreenPoint(position);

        // The black bar is drawn first at full width so that the red bar drawn next covers it from
        // the left. Like any Graphics.DrawTexture call, this is meant to run during GUI drawing.
        Graphics.DrawTexture(
            new Rect(screenspos.x - iWidth / 2, Screen.height - (screenspos.y - iHeight / 2), (float)iWidth, (float)iHeight), BloodBlack,
            new Rect(0, 0, 1, 1), 0, 0, 0, 0);

        // Both the rect width and the source UV width are scaled by fProgress, so the red texture
        // is cropped rather than squashed. Example: width 100 and progress 0.3 draw a 30-pixel bar
        // from the left 30% of BloodRed.
        Graphics.DrawTexture(
            new Rect(screenspos.x - iWidth / 2, Screen.height - (screenspos.y - iHeight / 2), iWidth * fProgress, (float)iHeight), BloodRed,
            new Rect(0, 0, fProgress, 1), 0, 0, 0, 0);
    }

    public static void Add(int[] pDst, int[] pSrc1, int[] pSrc2, int iNum)
    {
        // All three arrays need at least iNum elements. pDst may be one of the sources, because
        // each index is read before it is written.
        for (int i = 0; i < iNum; i++)
        {
            pDst[i] = pSrc1[i] + pSrc2[i];
        }
    }

    // 长宽为数字高度的 1/10，编号从0～9
    public static void DrawDidgtTexture(int x, int y, float fScale, int iDidgt, Texture pDidgt)
    {
        // pDidgt is a strip of ten equal cells for the digits 0 to 9, so each cell is width/10
        // wide and selected by a UV offset of 0.1 times the digit. x is the left edge of the
        // number. The first loop walks right by one cell per digit, and the second draws from the
        // last digit back to the left. iDidgt is expected to be non-negative, since % on a
        // negative number gives a negative UV offset.
        int iVarDidgt           = 0;
        int i                   = 0;
        int csDidgtWith         = pDidgt.width / 10;
        int csDidgtHeight       = pDidgt.height;
        Rect rectTemp           = new Rect(x, y, csDidgtWith * fScale, csDidgtHeight * fScale);

        // Counts digits by dividing by 10 until 0 and moves the rect one scaled cell right each
        // time. Example: 305 with 20-pixel cells at scale 1 moves the rect to x+60. A value of 0
        // does not move it, so nothing is drawn for zero.
        for (int iTempDidgt = iDidgt; iTempDidgt != 0; iTempDidgt /= 10)
        {   // 取计算数值最高位数点的位置
            rectTemp.x += csDidgtWith * fScale;
            i++;
        }

        for (i = 0; ; i++)
        {   // 显示每个分量的数值
            // The rect steps left before each digit is drawn. For 305 starting at x+60, the 5 is
            // drawn at x+40, the 0 at x+20 and the 3 at x, and the loop ends once the value
            // reaches 0.
            rectTemp.x -= csDidgtWith * fScale;
            if (iDidgt == 0)
            {
                break;
            }
            iVarDidgt    = iDidgt % 10;
            iDidgt       /= 10;
            Graphics.DrawTexture(rectTemp, pDidgt,
                new Rect(0.1f * iVarDidgt, 0, 0.1f, 1), 0, csDidgtWith, 0, csDidgtHeight);
        }
    }

    private static void DrawCombo(int x, int y, float fScale, Texture2D TextureCombo, int iCombo, Texture2D TextureDigit)
    {
        // A zero combo draws nothing, neither the label nor the digits.
        if (iCombo == 0)
        {
            return;
        }

        // 显示combo的图片
        GUI.DrawTexture(new Rect(x - TextureCombo.width * fScale, y - TextureCombo.height * fScale,
                TextureCombo.width * fScale, TextureCombo.height * fScale), TextureCombo, ScaleMode.ScaleToFit);

        // The digits start halfway across the label. From here on they use a fixed scale of 0.7,
        // whatever scale the caller passed, and are centred on y using half the digit texture's
        // height (integer division, then scaled).
        x += (int)(TextureCombo.width * fScale / 2);
        fScale              = 0.7f;
        // 显示combo的数字
        DrawDidgtTexture(x, (int)(y - TextureDigit.height / 2 * fScale), fScale, iCombo, TextureDigit);
    }

    public static float DistanceSquareXZ(Vector3 position, Vector3 position2)
    {   //  计算两个点的距离
        // Height is ignored and the result is left squared so callers can compare it with a
        // squared radius without a square root. Example: (0,5,0) and (3,9,4) give 9 + 16 = 25.
        float    x   = position.x - position2.x;
        float    z   = position.z - position2.z;

        return x * x + z * z;
    }

    /// <summary>
    /// State for GetRandom, passed by ref so the generator can update it between calls. It starts
    /// at 1, and SetRandomSeed replaces it with its argument cast to uint, so negative values wrap
    /// to large ones.
    /// </summary>
    private static uint m_u32RandomNext  = 1;
    public static void SetRandomSeed(int iMax)
    {
        m_u32RandomNext      = (uint)iMax;
    }

    public static int GetRandom(int iMax)
    {
        return csRandom.GetRandom(ref m_u32RandomNext, iMax);
    }

    //---------------------------------------------------ROLE皮肤替换--------------------------------------------
    public static void SetCharSkin(int blEnable, string vSkinName, GameObject vObject)
    {   //  单独一个皮肤开关，名字 SkinName 到 vObject 下面寻找
        SkinnedMeshRenderer  ModelMesh;
        // FindChild resolves the name as a path under vObject's transform, so a nested bone needs
        // its '/' path. A name that is not found is silently skipped.
        Transform vCloneSkin                 = vObject.transform.FindChild(vSkinName);

        if(!vCloneSkin)
        {   //  角色下面找不到，就无需处理该皮肤
            return;
        }

        ModelMesh           = vCloneSkin.gameObject.GetComponent<SkinnedMeshRenderer>();

        // Only the renderer is toggled; the child GameObject stays active. Children without a
        // SkinnedMeshRenderer are left unchanged.
        if (ModelMesh)
        {
            if (blEnable != 0)
            {   //  是否开启这个皮肤
                ModelMesh.enabled    = true;
            }
            else
            {
                ModelMesh.enabled    = false;
            }
        }
    }

    public static void SetCharSkin(int blEnable, string[] vpSkinName, GameObject vObject)
    {   //  把用到的皮肤名列表传进来，一个一个启动
        // Each name is toggled on its own, so a missing name does not stop the rest. A null array
        // throws on Length.
        for (int i = 0; i < vpSkinName.Length; i++)
        {
            SetCharSkin(blEnable, vpSkinName[i], vObject);
        }
    }

    public static void SetCharSkin(CHAR_SKIN iIndex, GameObject vObject)
    {   //  可以设置 6 种皮肤效果，客户端自动找到需要开启的皮肤
        // All six lists are cleared before the switch enables the one matching iIndex, so
        // switching from NORMAL to DEAD02 leaves only the DEAD02 renderers enabled. A value
        // without a case, such as CHAR_SKIN.END used below, leaves every listed renderer disabled.
        js_role_config     MonsterScript  = vObject.GetComponent<js_role_config>();
        if (MonsterScript)
        {
            SetCharSkin(0, MonsterScript.m_pBoneNormalNameList, vObject);
            SetCharSkin(0, MonsterScript.m_pBoneDead1NameList, vObject);
            SetCharSkin(0, MonsterScript.m_pBoneDead2NameList, vObject);
            SetCharSkin(0, MonsterScript.m_pBoneDead3NameList, vObject);
            SetCharSkin(0, MonsterScript.m_pBoneDead4NameList, vObject);
            SetCharSkin(0, MonsterScript.m_pBoneDead5NameList, vObject);
        }

        switch (iIndex)
        {
            case CHAR_SKIN.NORMAL:      SetCharSkin(1, MonsterScript.m_pBoneNormalNameList, vObject);break;
            case CHAR_SKIN.DEAD01:      SetCharSkin(1, MonsterScript.m_pBoneDead1NameList, vObject); break;
            case CHAR_SKIN.DEAD02:      SetCharSkin(1, MonsterScript.m_pBoneDead2NameList, vObject); break;
            case CHAR_SKIN.DEAD03:      SetCharSkin(1, MonsterScript.m_pBoneDead3NameList, vObject); break;
            case CHAR_SKIN.DEAD04:      SetCharSkin(1, MonsterScript.m_pBoneDead4NameList, vObject); break;
            case CHAR_SKIN.DEAD05:      SetCharSkin(1, MonsterScript.m_pBoneDead5NameList, vObject); break;
        }
    }

    public static void SetCharSkin(string vSkinName, GameObject vObject)
    {   //  给马，或者装饰物，设置一件皮肤
        // Clears every CHAR_SKIN list, then enables only the one named child. That child does not
        // have to belong to any list.
        SetCharSkin(CHAR_SKIN.END, vObject);
        SetCharSkin(1, vSkinName, vObject);
    }

    public static void SetHorseSkin(int iIndex, GameObject vObject)
    {   //  给马设置皮肤
        // Same clear-then-enable pattern over the ten horse lists. iIndex 0 to 9 maps to list 01
        // to 10, and any other index leaves all ten disabled.
        js_ai_horse     horeScript  = vObject.GetComponent<js_ai_horse>();

        if (horeScript)
        {
            SetCharSkin(0, horeScript.m_pBoneNormal01NameList, vObject);
            SetCharSkin(0, horeScript.m_pBoneNormal02NameList, vObject);
            SetCharSkin(0, horeScript.m_pBoneNormal03NameList, vObject);
            SetCharSkin(0, horeScript.m_pBoneNormal04NameList, vObject);
            SetCharSkin(0, horeScript.m_pBoneNormal05NameList, vObject);
            SetCharSkin(0, horeScript.m_pBoneNormal06NameList, vObject);
            SetCharSkin(0, horeScript.m_pBoneNormal07NameList, vObject);
            SetCharSkin(0, horeScript.m_pBoneNormal08NameList, vObject);
            SetCharSkin(0, horeScript.m_pBoneNormal09NameList, vObject);
            SetCharSkin(0, horeScript.m_pBoneNormal10NameList, vObject);
        }

        switch (iIndex)
        {
            case 0:             SetCharSkin(1, horeScript.m_pBoneNormal01NameList, vObject); break;
            case 1:             SetCharSkin(1, horeScript.m_pBoneNormal02NameList, vObject); break;
            case 2:             SetCharSkin(1, horeScript.m_pBoneNormal03NameList, vObject); break;
            case 3:             SetCharSkin(1, horeScript.m_pBoneNormal04NameList, vObject); break;
            case 4:             SetCharSkin(1, horeScript.m_pBoneNormal05NameList, vObject); break;
            case 5:             SetCharSkin(1, horeScript.m_pBoneNormal06NameList, vObject); break;
            case 6:             SetCharSkin(1, horeScript.m_pBoneNormal07NameList, vObject); break;
            case 7:             SetCharSkin(1, horeScript.m_pBoneNormal08NameList, vObject); break;
            case 8:             SetCharSkin(1, horeScript.m_pBoneNormal09NameList, vObject); break;
            case 9:             SetCharSkin(1, horeScript.m_pBoneNormal10NameList, vObject); break;
        }
    }
    public static void SetHorseSkin(string vSkinName, GameObject vObject)
    {   //  通过名称判断要不要开启
        int iIndex = 0;
        js_ai_horse     horeScript  = vObject.GetComponent<js_ai_horse>();

        // Without a js_ai_horse component the horse is left untouched.
        if (horeScript == null) { return; }

        // Every check runs, so when a name appears in several lists the highest-numbered list
        // wins. A name found in no list falls back to index 0 and shows list 01.
        if (IsSame(vSkinName, horeScript.m_pBoneNormal01NameList)) { iIndex = 0;}
        if (IsSame(vSkinName, horeScript.m_pBoneNormal02NameList)) { iIndex = 1;}
        if (IsSame(vSkinName, horeScript.m_pBoneNormal03NameList)) { iIndex = 2;}
        if (IsSame(vSkinName, horeScript.m_pBoneNormal04NameList)) { iIndex = 3;}
        if (IsSame(vSkinName, horeScript.m_pBoneNormal05NameList)) { iIndex = 4;}
        if (IsSame(vSkinName, horeScript.m_pBoneNormal06NameList)) { iIndex = 5;}
        if (IsSame(vSkinName, horeScript.m_pBoneNormal07NameList)) { iIndex = 6;}
        if (IsSame(vSkinName, horeScript.m_pBoneNormal08NameList)) { iIndex = 7;}
        if (IsSame(vSkinName, horeScript.m_pBoneNormal09NameList)) { iIndex = 8;}
        if (IsSame(vSkinName, horeScript.m_pBoneNormal10NameList)) { iIndex = 9;}

        SetHorseSkin(iIndex, vObject);
    }

    //给人衣服穿上装备
    public static void SetRoleDressSkin(int iIndex, GameObject vObject)
    {
        // Five dress lists, cleared and then enabled by index 0 to 4. The -1 passed by the string
        // overload matches no case and only clears them.
        js_role_config MonsterScript = vObject.GetComponent<js_role_config>();

        if (MonsterScript)
        {
            SetCharSkin(0, MonsterScript.m_pBoneDress01NameList, vObject);
            SetCharSkin(0, MonsterScript.m_pBoneDress02NameList, vObject);
            SetCharSkin(0, MonsterScript.m_pBoneDress03NameList, vObject);
            SetCharSkin(0, MonsterScript.m_pBoneDress04NameList, vObject);
            SetCharSkin(0, MonsterScript.m_pBoneDress05NameList, vObject);
        }

        switch (iIndex)
        {
            case 0: SetCharSkin(1, MonsterScript.m_pBoneDress01NameList, vObject); break;
            case 1: SetCharSkin(1, MonsterScript.m_pBoneDress02NameList, vObject); break;
            case 2: SetCharSkin(1, MonsterScript.m_pBoneDress03NameList, vObject); break;
            case 3: SetCharSkin(1, MonsterScript.m_pBoneDress04NameList, vObject); break;
            case 4: SetCharSkin(1, MonsterScript.m_pBoneDress05NameList, vObject); break;
        }
     }

    public static void SetRoleDressSkin(string vSkinName, GameObject vObject)
    {
        // After all dress lists are cleared, only the single named child is enabled, not the whole
        // list it belongs to.
        SetRoleDressSkin(-1, vObject);
        SetCharSkin(1, vSkinName, vObject);
    }

	public static void SetRoleWeaponSkin(int iIndex, GameObject vObject)
	{
		// Five weapon lists, handled the same way: clear all, then enable the list for index 0 to
		// 4; other indices leave none enabled.
		js_role_config     roleScript  = vObject.GetComponent<js_role_config>();

		if (roleScript)
		{
			SetCharSkin(0, roleScript.m_pBoneWeapon01NameList, vObject);
			SetCharSkin(0, roleScript.m_pBoneWeapon02NameList, vObject);
			SetCharSkin(0, roleScript.m_pBoneWeapon03NameList, vObject);
            SetCharSkin(0, roleScript.m_pBoneWeapon04NameList, vObject);
            SetCharSkin(0, roleScript.m_pBoneWeapon05NameList, vObject);
		}

		switch (iIndex)
		{
			case 0:	    SetCharSkin(1, roleScript.m_pBoneWeapon01NameList, vObject); break;
			case 1:	    SetCharSkin(1, roleScript.m_pBoneWeapon02NameList, vObject); break;
			case 2:	    SetCharSkin(1, roleScript.m_pBoneWeapon03NameList, vObject); break;
            case 3:     SetCharSkin(1, roleScript.m_pBoneWeapon04NameList, vObject); break;
            case 4:     SetCharSkin(1, roleScript.m_pBoneWeapon05NameList, vObject); break;

		}
	}

    public static bool IsSame(string vSkinName, string[] vpSkinName)
    {
        // string.Compare with two strings is case-sensitive and culture-sensitive. An empty array
        // returns false, and a null array throws.
        for (int i = 0; i < vpSkinName.Length; i++)
        {
            if (string.Compare(vSkinName, vpSkinName[i]) == 0)
            {
                return true;
            }
        }

        return false;
    }

    public static string[] GetRoleDressSkin(GameObject vObject)
    {
        // Returns the list selected by the config's m_BoneDressIndex. An index outside 0 to 4
        // falls back to list 01, and null is returned only when the object has no js_role_config.
        js_role_config roleScript = vObject.GetComponent<js_role_config>();
        if (roleScript == null) { return null; }

        switch (roleScript.m_BoneDressIndex)
        {
            case 0: return roleScript.m_pBoneDress01NameList;
            case 1: return roleScript.m_pBoneDress02NameList;
            case 2: return roleScript.m_pBoneDress03NameList;
            case 3: return roleScript.m_pBoneDress04NameList;
            case 4: return roleScript.m_pBoneDress05NameList;

        }
        return roleScript.m_pBoneDress01NameList;
    }

    public static string[] GetRoleWeaponSkin(GameObject vObject)
    {
        // Same mapping as the dress getter, using m_BoneWeaponIndex and falling back to weapon
        // list 01.
        js_role_config roleScript = vObject.GetComponent<js_role_config>();
        if (roleScript == null) { return null; }

        switch (roleScript.m_BoneWeaponIndex)
        {
            case 0: return roleScript.m_pBoneWeapon01NameList;
            case 1: return roleScript.m_pBoneWeapon02NameList;
            case 2: return roleScript.m_pBoneWeapon03NameList;
            case 3: return roleScript.m_pBoneWeapon04NameList;
            case 4: return roleScript.m_pBoneWeapon05NameList;

        }
        return roleScript.m_pBoneWeapon01NameList;
    }

    public static string[] GetRoleDressSkin(string vSkinName, GameObject vObject)
    {
        // Checks lists 01 to 05 in order and returns the first one holding the name. This differs
        // from the Set*Skin(string) overloads, where the last match wins. No match falls back to
        // list 01.
        js_role_config roleScript = vObject.GetComponent<js_role_config>();
        if (roleScript == null) { return null; }

        if (IsSame(vSkinName, roleScript.m_pBoneDress01NameList)) { return roleScript.m_pBoneDress01NameList; }
        if (IsSame(vSkinName, roleScript.m_pBoneDress02NameList)) { return roleScript.m_pBoneDress02NameList; }
        if (IsSame(vSkinName, roleScript.m_pBoneDress03NameList)) { return roleScript.m_pBoneDress03NameList; }
        if (IsSame(vSkinName, roleScript.m_pBoneDress04NameList)) { return roleScript.m_pBoneDress04NameList; }
        if (IsSame(vSkinName, roleScript.m_pBoneDress05NameList)) { return roleScript.m_pBoneDress05NameList; }
        return roleScript.m_pBoneDress01NameList;
    }
    
    public static string[] GetRoleWeaponSkin(string vSkinName, GameObject vObject)
    {
        // First match in order 01 to 05 wins; an unknown name falls back to weapon list 01.
        js_role_config roleScript = vObject.GetComponent<js_role_config>();
        if (roleScript == null) { return null; }

        if (IsSame(vSkinName, roleScript.m_pBoneWeapon01NameList)) { return roleScript.m_pBoneWeapon01NameList; }
        if (IsSame(vSkinName, roleScript.m_pBoneWeapon02NameList)) { return roleScript.m_pBoneWeapon02NameList; }
        if (IsSame(vSkinName, roleScript.m_pBoneWeapon03NameList)) { return roleScript.m_pBoneWeapon03NameList; }
        if (IsSame(vSkinName, roleScript.m_pBoneWeapon04NameList)) { return roleScript.m_pBoneWeapon04NameList; }
        if (IsSame(vSkinName, roleScript.m_pBoneWeapon05NameList)) { return roleScript.m_pBoneWeapon05NameList; }
        return roleScript.m_pBoneWeapon01NameList;
    }

    public static void SetRoleWeaponSkin(string vSkinName, GameObject vObject)
    {
        int iIndex = 0;
        js_role_config   roleScript  = vObject.GetComponent<js_role_config>();

        // Later matches overwrite iIndex, so the highest-numbered list containing the name is
        // chosen. No match selects index 0.
        if (roleScript == null) { return; }

        if (IsSame(vSkinName, roleScript.m_pBoneWeapon01NameList)) { iIndex = 0;}
        if (IsSame(vSkinName, roleScript.m_pBoneWeapon02NameList)) { iIndex = 1;}
        if (IsSame(vSkinName, roleScript.m_pBoneWeapon03NameList)) { iIndex = 2;}
        if (IsSame(vSkinName, roleScript.m_pBoneWeapon04NameList)) { iIndex = 3;}
        if (IsSame(vSkinName, roleScript.m_pBoneWeapon05NameList)) { iIndex = 4;}

        SetRoleWeaponSkin(iIndex, vObject);
    }

    public static void SetRoleHorseWeaponSkin(int iIndex, GameObject vObject)
	{
		// There is a single horse-weapon list. Index 0 enables it, and any other value only
		// disables it; RoleUpdate passes 100 for that reason.
		js_role_config     MonsterScript  = vObject.GetComponent<js_role_config>();

		if (MonsterScript)
		{
			SetCharSkin(0, MonsterScript.m_pBoneWeaponHorse01NameList, vObject);
		}

		switch (iIndex)
		{
			case 0:	    SetCharSkin(1, MonsterScript.m_pBoneWeaponHorse01NameList, vObject); break;
		}
	}

    public static string RoleAnimationSwitch(GameObject vObject,string vState)
    {   //  在城镇中，角色走几步后，在播放 “呼吸idle” 和 “随机的F-idle”动作之间切换
        // Nothing changes while vState is still playing. Because the clip is set to play once, it
        // stops by itself, and the next call switches state. Callers pass the returned name back
        // in on the next call.
        if (!vObject.animation.IsPlaying(vState))
        {
            if (vState == "dl-idle")
            {   //  播放过默认idle后，随机播放 F-idle 动作
                // After the plain idle, one of four variants is picked from the shared seeded
                // generator. For example, 2 selects dl-idleF2. A result with no case leaves vState
                // as dl-idle.
                int iRandom  = GetRandom(4);
                switch (iRandom)
                {
                    case 1: vState = "dl-idleF1"; break;
                    case 2: vState = "dl-idleF2"; break;
                    case 3: vState = "dl-idleF3"; break;
                    case 0: vState = "dl-idleF4"; break;
                }
            }
            else
            {   //  播放过 F-idle 动作后，播放默认idle动作
                vState    = "dl-idle";
            }

            // If the model has no clip with the chosen name, dl-idleF1 is played instead.
            if (!vObject.animation[vState])
            {   //  动作不存在就执行预备动作
                vState    = "dl-idleF1";
            }

            vObject.animation.Play(vState);
            // WrapMode.Once lets the clip end, so IsPlaying becomes false and the next call moves
            // to the other idle.
            vObject.animation[vState].wrapMode = WrapMode.Once;     // 动作只执行一次
        }

        return vState;
    }

	//------------------------资源回收-------------------
	public static void End()
	{
		// Scene objects are looked up by name, and End is called on each of the listed components
		// that is present: scene control, arena and caravan on mainscene, then the city script on
		// Main Camera. A missing object or component is skipped.
		GameObject   mainscene = GameObject.Find("mainscene");
		if (mainscene)
		{
			js_scene_control vControl = mainscene.GetComponent<js_scene_control>();

			if (vControl)
			{
				vControl.m_vSceneControl.End();
			}
            //  竞技场
            js_arena vControlArena      = mainscene.GetComponent<js_arena>();
            if (vControlArena)
            {
                vControlArena.End();
            }
            //  灵兽
            js_caravan vControlHolyBeast = mainscene.GetComponent<js_caravan>();
            if (vControlHolyBeast)
            {
                vControlHolyBeast.End();
            }
		}

		GameObject   vMainCity = GameObject.Find("Main Camera");

		if(vMainCity)
		{
			js_main_city    CityScript  = vMainCity.GetComponent<js_main_city>();

			if (CityScript)
			{
				CityScript.End();
			}
		}
	}

    public static int GetDeadIndex(string vDeadName)
    {
        // dead1, dead2 and dead3 map to 0, 1 and 2. Any name whose first five characters match
        // qinna maps to 3. Every other name returns 0, the same as dead1.
        if (vDeadName == "dead1")
        {
            return 0;
        }
		else if (vDeadName == "dead2")
		{
			return 1;
		}
		else if (vDeadName == "dead3")
		{
			return 2;
		}
		else if (string.Compare(vDeadName, 0, "qinna", 0, 5) == 0)
		{
			return 3;
		}

        return 0;
    }

    public static void CombRole(GameObject vRole, GameObject vWeapon, GameObject vWeapon1, GameObject vHorseWeapon, GameObject vFashionWeapon)
    {
        Transform   vRoleTransform  = vRole.transform;

		// Two bone naming schemes are tried for the right-hand mount. vWeapon and one of these two
		// bones must exist, because neither is checked before use.
		Transform   vWeaponBone		= vRoleTransform.FindChild("Bip001/Bip001 R dao");

		if (vWeaponBone == null)
		{
			vWeaponBone = vRoleTransform.FindChild("Bip001/Bip01 R dao");
		}

		// Copying world position and rotation before parenting gives the weapon zero local offset
		// from the bone, so it follows the animation exactly.
		vWeapon.transform.position	= vWeaponBone.position;
		vWeapon.transform.rotation	= vWeaponBone.rotation;
		vWeapon.transform.parent	= vWeaponBone;

        // The left-hand weapon is optional and is skipped when neither left bone name is found.
        if (vWeapon1)
        {
            vWeaponBone = vRoleTransform.FindChild("Bip001/Bip001 L dao");

            if (vWeaponBone == null)
            {
                vWeaponBone = vRoleTransform.FindChild("Bip001/Bip01 L dao");
            }

            if (vWeaponBone)
            {
                vWeapon1.transform.position = vWeaponBone.position;
                vWeapon1.transform.rotation = vWeaponBone.rotation;
                vWeapon1.transform.parent = vWeaponBone;
            }
        }

        if (vHorseWeapon)
        {
            // The horse weapon and the fashion weapon both attach to the same wuqi1 bone under the
            // right hand, through the full Bip001 spine path.
            vWeaponBone = vRoleTransform.FindChild("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/wuqi1");
            vHorseWeapon.transform.position = vWeaponBone.position;
            vHorseWeapon.transform.rotation = vWeaponBone.rotation;
            vHorseWeapon.transform.parent = vWeaponBone;
        }

        if (vFashionWeapon)
        {
            vWeaponBone = vRoleTransform.FindChild("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/wuqi1");
            vFashionWeapon.transform.position = vWeaponBone.position;
            vFashionWeapon.transform.rotation = vWeaponBone.rotation;
            vFashionWeapon.transform.parent = vWeaponBone;
        }
    }

    public static GameObject ObjectInstantiate(GameObject vObject, Vector3 vPos, Quaternion vRotation)
    {   //  在指定位置、朝向复制一个物体
        // Instantiate returns an Object; the as cast gives null if the result is not a GameObject.
        return UnityEngine.Object.Instantiate(vObject, vPos, vRotation) as GameObject;
    }

    public static GameObject ObjectInstantiate(GameObject vObject, int blActive)
    {   //  复制一个物体，blActive 为 0 时复制出来的物体不显示
        // The clone is activated or hidden right after it is created. blActive 0 hides it, and any
        // other value shows it.
        GameObject vInst = UnityEngine.Object.Instantiate(vObject) as GameObject;
        vInst.SetActive(blActive != 0);
        return vInst;
    }

    public static void DestroyArray(System.Collections.ArrayList pArray)
    {   //  销毁数组里的物体并清空数组
        // Destroy is deferred by Unity until the end of the frame. Entries that are not Unity
        // objects are skipped, but the list is cleared in every case.
        for (int i = 0; i < pArray.Count; i++)
        {
            UnityEngine.Object vObject = pArray[i] as UnityEngine.Object;
            if (vObject != null)
            {
                UnityEngine.Object.Destroy(vObject);
            }
        }
        pArray.Clear();
    }

    public static void RoleUpdate(scene_role vOtherRole, Vector3 vPos, Quaternion vRotation, float fRoleSpeed, float fHorseSpeed, bool vblUpdateSpeed, bool vblAudio,bool vblAddNavMeshAgent)
    {
        js_main_city_role   roleScript = null;
        js_role_config      roleConfig = null;
        string          vPrefabPath;
        int             iIndex;
        uint            vu32Career      = 0;
        uint            vu32HorseWeapon = 0;
        string          vu32RoleName    = string.Empty;
        string          vszWeaponName   = string.Empty;
        string          vszDressName    = string.Empty;
        string          vszHorseSkinName = string.Empty;


        // Everything from a previous build is destroyed first, so the fields below start empty and
        // the role is rebuilt from the current appearance data.
        RoleDestory(vOtherRole);

        cs_player_name_info csPlayerNameInfo = null;

        // Appearance is read from the arena role when present, otherwise from the other-role
        // record. When neither is set, the strings stay empty and csPlayerNameInfo stays null.
        if (vOtherRole.m_ArenaRole != null)
        {
            vu32Career      = vOtherRole.m_ArenaRole.m_u32Career;
            vu32RoleName    = vOtherRole.m_ArenaRole.m_szName;
            vszWeaponName   = vOtherRole.m_ArenaRole.m_szWeaponName;
            vszDressName    = vOtherRole.m_ArenaRole.m_szDressName;
            vszHorseSkinName = vOtherRole.m_ArenaRole.m_szHorseSkinName;
            vu32HorseWeapon = vOtherRole.m_ArenaRole.m_uiHorseWeaponID;
            csPlayerNameInfo = new cs_player_name_info(vu32RoleName, vOtherRole.m_ArenaRole.m_szGuildName, vOtherRole.m_ArenaRole.m_u16GuildRank, vOtherRole.m_ArenaRole.m_i16GuildMemRank);
        }
        else if (vOtherRole.m_OtherRole != null)
        {
            vu32Career      = (uint)vOtherRole.m_OtherRole.m_uCareer;
            vu32RoleName    = vOtherRole.m_OtherRole.m_szRoleName;
            vszWeaponName   = vOtherRole.m_OtherRole.m_szWeaponName;
            vszDressName    = vOtherRole.m_OtherRole.m_szDressName;
            vszHorseSkinName = vOtherRole.m_OtherRole.m_szHorseSkinName;
            vu32HorseWeapon = vOtherRole.m_OtherRole.m_uiHorseWeaponID;
            csPlayerNameInfo = new cs_player_name_info(vu32RoleName, vOtherRole.m_OtherRole.m_szGuildName, vOtherRole.m_OtherRole.m_u16GuildRank, vOtherRole.m_OtherRole.m_i16GuildMemRank);
        }
        
        if (vOtherRole.m_Role == null)
        {
            // Career is zero-based while the prefab folders start at 1. Example: career 2 with
            // dress name D loads D-city from prefabs/char/city/role3/. The loaded prefab reference
            // is then replaced by its clone at vPos.
            iIndex         = (int)vu32Career + 1;
            vPrefabPath    = "prefabs/char/city/role" + iIndex + "/";
            vOtherRole.m_Role = csCommon.LoadObject(cs_asset_bundle.m_RoleBundle, vPrefabPath, vszDressName + "-city") as GameObject;
            if(vOtherRole.m_Role)
            {
                vOtherRole.m_Role = cCommon.ObjectInstantiate(vOtherRole.m_Role, vPos, vRotation);
            }

            vPrefabPath     = "prefabs/char/common/role"+iIndex+"/";
            // Weapons are loaded from the common folder for the same career. A second weapon is
            // optional and uses the weapon name with an _1 suffix.
            vOtherRole.m_RoleWeapon = csCommon.LoadObject(cs_asset_bundle.m_WeaponBundle, vPrefabPath, vszWeaponName) as GameObject;
            if (vOtherRole.m_RoleWeapon)
            {
                vOtherRole.m_RoleWeapon = cCommon.ObjectInstantiate(vOtherRole.m_RoleWeapon, vPos, vRotation);
            }

            vOtherRole.m_RoleWeapon1 = csCommon.LoadObject(cs_asset_bundle.m_WeaponBundle, vPrefabPath, vszWeaponName + "_1") as GameObject;
            if (vOtherRole.m_RoleWeapon1)
            {
                vOtherRole.m_RoleWeapon1 = cCommon.ObjectInstantiate(vOtherRole.m_RoleWeapon1, vPos, vRotation);
            }

            if (!string.IsNullOrEmpty(vszHorseSkinName))
            {   // 骑马时加载坐骑武器
                // A horse weapon is loaded only when a horse skin name is present; its prefab name
                // is looked up from the horse weapon ID.
                vOtherRole.m_RoleHorseWeapon = csCommon.LoadObject(cs_asset_bundle.m_WeaponBundle, "prefabs/char/common/horse_weapon/", dbc.m_Table.GetHolyWeaponPrefabName(vu32HorseWeapon)) as GameObject;
                if (null != vOtherRole.m_RoleHorseWeapon)
                {
                    vOtherRole.m_RoleHorseWeapon = cCommon.ObjectInstantiate(vOtherRole.m_RoleHorseWeapon, vPos, vRotation);
                }
            }
            // No fashion weapon is attached here, so the last argument is null.
            CombRole(vOtherRole.m_Role, vOtherRole.m_RoleWeapon, vOtherRole.m_RoleWeapon1, vOtherRole.m_RoleHorseWeapon, null);

            vOtherRole.m_Role.name      = vu32RoleName;

            // A fresh js_main_city_role is added to the new model. Arena roles get a rank title
            // and other roles a player name tag, and only when the name UI exists.
            roleScript	= vOtherRole.m_Role.AddComponent<js_main_city_role>();
            if (roleScript.m_NameTransform == null)
            {
                if (null != UI.NameUI)
                {
                    if (vOtherRole.m_ArenaRole == null)
                    {
                        roleScript.m_NameTransform = UI.NameUI.CreatePlayerName(csPlayerNameInfo);
                    }
                    else
                    {
                        roleScript.m_NameTransform = UI.NameUI.CreateArenaRankTitle(vOtherRole.m_ArenaRole);
                    }
                }
            }
            // Init receives the role speed, the horse speed and the audio flag.
            roleScript.Init(fRoleSpeed, fHorseSpeed, vblAudio);
        }
        else
        {
            if(null != roleScript.m_NameTransform)
            {
                PlayerName titleEntity = roleScript.m_NameTransform.gameObject.GetComponent<PlayerName>();

                if (null != titleEntity)
                {
                    titleEntity.UpdateName(csPlayerNameInfo);
                }
                else
                {
                    ArenaRankTitle arenaRankTitle = roleScript.m_NameTransform.gameObject.GetComponent<ArenaRankTitle>();
                    if (null != arenaRankTitle)
                    {
                        arenaRankTitle.UpdateName(csPlayerNameInfo);
                    }
                }
            }
        }

        if (roleScript == null)
        {
            roleScript      = vOtherRole.m_Role.GetComponent<js_main_city_role>();
        }


		// Skins are applied by name on every update. Passing 100 to the horse-weapon setter
		// matches no case, so that list on the role is left disabled.
		SetRoleDressSkin(vszDressName, vOtherRole.m_Role);
        SetRoleWeaponSkin(vszWeaponName, vOtherRole.m_Role);
        SetRoleHorseWeaponSkin(100, vOtherRole.m_Role);

        if (!string.IsNullOrEmpty(vszHorseSkinName))
        {
            if (roleConfig == null)
            {
                roleConfig = vOtherRole.m_Role.GetComponent<js_role_config>();
            }
            
            // The horse is cloned at the role's current pose and renamed with the role name plus
            // _Horse. It is parented under MainCity_City when that object exists, so it is not a
            // child of the role.
            if (vOtherRole.m_Horse == null)
            {
                vOtherRole.m_Horse                  = csCommon.LoadObject(cs_asset_bundle.m_HorseBundle, "prefabs/char/city/horse/", vszHorseSkinName+ "-city") as GameObject;
				vOtherRole.m_Horse                  = cCommon.ObjectInstantiate(vOtherRole.m_Horse, vOtherRole.m_Role.transform.position, vOtherRole.m_Role.transform.rotation);
                vOtherRole.m_Horse.name				= vu32RoleName+"_Horse";
				GameObject		 Object				= GameObject.Find("MainCity_City");
				if (null != Object)
				{
					vOtherRole.m_Horse.transform.parent = Object.transform;
				}
            }

            // After the horse skin is chosen, the horse is handed to the role script. When
            // requested, the NavMeshAgent goes on the horse instead of the role.
            SetHorseSkin(vszHorseSkinName, vOtherRole.m_Horse);

            roleScript.SetHorse(vOtherRole.m_Horse);

            if (vblAddNavMeshAgent)
            {
                roleScript.m_NavMeshAgent   = vOtherRole.m_Horse.AddComponent<NavMeshAgent>();
            }
            // Mounting always forces a speed update, whatever the caller passed.
            vblUpdateSpeed = true;
        }
        else if (vblAddNavMeshAgent)
        {
            roleScript.m_NavMeshAgent   = vOtherRole.m_Role.AddComponent<NavMeshAgent>();
        }

        // When not mounted, the speed is refreshed only if the caller asked for it.
        if (vblUpdateSpeed)
        {
            roleScript.UpdateSpeed();
        }
    }

    public static void RoleDestory(scene_role vOtherRole)
    {
        // DestroyImmediate removes the objects at once rather than at frame end, so RoleUpdate can
        // rebuild in the same frame. Weapons are destroyed before the role because CombRole
        // parents them under its bones; destroying the role first would take them with it and
        // leave these fields pointing at destroyed objects.
        if (null != vOtherRole.m_RoleWeapon)
        {
            UnityEngine.Object.DestroyImmediate(vOtherRole.m_RoleWeapon);
            vOtherRole.m_RoleWeapon    = null;
        }
        if (null != vOtherRole.m_RoleWeapon1)
        {
            UnityEngine.Object.DestroyImmediate(vOtherRole.m_RoleWeapon1);
            vOtherRole.m_RoleWeapon1 = null;
        }
        if (null != vOtherRole.m_RoleHorseWeapon)
        {
            UnityEngine.Object.DestroyImmediate(vOtherRole.m_RoleHorseWeapon);
			vOtherRole.m_RoleHorseWeapon = null;
        }
        // The horse is not a child of the role, so it needs its own destroy.
        if (null != vOtherRole.m_Horse)
        {
            UnityEngine.Object.DestroyImmediate(vOtherRole.m_Horse);
            vOtherRole.m_Horse    = null;
        }
        if (null != vOtherRole.m_Role)
        {
            js_main_city_role roleScript = vOtherRole.m_Role.GetComponent<js_main_city_role>();
            // The name tag is a separate object referenced by the role script, so it is destroyed
            // explicitly before the role.
            if (null != roleScript && null != roleScript.m_NameTransform)
            {
                // destroy ui gameobject 
                UnityEngine.Object.DestroyImmediate(roleScript.m_NameTransform.gameObject);
            }
            roleScript = null;

            UnityEngine.Object.DestroyImmediate(vOtherRole.m_Role);
            vOtherRole.m_Role    = null;
        }
    }

    public static int CastJudgeBase( Transform vTransformDst, Transform vTransform, float fJudgeAngle, float fJudgeRadius )
	{
		float    iAngle;
        // Returns 1 when the target is within fJudgeRadius on the XZ plane and within fJudgeAngle
        // degrees of the attacker's forward. A target exactly on the radius counts as inside.
        float    x          = vTransformDst.position.x - vTransform.position.x;
        float    z          = vTransformDst.position.z - vTransform.position.z;

        if ((x * x + z * z) > (fJudgeRadius * fJudgeRadius))
		{
			return 0;
		}

		m_Vector3Temp.x    = x;
		m_Vector3Temp.z    = z;
		m_Vector3Temp.y    = 0;

		// Vector3.Angle returns 0 to 180, so fJudgeAngle is a half-angle and 180 accepts every
		// direction. Example: facing +z with the target offset (3, 4) and radius 5, the squared
		// distance 25 passes and the angle is about 36.9, so the target is hit if fJudgeAngle is
		// at least that. forward is not flattened, so a tilted transform adds its pitch to the
		// angle.
		iAngle         = Vector3.Angle(vTransform.forward, m_Vector3Temp);
		if (iAngle <= fJudgeAngle)
		{
			return 1;
		}

		return 0;
	}

	public static int CastJudgeBase(js_ai_role someScript, Transform vTransform, float fJudgeAngle, float fJudgeRadius)
	{
		// With hit points present, they are tested in order and the first inside the cone becomes
		// m_HittedTransform. If none hit, the result is 0 and the role's own transform is not
		// tested. m_HittedTransform is only written on a hit.
		if (someScript.m_pTransformHittedPoint != null)
		{
			for (int iIndex = 0; iIndex < someScript.m_pTransformHittedPoint.Length; iIndex ++)
			{
				if (CastJudgeBase(someScript.m_pTransformHittedPoint[iIndex], vTransform, fJudgeAngle, fJudgeRadius) != 0)
				{
					someScript.m_HittedTransform = someScript.m_pTransformHittedPoint[iIndex];
					return 1;
				}
			}
		}
		else if (CastJudgeBase(someScript.m_vTransform, vTransform, fJudgeAngle, fJudgeRadius) != 0)
		{
			someScript.m_HittedTransform = someScript.m_vTransform;
			return 1;
		}

		return 0;
	}

    public static void UpdateFightPanel(js_ai_role jsRoleAI, cs_fight_panel vFightPanel)
    {
        cs_Int32[]      BattleAttrTemp  = null;

        BattleAttrTemp = jsRoleAI.m_Char.m_pBattleAttr;

        // Each panel value is copied from the role only when it differs.
        if (vFightPanel.m_i32MaxHp != jsRoleAI.m_Char.GetMaxHp())
        {
            vFightPanel.m_i32MaxHp = jsRoleAI.m_Char.GetMaxHp();
        }

        if (vFightPanel.m_i32Hp != jsRoleAI.m_Char.GetHp())
        {
            vFightPanel.m_i32Hp = jsRoleAI.m_Char.GetHp();
        }

        if (vFightPanel.m_i32MaxMp != BattleAttrTemp[BATTLE_ATTR_MAX_MP].Get())
        {
            vFightPanel.m_i32MaxMp = BattleAttrTemp[BATTLE_ATTR_MAX_MP].Get();
        }

        if (vFightPanel.m_i32Mp != BattleAttrTemp[BATTLE_ATTR_MP].Get())
        {
            vFightPanel.m_i32Mp = BattleAttrTemp[BATTLE_ATTR_MP].Get();
        }

        if (vFightPanel.m_i32MaxSp != BattleAttrTemp[BATTLE_ATTR_MAX_SP].Get())
        {
            vFightPanel.m_i32MaxSp = BattleAttrTemp[BATTLE_ATTR_MAX_SP].Get();
        }

        if (vFightPanel.m_i32Sp != BattleAttrTemp[BATTLE_ATTR_SP].Get())
        {
            vFightPanel.m_i32Sp = BattleAttrTemp[BATTLE_ATTR_SP].Get();
            // The catch SP cost is recomputed only when SP has changed.
            vFightPanel.m_i32CatchSp    = cCharacter.CharCatchSpCost(jsRoleAI.m_Char);
            vFightPanel.m_i32RollSp     = cCharacter.CharCatchSpCost(jsRoleAI.m_Char);
        }
        

        // m_i32HittedMax only ever grows, so it keeps the highest hit count seen.
        if (vFightPanel.m_i32HittedMax < jsRoleAI.m_iHitted.Get())
        {
            vFightPanel.m_i32HittedMax = jsRoleAI.m_iHitted.Get();
        }

        if (vFightPanel.m_i32AttackCombMin != jsRoleAI.m_i32AttackCombNum.Get())
        {
            vFightPanel.m_i32AttackCombMin = jsRoleAI.m_i32AttackCombNum.Get();
        }
        int i;
        for (i = 0; i < vFightPanel.m_pSkill.Length; i++)
        {
            // Every call clears the cooldown-start flags, so m_blCdStart stays true only for the
            // skill cast since the previous call. m_blMp is true when the cost is at most the
            // current MP. Example: MP 30 and cost 40 give false.
            vFightPanel.m_pSkill[i].m_blCdStart     = false;
            if (vFightPanel.m_pSkill[i].m_i32Mp > BattleAttrTemp[BATTLE_ATTR_MP].Get())
            {
                vFightPanel.m_pSkill[i].m_blMp      = false;
            }
            else
            {
                vFightPanel.m_pSkill[i].m_blMp      = true;
            }
        }

        if (jsRoleAI.m_i32CastSkillIndex >= 0)
        {
            // The cast index is consumed by resetting it to -1, so each cast starts the panel's
            // cooldown display once.
            vFightPanel.m_pSkill[jsRoleAI.m_i32CastSkillIndex].m_blCdStart     = true;
            jsRoleAI.m_i32CastSkillIndex                                       = -1;
        }

        // Fashion skills follow the same rule: flags cleared, MP checked, and the cast index
        // consumed once.
        for (i = 0; i < vFightPanel.m_pFashionSkill.Length; i++)
        {
            vFightPanel.m_pFashionSkill[i].m_blCdStart = false;
            if (vFightPanel.m_pFashionSkill[i].m_i32Mp > BattleAttrTemp[BATTLE_ATTR_MP].Get())
            {
                vFightPanel.m_pFashionSkill[i].m_blMp = false;
            }
            else
            {
                vFightPanel.m_pFashionSkill[i].m_blMp = true;
            }
        }
        if (jsRoleAI.m_i32CastFashionSkillIndex >= 0)
        {
            vFightPanel.m_pFashionSkill[jsRoleAI.m_i32CastFashionSkillIndex].m_blCdStart = true;
            jsRoleAI.m_i32CastFashionSkillIndex = -1;
        }

        int i32HorseNum = jsRoleAI.m_i32HorseNum;
        // The horse count shows as 0 while the role is mounted.
        if (jsRoleAI.m_blHorse != 0)
        {
            i32HorseNum = 0;
        }
        if (i32HorseNum != vFightPanel.m_i32HorseNum)
        {
            vFightPanel.m_i32HorseNum   = i32HorseNum;
        }

        if (jsRoleAI.m_i32FriendNum != vFightPanel.m_i32FriendNum)
        {
            vFightPanel.m_i32FriendNum   = jsRoleAI.m_i32FriendNum;
        }

        if (jsRoleAI.m_blAutoFight != vFightPanel.m_blAutoFight)
        {
            vFightPanel.m_blAutoFight  = jsRoleAI.m_blAutoFight;
        }

        if (vFightPanel.m_blOutOfSp != jsRoleAI.m_blOutOfSp)
        {
            vFightPanel.m_blOutOfSp  = jsRoleAI.m_blOutOfSp;
        }

        if (jsRoleAI.m_Char.m_PassiveSkill != null && jsRoleAI.m_Char.m_PassiveSkill.m_pcPassiveSkillArray != null)
        {
            // The panel's passive skill array must have at least as many slots as the character
            // has passive skills; only skill IDs are copied.
            vFightPanel.m_i32PassiveSkillNum    = jsRoleAI.m_Char.m_PassiveSkill.m_pcPassiveSkillArray.Count;
            for (i = 0; i < vFightPanel.m_i32PassiveSkillNum; i++)
            {
                cPassiveSkillState cTemp              = jsRoleAI.m_Char.m_PassiveSkill.m_pcPassiveSkillArray[i] as cPassiveSkillState;
                vFightPanel.m_pPassiveSkill[i].m_u32PassiveSkillId      = cTemp.m_u32SkillId;
            }
        }
    }

	private static Quaternion QuatSlerp(Quaternion from, Quaternion to, float t)
	{
		float omega, cosom, sinom, scale0, scale1;
		
		// calc cosine
		float dot = from.x*to.x + from.y*to.y + from.z*to.z + from.w*to.w;
		// adjust signs (if necessary)
		if ( dot < 0.0f ) {
			dot = -dot;
			to.x = -to.x; to.y = -to.y; to.z = -to.z; to.w = -to.w;
		}
		// calculate coefficients
		if ( dot < 0.9999f ) {
			omega = Mathf.Acos(dot);
			sinom = Mathf.Sin(omega);
			// Example: dot 0 gives omega π/2, so at t = 0.5 both weights are sin(π/4)/1, about
			// 0.707.
			scale0 = Mathf.Sin((1.0f-t) * omega) / sinom;
			scale1 = Mathf.Sin(t * omega) / sinom;
		}
		else {
			// "from" and "to" quaternions are very close 
			//  ... so we can do a linear interpolation
			scale0 = 1.0f - t;
			scale1 = t;
		}
		// calculate final values
		float x = scale0 * from.x + scale1 * to.x;
		float y = scale0 * from.y + scale1 * to.y;
		float z = scale0 * from.z + scale1 * to.z;
		float w = scale0 * from.w + scale1 * to.w;
		return new Quaternion(x, y, z, w);
	}

	public static void RotationToPoint(Transform vTransform, Vector3 vDestPos, float vRotationSpeed)
	{
		float fAngle;

        // A target at the same XZ position would give a zero direction, so the rotation is left as
        // it is.
        if (vDestPos.x == vTransform.position.x && vDestPos.z == vTransform.position.z)
        {   //  已经在目标点上，无需转向
            return;
        }

		// 直线朝向角色
		fAngle                          = UnityEngine.Vector3.Angle(vTransform.forward, new Vector3(vDestPos.x - vTransform.position.x, 0, vDestPos.z - vTransform.position.z));

		// Turns of 1 degree or less are ignored. vRotationSpeed is in degrees per call: dividing
		// by the remaining angle turns it into a slerp fraction capped at 1. Example: speed 10 and
		// angle 40 give t = 0.25, about a 10 degree turn.
		if (fAngle > 1f)
		{
			vRotationSpeed /= fAngle;
			if (vRotationSpeed > 1f)
			{
				vRotationSpeed = 1f;
			}

			m_Vector3Temp.x = vDestPos.x - vTransform.position.x;
			m_Vector3Temp.y = 0;
			m_Vector3Temp.z = vDestPos.z - vTransform.position.z;
			// LookRotation of a flat vector is upright, so any pitch or roll on the transform is
			// also eased toward zero.
			Quaternion	vLookRotation = UnityEngine.Quaternion.LookRotation(m_Vector3Temp);
            
            vTransform.rotation	= QuatSlerp(vTransform.rotation, vLookRotation, vRotationSpeed); 
		}
	}

    public static void UpdateSkillCd(cs_skill[] pcsSkillData, uint u32SkillId, int i32SkillCd)
    {
        // A null array does nothing. Every entry with a matching ID gets the new cooldown,
        // including duplicates.
        if (pcsSkillData == null)
        {
            return;
        }

        for (int i = 0; i < pcsSkillData.Length; i++)
        {
            if (pcsSkillData[i].m_u32Id != u32SkillId)
            {
                continue;
            }
            pcsSkillData[i].m_i32CoolDown.Set(i32SkillCd);
        }
    }

    private static int GetBattleAttrCheckSum(int[] pi32BattleAttr)
    {
        // Sums every attribute and scales by 3. Example: [10, 20, 5] gives 105. Overflow wraps in
        // C#'s default unchecked arithmetic, and a null array throws.
        int     i32CheckSum     = 0;

        for (int i = 0; i < pi32BattleAttr.Length; i++)
        {
            i32CheckSum         += pi32BattleAttr[i];
        }
        return i32CheckSum * 3;
    }

    private static int GetPassiveSkillCheckSum(int i32PassiveSkillNum, cs_passive_skill_base[] pcsPassiveSkillBase,cs_passive_skill[] pcsPassiveSkill)
    {
        int i32CheckSum     = 0;

        // Each array needs at least i32PassiveSkillNum entries, and each effect array at least 3.
        // uint fields are cast to int before they are added.
        for (int i = 0; i < i32PassiveSkillNum; i++)
        {
            cs_passive_skill_base csTemp1 = pcsPassiveSkillBase[i];
            cs_passive_skill csTemp2 = pcsPassiveSkill[i];

            i32CheckSum     += csTemp1.m_i32Index;
            i32CheckSum     += (int)csTemp1.m_u32Id;
            i32CheckSum     += (int)csTemp1.m_u32TriggerType;
            i32CheckSum     += (int)csTemp1.m_u32EndType;
            i32CheckSum     += (int)csTemp1.m_pu32EffectId[0];
            i32CheckSum     += (int)csTemp1.m_pu32EffectId[1];
            i32CheckSum     += (int)csTemp1.m_pu32EffectId[2];
            i32CheckSum     += csTemp2.m_i32Index;
            i32CheckSum     += csTemp2.m_i32Exp;
            i32CheckSum     += csTemp2.m_blLevelDataUpdate;
            i32CheckSum     += csTemp2.m_i32Level;
            i32CheckSum     += csTemp2.m_i32LevelupExp;
            i32CheckSum     += (int)csTemp2.m_pi32EffectValue[0];
            i32CheckSum     += (int)csTemp2.m_pi32EffectValue[1];
            i32CheckSum     += (int)csTemp2.m_pi32EffectValue[2];
            i32CheckSum     += csTemp2.m_i32Duration;
            i32CheckSum     += csTemp2.m_i32TriggerProb;
            i32CheckSum     += csTemp2.m_i32CombatPower;
        }
        // Passive skill sums are scaled by 5; the caller's scale applies on top.
        return i32CheckSum * 5;
    }

    private static int GetSkillCheckSum(int i32SkillNum, cs_skill[] pcsSkill)
    {
        int i32CheckSum     = 0;

        for (int i = 0; i < i32SkillNum; i++)
        {
            cs_skill csTemp = pcsSkill[i];
            
            i32CheckSum     += (int)csTemp.m_u32Id;
            i32CheckSum     += csTemp.m_i32SkillLevel;
            i32CheckSum     += csTemp.m_i32MaxLevel;
            i32CheckSum     += csTemp.m_i32Damage;
            i32CheckSum     += csTemp.m_i32DamageProb;
            i32CheckSum     += csTemp.m_i32Duration.Get();
            i32CheckSum     += csTemp.m_i32CoolDown.Get();
            i32CheckSum     += csTemp.m_i32MpCost.Get();
            i32CheckSum     += csTemp.m_i32CombatPower;
        }
        // Skill sums are scaled by 7. The Get calls read the wrapped cooldown, duration and cost
        // values.
        return i32CheckSum * 7;
    }

    private static int GetFightRoleCheckSum(int i32RoleDataNum, cs_fight_role[] pcsFightRole)
    {
        int i32CheckSum = 0;

        for (int i = 0; i < i32RoleDataNum; i++)
        {
            cs_fight_role csTemp    = pcsFightRole[i];
            
            i32CheckSum += (int)csTemp.m_i32Lucky;
            i32CheckSum += (int)csTemp.m_uCareer;
            i32CheckSum += (int)csTemp.m_u32Type;
            i32CheckSum += csTemp.m_i32RoleLevel;
            i32CheckSum += csTemp.m_i32Duration;
            i32CheckSum += GetBattleAttrCheckSum(csTemp.m_pi32BattleAttr);
            i32CheckSum += GetBattleAttrCheckSum(csTemp.m_pi32BattleAttrBack);
            i32CheckSum += csTemp.m_i32BattleAttrCheckSum;
            // Nested sums keep their own multipliers and are scaled again by 11 below. For
            // example, one unit of a battle attribute adds 3 × 11 = 33, and one unit of a skill
            // field adds 7 × 11 = 77.
            i32CheckSum += GetPassiveSkillCheckSum(csTemp.m_i32PassiveSkillNum, csTemp.m_pcsPassiveSkillBase, csTemp.m_pcsPassiveSkill);
            i32CheckSum += GetSkillCheckSum(csTemp.m_i32SkillNum, csTemp.m_pcsSkill);
            i32CheckSum += GetSkillCheckSum(csTemp.m_i32NormalAttackNum, csTemp.m_pcsNormalAttack);
            i32CheckSum += csTemp.m_blEnableHorse;
            i32CheckSum += csTemp.m_i32FightDuration;
            i32CheckSum += csTemp.m_i32InvincibleDuration;
            i32CheckSum += GetPassiveSkillCheckSum(csTemp.m_i32HorseSkillNum, csTemp.m_pcsHorsePassiveSkillBase, csTemp.m_pcsHorsePassiveSkill);
            i32CheckSum += GetSkillCheckSum(csTemp.m_i32FashionSkillNum, csTemp.m_pcsFashionSkill);
        }
        // Role sums are scaled by 11.
        return i32CheckSum * 11;
    }

    private static int GetFightMonsterCheckSum(int i32MonsterDataNum, cs_fight_monster[] pcsFightMonster)
    {
        int i32CheckSum     = 0;

        for (int i = 0; i < i32MonsterDataNum; i++)
        {
            cs_fight_monster    csTemp  = pcsFightMonster[i];

            i32CheckSum         += (int)csTemp.m_u32Id;
            i32CheckSum         += (int)csTemp.m_u32Type;
            i32CheckSum         += csTemp.m_i32Level;
            i32CheckSum         += GetBattleAttrCheckSum(csTemp.m_pi32BattleAttr);
            i32CheckSum         += GetBattleAttrCheckSum(csTemp.m_pi32BattleAttrBack);
        }
        // Monster sums are scaled by 13, so a battle attribute unit here adds 3 × 13 = 39.
        return i32CheckSum * 13;
    }

    private static int GetMonsterDropCheckSum(int i32MonsterDropNum, cs_fight_monster_drop[] pcsMonnsterDrop)
    {
        int i32CheckSum     = 0;

        for (int i = 0; i < i32MonsterDropNum; i++)
        {
            cs_fight_monster_drop   csTemp  = pcsMonnsterDrop[i];

            i32CheckSum         += (int)csTemp.m_u32Id;
            i32CheckSum         += csTemp.m_i32HpBallNum;
            i32CheckSum         += csTemp.m_i32Hp;
            i32CheckSum         += csTemp.m_i32MpBallNum;
            i32CheckSum         += csTemp.m_i32Mp;
        }
        // Drop sums are returned without a multiplier.
        return i32CheckSum;
    }

    private static int GetMonsterConfigCheckSum(int i32MonsterBornNum, cs_fight_monster_config[] pcsMonsterConfig)
    {
        int i32CheckSum     = 0;

        for (int i = 0; i < i32MonsterBornNum; i++)
        {
            cs_fight_monster_config   csTemp  = pcsMonsterConfig[i];

            i32CheckSum         += csTemp.m_i32MonsterIndex;
            i32CheckSum         += csTemp.m_i32DropIndex;
            i32CheckSum         += csTemp.m_i32BornTime;
        }
        // Config sums are scaled by 17.
        return i32CheckSum * 17;
    }

    private static int GetMonsterBornCheckSum(int i32MonsterDropNum, cs_fight_monster_born[] pcsMonsterBorn)
    {
        int i32CheckSum     = 0;

        for (int i = 0; i < i32MonsterDropNum; i++)
        {
            cs_fight_monster_born   csTemp  = pcsMonsterBorn[i];

            // Each born entry adds the sum of its own config list, and the total is scaled by 19.
            // One unit of a config field therefore adds 17 × 19 = 323.
            i32CheckSum         += GetMonsterConfigCheckSum(csTemp.m_i32ConfigNum.Get(), csTemp.m_pConfig);
        }
        return i32CheckSum * 19;
    }

    public static int GetFightDataCheckSum(cs_packet_fight_data csFightData)
    {
        int     i32CheckSum = 0;

        // The header fields and every section are added with no final multiplier. The order of
        // additions does not change the result, but adding, removing or reweighting any field
        // changes every checksum.
        i32CheckSum     += (int)csFightData.m_u32Type;
        i32CheckSum     += csFightData.m_blMultiPlayer;
        i32CheckSum     += (int)csFightData.m_i32CollisionConfig;
        i32CheckSum     += (int)csFightData.m_u32RandomSeed;
        i32CheckSum     += csFightData.m_i32GodHp;
        i32CheckSum     += csFightData.m_i32GodEndTime;
        i32CheckSum     += csFightData.m_i32GodCurrEndTime;
        i32CheckSum     += (int)csFightData.m_i32EndlessStart;
        i32CheckSum     += GetFightRoleCheckSum(csFightData.m_i32RoleDataNum, csFightData.m_pcsFightRole);
        i32CheckSum     += GetFightMonsterCheckSum(csFightData.m_i32TeamDataNum.Get(), csFightData.m_pcsFightTeam);
        i32CheckSum     += GetMonsterDropCheckSum(csFightData.m_i32TeamDropNum, csFightData.m_pcsFightTeamDrop);
        i32CheckSum     += GetMonsterBornCheckSum(csFightData.m_i32TeamBornNum.Get(), csFightData.m_pcsFightTeamBorn);
        i32CheckSum     += GetFightRoleCheckSum(csFightData.m_i32EnemyRoleDataNum, csFightData.m_pcsEnemyFightRole);
        i32CheckSum     += GetFightMonsterCheckSum(csFightData.m_i32MonsterDataNum.Get(), csFightData.m_pcsFightMonster);
        i32CheckSum     += GetMonsterDropCheckSum(csFightData.m_i32MonsterDropNum, csFightData.m_pcsFightMonsterDrop);
        i32CheckSum     += GetMonsterBornCheckSum(csFightData.m_i32MonsterBornNum.Get(), csFightData.m_pcsFightMonsterBorn);
        i32CheckSum     += GetMonsterDropCheckSum(csFightData.m_i32ChestDropNum, csFightData.m_pcsFightChestDrop);
        i32CheckSum     += GetMonsterConfigCheckSum(csFightData.m_i32ChestDropNum, csFightData.m_pChestConfig);

        return i32CheckSum;
    }

    public static int GetServerConfigCheckSum(cs_packet_event_config csServerConfig)
    {
        int     i32CheckSum = 0;

        // Each server tuning value is added, along with every entry of m_u32FightProb, and the
        // total is scaled by 17.
        i32CheckSum     += csServerConfig.m_i32ArenaRoleMaxHpProb;
        i32CheckSum     += (int)csServerConfig.m_u16QinNaSPRestore;
        i32CheckSum     += csServerConfig.m_i32SpRecover;
        i32CheckSum     += (int)csServerConfig.m_u16QinNaSpurtConsumSP;
        i32CheckSum     += csServerConfig.m_i32CatchSpCost;
        i32CheckSum     += csServerConfig.m_i32CatchHpRecoverProb;
        i32CheckSum     += csServerConfig.m_i32RollSpCost;
        i32CheckSum     += csServerConfig.m_i32NormalLevelSp;
        i32CheckSum     += (int)csServerConfig.m_u16MountTimeScale;
        for (int i = 0; i < csServerConfig.m_u32FightProb.Length; i++)
        {
            i32CheckSum += (int)csServerConfig.m_u32FightProb[i];
        }
        i32CheckSum     += csServerConfig.m_i32OpenAutoFight;

        return i32CheckSum * 17;
    }

    public static void UpdateMaxMin( ref uint u32Max, ref uint u32Min, uint u32Value )
    {
        // A min of 0 means unset and is replaced by the next value. Example: starting from 0 and
        // 0, the values 5, 3, 8 leave max 8 and min 3. A value of 0 sets min to 0, which the
        // following call treats as unset again.
        if (u32Max < u32Value)
        {
            u32Max  = u32Value;
        }

        if (u32Min == 0)
        {
            u32Min  = u32Value;
        }
        else if (u32Min > u32Value)
        {
            u32Min  = u32Value;
        }
    }

    //不使用DateTime.Now，因为Linux上没有设置时区
    public static uint GetClientUtc()
    {
        // Ticks are 100-nanosecond units, so dividing the tick difference from 1970-01-01 by
        // 10,000,000 gives whole seconds, which are then cast to uint.
        return (uint)((System.DateTime.UtcNow.AddSeconds(0).Ticks - DateTime.Parse("1970-01-01 00:00:00").Ticks) / 10000000);
    }

    //---------------- benchmark ---------------//
    public static void UpdateSkillCallFrame(cs_c_battle_operate vBattleOperate, int i32Index, uint u32Frames, js_ai_role vjsAiRole, int i32Mp)
    {
        // Tracks the shortest gap in frames between consecutive casts in each slot; the first cast
        // only stores its frame. Example: casts at 100, 130 and 190 leave a minimum of 30. Frames
        // are unsigned, so a counter lower than the stored one wraps to a very large interval.
        if (vBattleOperate.m_pu32LastCallSkillFrame[i32Index] != 0)
        {
            uint        u32Interval = u32Frames - vBattleOperate.m_pu32LastCallSkillFrame[i32Index];

            if ((u32Interval < vBattleOperate.m_pu32CallSkillIntervalMin[i32Index]) || (vBattleOperate.m_pu32CallSkillIntervalMin[i32Index] == 0))
            {
                vBattleOperate.m_pu32CallSkillIntervalMin[i32Index]  = u32Interval;
            }
        }
        vBattleOperate.m_pu32LastCallSkillFrame[i32Index]        = u32Frames;

        SampleSkill(vBattleOperate, u32Frames, i32Index, vjsAiRole, i32Mp);
    }

    public static void SampleSkill(cs_c_battle_operate vBattleOperate, uint u32Frames, int i32Index, js_ai_role vjsAiRole, int i32Mp)
    {
        cs_c_battle_skill_sample    csSkillSample;
        int         i32SkillSampleNum       = (int)vBattleOperate.m_u32SkillSampleNum;

        // Sampling stops once the count reaches one less than the buffer length.
        if (i32SkillSampleNum >= (vBattleOperate.m_pSkillSample.Length - 1))
        {
            return;
        }

        csSkillSample       = vBattleOperate.m_pSkillSample[i32SkillSampleNum];

        csSkillSample.m_u32Frames           = u32Frames;
        // Slots 0 and 1 are regular skills, and slot 2 and above index fashion skills from 0. The
        // sample keeps the MP passed in as the value before the call and reads the character's MP
        // again as the value after it.
        if (i32Index >= 2)
        {
            csSkillSample.m_u32SkillId       = vjsAiRole.m_pcsFashionSkill[i32Index - 2].m_u32Id;
            csSkillSample.m_u32SkillCd       = (uint)vjsAiRole.m_pcsFashionSkill[i32Index - 2].m_i32CoolDown.Get();
        }
        else
        {
            csSkillSample.m_u32SkillId       = vjsAiRole.m_pcsSkill[i32Index].m_u32Id;
            csSkillSample.m_u32SkillCd       = (uint)vjsAiRole.m_pcsSkill[i32Index].m_i32CoolDown.Get();
        }
        csSkillSample.m_u32Mp               = (uint)i32Mp;
        csSkillSample.m_u32MpAfterCall      = (uint)vjsAiRole.m_Char.GetMp();

        vBattleOperate.m_u32SkillSampleNum++;
    }
    
    public static cs_c_battle_damage_sample SampleAttack(cCharacter Attack, int[] pSkillBattleAttr, cCharacter Defense, uint u32Frames,float fDamageProb)
    {
        // Frame 0 is rejected because a stored frame of 0 marks a free slot in the sample buffers.
        if (u32Frames == 0)
        {
            return null;
        }
        cs_c_battle_damage_sample[]     pcsDamageSample;
        cs_c_battle_damage_sample       csDamageSample;
        int                             i;

        // A defender with its own sample buffer takes the first free slot, and nothing is recorded
        // once that buffer is full.
        if (Defense.m_aiRole.m_pDamageSample != null)
        {
            pcsDamageSample         = Defense.m_aiRole.m_pDamageSample;

            for (i = 0; i < pcsDamageSample.Length; i++)
            {
                if (pcsDamageSample[i].m_u32Frames == 0)
                {
                    break;
                }
            }
            if (i == pcsDamageSample.Length)
            {
                return null;
            }
            csDamageSample          = pcsDamageSample[i];
        }
        else
        {
            cs_c_battle_operate     csBattleOperate;
            //  进攻
            if (Attack.m_aiRole.m_BattleOperate != null)
            {
                csBattleOperate     = Attack.m_aiRole.m_BattleOperate;
                pcsDamageSample     = csBattleOperate.m_pDamageSampleRoleAttack;

                // Attacker samples are throttled. Example: a sample at frame 1000 blocks further
                // attack samples until frame 1300. Defense samples use their own separate timer.
                if (u32Frames < csBattleOperate.m_u32LastDamageSampleAttackFrames)
                {
                    return null;
                }

                csBattleOperate.m_u32LastDamageSampleAttackFrames = u32Frames + 300;
            }
            //  被击
            else if (Defense.m_aiRole.m_BattleOperate != null)
            {
                csBattleOperate     = Defense.m_aiRole.m_BattleOperate;
                pcsDamageSample     = csBattleOperate.m_pDamageSampleRoleDefense;

                if (u32Frames < csBattleOperate.m_u32LastDamageSampleDefenseFrames)
                {
                    return null;
                }

                csBattleOperate.m_u32LastDamageSampleDefenseFrames = u32Frames + 300;
            }
            else
            {   //  其他战斗，不用统计
                return null;
            }

            for (i = 0; i < pcsDamageSample.Length; i++)
            {
                if (pcsDamageSample[i].m_u32Frames == 0)
                {
                    break;
                }
            }
            // A full buffer reuses its last slot, so the newest sample overwrites the previous
            // last entry.
            if (i == pcsDamageSample.Length)
            {
                i = pcsDamageSample.Length - 1;
            }
            csDamageSample          = pcsDamageSample[i];
        }

        csDamageSample.m_u32Frames          = u32Frames;
        // The seed stored is the scene's random state at this moment, so the damage roll can be
        // traced back to it.
        csDamageSample.m_u32Seed            = Attack.m_aiRole.m_vjsSceneControl.m_Random.m_u32RandomNext;
        csDamageSample.m_u32PerAttackMax    = (uint)Attack.m_pBattleAttr[BATTLE_ATTR_PER_ATTACK_MAXIMUM].Get();
        csDamageSample.m_u32PerAttackMin    = (uint)Attack.m_pBattleAttr[BATTLE_ATTR_PER_ATTACK_MINIMUM].Get();
        csDamageSample.m_u32PassivePerAttackMax    = 0;
        csDamageSample.m_u32PassivePerAttackMin    = 0;
        if (Attack.m_PassiveSkill != null)
        {
            csDamageSample.m_u32PassivePerAttackMax    = (uint)Attack.m_PassiveSkill.m_pPassiveSkillBattleAttr[PASSIVE_ATTR_PER_ATTACK_MAXIMUM].Get();
            csDamageSample.m_u32PassivePerAttackMin    = (uint)Attack.m_PassiveSkill.m_pPassiveSkillBattleAttr[PASSIVE_ATTR_PER_ATTACK_MINIMUM].Get();
        }
        csDamageSample.m_u32AttackMax       = (uint)Attack.m_pBattleAttr[BATTLE_ATTR_ATTACK_MAXIMUM].Get();
        csDamageSample.m_u32AttackMin       = (uint)Attack.m_pBattleAttr[BATTLE_ATTR_ATTACK_MINIMUM].Get();
        csDamageSample.m_u32AttackFightProb = (uint)Attack.m_u32FightProb.Get();

        csDamageSample.m_u32PerDefense      = (uint)Defense.m_pBattleAttr[BATTLE_ATTR_PER_DEFENSE].Get();
        csDamageSample.m_u32PassivePerDefense    = 0;
        if (Defense.m_PassiveSkill != null)
        {
            csDamageSample.m_u32PassivePerDefense = (uint)Defense.m_PassiveSkill.m_pPassiveSkillBattleAttr[PASSIVE_ATTR_PER_DEFENSE].Get();
        }
        csDamageSample.m_u32Defense         = (uint)Defense.m_pBattleAttr[BATTLE_ATTR_DEFENSE].Get();
        csDamageSample.m_u32DefenseFightProb= (uint)Defense.m_u32FightProb.Get();

        csDamageSample.m_u32CritLevel       = (uint)Attack.m_pBattleAttr[BATTLE_ATTR_CRIT_LEVEL].Get();
        csDamageSample.m_u32CritDamage      = (uint)Attack.m_pBattleAttr[BATTLE_ATTR_CRIT_DAMAGE].Get();

        // Skill damage fields are written only when skill attributes are given. Otherwise the flag
        // is 0 and those fields keep whatever the reused slot held before.
        csDamageSample.m_u32EnableSkillDamageFlag = 0;
        if (pSkillBattleAttr != null)
        {
            csDamageSample.m_u32EnableSkillDamageFlag = 1;
            csDamageSample.m_u32SkillPerDamage  = (uint)pSkillBattleAttr[SKILL_ATTR_PER_DAMAGE];
            csDamageSample.m_u32SkillDamage     = (uint)pSkillBattleAttr[SKILL_ATTR_DAMAGE];
        }

        csDamageSample.m_u32PassiveSkillPerDamage = 0;
        if (Attack.m_PassiveSkill != null)
        {
            // The passive damage bonus is chosen by defender type; any other type leaves it 0.
            switch (Defense.m_pBaseAttr[BASE_ATTR_TYPE])
            {
                case AI_TYPE_MONSTER:
                    csDamageSample.m_u32PassiveSkillPerDamage   = (uint)Attack.m_PassiveSkill.m_pPassiveSkillBattleAttr[PASSIVE_ATTR_MONSTER_PER_DAMAGE].Get();
                    break;
                case AI_TYPE_BOSS:
                    csDamageSample.m_u32PassiveSkillPerDamage   = (uint)Attack.m_PassiveSkill.m_pPassiveSkillBattleAttr[PASSIVE_ATTR_BOSS_PER_DAMAGE].Get();
                    break;
                case AI_TYPE_PVP:
                    csDamageSample.m_u32PassiveSkillPerDamage   = (uint)Attack.m_PassiveSkill.m_pPassiveSkillBattleAttr[PASSIVE_ATTR_PVP_PER_DAMAGE].Get();
                    break;
            }
        }

        // The probability is stored as a whole percent and truncated. Example: 1.25 becomes 125.
        csDamageSample.m_u32DamageProb      = (uint)(fDamageProb * 100);

        // Damage and distance are zeroed here, and the sample is returned so the caller can fill
        // them in.
        csDamageSample.m_u32Damage          = 0;
        csDamageSample.m_u32Distance        = 0;
        csDamageSample.m_i32Hp              = Defense.GetHp();
        csDamageSample.m_i32DamageType      = Attack.m_aiRole.m_jsRoleConfig.m_Type;

        return csDamageSample;
    }
}
