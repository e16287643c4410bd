/*
 * Tests the Wow scene through the JJTest base: rifle and sniper damage, the shootable boxes and
 * bucket, the first sniper leg after fifteen kills, and the rifle's reload. Each test starts with
 * Play("Wow") and reads the player P, the enemy Ahead and the scene's GunAK47_Wow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Wow (战地, battlefield): PlayerController with GunAK47_Wow and GunSniper, boxes, three SniperMove legs round waypoints.
public class WowTests : JJTest
{
    static GunAK47_Wow Rifle => Object.FindObjectOfType<GunAK47_Wow>();

    [Fact]
    public void RifleHurtsByAttackAndTheSniperTakesOverOnSwitch()
    {
        Play("Wow");
        var e = Ahead;
        int blood = e.blood, bullets = Rifle.CurrBullet;
        Gun("a");
        Assert.InRange(blood - e.blood, 35, 65);  // Attack 50, 70-130%
        Assert.Equal(bullets - 1, Rifle.CurrBullet);
        // The bar is bullets over 50: from 50, one shot gives 49/50 = 0.98.
        Assert.Contains("[ui] BulletBar: " + ((bullets - 1) / 50f).ToString("0.00"), Engine.Lines);
        Assert.Contains("audio1", Engine.Sounds);

        Gun("c");
        // 2.1 s for the switch to the sniper.
        Run(2.1f);
        Assert.Equal(PlayerController.GUN_TYPE.biggun, P.gun_type);
        Gun("b");   // sniper in hand: the scope
        Assert.Equal(1, P.sight.alpha);
        Run(0.6f);
        blood = e.blood;
        Gun("a");
        // The sniper hits for 350–650, which kills.
        Assert.InRange(blood - e.blood, 350, 650);
        Assert.True(e.death);
    }

    [Fact]
    public void ShotBoxesArePushedAndRenamedOrBurstAndBucketsExplode()
    {
        Play("Wow");
        var box = GameObject.Find("Box");
        float z = box.transform.position.z;
        Turn(21.8f, 0);
        Gun("a");
        Run(0.25f);
        Gun("a");
        // The second shot, 0.25 s after the first, renames the box Box2 and pushes it away in z.
        Assert.Equal("Box2", box.name);
        Assert.True(box.transform.position.z > z);
        Assert.NotNull(GameObject.Find("AttackGound(Clone)"));

        var burst = GameObject.Find("Box4");
        var piece = burst.transform.Find("piece0");
        float y = piece.position.y;
        Turn(-21.8f, 0);
        Run(0.25f);
        Gun("a");
        Run(1.5f);
        // 1.5 s after the burst the piece has its collider on and has dropped.
        Assert.True(piece.GetComponent<BoxCollider>().enabled);
        Assert.True(piece.position.y < y);
        Run(0.6f);
        Assert.True(burst == null);

        Turn(-16.7f, 0);
        Gun("a");
        Assert.Null(GameObject.Find("Bucket"));
        Assert.Contains("audio12", Engine.Sounds);
        Assert.NotNull(GameObject.Find("Exp_Wave_06(Clone)"));
    }

    [Fact]
    public void FifteenKillsStartTheLegRoundItsWaypointWithNewEnemies()
    {
        Play("Wow");
        // 15 of the 60 kills start the leg.
        Kill(15);
        Assert.Contains("[ui] KilledCount: 15/60", Engine.Lines);
        for (int i = 0; i < 150 && SniperMove.Instance._Length == 0; i++)
        {
            // each enemy stands at its point, still to turn to the player, when the move sends it off
            foreach (var e in P.currentMonsterList.Where(e => !e.death))
            {
                e.transform.position = e.pos.transform.Find("dP").position;
                // LookRotation from the player toward the enemy leaves the enemy facing away from
                // the player.
                e.transform.rotation = Quaternion.LookRotation(e.transform.position - P.transform.position);
            }
            Engine.Step(Dt);
        }
        // battlefield: the leg counts and the next positions fill as it starts
        Assert.Equal(1, SniperMove.Instance._Length);
        // Every enemy now holds a posB point.
        Assert.All(P.currentMonsterList, e => Assert.StartsWith("posB", e.pos.name));
        float nearest = float.MaxValue;
        // Tracks the closest approach to Waypoint1 while the move lasts, up to 300 frames.
        for (int i = 0; i < 300 && SniperMove.Instance.isMoving; i++)
        {
            Engine.Step(Dt);
            nearest = Mathf.Min(nearest, Vector3.Distance(P.transform.position, GameObject.Find("Waypoint1").transform.position));
        }
        Assert.True(nearest < 1);
        Assert.True(Vector3.Distance(P.transform.position, new Vector3(0, 1, 60)) < 0.5f);
        Assert.DoesNotContain(Engine.Lines, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void EmptyRifleClicksAndReloadRefillsIt()
    {
        Play("Wow");
        Turn(0, 30);    // at the sky
        // At most 100 shots, stopping once the magazine is empty.
        for (int i = 0; i < 100 && Rifle.CurrBullet > 0; i++)
        {
            Gun("a");
            Run(0.2f);
        }
        Assert.Equal(0, Rifle.CurrBullet);
        Gun("a");
        Assert.Contains("audio3", Engine.Sounds);
        Gun("b");
        Assert.Contains("audio2", Engine.Sounds);
        Assert.Equal(0, Rifle.CurrBullet);
        // After 1.6 s the rifle is back to 50.
        Run(1.6f);
        Assert.Equal(50, Rifle.CurrBullet);
        Assert.Equal("[ui] BulletBar: 1.00", Engine.Lines.FindLast(l => l.StartsWith("[ui] BulletBar")));
    }
}
