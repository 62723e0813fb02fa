using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the mini scoreboard; each Text in _columns is one cell.
/// </summary>
public class MiniScoreBoardRow : MonoBehaviour
{
    [SerializeField] private Text[] _columns;

    /// <summary>
    /// Fill a row at a specific column index
    /// </summary>
    /// <param name="whichColumn">index of column, doesn't need to be 0, can be 1 for second index for same row</param>
    public void FillInRowAtColumn(int whichColumn, string newData)
    {
        // Indexes outside the column array are ignored, so callers can pass any value without an
        // exception.
        if (whichColumn < 0 || whichColumn >= _columns.Length) return;
        _columns[whichColumn].text = newData;
    }
}
