using System.Collections.Generic;
using System.IO;

public static class FileService
{
    private static readonly List<IFileReader> smFileReaders = new List<IFileReader>();

    public static void AddFileReader(IFileReader reader)
    {
        smFileReaders.Add(reader);
    }

    /// <summary>
    /// Asks the readers in the order they were added and returns the first text found.
    /// </summary>
    public static string ReadFile(string fileName)
    {
        foreach (IFileReader reader in smFileReaders)
        {
            string text = reader.ReadFile(fileName);
            if (text != null)
            {
                return text;
            }
        }

        throw new FileNotFoundException("No file reader has the file " + fileName, fileName);
    }
}
