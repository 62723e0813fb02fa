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
        // The game's overview: the template (a text asset under Resources, named without its extension) with its form
        // filled; flattening turns the fields into page content. It goes first in the final document.
        var template = Resources.Load<TextAsset>(System.IO.Path.GetFileNameWithoutExtension(templateName));
        _gameDocuments.Add(Stamp(template.bytes, stamper =>
        {
            foreach (var field in fields)
                stamper.AcroFields.SetField(field.Key, field.Value);
            stamper.FormFlattening = flatten;
        }));
        yield break;
    }

    /// <summary>Fills the bars in their colours on the first page of the last filled template.</summary>
    public void DrawRectangles(List<GraphBarInfo> bars)
    {
        int last = _gameDocuments.Count - 1;
        _gameDocuments[last] = Stamp(_gameDocuments[last], stamper =>
        {
            var canvas = stamper.GetOverContent(1);
            foreach (var bar in bars)
            {
                canvas.SetColorFill(bar.Color);
                canvas.Rectangle(bar.X1, bar.Y1, bar.X2 - bar.X1, bar.Y2 - bar.Y1);
                canvas.Fill();
            }
        });
    }

    /// <summary>A PDF file to append after the filled templates.</summary>
    public void AddPdfToList(string path)
    {
        _pdfList.Add(path);
    }

    /// <summary>Writes the filled templates and then the listed PDFs as one file, keeping their form fields.</summary>
    public void SaveFinalDocument(string path)
    {
        using (var file = new System.IO.FileStream(path, System.IO.FileMode.Create))
        {
            var copy = new iTextSharp.text.pdf.PdfCopyFields(file);
            foreach (var document in _gameDocuments)
                copy.AddDocument(new iTextSharp.text.pdf.PdfReader(document));
            foreach (var pdf in _pdfList)
                copy.AddDocument(new iTextSharp.text.pdf.PdfReader(pdf));
            copy.Close();
        }
        _gameDocuments.Clear();
        _pdfList.Clear();
    }

    private readonly List<byte[]> _gameDocuments = new List<byte[]>();
    private readonly List<string> _pdfList = new List<string>();

    /// <summary>The PDF with a change made through a stamper.</summary>
    private static byte[] Stamp(byte[] pdf, Action<iTextSharp.text.pdf.PdfStamper> change)
    {
        using (var output = new System.IO.MemoryStream())
        {
            var stamper = new iTextSharp.text.pdf.PdfStamper(new iTextSharp.text.pdf.PdfReader(pdf), output);
            change(stamper);
            stamper.Close();
            return output.ToArray();
        }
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
