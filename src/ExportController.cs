using System;

/// <summary>
/// Base of the exports: names the output file and hands the finished file to the user.
/// </summary>
public class ExportController
{
    protected string GenerateDocumentPath(string baseName, string extension)
    {
        throw new NotImplementedException("[improve]");
    }

    protected void FinalizeExport(string path)
    {
        throw new NotImplementedException("[improve]");
    }
}
