using UnityEngine;

/// <summary>
/// 按钮点击回调: 点击时调用callBackFunction(parameter); 没有回调函数时向callBackReciever发送消息method(parameter)
/// </summary>
public class ButtonCallBack : MonoBehaviour
{
    public GameObject callBackReciever;
    public string method;
    public string parameter;
    public ButtonCallBackFunction callBackFunction;

    void OnClick()
    {
        if (!enabled)
        {
            return;
        }

        if (null != callBackFunction)
        {
            callBackFunction(parameter);
        }
        else if (null != callBackReciever && !string.IsNullOrEmpty(method))
        {
            callBackReciever.SendMessage(method, parameter, SendMessageOptions.DontRequireReceiver);
        }
    }
}
