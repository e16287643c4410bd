/*
 * Toggles the required Light on and off, holding each state for time seconds, in an endless
 * coroutine.
 */
using UnityEngine;
using System.Collections;
 
[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour
{
    private float timer;
 
    public float time = 0.05f;
    
    void Start()
    {    
        timer = time;
        StartCoroutine("Flicker");
    }
 
    IEnumerator Flicker()
    {
        for(;;)
        {
            GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
            // The do-while yields at least one frame per toggle, so a time of zero or less still
            // flickers once per frame.
            do
            {
                timer -= Time.deltaTime;
                yield return null;
            } while (timer > 0);
            timer = time;
        }
    }
}
