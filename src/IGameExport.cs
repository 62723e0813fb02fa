using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Writes a game's export: fills a PDF form template, draws bars on it and joins the listed PDFs into one file.
/// </summary>
public interface IGameExport
{
    IEnumerator AddAndFillTemplate(string templateName, Dictionary<string, string> fields, bool flatten);
    void DrawRectangles(List<GraphBarInfo> bars);
    void AddPdfToList(string path);
    void SaveFinalDocument(string path);
}
