using System.IO;

public class FileUtils
{
    /// <summary>
    /// The whole text of a small settings file; "" when it does not exist.
    /// </summary>
    public static string LoadFileForPlayRate(string path)
    {
        if (!File.Exists(path))
        {
            return string.Empty;
        }
        return File.ReadAllText(path);
    }

    public static void WriteFile(string path, string content, bool append)
    {
        if (append)
        {
            File.AppendAllText(path, content);
        }
        else
        {
            File.WriteAllText(path, content);
        }
    }
}
