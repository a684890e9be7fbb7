/// <summary>
/// Arena panel sub-view ids; Arena is the only member, valued 1.
/// </summary>
public enum ArenaPanelSubId{
	Arena = 1,
}
