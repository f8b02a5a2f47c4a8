using System.Collections.Generic;
using cslib;
using UnityEngine;

/// <summary>
/// A tab-separated text table: the first row names the columns, and every other row is keyed by
/// its first cell.
/// </summary>
public class TextData : ExcelLoader
{
    Dictionary<string, int> _columns = new Dictionary<string, int>();
    Dictionary<string, int> _rows = new Dictionary<string, int>();

    public TextData(TextAsset asset)
    {
        SetData(asset.text);
    }

    /// <summary>
    /// Null when the key or the column is not in the table. When a key repeats, its last row wins.
    /// </summary>
    public string GetData(string key, string column)
    {
        int row, col;
        if (!_rows.TryGetValue(key, out row) || !_columns.TryGetValue(column, out col))
        {
            return null;
        }
        return _file_data[row * column_count + col];
    }

    protected override bool FillData()
    {
        _columns.Clear();
        _rows.Clear();
        for (int col = 0; col < column_count; ++col)
        {
            if (_file_data[col] != null)
            {
                _columns[_file_data[col]] = col;
            }
        }
        // A trailing row with fewer cells than the header is left out.
        for (int row = 1; (row + 1) * column_count <= _file_data.Count; ++row)
        {
            string key = _file_data[row * column_count];
            if (key != null)
            {
                _rows[key] = row;
            }
        }
        return true;
    }
}
