using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using UnityEngine;
using Font = iTextSharp.text.Font;
using Image = iTextSharp.text.Image;

/// <summary>
/// Writes the PDF exports with the iTextSharp library: game overviews from templates and shot history tables.
/// </summary>
public class iTextSharpPdfService : IGameExport, IShotHistoryExport
{
    private Document _document;
    private PdfPTable _table;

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
        _document = new Document(PageSize.A4.Rotate(), 24, 24, 24, 24);
        PdfWriter.GetInstance(_document, new FileStream(path, FileMode.Create));
        _document.Open();
        if (logo != null)
        {
            var image = Image.GetInstance(logo.width, logo.height, 3, 8, LogoPixels(logo));
            image.ScaleToFit(160, 40);
            _document.Add(image);
        }
        _document.Add(new Paragraph($"{activityType}: {date}", new Font(Font.HELVETICA, 14, Font.BOLD, BaseColor.DarkGray)));
        _document.Add(new Paragraph(username, new Font(Font.HELVETICA, 10, Font.NORMAL, BaseColor.DarkGray)) { SpacingAfter = 8 });
    }

    /// <summary>
    /// The group titles over their spans, then each column's name and unit; the table keeps them as its header rows.
    /// </summary>
    public void CreateTable(List<KeyValuePair<string, int>> groupSpans, List<KeyValuePair<string, string>> headerNameUnit, List<int> columnWidths)
    {
        _table = new PdfPTable(headerNameUnit.Count) { WidthPercentage = 100, HeaderRows = 3 };
        var font = new Font(Font.HELVETICA, 8, Font.BOLD, BaseColor.White);
        var column = 0;
        foreach (var group in groupSpans)
        {
            _table.AddCell(Cell(group.Key, font, BaseColor.DarkGray, columnWidths.Contains(column), group.Value));
            column += group.Value;
        }
        AddRow(headerNameUnit.Select(header => header.Key).ToList(), BaseColor.White, Font.BOLD, BaseColor.DarkGray, columnWidths);
        AddRow(headerNameUnit.Select(header => header.Value).ToList(), BaseColor.White, Font.NORMAL, BaseColor.DarkGray, columnWidths);
    }

    public void AddClubHeader(string title, string dispersion)
    {
        var columns = _table.NumberOfColumns;
        var font = new Font(Font.HELVETICA, 9, Font.BOLD, BaseColor.DarkGray);
        _table.AddCell(Cell(title, font, BaseColor.LightGray, false, columns / 2));
        _table.AddCell(Cell(dispersion, font, BaseColor.LightGray, false, columns - columns / 2));
    }

    /// <summary>
    /// fontHeight is the font style (0 normal, 1 bold); the columns listed in columnWidths start a group and take a
    /// heavier left border.
    /// </summary>
    public void AddRow(List<string> cells, BaseColor textColor, int fontHeight, BaseColor cellColor, List<int> columnWidths)
    {
        var font = new Font(Font.HELVETICA, 8, fontHeight, textColor);
        for (var i = 0; i < cells.Count; i++)
            _table.AddCell(Cell(cells[i], font, cellColor, columnWidths.Contains(i), 1));
    }

    public void CloseCurrentTable()
    {
        _document.Add(_table);
        _table = null;
    }

    public void AddNotes(string notes)
    {
        _document.Add(new Paragraph("NOTES", new Font(Font.HELVETICA, 10, Font.BOLD, BaseColor.DarkGray)) { SpacingBefore = 12 });
        _document.Add(new Paragraph(notes, new Font(Font.HELVETICA, 9, Font.NORMAL, BaseColor.DarkGray)));
    }

    public void CloseDocument()
    {
        _document.Close();
        _document = null;
    }

    private static PdfPCell Cell(string text, Font font, BaseColor background, bool startsGroup, int colspan)
    {
        return new PdfPCell(new Phrase(text, font))
        {
            Colspan = colspan,
            BackgroundColor = background,
            HorizontalAlignment = Element.ALIGN_CENTER,
            BorderColor = BaseColor.Gray,
            BorderWidth = 0.25f,
            BorderWidthLeft = startsGroup ? 1.5f : 0.25f
        };
    }

    /// <summary>The logo's pixels as RGB rows from the top, as the PDF image takes them (texture rows start at the bottom).</summary>
    private static byte[] LogoPixels(Texture2D logo)
    {
        var pixels = logo.GetPixels32();
        var data = new byte[logo.width * logo.height * 3];
        for (var y = 0; y < logo.height; y++)
            for (var x = 0; x < logo.width; x++)
            {
                var pixel = pixels[(logo.height - 1 - y) * logo.width + x];
                var i = (y * logo.width + x) * 3;
                data[i] = pixel.r;
                data[i + 1] = pixel.g;
                data[i + 2] = pixel.b;
            }
        return data;
    }
}
