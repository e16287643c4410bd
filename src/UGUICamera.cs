/*
 * Publishes this object's Camera through a static Instance set in Awake.
 */
using UnityEngine;

public class UGUICamera : MonoBehaviour
{

    public static UGUICamera Instance;

    public Camera Camera { get; private set; }

    void Awake()
    {
        Instance = this;
        Camera = GetComponent<Camera>();
    }
}
