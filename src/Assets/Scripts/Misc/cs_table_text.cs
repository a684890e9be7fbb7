/*
 * Loads start-screen texts from a text asset into name2StartText and looks texts up by their enum
 * key, returning an empty string when none is found. The dynamic, tips and popup lookups build
 * their maps from the DB lists on first use, keyed by the enum name. They then pass the format to
 * FillParams, which puts each argument in place of the next separator. Start texts come back
 * without parameter filling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//文本表的读取与格式化 (the other half of cs_table_text: loading the texts and putting parameters in their places)
public partial class cs_table_text
{
    //Start界面文本: one text a line, "<StartTextType name> <text>"; a space inside the text is written [sp],
    //a line break \n. A missing or empty asset leaves the start texts empty.
    private void LoadStartText(TextAsset textAsset)
    {
        // Clearing first means a reload replaces every earlier start text, and a null asset leaves
        // none.
        name2StartText.Clear();
        if (null == textAsset)
        {
            return;
        }

        string[] lines = textAsset.text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            // Trim also drops the '\r' of Windows line ends, so split is -1 only when no separator
            // exists and 0 only for an empty line; both are skipped.
            string line = lines[i].Trim();
            int split = line.IndexOfAny(new char[] { ' ', '\t' });
            if (split <= 0)
            {
                continue;
            }

            string name = line.Substring(0, split);
            StartTextType key;
            // Names that are not a StartTextType member are skipped; a later line with the same
            // name overwrites the earlier one.
            if (!Enum.TryParse(name, out key))
            {
                continue;
            }

            StartTextInfo info = new StartTextInfo();
            info.Key = key;
            info.TextFormat = line.Substring(split + 1).Trim().Replace(spaceReplace, " ").Replace("\\n", "\n");
            name2StartText[name] = info;
        }
    }

    public string GetStartText(StartTextType key)
    {
        StartTextInfo info;
        if (!name2StartText.TryGetValue(key.ToString(), out info))
        {
            return string.Empty;
        }
        return info.TextFormat;
    }

    public string GetDynamicText(DynamicTextType key, string[] args)
    {
        // The map is filled only while empty, so it is built once from DynamicPanelTextDB; a later
        // entry with the same key wins.
        if (name2DynamicText.Count == 0)
        {
            foreach (DynamicTextInfo text in DynamicPanelTextDB)
            {
                name2DynamicText[text.Key.ToString()] = text;
            }
        }

        DynamicTextInfo info;
        if (!name2DynamicText.TryGetValue(key.ToString(), out info))
        {
            return string.Empty;
        }
        return FillParams(info.TextFormat, args);
    }

    public string GetTipsText(TipsTextType key, string[] args)
    {
        // Same lazy build, from TipsPanelTextDB.
        if (name2TipsText.Count == 0)
        {
            foreach (TipsTextInfo text in TipsPanelTextDB)
            {
                name2TipsText[text.Key.ToString()] = text;
            }
        }

        TipsTextInfo info;
        if (!name2TipsText.TryGetValue(key.ToString(), out info))
        {
            return string.Empty;
        }
        return FillParams(info.TextFormat, args);
    }

    public string GetPopupText(PopupPanelTextType key, string[] args)
    {
        // Same lazy build, from PopupPanelTextDB.
        if (name2PopupText.Count == 0)
        {
            foreach (PopupTextInfo text in PopupPanelTextDB)
            {
                name2PopupText[text.Key.ToString()] = text;
            }
        }

        PopupTextInfo info;
        if (!name2PopupText.TryGetValue(key.ToString(), out info))
        {
            return string.Empty;
        }
        return FillParams(info.TextFormat, args);
    }

    //each separator ($) in turn takes the next parameter; separators left without one stay
    private string FillParams(string textFormat, string[] args)
    {
        // With no arguments the format comes back unchanged, separators included.
        if (args == null || args.Length == 0)
        {
            return textFormat;
        }

        System.Text.StringBuilder text = new System.Text.StringBuilder();
        int start = 0;
        // Arguments beyond the last separator are dropped: "a$b$c" with {"1"} gives "a1b$c", and
        // with {"1","2","3"} gives "a1b2c".
        for (int i = 0; i < args.Length; i++)
        {
            int place = textFormat.IndexOf(separator, start);
            if (place < 0)
            {
                break;
            }
            text.Append(textFormat, start, place - start);
            text.Append(args[i]);
            start = place + 1;
        }
        // Appends everything after the last separator that was filled.
        text.Append(textFormat, start, textFormat.Length - start);
        return text.ToString();
    }
}
