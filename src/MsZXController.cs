/*
 * Switches the turret and crosshair animations between the aiming view and the cannon view. It
 * registers itself as zxController in Awake, and MsManager.ChangeGun calls ChangeGun with 0 for
 * the aiming view or 1 for the cannon. Trigger enter and exit with monster tags fire the catch and
 * lost triggers on the aiming animator, only in mode 0 while Changgun is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;



public class MsZXController : MonoBehaviour
{

    public static MsZXController zxController { get; private set; }
    public Animator ZxTankAim;//瞄准状态动画组件
    public Animator ZxTankCGun;//大炮动画组件
    private RaycastHit hit;
    private Ray ray;
    private Vector2 pos;
    private bool CatchMonster = false;//炮塔自动瞄准开关
    private bool Changgun = false;//被动触发锁定开关
    public Sprite[] zxred;
    private int id;
    List<GameObject> zxList = new List<GameObject>();

    void Awake()
    {
        zxController = this;
    }

    // Use this for initialization
    void Start()
    {
        Changgun = true;
        CatchMonster = true;
    }

	
	
	
    private void OnTriggerEnter(Collider other)
    {
        // CatchMonster alternates between enter and exit, so a catch fires once and the next lost
        // trigger waits for a later exit rather than every overlap.
        if (other.gameObject.CompareTag("Monster") || other.gameObject.CompareTag("npc") || other.gameObject.CompareTag("NPC")) {
            if (id == 0) {
                if (CatchMonster && Changgun) {
                    ZxTankAim.SetTrigger("CatchMonster");
                    print("-----------------------------------------------------------");
                    CatchMonster = false;
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Monster") || other.gameObject.CompareTag("npc") || other.gameObject.CompareTag("NPC")) {
            if (id == 0) {
                if (!CatchMonster && Changgun) {
                    ZxTankAim.SetTrigger("LostMinster");
                    CatchMonster = true;
                }
            }
        }
    }


    #region 魔兽
    public void PlayAnim() {
        // Plays the firing animation on whichever animator the current mode shows.
        if (id == 0) {
            ZxTankAim.SetTrigger("Gun2");
        }
        else {
            ZxTankCGun.SetTrigger("Gun1");
        }
    }

    //透明化炮台
    public void ChangeGun(int _id)
    {
        id = _id;
        if (_id == 0) {
            Debug.Log(ZxTankCGun);
            ZxTankCGun.gameObject.SetActive(false);
            ZxTankAim.gameObject.SetActive(true);
            ZxTankAim.SetTrigger("ChangIdle");
            // Changgun gates the catch and lost triggers, which stay off while the cannon is
            // shown.
            Changgun = true;
        }
        else {
            //扣动扳机
            ZxTankCGun.gameObject.SetActive(true);
            ZxTankAim.gameObject.SetActive(false);
            ZxTankCGun.SetTrigger("ChangGun");
            Changgun = false;
        }
    }
    #endregion
}
