/*
 * Drives this object forward or back along its own heading through a helper GameObject: Foward,
 * back and ReV set v to 1, -1 or 0, and Update moves the helper and copies its position here.
 */
using UnityEngine;
/// <summary>
/// 这只是一个测试脚本-客户端要根据需求编写
/// </summary>
public class TankMoveController : MonoBehaviour {
    public float moveSpeed = 20.0f;
    public float rotSpeed = 50.0f;
    private Rigidbody rbody;
    private Transform tr;
    float h;
    float v;

    GameObject targetObj;

    public static TankMoveController Instance;
    void Awake()
    {
        Instance = this;
        targetObj = new GameObject();
        targetObj.transform.position = transform.position;
    }

    public void Foward()
    {
        v = 1;
    }

    // 后退
    public void back()
    {
        v = -1;
    }

    // 停止移动
    public void ReV()
    {
        v = 0;
    }
    void Update()
    {
        // The helper takes only this object's yaw and keeps its own pitch and roll, so movement
        // follows the heading.
        targetObj.transform.rotation = Quaternion.Euler(targetObj.transform.eulerAngles.x, transform.eulerAngles.y, targetObj.transform.eulerAngles.z);
        // Speed is moveSpeed * 0.25 units a second, which is 5 with the default 20, or about 0.17
        // units per frame at 30 frames a second.
        targetObj.transform.Translate(Vector3.forward * v * moveSpeed * Time.deltaTime * 0.25f);
        transform.position = targetObj.transform.position;

    }
}
