/*
 * Holds static configuration for a VR media client: server endpoint URLs built from one host,
 * category and page codes, video type strings, and tables that map a video type to a scene name
 * and a display label. Callers read the fields directly and use the static getters to pick a
 * scene, a per-page item count, or a type by list position. Every member is static and most are
 * writable, so a reassignment is seen by all readers.
 */
using System.Collections.Generic;
using UnityEngine;

public class SystemConfig {

    

    /// <summary>
    /// The host comes from the environment variable when it is set, else the default; the URLs
    /// below are concatenated once during static initialization, so changing HTTPHost afterwards
    /// does not update them.
    /// </summary>
    public static string HTTPHost = System.Environment.GetEnvironmentVariable("VR_MEDIA_HOST") ?? "http://vr-media.example/";
    /// <summary>
    /// The page size of 100 is fixed inside this query string and does not follow PAGESIZE.
    /// </summary>
    public static string CategoryItemURL = HTTPHost+"VRServer/API/V1/CategoryItem?pageSize=100";
    public static string RecommendURL = HTTPHost+"VRServer/API/V1/Recommend";
    public static string UpgradeURL = HTTPHost+ "VRServer/API/V1/Upgrade";
    public static string CategoryURL = HTTPHost + "VRServer/API/V1/Category";
    public static string WelcomeInfoURL = HTTPHost + "VRServer/API/V1/WelcomePage";
    public static string PlayHistoryURL = HTTPHost + "VRServer/API/V1/PlayHistoryItem?pageSize=100";
    public static string LatestItemURL = HTTPHost + "VRServer/API/V1/LatestItem";
    public static string ItemDetailURL = HTTPHost + "VRServer/API/V1/ItemDetail";
    public static string PlayReportURL = HTTPHost + "VRServer/API/V1/ItemPlayed";
    public static string PlayUrl =  HTTPHost + "VRServer/API/V1/PlayUrl";
    public static string TopicUrl = HTTPHost + "VRServer/API/V1/Topic";
    public static string SettingsURL = HTTPHost + "VRServer/API/V1/TouchedMenu";

    public static string LocalURLHost = "http://172.16.15.141:7903/";
    /// <summary>
    /// These local paths are relative and need LocalURLHost prefixed before use.
    /// </summary>
    public static string LocalCategory = "VRServer/API/V1/Category";
    public static string LocalCategoryItem = "VRServer/API/V1/CategoryItem?pageSize=100";

    public static string TJCode = "VR_TJ";
    public static string ZBCode = "VR_ZBZQ";
    public static string HistoryCode = "VR_HISTORY";
    public static string CollectionCode = "VR_COLLECTION";
    public static string DSJCode = "VR_DSJ";
    public static string HOTCAST = "VR_HOTCAST";
    public static string BDBFCode = "VR_BDBF";
    public static string BDBFAlbum = "BDBF_ALBUM";
    public static string BDBFImport = "BDBF_IMPORT";
    public static string VRASSISTCode = "VR_BDZQ";
    public static string ACCOUNTCode = "Account";

    public static string HTPage = "Horizontal";
    public static string STPage = "Vertical";
    public static string TJPage = "TJ";

    public static string DefaultSortKey = "update";
    public static int PAGESIZE = 100;

    public static string LIVE2D = "LIVE2D";//直播
    public static string VOD3603D = "360-3d";//vod 3603d
    public static string VOD360 = "360";//360
    public static string VOD3DSX = "SX3D";//上下3D

    //页面上特转用数据类型
    public static string AD_MENU = "ad";
    public static string TOPIC_MENU = "topic";
    public static string TOPIC_SEP = "+";   //动作分隔符：播放器+专题ID

    public static int MenuPosDiff = 440; //显示在指定位置

    public enum VRDevice {
        Cardboard,
        GearVr,
        IdeaLens,
        XiaoMi,
        Deepoon,
        SELF_QUEST,
    }
    /// <summary>
    /// Defaults to Cardboard until code elsewhere assigns another device.
    /// </summary>
    public static SystemConfig.VRDevice CurrentVRDevice = SystemConfig.VRDevice.Cardboard;
    //是否显示加载提示
    public static bool DrawHelp = false;

    /// <summary>
    /// Static initializers run in textual order, so VOD3603D, LIVE2D and VOD3DSX are already set
    /// here; several types share a scene, for example "180" and "live_360" both load 360MoviePlay.
    /// </summary>
    private static Dictionary<string, string> sceneMap = new Dictionary<string, string>(){
        {"2D","2DMoviePlay"},
        {"3D","3DMoviePlay"},
        {"360","360MoviePlay"},
        {VOD3603D,"360MoviePlay"},
        {"live_360","360MoviePlay"},
        {LIVE2D,"2DMoviePlay"},
        {VOD3DSX,"3DMoviePlay"},
        {"180","360MoviePlay"}
    };

    private static Dictionary<string, string> videoTypeDesc = new Dictionary<string, string>(){
        {"2D","2D"},
        {"3D","左右3D"},
        {VOD3DSX,"上下3D"},
        {"180","180"},
        {"360","360"},
        {VOD3603D,"3603D"}
    };
    
    /// <summary>
    /// Array order defines the index used by the getters below: index 2 gives "SX3D".
    /// </summary>
    private static string[] videoType = { "2D", "3D", VOD3DSX, "180", "360", VOD3603D };
    /// <summary>
    /// "Horizontal" or "Vertical" gives 12, "TJ" gives 6, and any other name, including null, gives
    /// 3.
    /// </summary>
    public static int getPageItemSize(string pageName)
    {
        int size = 3;
        if (pageName == HTPage || pageName == STPage)
        {
            size = 12;
        }
        else if (pageName == TJPage)
        {
            size = 6;
        }
        return size;
    }
    public static string getScene(string type){
        // A type missing from sceneMap throws KeyNotFoundException rather than returning a
        // default.
        return sceneMap[type];
    }
    public static string getVideoDesc(string type){
        return videoTypeDesc[type];
    }
    public static string getVideoTypeByIndex(int index)
    {
        // Valid indexes are 0 to 5; anything else throws IndexOutOfRangeException.
        return videoType[index];
    }
    public static string getVideoDescByIndex(int index)
    {
        // Every videoType entry has a key in videoTypeDesc, so a valid index always resolves to a
        // label.
        return getVideoDesc(getVideoTypeByIndex(index));
    }
}
