/*
 * On Start, pushes every child rigidbody away from the ExplodePoint child with force 800 within a
 * 10 unit radius, then destroys the object after 5 seconds; Awake finds ExplodePoint first.
 */
using UnityEngine;

public class Tank_Explode : MonoBehaviour
{
        private Transform m_ExplodePoint;                  // unity对象封装类
    
        void Awake()
        {
            m_ExplodePoint = transform.Find("ExplodePoint");
        }
        void Start()
        {
            Rigidbody[] all_Child_Rigidody = gameObject.GetComponentsInChildren<Rigidbody>();
            for (int i = 0, len = all_Child_Rigidody.Length;i<len;i++)
            {
                all_Child_Rigidody[i].AddExplosionForce(800, m_ExplodePoint.position, 10);
            }
            Destroy(gameObject, 5f);
        }
}
