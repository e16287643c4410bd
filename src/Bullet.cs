/*
 * Moves a projectile and applies damage on trigger contact, with behaviour chosen by id. Every id
 * except 4 turns toward Target and moves forward each frame; if that throws, such as when the
 * target is gone, the bullet destroys itself. Ids 1, 3 and 4 damage objects tagged Monster through
 * their Moveing component, and id 3 also leaves a fire effect for 1.5 seconds. Id 2 hits the
 * object tagged Player and reports the damage to DefensiveTowerGameManager.
 */
using UnityEngine;


public class Bullet : MonoBehaviour {

    public float speed;
    public Transform Target;
    public float Aggressivity;
    public float AddMonsterAggressivity;
    public int id;

    public GameObject FireSputtering;
    public Material Shuijing;


    
	void Start () {
		
	}

    public void SetTarget(Transform _target)
    {
        Target = _target;
    }

    public void SetAggressivity(float _aggressivity)
    {
        AddMonsterAggressivity=_aggressivity;
    }

	void Update () {
        // Id 4 skips the homing step, so this script never moves it.
        if (id!=4)
        {
            try
            {
                transform.LookAt(Target.position);
                transform.Translate(Vector3.forward * speed * Time.deltaTime);   //此处的 speed 可以让自己设置速度  
            }
            catch (System.Exception)
            {
                Destroy(gameObject);
            }

        }
	}
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag=="Monster"&&id==1)
        {
            // Damage is Aggressivity times a random factor in [0.7, 1.3], cut to an int; e.g.
            // Aggressivity 20 with factor 1.12 gives 22.4, so 22 HP is removed.
            float monsterHp = other.gameObject.GetComponent<Moveing>().MonsterHP; monsterHp -= (int)(Aggressivity*(Random.Range(0.7f,1.3f)));
            other.gameObject.GetComponent<Moveing>().SetMonsterHP(monsterHp);
            Destroy(gameObject);
        }
        if (other.gameObject.tag == "Monster" && id == 3)
        {
            // The effect spawns at the monster's position and gets its own timed destroy, so it
            // outlives the bullet destroyed just below.
            GameObject mFire = Instantiate(FireSputtering, other.gameObject.transform.position, Quaternion.identity);
            float monsterHp = other.gameObject.GetComponent<Moveing>().MonsterHP; monsterHp -= (int)(Aggressivity * (Random.Range(0.7f, 1.3f)));
            other.gameObject.GetComponent<Moveing>().SetMonsterHP(monsterHp);
            Destroy(mFire, 1.5f);
            Destroy(gameObject);
        }
        if (other.gameObject.tag=="Player"&&id==2)
        {
            ReciveBluetooth.Instance.Hit();
            DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[12]);
            // Passes false so BeHit does not send a second controller hit; the one above already
            // did.
            DefensiveTowerGameManager.us.BeHit(Aggressivity, false);
            Destroy(this.gameObject);


        }
        if (other.gameObject.tag == "Monster"&&id==4)
        {
            print("-----------------");
            float monsterHp = other.gameObject.GetComponent<Moveing>().MonsterHP; monsterHp -= (int)(Aggressivity * (Random.Range(0.7f, 1.3f)));
            other.gameObject.GetComponent<Moveing>().SetMonsterHP(monsterHp);

            Destroy(this.gameObject);
        }
      
    }
    private void Rest_Color()
    {
        Shuijing.color = new Color(1,1,1, 1);


    }
}
