//文本的入口 (the game's texts by their type, with their parameters put in their places)
//One instance: LanguageWrapper.Instance is Singleton<LanguageWrapper>.Instance.
public class LanguageWrapper
{
    public static LanguageWrapper Instance
    {
        get { return Singleton<LanguageWrapper>.Instance; }
    }

    //Start界面文本 (from the start language asset, see dbc.InitializeStartLang)
    public string ChangeStartText(StartTextType type)
    {
        return dbc.m_TableText.GetStartText(type);
    }

    //通用的动态提示文本
    public string ChangeDynamicText(DynamicTextType type, params string[] args)
    {
        return dbc.m_TableText.GetDynamicText(type, args);
    }

    //提示面板文本
    public string ChangeTipsText(TipsTextType type, params string[] args)
    {
        return dbc.m_TableText.GetTipsText(type, args);
    }

    //Pop提示界面文本
    public string ChangePopupPanelText(PopupPanelTextType type, params string[] args)
    {
        return dbc.m_TableText.GetPopupText(type, args);
    }
}
