/*
 * Runs the Zombie scene on the MsTest helpers: a zombie killed with ShootDown, and the
 * flamethrower as the second gun. The flame test holds the trigger by sending fire every 0.2 s and
 * checks that the burn stops once the sends stop.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Zombie (丧尸): the Warmonster scripts (MsTest) with zombies (ss: 5 regions), GunAK47_Zombie and GunFlamethrower.
public class ZombieTests : MsTest
{
    [Fact]
    public void ZombiesComeAndBleedOutWhenShotDead()
    {
        Play("Zombie");
        Assert.Contains("[ui] TipText: 一大波丧尸来袭！", Engine.Lines);
        var first = Alive.OrderBy(m => m.transform.position.z).First();
        var blood = first.transform.Find("Blood").GetComponent<ParticleSystem>();
        ShootDown(first);
        Assert.True(first == null);     // a zombie goes at once
        // The blood effect is unparented, so it keeps playing after the zombie is destroyed.
        Assert.True(blood.isPlaying && blood.transform.parent == null);
        Assert.NotNull(GameObject.Find("green_blood(Clone)"));
        Assert.Contains("[ui] KilledCount: 1/10", Engine.Lines);
        Assert.Contains("[ui] Score: 1000", Engine.Lines);
    }

    [Fact]
    public void FlamethrowerBurnsWhatIsInTheFlameAndTheFireFollows()
    {
        Play("Zombie");
        // With Play's 4 s, 8.5 s have passed, beyond the 8 s switch cool-down.
        Run(4.5f);
        Gun("c");
        Run(2.1f);
        var flame = Guns[1];
        Assert.IsType<GunFlamethrower>(flame);
        var zombie = Alive.OrderBy(m => m.transform.position.z).First();
        int hp = zombie.curHP;
        for (int i = 0; i < 6; i++) { Gun("a"); Run(0.2f); }    // trigger held
        // Between 14 and 78 damage over six pulls.
        Assert.InRange(hp - zombie.curHP, 14, 6 * 13);
        Assert.Equal(100, flame.CurrBullet);
        var fire = Object.FindObjectsOfType<MonsterFire>().Where(f => f.gameObject.activeSelf).ToArray();
        Assert.NotEmpty(fire);
        zombie.transform.position += new Vector3(1, 0, 1);
        Engine.Step(Dt);
        // After one frame the fire sits at the zombie's new position.
        Assert.Contains(fire, f => f.transform.position == zombie.transform.position);
        Run(0.4f);      // trigger let go: the flame goes out
        Assert.False(flame.transform.Find("ShootEff").gameObject.activeSelf);
        int left = zombie.curHP;
        Run(1);
        // No more damage once the flame is out.
        Assert.Equal(left, zombie.curHP);
        Run(3.6f);
        Gun("c");       // the switch back: the trigger held through it does not light the flame
        Engine.SendMessage("ReciveBluetooth", "eee", "a");
        Assert.True(flame.IsBusy);
        Assert.False(flame.transform.Find("ShootEff").gameObject.activeSelf);
    }
}
