using System;
using System.IO;

/// <summary>Puts a settings file back as it was, or removes it and its new folder when there were none.</summary>
public sealed class SettingsFile : IDisposable
{
    private readonly string path;
    private readonly byte[] before;
    private readonly bool hadFolder;

    public SettingsFile(string path, params string[] lines)
    {
        this.path = path;
        before = File.Exists(path) ? File.ReadAllBytes(path) : null;
        hadFolder = Directory.Exists(Path.GetDirectoryName(path));
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllLines(path, lines);
    }

    public void Dispose()
    {
        if (!hadFolder)
        {
            Directory.Delete(Path.GetDirectoryName(path), true);
        }
        else if (before == null)
        {
            File.Delete(path);
        }
        else
        {
            File.WriteAllBytes(path, before);
        }
    }
}
