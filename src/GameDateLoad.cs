/*
 * LoadLanguage returns a new set of tables on each call and does not fill _dicAllWords. ReadTable
 * turns one file's text into rows, taking cells from CSVFileHelper.GetRow.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 读取数据表：Resources/Data/语言/ 下每个表一个 CSV 文件。
/// 第一行是列名，第一列是行 id；结果为 表名 -> 行 id -> 列名 -> 内容。
/// </summary>
public class GameDateLoad : Singleton<GameDateLoad>
{
    //当前语言的所有数据表
    public Dictionary<string, Dictionary<int, Dictionary<string, string>>> _dicAllWords;

    private GameDateLoad()
    {
    }

    public Dictionary<string, Dictionary<int, Dictionary<string, string>>> LoadLanguage(gLanguageType _Type)
    {
        Dictionary<string, Dictionary<int, Dictionary<string, string>>> allTables = new Dictionary<string, Dictionary<int, Dictionary<string, string>>>();
        foreach (TextAsset table in Resources.LoadAll<TextAsset>("Data/" + _Type))
        {
            // Add throws if two loaded assets share a name.
            allTables.Add(table.name, ReadTable(table.text));
        }
        return allTables;
    }

    private static Dictionary<int, Dictionary<string, string>> ReadTable(string text)
    {
        Dictionary<int, Dictionary<string, string>> rows = new Dictionary<int, Dictionary<string, string>>();
        string[] columns = null;
        foreach (string rawLine in text.Split('\n'))
        {
            // Trimming \r lets files with CRLF line ends parse the same as LF ones.
            string line = rawLine.TrimEnd('\r');
            if (line.Trim().Length == 0)
            {
                continue;
            }
            string[] cells = CSVFileHelper.GetRow(line);
            if (columns == null)
            {
                columns = cells;
                continue;
            }
            Dictionary<string, string> row = new Dictionary<string, string>();
            // Extra cells are dropped and missing ones leave their column out: a header of three
            // cells and a line of two give a row with only the first two columns.
            for (int i = 0; i < columns.Length && i < cells.Length; i++)
            {
                row[columns[i]] = cells[i];
            }
            // A duplicate or non-numeric id throws.
            rows.Add(int.Parse(cells[0]), row);
        }
        return rows;
    }
}
