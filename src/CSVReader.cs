/*
 * Turns CSV text into a string grid by splitting lines on any newline style and fields by regex,
 * then unescaping doubled quotes.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;

public class CSVReader
{
    public static string[,] SplitCsvGrid(string csvText)
    {
        string[] lines = Regex.Split(csvText, "\r\n|\r|\n");
        int colCount = 0;
        for (int i = 0; i < lines.Length; i++)
        {
            var cols = SplitCsvLine(lines[i]);
            colCount = Mathf.Max(colCount, cols.Length);
        }


        // The grid is indexed [column, row]; the extra row and cells past a short line's end stay
        // null.
        string[,] outputGrid = new string[colCount, lines.Length + 1];


        for (int i = 0; i < lines.Length; i++)
        {
            var arr = SplitCsvLine(lines[i]);
            for (int j = 0; j < arr.Length; j++)
            {
                outputGrid[j, i] = arr[j];
                outputGrid[j, i] = outputGrid[j, i].Replace("\"\"", "\"");
            }
        }
        return outputGrid;
    }

    public static string[] SplitCsvLine(string line)
    {
        // Each match is one field plus its optional comma: an empty field before a comma, a quoted
        // field, or a bare one. For example, a,,"b""c" gives a, an empty field, and b""c.
        return (from System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(
                    line,
                    @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)", System.Text.RegularExpressions.RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }
}
