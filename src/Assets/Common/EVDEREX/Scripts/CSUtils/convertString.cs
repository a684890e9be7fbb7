/*
 * Turns game values into display text. Guild ranks, weekdays and durations become localized
 * strings through the LanguageWrapper singleton. Second counts become clock-style or unit-suffixed
 * time text, and large counts get a shortened unit suffix. The remote helpers fill "$"
 * placeholders in format strings one at a time, and build newline-joined attribute lists whose
 * names and percent flag come from the dbc table. The fashion quality helpers walk the dbc quality
 * rows from last to first and use the first row whose max level the given level exceeds. Every
 * member is static and keeps no state between calls, so callers need no particular call order.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// Holds only static helpers; the empty constructor allows instances, but no member reads instance
/// state.
/// </summary>
public class ConvertString
{
    public ConvertString()
    { }
    
    #region 非远程方法
    /// <summary>
    /// 根据公会职位转换汉字
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    public static string GetGuildMemberRank(int rank)
    {
        // Ranks 0, 1 and 2 map to president, vice president and knight text; any other value,
        // including negatives, falls through to plain member text.
        switch (rank)
        {
            case 0:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_president);
            case 1:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_vice_president);
            case 2:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_knight);
            default:
                return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Guild_member);
        }
    }
    /// <summary>
    /// 获取一年的总周数(排除第一周，从第二周开始计数)
    /// </summary>
    /// <param name="kDateTime"></param>
    /// <returns></returns>
    public static int GetWeeksOfYear(DateTime kDateTime)
    {
        int nWeek = 0;
        // Builds January 1 of the same year by parsing a year-01-01 string, so the weekday of the
        // year's first day can offset the count.
        DateTime firstDayTime = DateTime.Parse(kDateTime.Year + "-01-01");
        System.DayOfWeek day = firstDayTime.DayOfWeek;
        // Takes the zero-based day of year and shifts it by the first day's weekday, where Sunday
        // is 0, so whole weeks count from the Sunday on or before January 1. Example: for a year
        // starting on Wednesday (3), January 10 gives 9 + 3 = 12, and 12 / 7 = 1.
        int dayofyear = kDateTime.DayOfYear - 1 + (int)day;
        nWeek = (int)(dayofyear / 7);
        // Any nonzero count is raised by one, so dates in the first partial week give 0 and the
        // example above gives 2; the result is never 1.
        if (nWeek > 0)
            nWeek++;
        return nWeek;
    }
    /// <summary>
    /// 将DateTime类型的WeekDay补全中文
    /// </summary>
    /// <param name="eDayOfWeek"></param>
    /// <returns></returns>
    public static string GetDayOfWeekCN(DayOfWeek eDayOfWeek)
    {
        // Each of the seven DayOfWeek members maps to its localized name; the default only runs
        // for a value cast outside the enum.
        switch (eDayOfWeek)
        {
            case DayOfWeek.Monday:      return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Monday);
            case DayOfWeek.Tuesday:     return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Tuesday);
            case DayOfWeek.Wednesday:   return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Wednessday);
            case DayOfWeek.Thursday:    return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Thursday);
            case DayOfWeek.Friday:      return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Friday);
            case DayOfWeek.Saturday:    return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Saturday);
            case DayOfWeek.Sunday:      return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Sunday);
            default:                    return "Err";
        }
    }
    /// <summary>
    /// iSecond秒数转换为字符串形式
    /// 如果小时正好为零，数字前面不显示“0”
    /// >= 1小时时，格式为 01:12:13
    /// < 1小时时，格式为 01:13
    /// </summary>
    /// <param name="iSecond"></param>
    /// <returns></returns>
    public static string NormalTimeString(int iSecond)
    {
        // Zero and negative inputs short-circuit to a fixed minutes:seconds string.
        if (iSecond <= 0)
        {
            return "00:00";
        }

        System.String sTxt = String.Empty;

        // Splits the input into whole hours, minutes within the hour and leftover seconds; hours
        // are not capped at 24. Example: 3725 gives 1, 2 and 5.
        int hour = iSecond / 3600;
        int minute = (iSecond / 60) % 60;
        int second = iSecond % 60;

        // The hour field appears only when it is nonzero. Two or more digits print as they are,
        // and a single digit gets a leading zero, so 3725 renders as 01:02:05 and 125 as 02:05.
        if (hour > 9)
        {
            sTxt = hour.ToString() + ":";
        }
        else if (hour > 0)
        {
            sTxt = "0" + hour.ToString() + ":";
        }

        // Minutes are always padded to two digits and followed by a colon.
        if (minute > 9)
        {
            sTxt = sTxt + minute.ToString() + ":";
        }
        else
        {
            sTxt = sTxt + "0" + minute.ToString() + ":";
        }

        // Seconds are padded to two digits and close the string with no trailing separator.
        if (second > 9)
        {
            sTxt += second.ToString();
        }
        else
        {
            sTxt = sTxt + "0" + second.ToString();
        }

        return sTxt;
    }

    /// <summary>
    /// iSecond秒数转换为字符串形式
    /// >= 1小时时，格式为 01:12:13
    /// < 1小时时，格式为 00:01:13
    /// </summary>
    /// <param name="iSecond"></param>
    /// <returns></returns>
    public static string TotalTimeString(int iSecond)
    {
        // Unlike NormalTimeString, the hour field is always present, so 125 gives 00:02:05.
        if (iSecond <= 0)
        {
            return "00:00:00";
        }

        System.String sTxt = String.Empty;

        int hour = iSecond / 3600;
        int minute = (iSecond / 60) % 60;
        int second = iSecond % 60;

        if (hour > 9)
        {
            sTxt = hour.ToString() + ":";
        }
        else if (hour > 0)
        {
            sTxt = "0" + hour.ToString() + ":";
        }
        else
        {
            // Zero hours still emit "00:" to keep the three-field layout.
            sTxt = "00:";
        }

        if (minute > 9)
        {
            sTxt = sTxt + minute.ToString() + ":";
        }
        else
        {
            sTxt = sTxt + "0" + minute.ToString() + ":";
        }

        if (second > 9)
        {
            sTxt += second.ToString();
        }
        else
        {
            sTxt = sTxt + "0" + second.ToString();
        }

        return sTxt;
   }

    /// <summary>
    /// 格式化秒显示字符串（只含小时、分钟、秒）
    /// 01小时01分01秒
    /// 如果小时为零，数字前面不显示“0”
    /// 01分01秒
    /// 61小时10分00秒
    /// </summary>
    /// <param name="iSeconds"></param>
    /// <returns></returns>
    public static string FormatTimeCN(int iSeconds)
    {
        // Non-positive input yields zero minutes and zero seconds with their localized unit texts,
        // and no hour part.
        if (iSeconds <= 0)
        {
            return "00" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.minute) + "00" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.second);
        }
        int hour    = iSeconds / 3600;
        // Takes the minute from the remainder after whole hours, which gives the same value as
        // (iSeconds / 60) % 60 in the clock formatters.
        int minute  = (iSeconds % 3600) / 60;
        int second  = iSeconds % 60;
        string sTxt = string.Empty;
        // Uses the same padding rules as NormalTimeString, but each number is followed by the
        // localized hour, minute or second text instead of a colon, and the hour is dropped when
        // it is zero. Example: 3725 gives 01 + hour text + 02 + minute text + 05 + second text.
        if (hour > 9)
        {
            sTxt = hour + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.hour);
        }
        else if (hour > 0)
        {
            sTxt = "0" + hour + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.hour);
        }

        if (minute > 9)
        {
            sTxt = sTxt + minute + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.minute);
        }
        else
        {
            sTxt = sTxt + "0" + minute + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.minute);
        }

        if (second > 9)
        {
            sTxt += second + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.second);
        }
        else
        {
            sTxt = sTxt + "0" + second + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.second);
        }
        return sTxt;
    }
    
    /// <summary>
    /// Unit-suffixed variant that, like TotalTimeString, always includes the hour field and pads
    /// zero hours to "00".
    /// </summary>
    public static string TotalFormatTimeCN(int iSeconds)
    {
        if (iSeconds <= 0)
        {
            // Non-positive input gives all three fields as "00", each followed by its unit text.
            return "00" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.hour) + "00" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.minute) + "00" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.second);
        }
        int hour    = iSeconds / 3600;
        int minute  = (iSeconds % 3600) / 60;
        int second  = iSeconds % 60;
        string sTxt = string.Empty;
        if (hour > 9)
        {
            sTxt = hour + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.hour);
        }
        else if (hour > 0)
        {
            sTxt = "0" + hour + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.hour);
        }
        else
        {
            sTxt = "00" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.hour);
        }
        
        if (minute > 9)
        {
            sTxt = sTxt + minute + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.minute);
        }
        else
        {
            sTxt = sTxt + "0" + minute + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.minute);
        }

        if (second > 9)
        {
            sTxt += second + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.second);
        }
        else
        {
            sTxt = sTxt + "0" + second + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.second);
        }
        return sTxt;
    }

    /// <summary>
    /// 将非24小时制，格式化显示时间
    /// AM HH:MM:SS/PM HH:MM:SS
    /// 如果小时正好为零，数字前面不显示"0"
    /// </summary>
    /// <param name="iSecond"></param>
    /// <returns></returns>
    public static string FormatNon24HourTime(int iSecond)
    {
        // Non-positive input returns a bare 00:00 with no AM or PM prefix.
        if (iSecond <= 0)
        {
            return "00:00";
        }

        System.String sTxt = String.Empty;

        int hour = iSecond / 3600;
        int minute = (iSecond / 60) % 60;
        int second = iSecond % 60;

        // Hours 0 to 11 get the AM prefix and stay unchanged; 12 and above get PM and lose 12.
        // Example: 47109 seconds (13:05:09) becomes PM01:05:09. No space follows the prefix, and
        // the input is not wrapped at 24 hours.
        if (hour < 12)
        {
            sTxt += "AM";
        }
        else
        {
            sTxt += "PM";
            hour -= 12;
        }
        // The hour is omitted when it is zero after the PM adjustment. Example: 45000 seconds
        // gives hour 0 after subtracting 12, so the output is PM30:00.
        if (hour > 9)
        {
            sTxt += hour.ToString() + ":";
        }
        else if (hour > 0)
        {
            sTxt += "0" + hour.ToString() + ":";
        }

        if (minute > 9)
        {
            sTxt = sTxt + minute.ToString() + ":";
        }
        else
        {
            sTxt = sTxt + "0" + minute.ToString() + ":";
        }

        if (second > 9)
        {
            sTxt += second.ToString();
        }
        else
        {
            sTxt = sTxt + "0" + second.ToString();
        }
        return sTxt;
    }

    //格式化小时分钟，格式为：01:01
    public static string FormatHourMinute(int iSecond)
    {
        // Non-positive input gives 00:00.
        if (iSecond <= 0)
        {
            return "00:00";
        }

        string sTxt = string.Empty;

        // Leftover seconds are dropped rather than rounded, so 119 seconds shows 00:01.
        int hour = iSecond / 3600;
        int minute = (iSecond / 60) % 60;
        int second = iSecond % 60;

        // The hour field is always written and padded to two digits; minutes close the string
        // without a colon.
        if (hour > 9)
        {
            sTxt = hour.ToString() + ":";
        }
        else if (hour > 0)
        {
            sTxt = "0" + hour.ToString() + ":";
        }
        else
        {
            sTxt = "00:";
        }

        if (minute > 9)
        {
            sTxt += minute.ToString();
        }
        else
        {
            sTxt = sTxt + "0" + minute.ToString();
        }
        return sTxt;
    }

    public static string FormatValueShort(UInt32 value)
    {
        // Values of 1,000,000,000 and up are divided by 100,000,000 and carry the hundred-million
        // unit text. Values from 1,000,000 up to that threshold are divided by 10,000 and carry
        // the ten-thousand unit. Smaller values print in full. Integer division truncates, so
        // 2,345,678 shows 234 plus the ten-thousand text.
        if (value >= 1000000000)
        {
            return (value / 100000000).ToString() + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.hundred_million);
        }
        else if (value >= 1000000)
        {
            return (value / 10000).ToString() + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ten_thousand);
        }
        else
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// 获取角色负重字符串
    /// </summary>
    /// <returns></returns>
	public static string GetCarryString()
	{
		string szCarry = string.Empty;
		// Reads the equip panel's current and maximum weight and joins them as current/max.
		szCarry = Game.PlayerData.GetEquipPanel().m_i32Weight + "/" + Game.PlayerData.GetEquipPanel().m_i32WeightMax;//重量转换传出字符串
		return szCarry;
	}
    #endregion

    #region 远程方法
    /// <summary>
    /// Replaces every "$" in kSrc with the same kReplace text. A null source becomes the literal
    /// "none", and a null replacement leaves the source unchanged.
    /// </summary>
    public static string Replace(string kSrc, string kReplace)
    {
        if (kSrc == null)
        {
			return "none";
        }
        if (kReplace == null)
        {
            return kSrc;
        }
        return kSrc.Replace("$", kReplace);
    }
    /// <summary>
    /// 替换格式化的字符串
    /// </summary>
    /// <param name="kSrc">格式化的字符串</param>
    /// <param name="kSplit">分割符合将替换的字符串分割成数组</param>
    /// <returns></returns>
    public static string ReplaceSplit(string kSrc, string kSplit)
    {
        if (kSrc == null)
        {
			return "none";
        }
        if (kSplit == null)
        {
            return kSrc;
        }
        // Splits kSplit on "|" and hands the pieces to the array overload, so "a|b" fills the
        // first two "$" placeholders in order. An empty piece between two adjacent bars fills its
        // placeholder with nothing.
        string[] replaces = kSplit.Split('|');
        return Replace(kSrc, replaces);
    }

    /// <summary>
    /// 替换格式化的字符串
    /// </summary>
    /// <param name="kSrc">格式化的字符串</param>
    /// <param name="kReplaces">替换的所需要的字符串数组</param>
    /// <returns></returns>
    public static string Replace(string kSrc,List<string> kReplaces)
    {
        if (kSrc == null)
        {
			return "none";
        }
        if (kReplaces == null)
        {
            return kSrc;
        }
        int plac = -1;//占位符的位置
        // Each pass searches from the start for the first remaining "$" and swaps it for the next
        // list item. Items beyond the placeholder count are ignored through the break, and
        // placeholders beyond the item count stay as "$". Example: "$ and $" with ["a"] gives "a
        // and $". Because the search restarts at index 0, a "$" inside an inserted item is found
        // by the next pass.
        for (int i = 0; i < kReplaces.Count; i++)
        {
            plac = kSrc.IndexOf("$", 0);
            if (plac < 0)
            {
                break;
            }

            kSrc = kSrc.Remove(plac, 1);
            kSrc = kSrc.Insert(plac, kReplaces[i]);
        }
        return kSrc;
    }

    /// <summary>
    /// 替换格式化的字符串
    /// </summary>
    /// <param name="kSrc">格式化的字符串</param>
    /// <param name="kReplaces">替换的所需要的字符串数组</param>
    /// <returns></returns>
    public static string Replace(string kSrc,string[] kReplaces)
    {
        if (kSrc == null)
        {
			return "none";
        }
        if (kReplaces == null)
        {
            return kSrc;
        }
        int plac = -1;//占位符的位置
        // Uses the same placeholder-by-placeholder filling as the List overload, over an array;
        // ReplaceSplit calls this one.
        for (int i = 0; i < kReplaces.Length; i++)
        {
            plac = kSrc.IndexOf("$", 0);
            if (plac < 0)
            {
                break;
            }

            // 删除占位符 插入修改字符串
            kSrc = kSrc.Remove(plac, 1);
            kSrc = kSrc.Insert(plac, kReplaces[i]);
        }
        return kSrc;
    }

    /// <summary>
    /// 取两种属性的对比值
    /// </summary>
    /// <param name="attrs">本身属性值</param>
    /// <param name="nextAttrs">进阶属性值</param>
    /// <param name="attrDesc1">加之前</param>
    /// <param name="attrDesc2">加之后</param>
    public static void GetAttrDifference(int[] attrs, string szValueColor, int[] nextAttrs, out string attrDesc1, out string attrDesc2)
    {
        // Both outputs start empty, so the out parameters are assigned even on the early return.
        attrDesc1 = string.Empty;
        attrDesc2 = string.Empty;
        //本身属性值为空，或
        //进阶增加值为空，或
        //进阶增加值跟本身属性值不符合，
        //则终止
        if (attrs == null || attrs.Length < 1 || nextAttrs == null || nextAttrs.Length < 1 || attrs.Length != nextAttrs.Length)
        {
            return;
        }
        // Index i serves as the attribute id for the dbc lookups, and ids above 20 are never read.
        // An entry whose current value is zero adds nothing to either output.
        for (int i = 0; i < attrs.Length && i <= 20; ++i)
        {
            if (attrs[i] == 0)
            {
                continue;
            }
            // An IsProb result of 1 marks a percentage attribute, whose values get a "%" suffix.
            if (dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1)
            {
                // Each attrDesc1 line holds the attribute name, the color prefix, attrs[i] minus
                // nextAttrs[i], and "%[-]"; every line after the first is preceded by a newline.
                // Example: attrs 150 with next 50 gives name + color + 100%[-].
                attrDesc1 += (string.IsNullOrEmpty(attrDesc1) ? string.Empty : "\n") + dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + szValueColor + (attrs[i] - nextAttrs[i]) + "%[-]";
                // A zero increase appends a bare newline to attrDesc2. Otherwise the increase is
                // written with a "+" sign, preceded by a newline unless attrDesc2 is still empty.
                if (nextAttrs[i] == 0)
                {
                    attrDesc2 += "\n";
                }
                else
                {
                    attrDesc2 += (string.IsNullOrEmpty(attrDesc2) ? "+" : "\n+") + nextAttrs[i] + "%";
                }
            }
            else
            {
                // Non-percentage attributes use the same layout without the "%" sign.
                attrDesc1 += (string.IsNullOrEmpty(attrDesc1) ? string.Empty : "\n") + dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + szValueColor + (attrs[i] - nextAttrs[i]) + "[-]";
                if (nextAttrs[i] == 0)
                {
                    attrDesc2 += "\n";
                }
                else
                {
                    attrDesc2 += (string.IsNullOrEmpty(attrDesc2) ? "+" : "\n+") + nextAttrs[i];
                }
            }
        }
    }
    public static string GetAttrDesc(int[] attrs, string szValueColor)
    {
        // Null or empty input gives an empty string. Otherwise each nonzero attribute among ids 0
        // to 20 becomes one line: name, color prefix, value, then "[-]", with "%" before "[-]" for
        // percentage attributes.
        if (attrs == null || attrs.Length < 1)
        {
            return string.Empty;
        }
        string strReturn = string.Empty;
        for (int i = 0; i < attrs.Length && i <= 20; ++i)
        {
            if (attrs[i] == 0)
            {
                continue;
            }
            if (dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1)
            {
                strReturn += (string.IsNullOrEmpty(strReturn) ? string.Empty : "\n") + dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + szValueColor + attrs[i] + "%[-]";
            }
            else
            {
                strReturn += (string.IsNullOrEmpty(strReturn) ? string.Empty : "\n") + dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + szValueColor + attrs[i] + "[-]";
            }
        }
        return strReturn;
    }
    public static string GetFashionAttrDesc(int[] attrs, string szValueColor)
    {
        if (attrs == null || attrs.Length < 1)
        {
            return string.Empty;
        }
        string strReturn = string.Empty;
        for (int i = 0; i < attrs.Length && i <= 20; ++i)
        {
            if (attrs[i] == 0)
            {
                continue;
            }
            if (dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1)
            {
                // Unlike GetAttrDesc, the color prefix comes before the name and the value carries
                // a "+" sign, as in color + name + "+12[-]".
                strReturn += (string.IsNullOrEmpty(strReturn) ? string.Empty : "\n") + szValueColor + dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + "+" + attrs[i] + "%[-]";
            }
            else
            {
                strReturn += (string.IsNullOrEmpty(strReturn) ? string.Empty : "\n") + szValueColor + dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + "+" + attrs[i] + "[-]";
            }
        }
        return strReturn;
    }
    public static string GetFashionAttrDesc(int[] attrIndexes,int[] attrValues, string szValueColor)
    {
        // Takes parallel index and value arrays of equal length. Each pair is looked up by its
        // index, with no skip for zero values and no cap at 20.
        if (attrIndexes == null || attrIndexes.Length < 1 || attrValues == null || attrValues.Length < 1 || attrIndexes.Length != attrValues.Length)
        {
            return string.Empty;
        }
        string strReturn = string.Empty;
        for (int i = 0; i < attrIndexes.Length; ++i)
        {
            if (dbc.m_Table.GetNameBattleAttrIsProb((uint)attrIndexes[i]) == 1)
            {
                strReturn += (string.IsNullOrEmpty(strReturn) ? string.Empty : "\n") + szValueColor + dbc.m_Table.GetNameBattleAttrAreaName((uint)attrIndexes[i]) + "+" + attrValues[i] + "%[-]";
            }
            else
            {
                strReturn += (string.IsNullOrEmpty(strReturn) ? string.Empty : "\n") + szValueColor + dbc.m_Table.GetNameBattleAttrAreaName((uint)attrIndexes[i]) + "+" + attrValues[i] + "[-]";
            }
        }
        return strReturn;
    }
    public static string GetAttrDesc(UInt16[] attrIndexes, int[] attrValues, string szValueColor)
    {
        // This parallel-array form of GetAttrDesc produces the same line layout as the
        // single-array form.
        if (attrIndexes == null || attrIndexes.Length < 1 || attrValues == null || attrValues.Length < 1 || attrIndexes.Length != attrValues.Length)
        {
            return string.Empty;
        }
        string strReturn = string.Empty;
        for (int i = 0; i < attrIndexes.Length; ++i)
        {
            // Only pairs with an index up to 20 and a nonzero value produce a line.
            if (attrIndexes[i] < 0 || attrIndexes[i] > 20 || attrValues[i] == 0)
            {
                continue;
            }
            if (dbc.m_Table.GetNameBattleAttrIsProb(attrIndexes[i]) == 1)
            {
                strReturn += (string.IsNullOrEmpty(strReturn) ? string.Empty : "\n") + dbc.m_Table.GetNameBattleAttrAreaName(attrIndexes[i]) + szValueColor + attrValues[i] + "%[-]";
            }
            else
            {
                strReturn += (string.IsNullOrEmpty(strReturn) ? string.Empty : "\n") + dbc.m_Table.GetNameBattleAttrAreaName(attrIndexes[i]) + szValueColor + attrValues[i] + "[-]";
            }
        }
        return strReturn;
    }


    public static string GetFashionSkillRequestQuality(UInt32 u32id) 
    {
        int qualitytype = dbc.m_Table.GetFashionSkillRequestQuality(u32id);
        // Quality types 0 to 4 map to white, green, blue, purple and orange text; any other value
        // also returns orange.
        switch (qualitytype)
        {
            case 0:
                {
                    return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.white);
                }
            case 1:
                {
                    return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.green);
                }
            case 2:
                {
                    return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.blue);
                }
            case 3:
                {
                    return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.purple);
                }
            case 4:
                {
                    return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.orange);
                }
            default:
                {
                    return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.orange); 
                }
        }
    }

    public static string GetFashionQuality(int level)
    {
        int max = dbc.m_Table.m_csTableFashionQuality.m_i32Num;
        // Walks the fashion quality table from its last row to its first and stops at the first
        // row, counting from the end, whose max level is below the given level. That row's index
        // picks one of four fixed bracketed tags for rows 0 to 3. Example: with max levels 10, 20
        // and 30, level 25 skips row 2 and matches row 1.
        for (int i = max - 1; i >= 0; i--)
        {
            int maxLevel = dbc.m_Table.GetFashionQualityMaxLevel((uint)i);
            // A match at an index above 3 hits no case, so the loop moves on to lower rows.
            if (level > maxLevel)
            {
                switch (i)
                {
                    case 0: 
                        return "[8FC31F]"; 
                    case 1: 
                        return "[00a0e9]"; 
                    case 2: 
                        return "[A42EFF]"; 
                    case 3: 
                        return "[F39800]"; 
                }
            }
        }
        // Returned when no row's max level is below the given level.
        return "[ffffff]";
    }

    public static string GetFashionQualityName(int level)
    {
        int max = dbc.m_Table.m_csTableFashionQuality.m_i32Num;
        // Uses the same row search as GetFashionQuality but returns localized names. A level above
        // row 0's max is green, above row 1's max is blue, and so on up to orange; a level above
        // no row's max is white.
        for (int i = max - 1; i >= 0; i--)
        {
            int maxLevel = dbc.m_Table.GetFashionQualityMaxLevel((uint)i);
            if (level > maxLevel)
            {
                switch (i)
                {
                    case 0:
                        return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.green);
                    case 1:
                        return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.blue);
                    case 2:
                        return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.purple);
                    case 3:
                        return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.orange);
                }
            }
        }
        return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.white);
    }
    public static int GetFashionQualityLowMaxLevel(int level)
    {
        int max = dbc.m_Table.m_csTableFashionQuality.m_i32Num;
        // Returns the max level of the matched row, which is the lower bound of the level's tier,
        // or 0 when no row matches. With max levels 10, 20 and 30, level 25 gives 20.
        for (int i = max - 1; i >= 0; i--)
        {
            int maxLevel = dbc.m_Table.GetFashionQualityMaxLevel((uint)i);
            if (level > maxLevel)
            {
                return maxLevel;
            }
        }
        return 0;
    }
    public static int GetFashionQualityHightMaxLevel(int level)
    {
        int max = dbc.m_Table.m_csTableFashionQuality.m_i32Num;
        // Returns the max level of the row after the matched one, which is the upper bound of the
        // level's tier. With 10, 20 and 30, level 25 matches row 1 and returns row 2's 30. When no
        // row matches, row 0's max level is returned.
        for (int i = max - 1; i >= 0; i--)
        {
            int maxLevel = dbc.m_Table.GetFashionQualityMaxLevel((uint)i);
            if (level > maxLevel)
            {
                return dbc.m_Table.GetFashionQualityMaxLevel((uint)(i+1));
            }
        }
        return dbc.m_Table.GetFashionQualityMaxLevel(0);
    }
    #endregion
}
