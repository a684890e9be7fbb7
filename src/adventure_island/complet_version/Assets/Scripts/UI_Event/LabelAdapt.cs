using UnityEngine;

//文字的背景随文字大小调整: 背景(back)的高度为文字打印出来的高度加上下留边
public class LabelAdapt : MonoBehaviour
{
    public UIWidget back;
    public int padding = 10;

    public void AdaptBack()
    {
        UILabel label = GetComponent<UILabel>();
        if (null == label || null == back)
        {
            return;
        }

        back.height = Mathf.RoundToInt(label.printedSize.y) + padding * 2;
    }
}
