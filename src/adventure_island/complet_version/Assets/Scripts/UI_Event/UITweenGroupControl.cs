using UnityEngine;

//一组界面动画(本物体及子物体上的UITweener)一起出现, 一起消失
public class UITweenGroupControl : MonoBehaviour
{
    //延时 delay 秒后正向播放
    public void Appear(float delay)
    {
        CancelInvoke("PlayForward");
        Invoke("PlayForward", delay);
    }

    //取消还没开始的出现, 反向播放
    public void Disappear()
    {
        CancelInvoke("PlayForward");
        UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].PlayReverse();
        }
    }

    void PlayForward()
    {
        UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].PlayForward();
        }
    }
}
