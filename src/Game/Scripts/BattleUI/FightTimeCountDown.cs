using System.Collections;
using UnityEngine;

/// <summary>
/// 开战倒计时(3, 2, 1), 结束后调用callback
/// </summary>
public class FightTimeCountDown : MonoBehaviour
{
    public UILabel Number;
    public int Seconds = 3;

    public Callback callback;

    public void ShowCountDown()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        for (int i = Seconds; i > 0; i--)
        {
            Number.text = i.ToString();
            yield return new WaitForSeconds(1f);
        }

        gameObject.SetActive(false);
        if (callback != null)
        {
            callback();
        }
    }
}
