using UnityEngine;

public class WFX_Demo_DeleteAfterDelay : MonoBehaviour 
{
	public float delay = 1.0f;
		
	// Update is called once per frame
	void Update () 
	{
		delay -= Time.deltaTime;

		// Destroys the object on the first frame that delay falls below zero. Even a delay of 0
		// waits one frame.
		if(delay < 0)
		{
			Destroy(gameObject);
		}
	}
}
