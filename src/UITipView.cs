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
        int count = score / goldScore;
        count = score % goldScore != 0 ? count + 1 : count;
        SpawnGold(worldPos, count, onReach);
        UITextTipView goldTipView = Instantiate(txtScoreTipPrefab).GetComponent<UITextTipView>();
        goldTipView.transform.SetParent(transform, false);
        SetUIPos(goldTipView.transform, worldPos);
        goldTipView.Init(string.Format("+ {0}", score), (obj) =>
        {
            Destroy(obj);
        });
    }

    private void SpawnGold(Vector3 worldPos, int count, Action onReach)
    {
        if (count <= 0)
            return;
        UIGoldTipView[] UIGoldTipViews = new UIGoldTipView[count];
        UIGoldTipView UIGoldTipView = SingletonMono<TF_ObjectPoolMgr>.Instance.Spawn(imgGoldTipPrefab).GetComponent<UIGoldTipView>();
        UIGoldTipView.transform.SetParent(goldTarget, false);
        SetUIPos(UIGoldTipView.transform, worldPos);
        RectTransform uiTrans = UIGoldTipView.GetComponent<RectTransform>();


        //以第一个为参考系，依次生成后面的
        uiTrans.anchoredPosition = new Vector2(uiTrans.anchoredPosition.x - (count - 1) * 22.5f, uiTrans.anchoredPosition.y);
        UIGoldTipViews[0] = UIGoldTipView;
        for (int i = 1; i < count; i++)
        {
            UIGoldTipView = SingletonMono<TF_ObjectPoolMgr>.Instance.Spawn(imgGoldTipPrefab).GetComponent<UIGoldTipView>();
            UIGoldTipView.transform.SetParent(goldTarget, false);
            UIGoldTipView.GetComponent<RectTransform>().anchoredPosition = new Vector2(uiTrans.anchoredPosition.x + i % 5 * goldInterval, uiTrans.anchoredPosition.y - i / 5 * goldInterval);
            UIGoldTipViews[i] = UIGoldTipView;
        }

        StartCoroutine(SetGoldAnimation(UIGoldTipViews, onReach));
    }

    private IEnumerator SetGoldAnimation(UIGoldTipView[] UIGoldTipViews, Action onReach)
    {
        bool initReach = false;
        for (int i = 0; i < UIGoldTipViews.Length; i++)
        {
            UIGoldTipViews[i].Init((obj) =>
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
        Vector2 viewPortPoint = Camera.main.WorldToScreenPoint(targetWorldPos);
        Vector3 worldPoint;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTrans, viewPortPoint, UGUICamera.Instacne.Camera, out worldPoint))
        {
            uiTrans.position = worldPoint;
        }
    }

}
