/*
 * Launcher that fires at most one shell per second. After the cooldown, busy, still-firing and
 * ammo checks it plays the firing animation, effect, sound and camera shake, then spawns a
 * JJBulletPlayer at the muzzle and aims it at whatever lies under the crosshair. Shoot uses the
 * shell prefab stored by the callback requested in Awake.
 */
using UnityEngine;

public class GunGrenadeLuncher : GunBase
{
    private float m_ShootEndTime;
    private float m_ShootIntervalTime = 1f;
    /// <summary>
    /// 炮弹预设
    /// </summary>
    private GameObject m_BulletPrefb;

    private float m_NextShoottime;

    [SerializeField]
    private Camera m_NGUICamera;

    public GameObject m_ZX;

    protected override void Awake()
    {
        base.Awake();
        // 添加加载Prefab
        ResourcesMgr.Instance.LoadPrefab(GameType.Sniper, PrefabType.ItemPrefab, "bulletJJ", (prefab) => m_BulletPrefb = prefab);
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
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
        // The cooldown slot is taken before the other checks, so a refused call still delays the
        // next attempt by 1 s.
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

        // Each launch keeps m_IsShooting set for 0.46 s, and shots are refused until Update clears
        // it.
        if (m_IsShooting)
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

        m_ShootEndTime = Time.time + 0.46f;
        m_IsShooting = true;
        m_Animator.SetBool("IsShoot", true);
        m_ShootEff.SetActive(true);
        UISceneCommonView.Instance.BulletCount_Update((float)CurrBullet / MaxBullet);
        AudioPlayController.audioManager.PlayAudio(4);


        iTween.ShakePosition(Camera.main.gameObject, Vector3.up, 0.5f);
        MsZXController.zxController.PlayAnim();
        JJBulletPlayer shell = GameObject.Instantiate(m_BulletPrefb, m_Muzzle.transform.position, m_Muzzle.transform.rotation).GetComponent<JJBulletPlayer>();

        // The crosshair m_ZX is placed by the NGUI camera, so its position becomes screen pixels
        // first and then a main-camera ray at depth 1.
        Vector3 mouseCoordinate = m_NGUICamera.WorldToScreenPoint(m_ZX.transform.position);
        mouseCoordinate.z = 1;
        //将鼠标坐标转换成射线  
        Ray mouseRay = Camera.main.ScreenPointToRay(mouseCoordinate);
        RaycastHit mouseRayHit;
        //发射射线  
        if (Physics.Raycast(mouseRay, out mouseRayHit, 10000, ~(1 << LayerMask.NameToLayer("Ignore Raycast"))))
        {
            shell.transform.LookAt(mouseRayHit.point);
            shell.Init(mouseRayHit.point);
        }
        else
        {
            // If nothing is hit, the shell aims at the point 200 units along the ray, and Init
            // gets false as its second argument.
            Vector3 point = mouseRay.GetPoint(200);
            shell.transform.LookAt(point);
            shell.Init(point, false);
        }


        return true;
    }
}
