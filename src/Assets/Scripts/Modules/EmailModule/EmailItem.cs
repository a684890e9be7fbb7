/*
 * Shows one mail row with its title and a read or unread label, keeping the cs_packet_email it was
 * given. UpdateEmailInfo fetches the same mail id again from the system or reward list. ReadEmail
 * asks the server to read an unread mail; for a mail already read, it fills a successful answer
 * locally and dispatches ReadEmail without a request.
 */
using UnityEngine;

public class EmailItem : MonoBehaviour
{
    public UILabel      Title;
    public UILabel      ReadState;  
    public UILabel      DateTime;
    
    private bool        mReadState;
    private cs_packet_email mEmail;

    public void InitEmailInfo(cs_packet_email email)
    {
        mEmail          = email;
        Title.text      = mEmail.mTitle;
        mReadState      = mEmail.mReadState;
        if (mReadState)
        {
            ReadState.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.email_had_read);
        }
        else
        {
            ReadState.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.email_no_read);
        }
        // The date label is cleared rather than filled from the mail.
        DateTime.text   = string.Empty;
    }

    public void UpdateEmailInfo(bool isSystemNotice)
    {
        if (isSystemNotice)
        {
            // The lookup uses the stored mail id, so InitEmailInfo must run first.
            mEmail = Game.PlayerData.mEmailListSystem.GetEmailById(mEmail.m_u32MailId);
        }
        else
        {
            mEmail = Game.PlayerData.mEmailListReward.GetEmailById(mEmail.m_u32MailId);            
        }
        Title.text      = mEmail.mTitle;
        mReadState      = mEmail.mReadState;
        if (mReadState)
        {
            ReadState.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.email_had_read);
        }
        else
        {
            ReadState.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.email_no_read);
        }
    }

    public void ReadEmail()
    {
        if (mReadState)
        {
            // An answer with error 0 and this mail id lets ReadEmail listeners handle a mail that
            // is already read without a server round trip.
            Game.PlayerData.emailOperateAnswer                  = new cs_packet_email_answer();
            Game.PlayerData.emailOperateAnswer.m_u32ErrorCode   = 0u;
            Game.PlayerData.emailOperateAnswer.m_u32MailId      = mEmail.m_u32MailId;
            EventWrapper.Dispatch(GameEvent.ReadEmail);      
        }
        else
        {
            Game.NetworkRequest.RequestReadEmail(mEmail.m_u32MailId);             
        }
        
    }
}
