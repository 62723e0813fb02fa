/*
 * Writes a shot-history PDF. It takes a file path from ExportController, lets
 * ShotsHistoryPdfExportGenerator fill it through an iTextSharpPdfService, and then passes the same
 * path to FinalizeExport.
 */
using System.Collections.Generic;

public class ShotsHistoryPdfExportController : ExportController
{
    private readonly IShotHistoryExport _service;

    public ShotsHistoryPdfExportController() => _service = new iTextSharpPdfService();

    public void ExportShotsHistory(string activityType, string date, string username, string notes, List<SessionDataSort> sessionDataSort)
    {
        var pathToPdf = GenerateDocumentPath("ShotsHistory", "pdf");

        ShotsHistoryPdfExportGenerator.GenerateShotsHistoryPdf(_service, pathToPdf, activityType, date, username, notes, sessionDataSort);

        FinalizeExport(pathToPdf);
    }
}
