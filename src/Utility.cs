/*
 * Checks strings against regular expressions; the URL check passes a fixed pattern to the general
 * matcher, which returns false for null or blank input.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class Utility 
{
    #region 驗證打字格式
    /// <summary>
    /// 驗證輸入的是否為網址格式
    /// </summary>
    /// <param name="strValue">呼叫者輸入的值</param>
    /// <returns>輸入值是否為網址格式</returns>
    public static bool CheckIsUrlFormat(string strValue)
    {
        return CheckIsFormat(@"^(http://)?([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?$", strValue);
    }

    /// <summary>
    /// 驗證輸入值是否符合參考資料
    /// </summary>
    /// <param name="strRegex">參考資料</param>
    /// <param name="strValue">呼叫者輸入的值</param>
    /// <returns>呼叫者輸入的值是否符合參考資料</returns>
    public static bool CheckIsFormat(string strRegex, string strValue)
    {
        if (strValue == null || strValue.Trim() == string.Empty)
            return false;

        Regex regex = new Regex(strRegex);
        return regex.IsMatch(strValue);
    }
    #endregion 驗證打字格式

}
