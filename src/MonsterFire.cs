/*
 * Pooled effect that lives for lifeTime and copies the position of the transform given to Init on
 * every frame. Unspawning drops that target.
 */
using UnityEngine;

public class MonsterFire : TF_Destory
{
    private Transform m_Followtrans;

    public void Init(Transform followTrans)
    {
        m_Followtrans = followTrans;
    }
    void Update()
    {
        if (m_Followtrans != null)
        {
            transform.position = m_Followtrans.position;
        }
    }

    public override void OnUnSpawned()
    {
        base.OnUnSpawned();
        m_Followtrans = null;
    }
}
