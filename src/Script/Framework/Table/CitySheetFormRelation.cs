using System.Collections.Generic;

//一个界面与它的页签 (a sheet form: a city panel and its tabs, in their order)
public class CitySheetFormRelation
{
    public string FormName;                                             //界面名
    public int FunctionId;                                              //打开它的主城功能, 0 for none
    public List<CitySheetFormTab> TabList = new List<CitySheetFormTab>();
}
