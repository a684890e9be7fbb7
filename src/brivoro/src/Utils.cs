/*
 * Static helpers for formatting durations and sizes, producing lowercase hex MD5 digests, checking
 * elapsed milliseconds across counter wraparound, preparing directories and quitting the app.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class Utils
{
    static char[] _hexElements = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f' };


    /// <summary>
    /// Example: 3725 gives ss 5, mm 62 reduced to 2 and hh 1, so "1:02:05". 125 gives "02:05" with
    /// no hour field.
    /// </summary>
    public static string TimeFormat(int seconds)
    {
        int ss = seconds % 60;
        int mm = seconds / 60;
        if (mm >= 60)
            mm = mm % 60;
        int hh = seconds / 3600;
        if (hh > 0)
        {
            return string.Format("{0}:{1:00}:{2:00}", hh, mm, ss);
        }
        return string.Format("{0:00}:{1:00}", mm, ss);
    }

    public static string ConvertSizeToMBText(int size)
    {
        // Example: 1572864 bytes gives "1.50MB".
        return (size / 1024.0f / 1024.0f).ToString("F2") + "MB";
    }

    public static string MD5(string text)
    {
        MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        byte[] hash = md5Provider.ComputeHash(bytes);

        return MakeMD5(hash);
    }

    /// <summary>
    /// Writes two lowercase hex digits per byte, high nibble first, so 0xA5 becomes "a5" and a
    /// 16-byte MD5 hash becomes 32 characters.
    /// </summary>
    private static string MakeMD5(byte[] hash)
    {
        string md5 = string.Empty;
        for (int i = 0; i < hash.Length; ++i)
        {
            byte data = hash[i];
            int lo = data & 15;
            int hi = (data >> 4) & 15;
            char c0 = _hexElements[hi];
            char c1 = _hexElements[lo];
            md5 += c0;
            md5 += c1;
        }
        return md5;
    }

    /// <summary>
    /// Subtracts in the default unchecked context and compares as unsigned, so a wrapped counter
    /// still works. For example, msLast int.MaxValue-10 and msNow int.MinValue+10 give dt 21. If
    /// msNow is behind msLast, dt is huge and the result is true.
    /// </summary>
    public static bool IsTimeUp(int msNow, int msLast, int msSpan)
    {
        uint dt = (uint)(msNow - msLast);
        return dt >= (uint)msSpan;
    }

    /// <summary>
    /// With clearIfExists, the existing tree is deleted recursively and recreated empty. Any
    /// exception is logged as a warning and returns false.
    /// </summary>
    public static bool MakeSureDirectoryExists(string path, bool clearIfExists)
    {
        try
        {
            if (Directory.Exists(path))
            {
                if (!clearIfExists)
                {
                    return true;
                }
                Directory.Delete(path, true);
            }

            Directory.CreateDirectory(path);
            return true;
        }
        catch (Exception e)
        {
            string msg = e.Message;
            Debuger.LogWarning("MakeSureDirectoryExists has exceptions, msg:" + msg);
        }
        return false;
    }

    /// <summary>
    /// Some distribution channels first call their own SDK quit hook, and Application.Quit follows
    /// in every case.
    /// </summary>
    public static void GameQuit ()
    {
        switch (config.channel) {
        case CHANNEL_TYPES.vietnamese:
            VietnameseSDKProxy.GameQuit ();
            break;
        case CHANNEL_TYPES.downjoy:
            break;
        case CHANNEL_TYPES.qihoo:
            QihooSDKProxy.Quit ();
            break;
        default:
            break;
        }
        Application.Quit ();
    }
}
