using System.Collections.Generic;
using iTextSharp.text;
using UnityEngine;

/// <summary>
/// Writes the shot history as a PDF table: a header, one block of rows per club and optional notes.
/// </summary>
public interface IShotHistoryExport
{
    void CreateDocument(string path, string activityType, string date, string username, Texture2D logo);
    void CreateTable(List<KeyValuePair<string, int>> groupSpans, List<KeyValuePair<string, string>> headerNameUnit, List<int> columnWidths);
    void AddClubHeader(string title, string dispersion);
    void AddRow(List<string> cells, BaseColor textColor, int fontHeight, BaseColor cellColor, List<int> columnWidths);
    void CloseCurrentTable();
    void AddNotes(string notes);
    void CloseDocument();
}
