/*
 * Each frame, places myUIPoint where CrossPoint appears on screen, converting the main camera's
 * screen point into the UI camera's world space.
 */
using UnityEngine;

/// <summary>
/// 按理说放在ui上 但是当前不是ui 所以 写一个同步于主摄
/// </summary>
public class ZombieAimHit : MonoBehaviour {
    public Transform CrossPoint;
    public Transform myUIPoint;
    private Transform target;
    Vector3 pos;
    Vector3 pos1;

    Camera uCamera;
    Camera mCamera;
    void Start ()
    {
        uCamera = GameObject.Find("UICamera").GetComponent<Camera>();
    }
    void Update () {
        pos = Camera.main.WorldToScreenPoint(CrossPoint.position);
        pos1 = uCamera.ScreenToWorldPoint(pos);
        // The depth is forced to 0 after the conversion.
        pos1.z = 0;
        myUIPoint.position = pos1;
    }
}
