/// <summary>
/// Static build settings (orientation flag, names, package ids and keys). AndroidMainfestScript
/// copies them into its fields when its instance is constructed.
/// </summary>
public class AndroidMainfestConfig
{
    public static bool islandscape = true;         //支持横屏竖屏方向
    /// <summary>
    /// 下面三个不用理会
    /// </summary>
    public static string companeName = "aaaaaaaaaaa";
    public static string productName = "aaaaaaaaaaa";
    public static string packageName = "aaaaaaaaaaa";
    public static string umentKey = "aaaaaaaaaaa";

    public static string chinese_productName = "植物怒怼僵尸王"; //游戏名称
    public static string chinese_packageName = "com.test.zwndjsw";
    public static string chinese_umentKey = "aaaaaaaaaaa";
}
