/*
 * Fades a RawImage in while isDongjie is set, keeping its original RGB, and sets
 * EndlessFruitChang.us.isBisha on every frame it is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessDongjie : MonoBehaviour
{
    public RawImage AA;
    public float alpha;
    private Color baseColor;
    public static EndlessDongjie us = null;
    // Use this for initialization
    void Start()
    {
        us = this;
        isDongjie = false;
        AA = this.gameObject.GetComponent<RawImage>();
        baseColor = AA.color;
    }
    public bool isDongjie;
    private float timer = 1f;
    // Update is called once per frame
    void Update()
    {
        if (isDongjie)
        {
            // The first step comes after 1 s, then one every 0.3 s; with alpha at 0 it becomes 0.2
            // at 1 s, 0.4 at 1.3 s and 1.0 at 2.2 s.
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                alpha += 0.2f;
                AA.color = new Color(baseColor.r, baseColor.g, baseColor.b, alpha);
                timer = 0.3f;
            }
            EndlessFruitChang.us.isBisha = true;
        }


    }
}
