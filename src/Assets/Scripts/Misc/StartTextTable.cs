//Start界面文本项定义
public class StartTextInfo
{
  /// <summary>
  /// Each of these five classes pairs one enum key with a format string. The string starts out
  /// empty rather than null.
  /// </summary>
  public StartTextType Key;
  public string TextFormat = string.Empty;
};

//Label界面文本项定义
public class LabelTextInfo
{
  public LabelTextType Key;
  public string TextFormat = string.Empty;
};

//通用的动态提示界面文本项定义
public class DynamicTextInfo
{
  public DynamicTextType Key;
  public string TextFormat = string.Empty;
};

//提示面板文本项定义
public class TipsTextInfo
{
  public TipsTextType Key;
  public string TextFormat = string.Empty;
};

//Pop提示界面文本项定义
public class PopupTextInfo
{
  public PopupPanelTextType Key;
  public string TextFormat = string.Empty;
};
