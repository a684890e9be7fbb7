using UnityEngine;

/// <summary>
/// 装备品质(0白 1绿 2蓝 3紫 4橙)的颜色: 文字颜色码, 精灵颜色, 颜色名
/// </summary>
public static class StringColor
{
    /// <summary>
    /// 品质的文字颜色码, 如"[8fc31f]"
    /// </summary>
    public static string GetEquipColor(int quality)
    {
        return EquipColor.GetColor(quality);
    }

    /// <summary>
    /// 品质的颜色(精灵染色用)
    /// </summary>
    public static Color GetEquipColor(uint quality)
    {
        string code = EquipColor.GetColor((int)quality);
        if (code.Length != 8)
        {
            return Color.white;
        }
        int rgb = System.Convert.ToInt32(code.Substring(1, 6), 16);
        return new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
    }

    /// <summary>
    /// 带颜色码的品质颜色名, 如"[8fc31f]绿色"
    /// </summary>
    public static string GetEquipColorDesc(int quality)
    {
        switch (quality & 0xff)
        {
            case 0:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.white);
            case 1:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.green);
            case 2:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.blue);
            case 3:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.purple);
            case 4:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.orange);
            default:
                return string.Empty;
        }
    }
}
