/*
 * Animates a text tip. Init sets the text and tweens the font size from its current value to
 * toFontSize over duration along the curve. A second tween waits one second, fades the CanvasGroup
 * to transparent over one more second, then passes the GameObject to onComplete.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UITextTipView : MonoBehaviour
{
    public float duration;

    public AnimationCurve UIAnimationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

    public int toFontSize;
    private Text txtTip;
    private CanvasGroup canvasGroup;

    private void Awake()
    {
        txtTip = GetComponent<Text>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void Init(string str, Action<GameObject> onComplete)
    {
        int fromFontSize = txtTip.fontSize;
        txtTip.text = str;
        DOTween.To((x) =>
        {
            txtTip.fontSize = (int)x;
        }, fromFontSize, toFontSize, duration).SetEase(UIAnimationCurve);
        DOTween.To((x) =>
        {
            canvasGroup.alpha = x;
        }, canvasGroup.alpha, 0, 1).SetDelay(1).OnComplete(() =>
        {
            if (onComplete != null)
                onComplete(this.gameObject);
        });
    }
}
