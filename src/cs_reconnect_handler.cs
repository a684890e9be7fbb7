/*
 * Handles a lost connection or a request timeout by reconnecting to the game server, either by
 * showing a retry/cancel prompt or by connecting first. Both entry points go through Start. Start
 * sets mIsHandling so that overlapping events are ignored until the episode ends. OnConnect either
 * finishes the episode or retries up to the configured total, then falls back to the prompt.
 */
using System;
using Object = UnityEngine.Object;

public class cs_reconnect_handler
{
    public delegate bool NetworkChecker();
    public delegate void ConnectSuccessHandler();
    public delegate void CancelHandler();
    public enum Modes
    {
        Default,
        ConnectFirst
    }

    private NetworkChecker mReconnectChecker;
    private ConnectSuccessHandler mCompleteCallback;
    private CancelHandler mCancelCallback;
    private string mDisconnectPromptMessage = string.Empty;
    private string mTimeoutPromptMessage = string.Empty;
    private string mRetryButtonName;
    private string mCanelButtonName;
    private string mDisconnectTitle;
    private string mTimeoutTitle;
    private int mRetryTotal;
    private Modes mMode;

    /// <summary>
    /// This is true from Start until a connection succeeds, or until no prompt UI is available.
    /// While it is true, further disconnect or timeout events are dropped.
    /// </summary>
    private bool mIsHandling;
    private int mRetryCount;

    public cs_reconnect_handler(
        NetworkChecker reconnectChecker, 
        ConnectSuccessHandler completeCallback, 
        CancelHandler cancelCallback, 
        string retryButtonName, 
        string canelButtonName, 
        string disconnectTitle,
        string disconnectPromptMessage,
        string timeoutTitle,
        string timeoutPromptMessage, int retryTotal = 0, Modes mode = Modes.Default)
    {
        mReconnectChecker = reconnectChecker;
        mCompleteCallback = completeCallback;
        mCancelCallback = cancelCallback;
        mRetryButtonName = retryButtonName;
        mCanelButtonName = canelButtonName;
        mDisconnectTitle = disconnectTitle;
        mDisconnectPromptMessage = disconnectPromptMessage;
        mTimeoutTitle = timeoutTitle;
        mTimeoutPromptMessage = timeoutPromptMessage;
        mRetryTotal = retryTotal;
        mMode = mode;
    }

    public void OnNetworkDisconnected()
    {
        Start(mDisconnectTitle, mDisconnectPromptMessage);
    }

    public void OnRequestTimeout()
    {
        Start(mTimeoutTitle, mTimeoutPromptMessage);
    }

    private void OnConnect(cs_network.ConnectResult result)
    {
        // After any connect result, the stored disconnect texts are replaced with localized
        // reconnect texts. Every later disconnect prompt therefore uses them, including prompts
        // from OnNetworkDisconnected.
        mDisconnectTitle   = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_3);
        mDisconnectPromptMessage = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_4);

        if (result == cs_network.ConnectResult.Success)
        {
            mCompleteCallback();
            mIsHandling = false;
            return;
        }

        mRetryCount++;

        // With mRetryTotal 3, failures raise the count to 1 and then 2 and retry each time. The
        // third failure resets the count and shows the prompt. With 0, the first failure shows the
        // prompt.
        if (mRetryTotal > 0 && mRetryCount < mRetryTotal)
        {
            Game.CSStart.Connect2GameServer(OnConnect);
        }
        else
        {
            mRetryCount = 0;
            ShowPromptPanel(mDisconnectTitle, mDisconnectPromptMessage);
        }
    }

    private void Start(string title, string promptMessage)
    {
        // A false result from the checker means no reconnection is attempted for this event.
        if (mIsHandling || !mReconnectChecker())
            return;

        mIsHandling = true;

        if (mMode == Modes.ConnectFirst)
            Game.CSStart.Connect2GameServer(OnConnect);
        else
            ShowPromptPanel(title, promptMessage);
    }

    private void ShowPromptPanel(string title, string message)
    {
        Debuger.Log("cs_reconnect_handler ShowPromptPanel, Game.CSStart.m_network.Stop");

        // The network is closed before prompting, so retry starts from a closed connection.
        Game.CSStart.m_network.Close();

        if (null == UI.PromptUI)
        {
            // The flag is cleared here, so a later event can start handling again.
            mIsHandling = false;
            return;
        }

        // Retry reconnects through OnConnect while mIsHandling stays set. Cancel invokes the
        // cancel callback.
        var popup = UI.PromptUI.ShowPopupPanel(title, message, delegate()
        {
            Game.CSStart.Connect2GameServer(OnConnect);
        }, delegate()
        {
            mCancelCallback();
        }, mRetryButtonName, mCanelButtonName, config.network_retry_interval_ms, 0, UIWidget.Pivot.Center);

        // The close button is hidden, so the player must choose retry or cancel.
        popup.m_kBtnClose.SetActive(false);
    }
}
