using System.IO;

/// <summary>
/// File and folder helpers of the update and download code.
/// </summary>
public static class PathUtility
{
    public static bool CheckFileExist(string path)
    {
        return File.Exists(path);
    }

    public static void CreateDirIfNotExist(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public static void DeleteFileIfExist(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
}
