/*
 * Plays one-shot sound effects by index through a static reference that Awake sets to the latest
 * instance. AUDIO_TYPE values are indices into audioList, and the guns call PlayAudio(1) for a
 * shot and PlayAudio(3) when out of ammo.
 */
using UnityEngine;

public class AudioPlayController : MonoBehaviour
{
    public static AudioPlayController audioManager;

    /// <summary>
    /// 音效类型（值为audioList中的编号）
    /// </summary>
    public enum AUDIO_TYPE
    {
        猪异形被怪物攻击 = 0, 枪声 = 1, 换枪 = 2, Empty = 3, 重火焰 = 4, 怪物受到伤害 = 17
    }

    //播放音效
    public AudioSource myAudio;
    public AudioClip[] audioList;

    private void Awake()
    {
        audioManager = this;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="_id">音效编号</param>
    public void PlayAudio(int _id)
    {
        // Each clip is played at the main camera's position through PlayClipAtPoint rather than
        // myAudio, so several sounds can overlap.
        AudioSource.PlayClipAtPoint(audioList[_id], Camera.main.transform.position);
    }

    public void PlayAudio(AUDIO_TYPE t) { PlayAudio((int)t); }

    private void OnDestroy()
    {
        for (int i = 0; i < audioList.Length; i++)
        {
            audioList[i] = null;
        }
        audioList = null;
    }
}
