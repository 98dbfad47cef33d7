using System;
using System.IO;

/// <summary>
/// Writes a file for a test and puts back what was there: the old content, or no file and none of
/// the folders that had to be made for it.
/// </summary>
public sealed class PutBackFile : IDisposable
{
    private readonly string path;
    private readonly byte[] before;
    private readonly string createdFolder;

    public PutBackFile(string path, params string[] lines)
    {
        this.path = path;
        before = File.Exists(path) ? File.ReadAllBytes(path) : null;
        for (string folder = Path.GetDirectoryName(path); !Directory.Exists(folder); folder = Path.GetDirectoryName(folder))
        {
            createdFolder = folder;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllLines(path, lines);
    }

    public void Dispose()
    {
        if (createdFolder != null)
        {
            Directory.Delete(createdFolder, true);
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
