/*
 * Splits one CSV line into cells, rejoining pieces that belong to a single quoted cell, then
 * strips the outer quotes and turns doubled quotes into single ones. GetRow first splits on every
 * comma. A piece with an odd number of quotes opens a quoted cell, and the pieces after it are
 * joined back with commas until one ends in a quote and the running quote count is even.
 * RemoveQuotes then changes the joined cells in place.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CSV文件辅助类
/// </summary>
public class CSVFileHelper
{
    public static string[] GetRow(string line)
    {
        string[] rowArr = line.Split(',');
        List<string> arrList = new List<string>();
        int total = 0;
        int startIndex = 0;
        bool isComplete = false;
        for (int i = 0; i < rowArr.Length; i++)
        {
            //如果该字符串中不存在引号，则认为该字符串是完整的，可以直接添加至数组中
            if (rowArr[i].IndexOf("\"") == -1 || (!isComplete && rowArr[i][0] != '\"'))
            {
                arrList.Add(rowArr[i]);
                continue;
            }
            //存在引号，但是该引号位于字符串的末尾或者开始，完整性不变，添加时需要去掉引号
            //统计引号的个数
            total = 0;
            foreach (var item in rowArr[i])
            {
                if (item == '\"')
                {
                    total++;
                }
            }
            // An even count means the quoted cell held no comma, so `"a"` stays as one cell. For
            // the line x,"a,b",y the piece `"a` has one quote and opens a cell. `b"` brings the
            // count to 2 and ends in a quote, so the two pieces join into `"a,b"`.
            if (total % 2 == 0)
            {
                arrList.Add(rowArr[i]);
            }
            else
            {
                isComplete = true;
                startIndex = i;
                // total keeps counting from the opening piece, so the cell closes only when the
                // quotes across all joined pieces balance. If no piece closes it, the pieces from
                // startIndex onward are not added.
                for (i++; i < rowArr.Length; i++)
                {
                    //统计引号的个数
                    foreach (var item in rowArr[i])
                    {
                        if (item == '\"')
                        {
                            total++;
                        }
                    }
                    if (rowArr[i].Length > 0 && rowArr[i][rowArr[i].Length - 1] == '\"' && total % 2 == 0)
                    {
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        for (; startIndex <= i; startIndex++)
                        {
                            sb.Append(rowArr[startIndex]);
                            if (startIndex != i)
                            {
                                sb.Append(",");
                            }
                        }
                        arrList.Add(sb.ToString());
                        break;
                    }
                }
            }
        }
        return RemoveQuotes(arrList.ToArray());
    }

    /// <summary>
    /// 去除数组中的引号
    /// </summary>
    /// <param name="strs"></param>
    /// <returns></returns>
    private static string[] RemoveQuotes(string[] strs)
    {
        for (int i = 0; i < strs.Length; i++)
        {
            //如果值仅为两个引号，则说明让一个单元格为空字符串，则赋值为空字符串即可。
            if (strs[i] == "\"\"")
            {
                strs[i] = string.Empty;
            }
            else
            {
                // A length above 2 keeps a lone quote unchanged, so `"ab"` becomes ab. The Replace
                // step then turns `say ""hi""` into `say "hi"`.
                if (strs[i].Length > 2 && strs[i][0] == '\"' && strs[i][strs[i].Length - 1] == '\"')
                {
                    strs[i] = strs[i].Substring(1, strs[i].Length - 2);
                }
                //双引号专为单引号
                strs[i] = strs[i].Replace("\"\"", "\"");
            }
        }
        return strs;
    }
}
