/// <summary>
/// 路径工具
/// </summary>
public static class PathUtil
{
    /// <summary>
    /// 本地资源目录（由安卓端 unityGetPath 提供）
    /// </summary>
    public static string LocalFileDir;
}
