/*
 * Base for switchable guns: it owns the ammo count, the busy flag and one reusable DOTween
 * rotation that swings the gun between a lowered 90° pose and its upright pose. TakeOn, TakeOff
 * and Reload each refuse while IsBusy is set and clear it only when their tween or animation
 * finishes, so switching and reloading cannot overlap on one gun. Subclasses implement Shoot using
 * the animator, muzzle, crosshair helper, shoot effect and m_IsShooting.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract class GunBase : MonoBehaviour
{
    public AnimationCurve SwitchAnimationCurve;

    protected AnimatorStateInfo m_AnimatorStateInfo;

    protected Animator m_Animator;

    public int CurrBullet
    {
        get;
        protected set;
    }

    public int MaxBullet;

    public bool IsInfiniteBullet;

    public bool IsBusy
    {
        get;
        protected set;
    }
    public float Attack;

    [SerializeField]
    protected Transform m_Muzzle;

    [SerializeField]
    protected Transform m_ZxHelper;

    [SerializeField]
    protected GameObject m_ShootEff;

    protected bool m_IsShooting;

    private Tweener m_SwitchTweener;

    // Use this for initialization
    protected virtual void Awake()
    {
        m_Animator = GetComponentInChildren<Animator>();
        // The gun starts lowered at 90° on X and hidden; TakeOn shows it and plays the tween up to
        // 0°.
        transform.localEulerAngles = new Vector3(90, 0, 0);
        gameObject.SetActive(false);
        // Auto-kill is off, so this one paused tween survives completion and can be played forward
        // and rewound on every switch; OnDestroy kills it.
        m_SwitchTweener = transform.DOLocalRotate(new Vector3(0, 0, 0), 1)
            .SetAutoKill(false).SetEase(SwitchAnimationCurve).Pause();

        CurrBullet = MaxBullet;

        if (m_ShootEff != null)
        {
            m_ShootEff.SetActive(false);
        }
    }

    protected virtual void Start()
    {

    }

    protected virtual void OnDestroy()
    {
        if (m_SwitchTweener != null)
        {
            m_SwitchTweener.Kill();
            m_SwitchTweener = null;
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {

    }

    public virtual bool Reload(Action onComplete)
    {
        if (IsBusy)
        {
            return false;
        }

        IsBusy = true;

        // Ammo is refilled and IsBusy cleared only after the reload animation has run its full
        // length.
        StartCoroutine(ReloadCor(() =>
        {
            IsBusy = false;

            CurrBullet = MaxBullet;

            if (onComplete != null)
            {
                onComplete();
            }
        }));

        return true;
    }

    private IEnumerator ReloadCor(Action onComplete)
    {
        m_Animator.SetTrigger("Reload");

        // The clock starts at the trigger, so time spent waiting for the Reload state counts
        // toward the clip length: a 1.5 s clip entered 0.1 s late ends 1.4 s after it is entered.
        float startAnimationTime = Time.time;
        while (true)
        {
            m_AnimatorStateInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
            if (m_AnimatorStateInfo.IsName("Reload"))
            {
                break;
            }

            yield return null;
        }

        while (true)
        {
            m_AnimatorStateInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
            if (Time.time - startAnimationTime >= m_AnimatorStateInfo.length)
            {
                break;
            }

            yield return null;
        }

        if (onComplete != null)
        {
            onComplete();
        }
    }

    public abstract bool Shoot();

    public virtual bool TakeOn(Action onComplete = null)
    {
        if (IsBusy)
        {
            return false;
        }

        IsBusy = true;
        gameObject.SetActive(true);
        // Each call installs its own completion callback on the shared tween, replacing the one
        // from the previous call.
        m_SwitchTweener.OnComplete(() =>
        {
            IsBusy = false;
            transform.localEulerAngles = Vector3.zero;
            if (onComplete != null)
            {
                onComplete();
            }
        }).PlayForward();

        return true;
    }

    public virtual bool TakeOff(Action onComplete)
    {
        if (IsBusy)
        {
            return false;
        }

        IsBusy = true;

        // SmoothRewind plays back toward the 90° pose; only when the rewind finishes is the gun
        // hidden and IsBusy cleared.
        m_SwitchTweener.OnRewind(() =>
        {
            IsBusy = false;
            gameObject.SetActive(false);
            if (onComplete != null)
            {
                onComplete();
            }
        }).SmoothRewind();

        return true;
    }
}
