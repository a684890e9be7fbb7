//主城小功能表的一行 (a small function of the main city: a new part of an existing function, e.g. a new
//tab of its panel; when it opens its icon flies to the button of the function it belongs to)
public class cs_city_small_function_base
{
    public uint flowFunctionId;     //所属的功能(图标飞向它的按钮)
    public int questProgress;       //开启所需的主线任务进度
    public string spriteName;       //图标
    public string title;            //名字
    public string openDesc;         //开启说明
}
