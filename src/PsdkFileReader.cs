/*
 * Returns the string the PSDK manager gives for the named asset file.
 */
using TabTale.Plugins.PSDK;

public class PsdkFileReader : IFileReader
{
    public string ReadFile(string fileName)
    {
        return PSDKMgr.Instance.GetAssetFile(fileName);
    }
}
