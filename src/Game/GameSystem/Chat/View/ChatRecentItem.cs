/*
 * Draws one entry of the recent private-chat list from the player record at its index in
 * ChatManager.RecentPrivatePlayers, and wires its button so that a click hands that index back to
 * the owning panel. Init must run first because UpdateItem and SelectItem both read the stored
 * index. UpdateItem repaints the avatar, the name and the highlight from the player's state and
 * the currently chosen chat name. SelectItem only moves the highlight.
 */
using UnityEngine;

/// <summary>
/// chat recent item
/// </summary>
public class ChatRecentItem : MonoBehaviour
{
    #region inspector param

    /// <summary>
    /// avatar
    /// </summary>
    public UISprite Avatar;

    /// <summary>
    /// name
    /// </summary>
    public UILabel Name;

    /// <summary>
    /// container
    /// </summary>
    public Transform Container;

    #endregion

    #region private param

    /// <summary>
    /// item index
    /// </summary>
    private int itemIndex;

    #endregion

    #region public methods

    /// <summary>
    /// init
    /// </summary>
    /// <param name="index"></param>
    public void Init(int index, string chatName, ButtonCallBackFunction callBackFun)
    {
        itemIndex = index;
        // The callback gets the index as a string, so the receiver has to parse it back before it
        // can look up the same list entry.
        ButtonCallBack callBackScript = GetComponent<ButtonCallBack>();
        callBackScript.callBackFunction = callBackFun;
        callBackScript.parameter = itemIndex.ToString();
        UpdateItem(chatName);
    }

    /// <summary>
    /// update item
    /// </summary>
    /// <param name="chatName"></param>
    public void UpdateItem(string chatName)
    {
        // The list is read again on every call, so the item shows whatever record currently sits
        // at its index.
        cs_c_check_player_state player = Game.PlayerData.ChatManager.RecentPrivatePlayers[itemIndex];
        // State 1 gets the "_b" head sprite and a white or highlighted name. Any other state gets
        // "_a", a gray name and normal scale. The career id is offset by one in the sprite name,
        // so career 0 gives "module_createrole_head_1_b".
        if (player.m_u16State == 1)
        {
            Avatar.spriteName = "module_createrole_head_" + (player.m_u16CareerID + 1) + "_b";
            // The item is highlighted (yellow, scaled to 1.08) only when chatName equals this
            // player's name. An empty chatName leaves every item plain.
            if (string.IsNullOrEmpty(chatName) || player.m_szName != chatName)
            {
                Name.color = Color.white;
                Container.localScale = Vector3.one;
            }
            else
            {
                Name.color = Color.yellow;
                Container.localScale = new Vector3(1.08f, 1.08f, 1f);
            }
        }
        else
        {
            Avatar.spriteName = "module_createrole_head_" + (player.m_u16CareerID + 1) + "_a";
            Name.color = Color.gray;
            Container.localScale = Vector3.one;
        }

        Name.text = player.m_szName;
    }

    /// <summary>
    /// select item
    /// </summary>
    public void SelectItem(int index)
    {
        // The chosen item gets the highlight even if its state is not 1. The other items return to
        // white or gray, depending on their current state.
        if (index == itemIndex)
        {
            Name.color = Color.yellow;
            Container.localScale = new Vector3(1.08f, 1.08f, 1f);
        }
        else
        {
            cs_c_check_player_state player = Game.PlayerData.ChatManager.RecentPrivatePlayers[itemIndex];
            if (player.m_u16State == 1)
            {
                Name.color = Color.white;
            }
            else
            {
                Name.color = Color.gray;
            }
            
            Container.localScale = Vector3.one;
        }
    }

    #endregion
}
