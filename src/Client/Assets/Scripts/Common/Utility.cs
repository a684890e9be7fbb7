using UnityEngine;

namespace GameDefine
{
    /// <summary>
    /// 工具: 新手引导的指引标记(NewbieIndicationControl, 界面 UI/Common/Element/GuideMark)挂到目标上
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// 挂在目标下, 在目标的坐标里的位置和朝向
        /// </summary>
        public static GameObject AttachGuideMark(GameObject parent, Vector3 localPosition, Vector3 eulerAngles)
        {
            GameObject mark = CreateGuideMark(parent.transform, localPosition);
            mark.transform.localEulerAngles = eulerAngles;
            return mark;
        }

        /// <summary>
        /// 挂在目标旁边(目标的父节点下, 不被目标的裁剪区域裁掉), 位置在父节点的坐标里
        /// </summary>
        public static GameObject AttachGuideMarkNoClip(GameObject parent, Vector3 localPosition)
        {
            return CreateGuideMark(parent.transform.parent, localPosition);
        }

        static GameObject CreateGuideMark(Transform parent, Vector3 localPosition)
        {
            GameObject mark = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "GuideMark")) as GameObject;
            mark.transform.parent = parent;
            mark.transform.localPosition = localPosition;
            mark.transform.localScale = Vector3.one;
            return mark;
        }
    }
}
