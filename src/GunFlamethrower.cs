/*
 * Continuous-fire gun: each accepted Shoot pushes the end of the firing window to 0.35 s from now,
 * so fire keeps going only while Shoot keeps being called. While firing, Update flips the flame's
 * BoxCollider every 0.2 s, and it stops firing as soon as the gun becomes busy.
 */
using UnityEngine;

public class GunFlamethrower : GunBase
{
    private BoxCollider m_FireCollider;
    private float m_NextHitTime;
    private const float m_HitIntervalTime = 0.2f;
    private float m_EndShootTime;
    private const float m_ShootDurationTime = 0.35f;

    protected override void Awake()
    {
        base.Awake();
        m_FireCollider = m_ShootEff.GetComponent<BoxCollider>();
    }

    protected override void Update()
    {
        base.Update();

        if (m_IsShooting && Time.time > m_EndShootTime)
        {
            StopShoot();
        }

        if (IsBusy || CurrBullet < 0)
        {
            StopShoot();
        }

        if (m_IsShooting && Time.time > m_NextHitTime)
        {
            // Flipping enabled every 0.2 s leaves the collider on for one 0.2 s span and off for
            // the next.
            m_FireCollider.enabled = !m_FireCollider.enabled;
            m_NextHitTime = Time.time + m_HitIntervalTime;
        }
    }

    private void StopShoot()
    {
        if (!m_IsShooting)
        {
            return;
        }

        m_IsShooting = false;
        m_Animator.SetBool("IsShoot", false);
        m_ShootEff.SetActive(false);
    }

    public override bool Shoot()
    {
        if (IsBusy)
        {
            return false;
        }

        m_EndShootTime = Time.time + m_ShootDurationTime;

        if (m_IsShooting)
        {
            return true;
        }

        m_IsShooting = true;
        m_Animator.SetBool("IsShoot", true);
        m_ShootEff.SetActive(true);

        return true;
    }
}
