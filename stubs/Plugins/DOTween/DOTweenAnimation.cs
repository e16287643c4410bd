// Stand-in of DOTween Pro's DOTweenAnimation: the plain settings a scene gives it, and DORestart.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { None, Move, LocalMove, LocalRotate, Scale, Fade, PunchScale }

    /// <summary>
    /// One tween of its own object, built on Start: Move/LocalMove (position), LocalRotate (euler),
    /// Scale to endValueV3; Fade (Graphic, CanvasGroup or Renderer alpha) to endValueFloat;
    /// PunchScale: the scale swings by endValueV3 and settles back. isRelative adds the end to the
    /// start; isFrom plays from the end value to the start. The tween is kept, so DORestart replays it.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.None;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public Vector3 endValueV3;
        public float endValueFloat;
        public bool isRelative;
        public bool isFrom;
        public bool autoPlay = true;

        Tweener tween;

        void Start()
        {
            if (tween == null) CreateTween();
        }

        void OnDestroy()
        {
            if (tween != null) tween.Kill();
        }

        /// <summary>Plays the animation again from its start (fromHere: a relative one starts from where the object is now).</summary>
        public void DORestart(bool fromHere = false)
        {
            if (tween == null || (fromHere && isRelative))
            {
                if (tween != null) tween.Kill();
                CreateTween();
            }
            tween.Restart();
        }

        void CreateTween()
        {
            Vector3 start = Vector3.zero, end = Vector3.zero;
            tween = new Tweener(duration, () =>
            {
                start = Read();
                end = animationType == DOTweenAnimationType.Fade ? new Vector3(endValueFloat, 0, 0) : endValueV3;
                if (animationType == DOTweenAnimationType.PunchScale) return;
                if (isRelative) end += start;
                if (isFrom)
                {
                    Vector3 t = start;
                    start = end;
                    end = t;
                }
            }, e =>
            {
                if (animationType == DOTweenAnimationType.PunchScale)
                {
                    // a damped swing of three half-waves that ends where it began
                    Write(start + end * (Mathf.Sin(e * Mathf.PI * 3f) * (1f - e)));
                }
                else
                {
                    Write(start + (end - start) * e);
                }
            }, transform).SetEase(easeType).SetDelay(delay).SetAutoKill(false);
            if (!autoPlay) tween.Pause();
        }

        Vector3 Read()
        {
            switch (animationType)
            {
                case DOTweenAnimationType.Move: return transform.position;
                case DOTweenAnimationType.LocalMove: return transform.localPosition;
                case DOTweenAnimationType.LocalRotate: return transform.localEulerAngles;
                case DOTweenAnimationType.Scale:
                case DOTweenAnimationType.PunchScale: return transform.localScale;
                case DOTweenAnimationType.Fade:
                    Graphic graphic = GetComponent<Graphic>();
                    if (graphic != null) return new Vector3(graphic.color.a, 0, 0);
                    CanvasGroup group = GetComponent<CanvasGroup>();
                    if (group != null) return new Vector3(group.alpha, 0, 0);
                    Renderer ren = GetComponent<Renderer>();
                    return new Vector3(ren != null ? ren.material.color.a : 1f, 0, 0);
                default: return Vector3.zero;
            }
        }

        void Write(Vector3 v)
        {
            switch (animationType)
            {
                case DOTweenAnimationType.Move: transform.position = v; break;
                case DOTweenAnimationType.LocalMove: transform.localPosition = v; break;
                case DOTweenAnimationType.LocalRotate: transform.localEulerAngles = v; break;
                case DOTweenAnimationType.Scale:
                case DOTweenAnimationType.PunchScale: transform.localScale = v; break;
                case DOTweenAnimationType.Fade:
                    // the same target Read takes its alpha from
                    Graphic graphic = GetComponent<Graphic>();
                    if (graphic != null)
                    {
                        Color c = graphic.color;
                        c.a = v.x;
                        graphic.color = c;
                        break;
                    }
                    CanvasGroup group = GetComponent<CanvasGroup>();
                    if (group != null)
                    {
                        group.alpha = v.x;
                        break;
                    }
                    Renderer ren = GetComponent<Renderer>();
                    if (ren != null)
                    {
                        Color c = ren.material.color;
                        c.a = v.x;
                        ren.material.color = c;
                    }
                    break;
            }
        }
    }
}
