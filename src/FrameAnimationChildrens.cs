/*
 * Flip-book animation that swaps the main texture of every listed MeshRenderer through textures at
 * rate frames per second. Play shows the renderers and restarts at frame 0, and Update advances
 * one frame each interval. A non-looping run hides the renderers once it passes the last frame,
 * and Stop hides them at once.
 */
using UnityEngine;

/// <summary>
/// 帧动画组件
/// </summary>
public class FrameAnimationChildrens : MonoBehaviour
{

    [SerializeField]
    private MeshRenderer[] m_Renders;

    [SerializeField]
    private Texture[] textures;

    [SerializeField]
    [Tooltip("速率（次/秒）")]
    private float rate = 30.0f;

    [SerializeField]
    private bool isLoop;
    public bool PlayOnAwake;

    private int currTextureIndex;
    private bool playing;
    public bool Playing
    {
        get { return isAllowPlay; }
    }
    public int CurrTextureIndex
    {
        get { return currTextureIndex; }
    }
    private float nextChangeTime;//下一个改变状态的时间
    private float changeIntervalTime;//改变状态的间隔


    private bool isAllowPlay = false;

    void Awake()
    {
        // The interval is fixed here from rate, so changing rate after Awake has no effect; a rate
        // of 30 gives about 0.033 s per frame.
        changeIntervalTime = 1.0f / rate;
        if(PlayOnAwake == true)
        {
            Play ();
        }
    }

    void Update()
    {
        if (isAllowPlay == true && Time.time > nextChangeTime)
        {
            for(int i = 0 ; i < m_Renders.Length ; ++i)
            {
                // Reading .material gives each renderer its own material instance, so the swap
                // doesn't change a shared material.
                m_Renders[i].material.mainTexture = textures[currTextureIndex];
            }

            currTextureIndex++;
            // Past the last texture the index wraps to 0; without isLoop the run also ends and the
            // renderers are hidden.
            if (currTextureIndex >= textures.Length)
            {
                if (isLoop == false)
                {
                    isAllowPlay = false;

                    for (int i = 0; i < m_Renders.Length; ++i)
                    {
                        m_Renders[i].enabled = false;
                    }
                }
                currTextureIndex = 0;
            }

            nextChangeTime = Time.time + changeIntervalTime;
        }
    }

    public void Play()
    {
        isAllowPlay = true;
        for (int i = 0; i < m_Renders.Length; ++i)
        {
            m_Renders[i].enabled = true;
        }
        // nextChangeTime isn't reset here, so the first frame shows on the first Update after the
        // previous deadline.
        currTextureIndex = 0;
    }

    public void Stop()
    {
        isAllowPlay = false;
        for (int i = 0; i < m_Renders.Length; ++i)
        {
            m_Renders[i].enabled = false;
        }
    }
}
