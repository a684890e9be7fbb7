using System.Collections.Generic;

public class cs_packet_email_list : cs_packet_event_base
{
    public int mHasReward;
    public List<cs_packet_email> mEmailList;
    public bool mHasMoreMail;

    public cs_packet_email GetEmailById(uint u32MailId)
    {
        if (mEmailList == null)
        {
            return null;
        }
        for (int i = 0; i < mEmailList.Count; i++)
        {
            if (mEmailList[i].m_u32MailId == u32MailId)
            {
                return mEmailList[i];
            }
        }
        return null;
    }

    public void ChangeReadStateById(uint u32MailId)
    {
        cs_packet_email email = GetEmailById(u32MailId);
        if (email != null)
        {
            email.mReadState = true;
        }
    }

    public bool HasNotReadEmail()
    {
        if (mEmailList == null)
        {
            return false;
        }
        for (int i = 0; i < mEmailList.Count; i++)
        {
            if (!mEmailList[i].mReadState)
            {
                return true;
            }
        }
        return false;
    }
}
