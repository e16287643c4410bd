/*
 * Rifle that fires pooled bullets with a 0.2 s cooldown and holds a firing pose for 0.08 s. Shoot
 * checks the cooldown, the busy state, an ongoing shot and the ammo in that order. It then starts
 * the animation and muzzle effect, spawns a bullet, plays the sound and updates the ammo UI.
 * Update ends the pose once m_ShootEndTime passes.
 */
using UnityEngine;

public class GunAK47 : GunBase
{
    [SerializeField]
    private GameObject m_BulletPrefb;

    private float m_NextShoottime = 0;

    //射击间隔，函数调用层面蔟射制止对CPU的滥用，表现层面可以针对单个效果做间隔设置
    private float m_ShootIntervalTime = 0.2f;

    private float m_ShootEndTime = 0;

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
        // The cooldown is taken before the other checks, so a shot refused for being busy or empty
        // still starts a new 0.2 s wait.
        if (Time.time > m_NextShoottime)
        {
            m_NextShoottime = Time.time + m_ShootIntervalTime;
        }
        else
        {
            return false;
        }

        if (IsBusy)
        {
            return false;
        }

        if (m_IsShooting)
        {
            return false;
        }

        if (!IsInfiniteBullet)
        {
            if (CurrBullet <= 0)
            {
                // Clip 3 is AUDIO_TYPE.Empty in AudioPlayController.
                AudioPlayController.audioManager.PlayAudio(3);
                return false;
            }

            CurrBullet--;
        }

        m_ShootEndTime = Time.time + 0.08f;
        m_IsShooting = true;

        m_Animator.SetBool("IsShoot", true);
        m_ShootEff.SetActive(true);
        SingletonMono<TF_ObjectPoolMgr>.Instance.Spawn(m_BulletPrefb, m_Muzzle.transform.position, m_Muzzle.transform.rotation, null);
        AudioPlayController.audioManager.PlayAudio(1);
        // The UI gets the magazine as a fraction, e.g. 15 of 30 gives 0.5; with infinite bullets
        // the count stays as it was.
        UISceneCommonView.Instance.BulletCount_Update((float)CurrBullet / MaxBullet);


        MsZXController.zxController.PlayAnim();
        return true;
    }
}
