using UnityEngine;

/// <summary>
/// 全局初始化，跨场景保存的数据
/// </summary>
public class GlobalInit : MonoBehaviour
{
    public static GlobalInit Instance { get; private set; }

    /// <summary>
    /// 上一局游戏得分
    /// </summary>
    public int LastGameScore { get; set; }

    /// <summary>
    /// 当前游戏场景
    /// </summary>
    public GameType CurrGameScene { get; set; }

    /// <summary>
    /// 返回大厅后需要重新加载的游戏场景
    /// </summary>
    public GameType NeedRelodScene { get; set; }

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 获取自定义Shader（如 Custom_TwoSideDiffuseAlphaTest 对应 "Custom/TwoSideDiffuseAlphaTest"）
    /// </summary>
    public Shader GetCustomShader(CustomShaderType type)
    {
        return Shader.Find(type.ToString().Replace('_', '/'));
    }
}
