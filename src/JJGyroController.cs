using UnityEngine;

/// <summary>
/// 狙击镜摄像机的陀螺仪控制，与GyroController相同
/// </summary>
public class JJGyroController : GyroController
{
}
