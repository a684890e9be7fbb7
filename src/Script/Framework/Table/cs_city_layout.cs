using UnityEngine;

//主城的一个按钮栏 (a bar of function buttons in the main city)
public class cs_city_layout
{
    public uint layoutId;           //按钮栏编号
    public int maxButtonCount;      //一行(列)的按钮数
    public Vector2 buttonSize;      //按钮大小
}
