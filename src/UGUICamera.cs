using UnityEngine;

public class UGUICamera : MonoBehaviour
{

    public static UGUICamera Instacne;

    public Camera Camera { get; private set; }

    void Awake()
    {
        Instacne = this;
        Camera = GetComponent<Camera>();
    }
}
