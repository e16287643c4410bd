/*
 * Shows reward feedback on the UI for a world position. ShowGetGold turns a score into a number of
 * gold icons plus a score text, and SpawnGold takes the icons from the object pool and lays them
 * out in rows. SetGoldAnimation starts one icon every 0.1 s and fires the caller's onReach once,
 * on the first arrival. SetUIPos maps a world point through the main camera to the screen and onto
 * this canvas with the UI camera. The prefabs load in Awake through callbacks, and the show
 * methods need those loads to have completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITipView : MonoBehaviour
{
    [SerializeField]
    private Transform goldTarget;

    private GameObject imgGoldTipPrefab;
    private GameObject txtScoreTipPrefab;

    public static UITipView Instace { get; private set; }

    private RectTransform rectTrans;
    /// <summary>
    /// Icons sit 45 units apart, five to a row.
    /// </summary>
    private const float goldInterval = 45;
    private const int goldCountOnline = 5;
    private const int goldScore = 20;

    private void Awake()
    {
        Instace = this;
        rectTrans = GetComponent<RectTransform>();
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Fish, PrefabType.UIPrefab_UIOther, "ImgGoldTip", (GameObject prefab) =>
        {
            imgGoldTipPrefab = prefab;
        });
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Fish, PrefabType.UIPrefab_UIOther, "TxtScoreTip", (GameObject prefab) =>
        {
            txtScoreTipPrefab = prefab;
        });
    }

    public void ShowGetGold(Vector3 worldPos, int score, Action onReach = null)
    {
        // Rounds up to whole 20-point coins: a score of 45 gives 2 and then 3 coins, 40 gives
        // exactly 2, and 0 gives none.
        int count = score / goldScore;
        count = score % goldScore != 0 ? count + 1 : count;
        SpawnGold(worldPos, count, onReach);
        UITextTipView scoreTipView = Instantiate(txtScoreTipPrefab).GetComponent<UITextTipView>();
        scoreTipView.transform.SetParent(transform, false);
        SetUIPos(scoreTipView.transform, worldPos);
        scoreTipView.Init(string.Format("+ {0}", score), (obj) =>
        {
            Destroy(obj);
        });
    }

    private void SpawnGold(Vector3 worldPos, int count, Action onReach)
    {
        if (count <= 0)
            return;
        UIGoldTipView[] goldTipViews = new UIGoldTipView[count];
        UIGoldTipView goldTipView = SingletonMono<TF_ObjectPoolMgr>.Instance.Spawn(imgGoldTipPrefab).GetComponent<UIGoldTipView>();
        goldTipView.transform.SetParent(goldTarget, false);
        SetUIPos(goldTipView.transform, worldPos);
        // The first icon is shifted left by (count - 1) × 22.5, half the spacing per extra coin,
        // which centers the row on the target while count is five or fewer.
        RectTransform uiTrans = goldTipView.GetComponent<RectTransform>();


        //以第一个为参考系，依次生成后面的
        uiTrans.anchoredPosition = new Vector2(uiTrans.anchoredPosition.x - (count - 1) * 22.5f, uiTrans.anchoredPosition.y);
        goldTipViews[0] = goldTipView;
        for (int i = 1; i < count; i++)
        {
            goldTipView = SingletonMono<TF_ObjectPoolMgr>.Instance.Spawn(imgGoldTipPrefab).GetComponent<UIGoldTipView>();
            goldTipView.transform.SetParent(goldTarget, false);
            // Coin i goes to column i % 5 and row i / 5 under the first; with seven coins, coin 6
            // lands one column right and one row down.
            goldTipView.GetComponent<RectTransform>().anchoredPosition = new Vector2(uiTrans.anchoredPosition.x + i % goldCountOnline * goldInterval, uiTrans.anchoredPosition.y - i / goldCountOnline * goldInterval);
            goldTipViews[i] = goldTipView;
        }

        StartCoroutine(SetGoldAnimation(goldTipViews, onReach));
    }

    private IEnumerator SetGoldAnimation(UIGoldTipView[] goldTipViews, Action onReach)
    {
        bool initReach = false;
        // Each coin returns itself to the pool and plays a sound on arrival; initReach is shared
        // by all the lambdas, so onReach runs only for the first arrival.
        for (int i = 0; i < goldTipViews.Length; i++)
        {
            goldTipViews[i].Init((obj) =>
            {
                SingletonMono<TF_ObjectPoolMgr>.Instance.UnSpawn(obj);
                AudioPlayController.audioManager.PlayAudio(24);
                if (!initReach && onReach != null)
                {
                    onReach();
                    initReach = true;
                }
            });
            yield return new WaitForSeconds(0.1F);
        }
    }

    public void SetUIPos(Transform uiTrans, Vector3 targetWorldPos)
    {
        Vector2 screenPoint = Camera.main.WorldToScreenPoint(targetWorldPos);
        Vector3 worldPoint;
        // When the screen point does not hit the canvas plane, the element keeps its previous
        // position.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTrans, screenPoint, UGUICamera.Instance.Camera, out worldPoint))
        {
            uiTrans.position = worldPoint;
        }
    }

}
