/*
 * Tracks one weapon's magazine and fire rate. Shoot spends a bullet only when one remains and the
 * interval has passed. It then updates the ammo bar as a fraction of capacity and fires either a
 * raycast shot or a target-following shot through the player. Cock refills the magazine.
 */
using UnityEngine;

public class Weapon
{
    private int id;
    public int attack;
    private float shootSpeed;

    private int maxBulletCout;
    private int currBulletCount;
    private GameObject bulletPrefab;
    private float nextShootTime;
    private float shootTimeInterval;
    private bool isRayCast;
   public Weapon(int id, int attack, float shootSpeed, int maxBulletCout, GameObject bulletPrefab,bool isRayCast = true)
    {
        this.id = id;
        this.attack = attack;
        this.shootSpeed = shootSpeed;
        this.currBulletCount = this.maxBulletCout = maxBulletCout;
        this.bulletPrefab = bulletPrefab;
        this.isRayCast = isRayCast;
        // shootSpeed is shots per second, so 4 gives 0.25 s between shots; nextShootTime starts at
        // 0, so the first shot can go at once.
        shootTimeInterval = 1F / shootSpeed;
        nextShootTime = 0;
    }

    public void Active()
    {
        UISceneCommonView.Instance.BulletCount_Update((float)currBulletCount / maxBulletCout);
    }

    public void Shoot()
    {
        if (currBulletCount > 0 && Time.time > nextShootTime)
        {
            currBulletCount--;
            UISceneCommonView.Instance.BulletCount_Update((float)currBulletCount / maxBulletCout);
            if (isRayCast)
            {
                PlayerCtrl.Instance.ShootBullet();
            }
            else
            {
                PlayerCtrl.Instance.ShootBulletFollowTarget();

            }
            nextShootTime = Time.time + shootTimeInterval;
        }
    }


    public bool Cock()
    {
        // Returns false without touching the UI when the magazine is already full, and true after
        // a refill.
        if (currBulletCount == maxBulletCout)
            return false;
        currBulletCount = maxBulletCout;
        UISceneCommonView.Instance.BulletCount_Update((float)currBulletCount / maxBulletCout);
        return true;
    }

}
