/*
 * An enemy that walks back and forth between its start position and the "dP" child of pos. At each
 * end it turns to face the player, triggers a shoot animation, and then waits runRate seconds
 * before heading to the other end. Start registers it on the radar. GetShot subtracts blood and,
 * at zero or below, removes it from the radar, plays the death animation and destroys it four
 * seconds later. GetShot1 removes and destroys it at once, and OnDestroy tells the player only
 * while player is still set.
 */
using UnityEngine;

public class JJEnemyController : MonoBehaviour {

	public GameObject body;
	public Animator animate;
	public int blood;

	[HideInInspector]
	public PlayerController player;
	public GameObject pos;
	public int demage = 20;

	Transform desPOS, m_HUDHelper;
	Vector3 orignalPOS;
	bool toDes;
	/// <summary>
	/// nextTime is when the next leg may start, and runRate is the pause added to it after each
	/// leg, 3 seconds as set in Start.
	/// </summary>
	float nextTime, runRate;

	public bool death;
	Animator anim;

    void Awake()
    {
        m_HUDHelper = transform.Find("HUDHelper");
    }

	void Start () {
		desPOS = pos.transform.Find ("dP");
		toDes = true;
		runRate = 3;
		nextTime = Time.time;
		orignalPOS = transform.position;
		death = false;

		UISceneCommonView.Instance.Radar_AddEnemy (transform);

	}


	void Update () {
		if (death) {
			return;
		}

        Vector3 des;

        // Until nextTime passes, the enemy neither moves nor turns.
        if (Time.time > nextTime)
        {
            des = toDes ? desPOS.position : orignalPOS;
           
            // Using its own height for the target keeps height differences from keeping the
            // distance above 1 or tilting the look rotation.
            des = new Vector3(des.x, transform.position.y, des.z);
            float distance = Vector3.Distance(transform.position, des);
            if (distance > 1)
            {
                animate.SetBool("isWalk", true);
                Quaternion rot = Quaternion.LookRotation(des - transform.position);
                // Slerp covers a fraction of the remaining turn each frame, so at 60 frames per
                // second about 7 percent of it is closed per frame.
                transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * 4);
                Vector3 forwardDir = transform.TransformDirection(Vector3.forward);
                Vector3 toDir = des - transform.position;
                // forwardDir is unit length, so this is distance times the sine of the heading error.
                // At 10 units away, walking starts within about 17 degrees.
                if (Mathf.Abs(Vector3.Cross(forwardDir, toDir).y) <= 3f)
                {
                    transform.Translate(Vector3.forward * 5 * Time.deltaTime);
                }
            }
            else
            {
                // The player's height is replaced by the enemy's, so the enemy turns only around
                // the vertical axis.
                Vector3 direction  = new Vector3(player.transform.position.x,transform.position.y,player.transform.position.z) - transform.position;
                Quaternion rot = Quaternion.LookRotation(direction);
                transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * 4);
                Vector3 forwardDir = transform.TransformDirection(Vector3.forward);
                // The same heading check as when walking, so it shoots only once it roughly faces
                // the player.
                if (Mathf.Abs(Vector3.Cross(forwardDir, direction).y) <= 3f)
                {
                    DidMoveToDes();
                }
            }
        }
	}

	void OnDestroy()
	{
		if (player != null)
		{
			player.EnemyWillDestory(gameObject);
		}
	}

	void DidMoveToDes()
	{
		animate.SetTrigger ("shoot");
		animate.SetBool ("isWalk", false);
		// The next leg goes to the other end, starting after a pause of runRate seconds.
		toDes = !toDes;
		nextTime = Time.time + runRate;
	}
		
	public void GetShot(int demage){
		// After blood reaches zero, later shots are ignored, so the death handling runs only once.
		if (blood <= 0)
			return;
		
		blood -= demage;

		// The HUD shows ten times the damage, so a hit of 20 displays 200.
		UISceneCommonView.Instance.NewHUDText_Reduce(demage*10, m_HUDHelper, null);
		if (blood <= 0)
		{
            UISceneCommonView.Instance.Radar_RemoveEnemy(transform);
			death = true;
			animate.StopPlayback();
			animate.SetTrigger ("death");

			// The delay lets the death animation play, and player stays set so OnDestroy still
			// notifies it.
			Invoke ("DelayDeath", 4);
		}
	}

	public void GetShot1(){

		UISceneCommonView.Instance.Radar_RemoveEnemy (transform);

		// Cleared so OnDestroy skips EnemyWillDestory; death stops Update until Destroy takes effect.
		player = null;
		death = true;
		Destroy (gameObject);
	}

	void DelayDeath()
	{
		Destroy (gameObject);
	}

}
