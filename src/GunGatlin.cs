/*
 * Rapid-fire gun that spawns one pooled bullet per accepted Shoot, at most one every 0.1 s, and
 * spends ammo unless IsInfiniteBullet is set. Each shot keeps the firing animation and muzzle
 * effect on for 0.05 s, after which Update switches them off.
 */
using UnityEngine;

public class GunGatlin : GunBase
{
    private float m_ShootEndTime;

    [SerializeField]
    private GameObject m_BulletPrefb;

    private const float m_ShootIntervalTime = 0.1f;

    private float m_NextShoottime;

    protected override void Update()
    {
        base.Update();

        if (m_IsShooting && Time.time > m_ShootEndTime)
        {
            m_IsShooting = false;
            m_Animator.SetBool("IsShoot", false);
            m_ShootEff.SetActive(false);
        }
    }

    public override bool Shoot()
    {
        // The next-shot time moves forward before the busy and ammo checks, so a refused call
        // still uses up its 0.1 s slot.
        if (Time.time > m_NextShoottime)
        {
            m_NextShoottime = Time.time + m_ShootIntervalTime;
        }
        else
        {
            return false;
        }
        //如果是换枪动画过程中或者开枪动画中
        if (IsBusy)
        {
            return false;
        }

        if (!IsInfiniteBullet)
        {
            if (CurrBullet <= 0)
            {
                AudioPlayController.audioManager.PlayAudio(3);
                return false;
            }

            CurrBullet--;
        }

        if (m_IsShooting)
        {
            m_ShootEndTime = Time.time + 0.05f;
        }
        else
        {
            m_ShootEndTime = Time.time + 0.05f;

            m_IsShooting = true;
            m_Animator.SetBool("IsShoot", true);
            m_ShootEff.SetActive(true);
        }
        SingletonMono<TF_ObjectPoolMgr>
          .Instance.Spawn(m_BulletPrefb, m_Muzzle.transform.position, m_Muzzle.transform.rotation, null);
        AudioPlayController.audioManager.PlayAudio(1);
        // The float cast keeps the ratio fractional: 15 of 30 bullets gives 0.5 rather than
        // integer 0.
        UISceneCommonView.Instance.BulletCount_Update((float)CurrBullet / MaxBullet);
        MsZXController.zxController.PlayAnim();
        return true;
    }

}
