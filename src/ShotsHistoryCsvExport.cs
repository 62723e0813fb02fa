using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using UnityEngine;

/// <summary>
/// Writes the shot history table as a CSV file: the same table as the PDF, as the PDF generator lays it out, one line
/// per row (colours and the logo are left out).
/// </summary>
public class ShotsHistoryCsvExport : ExportController, IShotHistoryExport
{
    private readonly List<string> _lines = new List<string>();
    private string _path;

    public void Export(string activityType, string date, string playerName, string notes, List<SessionDataSort> sessionDataSort)
    {
        var path = GenerateDocumentPath("ShotsHistory", "csv");
        ShotsHistoryPdfExportGenerator.GenerateShotsHistoryPdf(this, path, activityType, date, playerName, notes, sessionDataSort);
        FinalizeExport(path);
    }

    void IShotHistoryExport.CreateDocument(string path, string activityType, string date, string username, Texture2D logo)
    {
        _path = path;
        _lines.Clear();
        AddLine(activityType, date);
        AddLine(username);
    }

    void IShotHistoryExport.CreateTable(List<KeyValuePair<string, int>> groupSpans, List<KeyValuePair<string, string>> headerNameUnit, List<int> columnWidths)
    {
        AddLine(groupSpans.SelectMany(group => new[] { group.Key }.Concat(Enumerable.Repeat("", group.Value - 1))).ToArray());
        AddLine(headerNameUnit.Select(header => header.Key).ToArray());
        AddLine(headerNameUnit.Select(header => header.Value).ToArray());
    }

    void IShotHistoryExport.AddClubHeader(string title, string dispersion)
    {
        AddLine(title, dispersion);
    }

    void IShotHistoryExport.AddRow(List<string> cells, BaseColor textColor, int fontHeight, BaseColor cellColor, List<int> columnWidths)
    {
        AddLine(cells.ToArray());
    }

    void IShotHistoryExport.CloseCurrentTable()
    {
    }

    void IShotHistoryExport.AddNotes(string notes)
    {
        AddLine("NOTES", notes);
    }

    void IShotHistoryExport.CloseDocument()
    {
        File.WriteAllLines(_path, _lines);
    }

    /// <summary>A field with a comma, quote or line break goes in quotes, its quotes doubled.</summary>
    private void AddLine(params string[] fields)
    {
        _lines.Add(string.Join(",", fields.Select(field => field.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? field : "\"" + field.Replace("\"", "\"\"") + "\"")));
    }
}
