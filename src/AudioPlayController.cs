using UnityEngine;

public class AudioPlayController : MonoBehaviour
{
    public static AudioPlayController audioManager;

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
        AudioSource.PlayClipAtPoint(audioList[_id], Camera.main.transform.position);
    }

    private void OnDestroy()
    {
        for (int i = 0; i < audioList.Length; i++)
        {
            audioList[i] = null;
        }
        audioList = null;
    }
}
