/*
 * Show, given a roll above 80 out of 0 to 99 (19 in 100), hits the player for 20 from the parent's
 * direction, then restarts the particle effect; Close stops it.
 */
using UnityEngine;

public class ShootAnimation : MonoBehaviour {
    public ParticleSystem effect;
    void Start () {
	
	}

    public void Show()
    {
        int rand = Random.Range(0, 100);
        if (rand > 80)
        {
            PlayerController.m_PlayerController.Hitby(20, transform.parent.transform);
        }
      
            if (effect == null)
                return;
            effect.Stop();
            effect.Play();
    }

    public void Close()
    {     
        if (effect == null)
            return;
        effect.Stop();
    }
}
