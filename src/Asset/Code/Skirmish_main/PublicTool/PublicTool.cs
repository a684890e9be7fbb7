/*
 * Static helpers that recursively clear a GameObject's child hierarchy and turn a count of seconds
 * into colon-separated clock text, with or without seconds.
 */
using UnityEngine;
public class PublicTool : MonoBehaviour {
    static public void DestroyAllChildren(GameObject go)
    {
        int childrenCount = go.transform.childCount;
        // Runs from the last child down to index 0, and clears each child's own children before
        // passing the child itself to GameUITool.Destroy.
        for (int i = childrenCount-1; i >-1 ; i--)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            if (child.transform.childCount > 0)
            {
               DestroyAllChildren(child);
            }
            GameUITool.Destroy(child);
        }
    }
    static public string GetHMSTime(int p_second)
    {
        string timeSt;
        string s2;
        string s3;
        // Example: 3725 gives s=5, m=62 reduced to 2 and h=1, so the result is "1:02:05"; under an
        // hour, 125 gives "2:05" with unpadded minutes.
        int s = p_second % 60;
        int m = p_second / 60;
        if (m >= 60)
        {
            m = m % 60;
        }
        int h = p_second / 3600;
        if (s < 10)
        {
            s2 = ":0";
        }
        else
            s2 = ":";
        if (m < 10)
        {
            s3 = ":0";
        }
        else
            s3 = ":";
        if (h <= 0)
        {
            timeSt ="" + m + s2 + s;
        }
        else
        {
            timeSt = "" +h+s3+ m + s2 + s ;
        }
        return timeSt;
    }

    static public string GetHMTime(int p_second)
    {
        // Negative input returns early; otherwise the seconds are dropped, so 125 gives "00:02"
        // and 3725 gives "1:02".
        if (p_second < 0)
        {
            return "00:00";
        }
        string timeSt;
        string s2;
        int m = p_second / 60;
        if (m >= 60)
        {
            m = m % 60;
        }
        int h = p_second / 3600;
        if (m < 10)
        {
            s2 = ":0";
        }
        else
            s2 = ":";
        
        if (h <= 0)
        {
            timeSt = "00" + s2 + m;
        }
        else
        {
            timeSt = "" + h + s2 + m;
        }
        return timeSt;
    }
}
