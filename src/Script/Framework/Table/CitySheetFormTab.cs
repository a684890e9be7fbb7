//界面的一个页签 (one tab of a sheet form, i.e. one panel reached from a city panel's tab bar)
public class CitySheetFormTab
{
    public string PanelName;            //页签打开的面板
    public int OpenTaskProgress;        //开启所需的主线任务进度
    public string MessageWhenNotOpen;   //未开启时的提示, empty for the common one
}
