/*
 * Shows one guild in the guild list with its join buttons. Init fills the labels and turns on at
 * most one button. None shows when the player already has a guild, revoke when m_blJion is set,
 * and apply when m_i32AutoAdd is 0. Otherwise add shows, with a recruit note while the guild has
 * room. Add and Apply first report this guild and row through CallBackToSetItem, then send a
 * request by the displayed guild name.
 */
using UnityEngine;

public class GuildListBar : MonoBehaviour 
{
	public UILabel txtUnionName;
	public UILabel txtRoleName;
	public UILabel txtUnionLevel;
	public UILabel txtRank;
    public UILabel txtNum;
    public UILabel m_kGVGRank;

	public GameObject btnAdd;
	public GameObject btnApply;
	public GameObject btnRevoke;

	private cs_union_list_base _cs;

    public Callback<cs_union_list_base, GameObject> CallBackToSetItem;

	public void Init(cs_union_list_base kGuildInfo)
	{
		_cs = kGuildInfo;
		txtUnionName.text = _cs.m_szUnionName;
		txtRoleName.text = _cs.m_szRoleName;
		txtUnionLevel.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_3, "[ffff00]" + _cs.m_u32UnionLevel);
		txtRank.text = _cs.m_i32Rank.ToString();
        // A GVG rank of 0 shows the nothing text instead of a number.
        m_kGVGRank.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildInfo_5, _cs.m_i32GuildFightRanking == 0 ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.nothing) : "[ffff00]" + _cs.m_i32GuildFightRanking);
		string _totalNum = _cs.m_u32Num + "/" + _cs.m_u32MaxNum;

		if(!string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
		{
			btnRevoke.SetActive(false);
            btnAdd.SetActive(false);
            btnApply.SetActive(false);
		}
		else if(_cs.m_blJion)
		{
			btnRevoke.SetActive(true);
			btnAdd.SetActive(false);
			btnApply.SetActive(false);
		}
		else if(_cs.m_i32AutoAdd == 0)
		{
			btnRevoke.SetActive(false);
			btnAdd.SetActive(false);
			btnApply.SetActive(true);
		}
		else
		{
			if(_cs.m_u32Num < _cs.m_u32MaxNum)
			{
                _totalNum += Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GuildListBar_recruit_member);
			}
			btnRevoke.SetActive(false);
			btnAdd.SetActive(true);
			btnApply.SetActive(false);
		}
		txtNum.text = _totalNum;
	}

	public void Add(string szParam)
	{
        // Only a full auto-add guild is refused here. CallBackToSetItem must be set before either
        // button is pressed.
        if (_cs.m_u32Num >= _cs.m_u32MaxNum && _cs.m_i32AutoAdd != 0)
        {
            PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.guild_member_full));
		}
		else
		{
            CallBackToSetItem(_cs, gameObject);
            Game.NetworkRequest.RequestJoinUnion(txtUnionName.text);
		}
	}

	public void Apply(string szParam)
	{
		CallBackToSetItem(_cs, gameObject);
        Game.NetworkRequest.RequestUnJoinUnion(txtUnionName.text);
	}
}
