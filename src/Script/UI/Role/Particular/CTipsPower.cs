/*
 * Shows the difference between two integer values as a colored label and destroys a target object
 * on request.
 */
using UnityEngine;

/// <summary>
/// 数值变化的容器
/// </summary>
public class CTipsPower : MonoBehaviour
{
    int targetNum;
    int nowNum;
    public UILabel text;
    public GameObject target;

    public void targetPower(int n, int t)
    {
        nowNum = n;
        targetNum = t;
        if (targetNum > nowNum)
        {
            // 只在战力增长的时候播放音效  
            UI.PlaySound("UpTips");
            // For n = 100 and t = 130 this plays UpTips and shows green "+30"; t = 80 shows red
            // "-20", with the minus coming from the subtraction; equal values leave the label
            // unchanged.
            text.text = "[00ff00]+" + (targetNum - nowNum);
        }
        else if (targetNum < nowNum)
        {
            text.text = "[ff0000]" + (targetNum - nowNum);
        }
    }

    public void destroy()
    {
        if (target != null)
        {
            GameUITool.Destroy(target);
            // Clearing the reference makes later destroy calls do nothing.
            target = null;
        }
    }

}
