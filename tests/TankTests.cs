/*
 * Tests the Tank level, where ArGameZombie's cannon and laser face tanks spawned at its
 * CreatZombiePosition points. Play loads the level and skips the guide; P reads the player
 * singleton on each access. Damage parses the floating numbers written since a given line index
 * and divides them by 10. FirstTankAttacks waits for the first tank's first hit so the two enemy
 * attack kinds can be compared. The tests also cover spawn order, shell rate limiting, the laser's
 * cool-down, healing, the win at the thirtieth kill and joystick driving.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Tank (坦克): ArGameZombie's cannon and laser against ZombieMove tanks spawned at the points ahead; TankMoveController drives.
public class TankTests : GameTest
{
    static ArGameZombie P => ArGameZombie.Player;

    void Play()
    {
        Load("Tank");
        SkipGuide();    // its "a" fires a shell that lands on the ground
    }

    // the floating numbers (damage x10) shown since line `from`
    static int[] Damage(int from) => Engine.Lines.Skip(from).Where(l => l.StartsWith("[ui] HUDText: -")).Select(l => int.Parse(l.Substring(15)) / 10).ToArray();

    [Fact]
    public void TanksSpawnInTurnUpToThreeAndDriveWithTheTurretOnThePlayer()
    {
        Play();
        Run(3.1f);
        // The first tank spawns at 3.1 s under spawn point 0, the next 3 s later under point 1.
        var first = Assert.Single(P.TempZombie);
        var home = P.CreatZombiePosition[0];
        Assert.Same(home, first.transform.parent);
        Run(3);
        Assert.Same(P.CreatZombiePosition[1], P.TempZombie[1].transform.parent);
        Run(6);
        // By 12.1 s there are three tanks, the third under point 2.
        Assert.Equal(3, P.TempZombie.Count);   // two or fewer out: the third is the last
        Assert.Same(P.CreatZombiePosition[2], P.TempZombie[2].transform.parent);
        // a new point every 5 s (its own spawn point may be drawn too)
        for (int i = 0; i < 60 && Vector3.Distance(first.transform.position, home.position) < 5; i++) Run(0.5f);
        Assert.True(Vector3.Distance(first.transform.position, home.position) >= 5);
        Run(3);
        var turret = first.transform.Find("turret");
        var toPlayer = P.transform.position - turret.position;
        // Only the horizontal direction is compared.
        toPlayer.y = 0;
        Assert.InRange(Vector3.Angle(turret.forward, toPlayer), 0, 10);
    }

    [Fact]
    public void CannonShellsHurtTheTankUntilItExplodesAndCounts()
    {
        Play();
        Run(3.1f);
        var tank = P.TempZombie[0];
        // Marks where this tank's damage numbers begin.
        int from = Engine.Lines.Count;
        for (int i = 0; i < 20 && tank != null; i++) { Gun("a"); Run(0.1f); }
        Run(1);
        Assert.True(tank == null);
        var hits = Damage(from);
        // Each shell does 210 to 390.
        Assert.All(hits, d => Assert.InRange(d, 210, 390));
        // The total lies between 2000 and 3890, which is 3500 plus one hit's maximum of 390.
        Assert.InRange(hits.Sum(), 2000, 3500 + 390);
        Assert.Empty(P.TempZombie.Where(t => t == tank));
        Assert.NotNull(GameObject.Find("FireEffect(Clone)"));   // smoke under 1000
        Assert.NotNull(GameObject.Find("Tank_Explode(Clone)"));
        Assert.Contains("[ui] KilledCount: 1/30", Engine.Lines);
        int lost = 1000 - int.Parse(Engine.Lines.Last(l => l.StartsWith("[ui] Score: ")).Substring(12));   // 10 a second played
        // Score starts at 1000 and loses 10 per whole second played: at a gameTime of 6.5 the loss
        // lies between 50 and 60.
        Assert.InRange(lost, 10 * (int)(P.gameTime - 1.2f), 10 * (int)P.gameTime);
        Assert.Equal(0, lost % 10);
    }

    [Fact]
    public void ShellsAreRateLimitedAndExplodeOnTheGroundWithAShake()
    {
        Play();
        Run(1.5f);
        int sounds = Engine.Sounds.Count;
        Gun("a");
        Gun("a");   // within 0.1 s: refused
        // Two pulls in the same frame leave one shell and one audio4.
        Assert.Single(Object.FindObjectsOfType<ZombieBullet>());
        Assert.Equal(new[] { "audio4" }, Engine.Sounds.Skip(sounds));
        Run(0.9f);
        Assert.NotNull(GameObject.Find("GroundHit_01(Clone)"));
        Assert.Contains("audio12", Engine.Sounds);
        // The iTween on the camera's parent is the impact shake.
        Assert.NotNull(Camera.main.transform.parent.GetComponent<iTween>());
        Assert.Empty(Object.FindObjectsOfType<ZombieBullet>());
    }

    [Fact]
    public void LaserIsRefusedInCoolDownThenHitsWhileHeldAndTheCannonReturns()
    {
        Play();
        Gun("c");
        // "c" is refused at the start: the switch cool-down is already running.
        Assert.Equal(ArGameZombie.GUN_TYPE.smallgun, P.gun_type);   // switch cool-down from the start
        Run(8);
        Gun("c");
        Assert.Equal(ArGameZombie.GUN_TYPE.biggun, P.gun_type);
        int from = Engine.Lines.Count;
        Gun("a");
        Run(0.5f);
        var beam = P.GetComponent<LineRenderer>();
        Assert.True(beam.enabled);
        var hits = Damage(from);
        Assert.NotEmpty(hits);
        // Laser hits do 350 to 650 each, above the cannon's 210 to 390.
        Assert.All(hits, d => Assert.InRange(d, 350, 650));
        Assert.Contains("audio1", Engine.Sounds);
        Gun("j");
        Assert.False(beam.enabled);
        Run(8.6f);   // ChangeGunCDTime + 1 s after the switch
        Assert.Equal(ArGameZombie.GUN_TYPE.smallgun, P.gun_type);
    }

    [Fact]
    public void HealAddsFiveHundredUpToFiveThousandWithCoolDown()
    {
        Play();
        P.PlayerHp = 3000;
        Gun("e");
        Assert.Equal(3500, P.PlayerHp);
        // 3500 of a 5000 maximum shows as 0.70.
        Assert.Contains("[ui] HPBar: 0.70", Engine.Lines);
        Gun("h");
        Assert.Equal(3500, P.PlayerHp);   // cooling down
        Run(30);
        P.PlayerHp = 4800;
        Gun("h");
        // 4800 plus 500 stops at 5000.
        Assert.Equal(5000, P.PlayerHp);
    }

    // the middle spawn point is within range: the first tank attacks once it has a point to drive to (5 s after spawning)
    ZombieMove FirstTankAttacks(bool highGrade)
    {
        Play();
        Run(3.1f);
        var tank = P.TempZombie[0];
        // Set before the tank's first attack, so it picks its attack kind from this value.
        tank.IsHighGrade = highGrade;
        // Steps up to 600 frames until the first hit.
        for (int i = 0; i < 600 && P.PlayerHp == 5000; i++) Engine.Step(Dt);
        return tank;
    }

    [Fact]
    public void EnemyInRangeFiresShellsThatCostTwoHundred()
    {
        var tank = FirstTankAttacks(false);
        Assert.Equal(1, tank.attackID);
        // One shell costs 200, and the bar shows 4800/5000 = 0.96.
        Assert.Equal(4800, P.PlayerHp);
        Assert.NotNull(GameObject.Find("TankAttack_eff(Clone)"));
        Assert.True(P.HurtPic.activeSelf);
        Assert.True(GameObject.Find("hpDemage").GetComponent<TweenAlpha>().enabled);
        Assert.Contains("Move", Calls);   // the app's hit feedback
        Assert.Contains("[ui] HPBar: 0.96", Engine.Lines);
    }

    [Fact]
    public void HighGradeEnemyFiresItsLaserAndHpZeroLoses()
    {
        var tank = FirstTankAttacks(true);
        // The laser also costs 200, and no tank shell is spawned.
        Assert.Equal(4800, P.PlayerHp);
        Assert.Null(GameObject.Find("TankBullet(Clone)"));
        Assert.True(tank.GetComponentInChildren<LineRenderer>().enabled);
        P.PlayerHp = 200;
        for (int i = 0; i < 300 && P.PlayerHp > 0; i++) Engine.Step(Dt);
        // From 200, the next hit brings HP to exactly 0.
        Assert.Equal(0, P.PlayerHp);
        Assert.Contains("[ui] LevelOverTitle: 失败", Engine.Lines);
        Run(1);
        Gun("a");   // dead: no more shells
        Assert.Empty(Object.FindObjectsOfType<ZombieBullet>());
    }

    [Fact]
    public void ThirtiethKillWins()
    {
        Play();
        Run(3.1f);
        // One more kill makes 30.
        P.killNum = 29;
        // Fires every 0.1 s, up to 20 times, until no tank is left.
        for (int i = 0; i < 20 && P.TempZombie.Count > 0; i++) { Gun("a"); Run(0.1f); }
        Assert.Contains("[ui] KilledCount: 30/30", Engine.Lines);
        Assert.Contains("[ui] LevelOverTitle: 胜利", Engine.Lines);
    }

    [Fact]
    public void JoystickDrivesForwardAndBackAtAQuarterOfMoveSpeed()
    {
        Play();
        float z = P.transform.position.z;
        // In this axis pair a second value of 1023 drives forward and 0 drives back; "o" stops the
        // tank.
        Gun("511,1023");
        Run(1);
        Assert.InRange(P.transform.position.z - z, 5, 5.4f);   // 20 x 0.25 per second
        Gun("o");
        z = P.transform.position.z;
        Run(1);
        Assert.Equal(z, P.transform.position.z);
        Gun("511,0");
        Run(1);
        Assert.InRange(z - P.transform.position.z, 5, 5.4f);
    }
}
