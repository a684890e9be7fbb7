/*
 * Checks user-entered text. IllegalCharacter flags any character outside the CJK unified
 * ideographs, ASCII digits, Latin letters and the hyphen, and IsChineseLetter supplies the
 * ideograph range check. CheckStringLength compares the byte length of a string under the default
 * encoding against a limit.
 */
using System;
using System.Text;

/// <summary>
/// 用于验证输入字符串是否合法
/// </summary>
class StringFilter
{

    /// <summary>
    /// 验证字符串不允许有禁用字符
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static bool IllegalCharacter(string str)
    {
        //获取用户的输入并转换为小写 
        char[] letters = str.ToLower().ToCharArray();
        // Codes 48–57 are digits, 97–122 lowercase letters, 65–90 uppercase letters and 45 the
        // hyphen. The loop returns true at the first character in none of these ranges and false
        // otherwise, including for empty input.
        for (int i = 0; i < letters.Length; i++)
        {
            //取得ascii值 

            int ascii = Convert.ToInt32(letters[i]);
            // 判断是不是中文字符

            if (!IsChineseLetter(ascii))
            {
                //判断是不是数字 

                if (ascii < 48 || ascii > 57)
                {
                    //判断是不是字母 

                    if (ascii < 97 || ascii > 122)
                    {
                        if (ascii < 65 || ascii > 90)
                        {
                            if (ascii != 45)
                                // 如果都不是出现禁用字符 

                                return true;
                        }
                    }

                }

            }
        }
        return false;
    }
    /// <summary>
    /// 是否处于中文范围
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    protected static bool IsChineseLetter(int code)
    {
        // Both ends of the range from 0x4E00 to 0x9FFF count as ideographs.
        int chinaFirst = Convert.ToInt32("4e00", 16); //汉字编码起始 十六进制 转10
        int chinaEnd = Convert.ToInt32("9fff", 16); //汉字编码结束
        if (code >= chinaFirst && code <= chinaEnd)
            return true;
        return false;
    }
    /// <summary>
    /// 检查传入的字符串长度，如果在指定的范围内，返回true
    /// </summary>
    /// <param name="szSrc"></param>
    /// <param name="uiLength"></param>
    /// <returns></returns>
    bool CheckStringLength(string szSrc, uint uiLength)
    {
        // Counts bytes, not characters, under Encoding.Default, so a multi-byte character uses
        // more than one unit of uiLength; a byte count equal to the limit passes.
        int leng = Encoding.Default.GetBytes(szSrc.ToCharArray()).Length;
        return leng <= uiLength;
    }
}
