using UnityEngine;

/// <summary>
/// Texts of Resources/Localization.csv: a Key column, then one column per language name.
/// </summary>
public class LocalizationService
{
    private static LocalizationService instance;

    public static LocalizationService Instance
    {
        get { return instance ?? (instance = new LocalizationService()); }
    }

    public string Localization;

    // [column, row]; row 0 is the header.
    private string[,] grid;

    /// <summary>
    /// An unknown key or language gives the key itself.
    /// </summary>
    public string GetTextByKeyWithLocalize(string key, string language)
    {
        if (grid == null)
        {
            grid = CSVReader.SplitCsvGrid(Resources.Load<TextAsset>("Localization").text);
        }

        for (int column = 1; column < grid.GetLength(0); column++)
        {
            if (grid[column, 0] != language)
                continue;

            for (int row = 1; row < grid.GetLength(1); row++)
            {
                if (grid[0, row] == key)
                    return grid[column, row] ?? key;
            }
        }
        return key;
    }
}
