public interface IFileReader
{
    /// <summary>
    /// Returns null when this reader does not have the file.
    /// </summary>
    string ReadFile(string fileName);
}
