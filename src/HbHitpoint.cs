/*
 * Monster attack hitbox: touching the MainCamera-tagged object makes HbController take the parent
 * monster's damage.
 */
using UnityEngine;

public class HbHitpoint : MonoBehaviour
{

    HbMonsterController root;
    // Use this for initialization
    void Start()
    {
        root = GetComponentInParent<HbMonsterController>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("MainCamera"))
        {
            HbController.Instance.Hitby(root.demage);
        }
    }
}
