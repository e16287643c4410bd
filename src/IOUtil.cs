using System.IO;

/// <summary>
/// 文件读写工具
/// </summary>
public static class IOUtil
{
    /// <summary>
    /// 读取整个文件
    /// </summary>
    public static byte[] GetBuffer(string fullPath)
    {
        return File.ReadAllBytes(fullPath);
    }
}
