/*
 * Shows a wave effect at a random anchored offset of -200 to 199 on each axis. It picks one of
 * several RawImageAnimation instances, preferring an idle one and otherwise restarting a busy one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TK_WavesView : MonoBehaviour
{
    [SerializeField]
    private RawImageAnimation[] rawImageAnimations;

    public void Show()
    {
        var animation = GetUsableRawImageAnimation();
        animation.rectrans.anchoredPosition = new Vector2(UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(-200, 200));
        animation.Play();
    }

    /// <summary>
    /// 获取可使用的波浪纹路动效
    /// </summary>
    /// <returns></returns>
    private RawImageAnimation GetUsableRawImageAnimation()
    {
        RawImageAnimation currAnimation = rawImageAnimations[0];
        for(int i = 0; i < rawImageAnimations.Length; i++)
        {
            if (!rawImageAnimations[i].Playing)
                return rawImageAnimations[i];
            else
            {
                // With every instance busy, the one with the highest current frame index is
                // restarted; on a tie the earlier entry is kept, because the comparison is strict.
                if (rawImageAnimations[i].CurrTextureIndex > currAnimation.CurrTextureIndex)
                    currAnimation = rawImageAnimations[i];
            }
        }

        return currAnimation;
    }

}
