//主城功能表的一行 (a function of the main city: its button, where it sits and when it opens)
public class cs_city_function_base
{
    public int functionId;          //功能编号
    public uint layoutId;           //所在的按钮栏
    public int questProgress;       //开启所需的主线任务进度
    public int progressPosition;    //按钮栏内的排序
    public string prefabName;       //按钮预置体
    public string spriteName;       //图标
    public string title;            //名字
    public string openDesc;         //开启说明
}
