using System;
using System.Collections;
using System.Collections.Generic;
using iTextSharp.text;
using UnityEngine;

/// <summary>
/// Writes the PDF exports with the iTextSharp library: game overviews from templates and shot history tables.
/// </summary>
public class iTextSharpPdfService : IGameExport, IShotHistoryExport
{
    public IEnumerator AddAndFillTemplate(string templateName, Dictionary<string, string> fields, bool flatten)
    {
        throw new NotImplementedException("[improve]");
    }

    public void DrawRectangles(List<GraphBarInfo> bars)
    {
        throw new NotImplementedException("[improve]");
    }

    public void AddPdfToList(string path)
    {
        throw new NotImplementedException("[improve]");
    }

    public void SaveFinalDocument(string path)
    {
        throw new NotImplementedException("[improve]");
    }

    public void CreateDocument(string path, string activityType, string date, string username, Texture2D logo)
    {
        throw new NotImplementedException("[history]");
    }

    public void CreateTable(List<KeyValuePair<string, int>> groupSpans, List<KeyValuePair<string, string>> headerNameUnit, List<int> columnWidths)
    {
        throw new NotImplementedException("[history]");
    }

    public void AddClubHeader(string title, string dispersion)
    {
        throw new NotImplementedException("[history]");
    }

    public void AddRow(List<string> cells, BaseColor textColor, int fontHeight, BaseColor cellColor, List<int> columnWidths)
    {
        throw new NotImplementedException("[history]");
    }

    public void CloseCurrentTable()
    {
        throw new NotImplementedException("[history]");
    }

    public void AddNotes(string notes)
    {
        throw new NotImplementedException("[history]");
    }

    public void CloseDocument()
    {
        throw new NotImplementedException("[history]");
    }
}
