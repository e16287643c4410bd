/*
 * Moves a pooled gold icon from its anchored position to the anchor origin. Init stores a callback
 * and starts a coroutine that waits a second, steps toward zero by a fixed distance each frame,
 * then hands the GameObject to the callback. OnUnSpawned drops the callback when the pool takes
 * the icon back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGoldTipView : MonoBehaviour , TF_IReusable
{

    private const float goldMoveSpeed = 15;
    private RectTransform rectTrans;
    private Action<GameObject> onReach;

    private void Awake()
    {
        rectTrans = GetComponent<RectTransform>();
    }

    private void OnDestroy()
    {
        rectTrans = null;
        onReach = null;
    }

    public void Init(Action<GameObject> onReach)
    {
        this.onReach = onReach;
        StartCoroutine(GoldMoveToScore());
    }

    private IEnumerator GoldMoveToScore()
    {
        yield return new WaitForSeconds(1);
        float progress = 0;
        float distance = Vector2.Distance(rectTrans.anchoredPosition, Vector2.zero);
        // Each frame covers about 15 units: from 300 units away, movecount is 20 and progress
        // rises by 0.05 per frame.
        float movecount = distance / goldMoveSpeed;
        float progressOffset = 1F / movecount;
        Vector2 startPos = rectTrans.anchoredPosition;
        while (progress <= 1)
        {
            rectTrans.anchoredPosition = Vector2.Lerp(startPos, Vector2.zero, progress);
            yield return null;
            progress += progressOffset;
        }
        if (onReach != null)
            onReach(this.gameObject);
    }

    public void OnSpawned()
    {
    }

    public void OnUnSpawned()
    {
        onReach = null;
    }
}
