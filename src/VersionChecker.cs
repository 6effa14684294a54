/// <summary>
/// The app version sent with every server request.
/// </summary>
public class VersionChecker
{
    public static string curVersion = "0.9.14.0";
}
