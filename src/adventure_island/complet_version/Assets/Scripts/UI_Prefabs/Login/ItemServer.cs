/*
 * Formats one server zone entry for the login list. GetServerText maps a GameZoneInfo to its name,
 * an NGUI colour tag and a localized status text. ShowServerDetail writes these to two labels,
 * putting the colour tag in front of the status text.
 */
using UnityEngine;
using TcpProto;

public class ItemServer : MonoBehaviour
{
    public UILabel serverNameLabel;
    public UILabel serverStateLabel;

    /// <summary>
    /// Every branch sets both statusColor and statusText. serverName is the zone name, with a grey
    /// tag prepended only in the maintenance and default case.
    /// </summary>
    public static void GetServerText(GameZoneInfo info,ref string serverName,ref string statusColor,ref string statusText)
    {
        //服务器名
        serverName = info.name;

        //状态
        switch ( info.status )
        {
            case GameZoneStatuses.NewZone:
                statusColor = "[00FF00]";
                statusText = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemServer_new_zone);
                break;
            // Free zones show the same green colour and new-zone text as new zones.
            case GameZoneStatuses.Free:
                statusColor = "[00FF00]";
                statusText = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemServer_new_zone);
                break;
            case GameZoneStatuses.Full:
                statusColor = "[FF0000]";
                statusText = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemServer_full_zone);
                break;
            // Hidden zones also carry the green tag inside statusText itself, so the label
            // receives it twice.
            case GameZoneStatuses.Hide:
                statusColor = "[00FF00]";
                statusText = "[00FF00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ValueDisplay_hide_zone);
                break;
            case GameZoneStatuses.Maintenance:
            // Any status not listed here falls through to the grey maintenance display.
            default:
                statusColor = "[7F7F7F]";
                statusText = "[7F7F7F]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ValueDisplay_maintenance_zone);
                serverName = "[7F7F7F]" + serverName;
                break;
        }
    }


    public void ShowServerDetail( GameZoneInfo info )
    {
        string serverName = string.Empty;
        string statusColor = string.Empty;
        string statusText = string.Empty;
        GetServerText(info, ref serverName, ref  statusColor, ref  statusText);
        serverNameLabel.text = serverName;
        serverStateLabel.text = statusColor + statusText;
    }
}
