/*
 * Fills one friend row in one of two modes. Gift mode shows a received vigor gift with a claim
 * button and a click callback that passes only the name. All-friend mode shows a platform friend
 * with a nickname and give button, and its click callback also passes the friend. Each Show method
 * sets only its own data and callback, so DonationVigor2Friend needs all-friend mode and
 * GetVigorFromFriend needs gift mode. BarClick sends the GameObject name, which the panels set to
 * the row position.
 */
using UnityEngine;
using static UI;


public class QQFriendBar : MonoBehaviour
{
    public UISprite PlayerIcon;
    public UILabel PlayerName;
    public UILabel PlayerLevel;
    public UILabel CombatPower;
    public UILabel QQNickName;
    public UISprite VipMark;
    public UIButton GetAwardBtn;
    public UIButton GiveBtn;
    public UILabel GiveBtnName;
    public GameObject RefuseDonation;

    VigorGiftFromFriend giftFriendData;
    MsdkGameFriendDetail allFriendData;
    bool mIsDonation;

    Callback<string, MsdkGameFriendDetail> callBack;
    Callback<string> callBack2;

    public void ShowQQgiftFriendDetail(VigorGiftFromFriend friend, Callback<string> tCallback)
    {
        GetAwardBtn.gameObject.SetActive(true);
        giftFriendData = friend;
        callBack2 = tCallback;

        // The sprite is picked by career plus one, e.g. 0 gives "module_createrole_head_1_b".
        PlayerIcon.spriteName = "module_createrole_head_" + (giftFriendData.Carrier+1) + "_b";
        PlayerName.text = giftFriendData.RoleName;
        PlayerLevel.text = giftFriendData.Level.ToString();
        CombatPower.text = giftFriendData.CombatPower.ToString();
        // Gift mode hides the parent of the nickname label.
        QQNickName.gameObject.transform.parent.gameObject.SetActive(false);

        PlatformManager.ModifyGiftFriendHead(VipMark, giftFriendData);
    }

    public void ShowQQAllFriendDetail(MsdkGameFriendDetail friend,bool isDonation, Callback<string, MsdkGameFriendDetail> tCallback)
    {
        mIsDonation = isDonation;
        allFriendData = friend;
        callBack = tCallback;

        PlayerIcon.spriteName = "module_createrole_head_" + (allFriendData.Career + 1) + "_b";
        PlayerName.text = allFriendData.RoleName;
        PlayerLevel.text = allFriendData.Level.ToString();
        CombatPower.text = allFriendData.CombatPower.ToString();
        QQNickName.text = allFriendData.NickName;

        // A friend who refuses gifts gets the marker, and the give button is left unchanged.
        // Otherwise the give button is shown, and if the player has already donated it is
        // relabelled and disabled.
        if (allFriendData.RefuseDonation)
        {
            RefuseDonation.SetActive(true);
        }
        else
        {
            RefuseDonation.SetActive(false);
            GiveBtn.gameObject.SetActive(true);
            if (mIsDonation)
            {
                GiveBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.have_donation);
                GameUITool.EnableButton(GiveBtn, GiveBtnName, false);
            }
        }

        PlatformManager.ModifyQQFriendHead(VipMark, friend);
    }

    public void DonationVigor2Friend()
    { 
        Game.NetworkRequest.RequestFriendShipGift(emFriendShipGiftSubID.emFriendShipGiftSendToOther, allFriendData.RoleId);
    }

    public void GetVigorFromFriend()
    {
        // A claim is sent only while the taken count is below the maximum; otherwise a warning is
        // shown and nothing is sent.
        if (Game.PlayerData.HasGotVigorGiftFromFriendNum < Game.PlayerData.MaxGotVigorGiftFromFriendNum)
        {
            Game.NetworkRequest.RequestFriendShipGift(emFriendShipGiftSubID.emFriendShipGiftGet, giftFriendData.RoleId);
        }
        else
        {
            PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_can_get_times));
        }
    }

    public void BarClick()
    {
        // Calls whichever callbacks a Show method has set, passing the row position stored as the
        // name.
        if (callBack2 != null)
        {
            callBack2(gameObject.name);
        }

        if (callBack != null)
        {
            callBack(gameObject.name, allFriendData);
        }
    }

}
