using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of the exports: names the output file and hands the finished file to the user.
/// </summary>
public class ExportController
{
    /// <summary>A new file under persistentDataPath: the base name and the time, numbered when that name is taken.</summary>
    protected string GenerateDocumentPath(string baseName, string extension)
    {
        var name = $"{baseName}_{DateTime.Now:yyyyMMdd_HHmmss}";
        var path = Path.Combine(Application.persistentDataPath, $"{name}.{extension}");
        for (var n = 2; File.Exists(path); n++)
            path = Path.Combine(Application.persistentDataPath, $"{name}_{n}.{extension}");
        return path;
    }

    /// <summary>Opens the finished file with the system's viewer, from where the user keeps or shares it.</summary>
    protected void FinalizeExport(string path)
    {
        Application.OpenURL(new Uri(path).AbsoluteUri);
    }
}
