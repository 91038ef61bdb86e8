using System.IO;

public static class DirectoryExtension
{
    /// <summary>Deletes a folder with all it holds, read-only files included.</summary>
    public static void DeleteDirectory(string path)
    {
        foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
        {
            // Clears read-only attributes first, because Directory.Delete fails on read-only
            // files.
            File.SetAttributes(file, FileAttributes.Normal);
        }
        Directory.Delete(path, true);
    }
}
