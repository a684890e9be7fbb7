using System;
using System.Collections.Generic;

//手机本地推送 (the phone's local notifications: read from their tables and handed to the device)
//dbc_phone_msg, dbc_phone_msg_loginback, dbc_phone_msg_fashionlevel (read by cs_dbc_decoder):
//  u16 row count, u32 first id, then per row: u16 days, string time ("hh:mm"), string title, string content
//  (days: after how many days the message is shown)
//the daily meal table is the cs_table_list one (ZM_TABLE_TYPE.MealGiftInfo: alert time, title, content).
public class LocalNotificationTable
{
    private class Message
    {
        public int m_i32Days;
        public string m_szTime;
        public string m_szTitle;
        public string m_szContent;
    }

    private static LocalNotificationTable instance = new LocalNotificationTable();

    public static LocalNotificationTable Instance
    {
        get { return instance; }
    }

    private List<Message> m_PhoneMsg = new List<Message>();           //一般消息
    private List<Message> m_LoginBackMsg = new List<Message>();       //回归礼包
    private List<Message> m_FashionLevelMsg = new List<Message>();    //限时时装
    private List<Message> m_MealMsg = new List<Message>();            //每日餐食

    //reads the four tables and schedules their messages on the device (what was scheduled before is dropped)
    public void Load(string phoneMsgTable, string loginBackTable, string fashionLevelTable, string mealTable)
    {
        m_PhoneMsg = LoadMessages(phoneMsgTable);
        m_LoginBackMsg = LoadMessages(loginBackTable);
        m_FashionLevelMsg = LoadMessages(fashionLevelTable);

        m_MealMsg = new List<Message>();
        cs_table_list meal = new cs_table_list(mealTable, ZM_TABLE_TYPE.MealGiftInfo);
        for (Int32 i = 0; i < meal.m_i32Num; i++)
        {
            UInt32 u32Id = meal.m_Id + (UInt32)i;
            Message msg = new Message();
            msg.m_szTime = meal.GetDesc(u32Id);
            msg.m_szTitle = meal.GetDesc2(u32Id);
            msg.m_szContent = meal.GetDesc3(u32Id);
            m_MealMsg.Add(msg);
        }

        DeviceProxy.ResetNotifications();
        foreach (Message msg in m_PhoneMsg)
        {
            DeviceProxy.AddGiftNotification(msg.m_i32Days, msg.m_szTime, msg.m_szTitle, msg.m_szContent);
        }
        foreach (Message msg in m_LoginBackMsg)
        {
            DeviceProxy.AddGiftNotification(msg.m_i32Days, msg.m_szTime, msg.m_szTitle, msg.m_szContent);
        }
        foreach (Message msg in m_FashionLevelMsg)
        {
            DeviceProxy.AddFashionNotification(msg.m_i32Days, msg.m_szTime, msg.m_szTitle, msg.m_szContent);
        }
        foreach (Message msg in m_MealMsg)
        {
            DeviceProxy.AddMealNotification(msg.m_szTime, msg.m_szTitle, msg.m_szContent);
        }
        DeviceProxy.RegisterNotifications();
    }

    private List<Message> LoadMessages(string table)
    {
        List<Message> messages = new List<Message>();
        cs_dbc_decoder pDataTable = new cs_dbc_decoder(table);

        UInt32 uiRow = pDataTable.DecodePacketU16();
        pDataTable.DecodePacketU32();

        for (UInt32 i = 0; i < uiRow; i++)
        {
            Message msg = new Message();
            msg.m_i32Days = (Int32)pDataTable.DecodePacketU16();
            msg.m_szTime = pDataTable.DecodePacketString();
            msg.m_szTitle = pDataTable.DecodePacketString();
            msg.m_szContent = pDataTable.DecodePacketString();
            messages.Add(msg);
        }
        return messages;
    }
}
