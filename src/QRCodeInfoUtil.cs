using LitJson;
using UnityEngine;

/// <summary>
/// A movie scanned from a QR code by the Java side, to play in the headset.
/// </summary>
public class QRCodeInfoUtil
{
    public static bool isInVRMode()
    {
        return CommuInterface.getJavaClass().CallStatic<bool>("isInVRMode");
    }

    /// <summary>
    /// Takes the scanned movie, if any, as the current movie and raises ExistQRCodeInfoFlag.
    /// </summary>
    public static void getQRCodeInfo()
    {
        string json = CommuInterface.getJavaClass().CallStatic<string>("getQRCodeInfo");
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        // The item is not in any tab.
        CurrentMovie.getInstance().CurrentMv = JsonUtils.jsonToMovieVo(JsonMapper.ToObject(json), string.Empty);
        GlobalParameter.getInstance().ExistQRCodeInfoFlag = true;
    }
}
