/*
 * Plays a frame sequence on a RawImage by swapping its texture at a fixed rate in Update. Play
 * restarts at frame 0 and shows the image. Stop, or the end of a non-looping run, hides it.
 * Playing reports whether frames are still advancing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class RawImageAnimation : MonoBehaviour
{
    [SerializeField]
    private Texture[] textures;
    /// <summary>
    /// 速率（次/秒）
    /// </summary>
    [SerializeField]
    [Tooltip("速率（次/秒）")]
    private float rate = 30f;
    [SerializeField]
    private bool isLoop;
    public bool PlayOnAwake;

    private RawImage rawImage;
    private int currTextureIndex;
    public bool Playing { get { return isAllowPlay; } }
    public int CurrTextureIndex { get { return currTextureIndex; } }
    /// <summary>
    /// 当前纹理的更换时间
    /// </summary>
    private float nextChangeTime;
    private float changeIntervalTime;
    private bool playing;
    private bool isAllowPlay;
    public RectTransform rectrans;

    private void Awake()
    {
        rawImage = GetComponent<RawImage>();
        rectrans = GetComponent<RectTransform>();
        // The interval is computed once here, so changing rate after Awake has no effect; a rate
        // of 30 gives about 0.033 s per frame.
        changeIntervalTime = 1 / rate;

        if (PlayOnAwake)
        {
            Play();
        }
    }

    private void Update()
    {
        if (isAllowPlay && Time.time > nextChangeTime)
        {
            rawImage.texture = textures[currTextureIndex];
            currTextureIndex++;
            // Once the last texture has been assigned, the index wraps to 0. Without looping, the
            // image is also hidden and playback stops, which leaves CurrTextureIndex at 0.
            if (currTextureIndex >= textures.Length)
            {
                if (!isLoop)
                {
                    isAllowPlay = false;
                    rawImage.enabled = false;
                }
                currTextureIndex = 0;
            }
            nextChangeTime = Time.time + changeIntervalTime;
        }
    }

    public void Play()
    {
        isAllowPlay = true;
        rawImage.enabled = true;
        currTextureIndex = 0;
    }

    public void Stop()
    {
        isAllowPlay = false;
        rawImage.enabled = false;

    }
}
