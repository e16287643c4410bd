/*
 * Tests the Warmonster scene on a base class that the Zombie tests share. The base reads the
 * MsManager singleton and its private m_Guns array through reflection, and counts every object
 * tagged npc with positive curHP as alive. Play loads a scene, skips the guide and runs 4 s so the
 * first wave is out. Tests remove monsters in two ways: Kill calls Hitby(1000) on them directly,
 * and ShootDown fires the gun every 0.25 s.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Shared by WarmonsterTests and ZombieTests: MsManager (player, guns), MsCreatMonster (regions, waves), MsMonster.
public abstract class MsTest : GameTest
{
    protected static MsManager M => MsManager.msManager;
    /// <summary>
    /// Read by reflection, so renaming m_Guns breaks this at run time, not at compile time; the
    /// tests use index 0 as the small gun and 1 as the big one.
    /// </summary>
    protected static GunBase[] Guns => (GunBase[])typeof(MsManager).GetField("m_Guns", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(M);
    /// <summary>
    /// Searches the scene on every read; a monster at curHP 0 or below is left out even while its
    /// object remains.
    /// </summary>
    protected static MsMonster[] Alive => GameObject.FindGameObjectsWithTag("npc").Select(g => g.GetComponent<MsMonster>()).Where(m => m.curHP > 0).ToArray();
    /// <summary>
    /// The player is the manager's parent transform.
    /// </summary>
    protected static Transform Player => M.transform.parent;

    // the game once its first wave is out: guide, the 3.5 s before the wave, the first spawns
    protected void Play(string game)
    {
        Load(game);
        SkipGuide();
        Run(4);
    }

    // kills monsters as they come (MsMonster.Hitby) until `kills` more have died
    protected void Kill(int kills)
    {
        // At most 9000 frames, stopping once enough monsters have died.
        for (int i = 0; i < 9000 && kills > 0; i++)
        {
            var started = Alive;    // spawned last frame: started in this one
            Engine.Step(Dt);
            // Only monsters alive before the step are hit, so each has lived a full frame; the
            // null check skips any destroyed during the step, and Take stops at the number still
            // wanted.
            foreach (var m in started.Where(m => m != null && m.curHP > 0).Take(kills)) { m.Hitby(1000); kills--; }
        }
    }

    // fires (gun data "a") every 0.25 s until the monster is dead
    protected void ShootDown(MsMonster m)
    {
        // At most 40 shots, 10 s in all.
        for (int i = 0; i < 40 && m.curHP > 0; i++) { Gun("a"); Run(0.25f); }
    }
}

// Warmonster (魔兽追猎): MsManager with GunAK47_Warmonster and GunGatlin_Warmonster, MsCreatMonster (ms: 3 regions), MsMonster.
public class WarmonsterTests : MsTest
{
    [Fact]
    public void WaveIsAnnouncedAndMonstersWalkToMine()
    {
        Load("Warmonster");
        SkipGuide();
        Run(3);
        Assert.Empty(Alive);
        // No monster by 3 s, one by 3.6 s.
        Run(0.6f);
        Assert.Contains("[ui] TipText: 一大波魔兽来袭！", Engine.Lines);
        Assert.Contains("[ui] KilledCount: 0/10", Engine.Lines);
        var first = Alive.Single();
        Assert.InRange(first.transform.position.z, 28, 36);
        Run(8);
        // After 8 s the first monster is within its attack distance of the object named mine.
        Assert.InRange(Vector3.Distance(first.transform.position, GameObject.Find("mine").transform.position), 0, first.attackDistance);
        Assert.InRange(Alive.Length, 5, 6);
    }

    [Fact]
    public void ShotAlongTheCrosshairKillsForKillAndScore()
    {
        Play("Warmonster");
        // The lowest z is the monster the centred shot should hit.
        var first = Alive.OrderBy(m => m.transform.position.z).First();
        int hp = first.curHP;
        Gun("a");
        Assert.InRange(hp - first.curHP, 14, 26);
        // The HUD shows ten times the damage: a hit of 20 shows -200.
        Assert.Contains("[ui] HUDText: -" + (hp - first.curHP) * 10, Engine.Lines);
        Assert.Contains("audio17", Engine.Sounds);
        ShootDown(first);
        Assert.Contains("[ui] KilledCount: 1/10", Engine.Lines);
        Assert.Contains("[ui] Score: 1000", Engine.Lines);
        Run(2.1f);
        // Destroyed by 2.1 s after death, so Unity's overloaded == reports it equal to null.
        Assert.True(first == null);
    }

    [Fact]
    public void ShotBucketExplodesAndKillsMonstersAround()
    {
        Play("Warmonster");
        var bucket = GameObject.Find("Bucket");
        // Up to 300 frames until some monster comes within 2.5 units of the bucket.
        for (int i = 0; i < 300 && !Alive.Any(m => Vector3.Distance(m.transform.position, bucket.transform.position) < 2.5f); i++) Run(Dt);
        var all = Alive;
        var near = all.Where(m => Vector3.Distance(m.transform.position, bucket.transform.position) < 2.5f).ToArray();
        Assert.NotEmpty(near);
        Gun("a");
        Run(0.2f);
        // The first shot along the centred crosshair leaves the bucket whole.
        Assert.True(bucket != null);
        Gun("767,511");   // the crosshair to the left, onto the bucket
        Gun("a");
        Assert.True(bucket == null);
        Assert.Contains("audio12", Engine.Sounds);
        Assert.All(near, m => Assert.True(m.curHP <= 0));
        // The kill count covers every monster that died, near or not.
        Assert.Contains("[ui] KilledCount: " + all.Count(m => m.curHP <= 0) + "/10", Engine.Lines);
    }

    [Fact]
    public void RegionGoalsMoveThePlayerOnAndTheLastShowsTheWin()
    {
        Play("Warmonster");
        Kill(10);
        Assert.Contains("[ui] TipText: 进入下一关！", Engine.Lines);
        Run(1);
        Assert.Empty(Alive);
        // 1 s after the goal the player is still moving between z 10 and 59.
        Assert.InRange(Player.position.z, 10, 59);
        Run(3);
        // Arrives at z 60, to two decimal places.
        Assert.Equal(60, Player.position.z, 2);
        Assert.Contains("[ui] KilledCount: 0/20", Engine.Lines);
        Assert.InRange(Alive.Single().transform.position.z, 60 + 28, 60 + 36);
        Kill(20);
        Run(4);
        Assert.Equal(120, Player.position.z, 2);
        // 49 and then 1 more kills finish the third region; 10 + 20 + 50 = 80 kills at 1000 each
        // gives 80000.
        Kill(49);
        Assert.DoesNotContain("[ui] LevelOverTitle: 胜利", Engine.Lines);
        Kill(1);
        Assert.Contains("[ui] LevelOverTitle: 胜利", Engine.Lines);
        Assert.Contains("[ui] LevelOverScore: 得分: 80000", Engine.Lines);
        Run(3);
        Assert.Empty(Alive);
    }

    [Fact]
    public void ReloadRefillsASpentGunAfterItsReloadState_AnEmptyGunClicks()
    {
        Play("Warmonster");
        Gun("b");       // full: nothing
        Assert.DoesNotContain("audio2", Engine.Sounds);
        Gun("a");
        Run(0.3f);
        Gun("a");
        // Two shots 0.3 s apart leave 28.
        Assert.Equal(28, Guns[0].CurrBullet);
        Gun("b");
        Assert.Contains("audio2", Engine.Sounds);
        Gun("a");       // busy reloading
        // The reload takes between 1.2 and 1.5 s; the count stays at 28 until then.
        Run(1.2f);
        Assert.Equal(28, Guns[0].CurrBullet);
        Run(0.3f);
        Assert.Equal(30, Guns[0].CurrBullet);
        Assert.Equal("[ui] BulletBar: 1.00", Engine.Lines.Last(l => l.StartsWith("[ui] BulletBar")));
        for (int i = 0; i < 30; i++) { Gun("a"); Run(0.2f); }
        Assert.Equal(0, Guns[0].CurrBullet);
        int shots = Count("audio1"), clicks = Count("audio3");
        // An empty pull adds one audio3 and no audio1.
        Gun("a");
        Assert.Equal(shots, Count("audio1"));
        Assert.Equal(clicks + 1, Count("audio3"));
    }

    [Fact]
    public void SwitchGunWaitsForItsCooldownAndTheBigGunComesBack()
    {
        Play("Warmonster");
        Gun("c");       // the cool-down runs from the start (8 s)
        Assert.Equal(MsManager.GUN_TYPE.smallgun, M.gun_type);
        Run(4);
        // At about 8 s from the start the switch is accepted.
        Gun("c");
        Assert.Equal(MsManager.GUN_TYPE.biggun, M.gun_type);
        Run(2.1f);
        Assert.False(Guns[0].gameObject.activeSelf);
        Assert.True(Guns[1].gameObject.activeSelf && !Guns[1].IsBusy);
        Gun("a");
        // One shot leaves 99, so the big gun starts at 100.
        Assert.Equal(99, Guns[1].CurrBullet);
        Gun("c");       // refused: cooling down
        Assert.Equal(MsManager.GUN_TYPE.biggun, M.gun_type);
        Run(7);         // ChangeGunCDTime + 1 = 9 s after the switch
        Assert.Equal(MsManager.GUN_TYPE.smallgun, M.gun_type);
        Run(2.1f);
        Assert.True(Guns[0].gameObject.activeSelf);
        Assert.False(Guns[1].gameObject.activeSelf);
    }

    [Fact]
    public void HealAddsATenthCappedAndWaitsForItsCooldown()
    {
        Load("Warmonster");
        M.curHP = 500;
        // Heals a tenth of 1000: 500 → 600.
        Gun("e");
        Assert.Equal(600, M.curHP);
        Assert.Contains("[ui] HPBar: 0.60", Engine.Lines);
        M.curHP = 950;
        // Refused by the cool-down, not the cap, since 950 is below 1000.
        Gun("h");
        Assert.Equal(950, M.curHP);
        Run(30);
        Gun("h");
        // After 30 s, 950 + 100 is capped at 1000.
        Assert.Equal(1000, M.curHP);
    }

    [Fact]
    public void MonstersBiteUntilTheLosePanel()
    {
        Play("Warmonster");
        Run(8);
        Assert.InRange(M.curHP, 1, 999);
        Assert.Contains(Engine.Lines, l => l.StartsWith("[ui] HPBar: 0.9"));
        Assert.Contains("Move", Calls);     // the app shakes the phone
        M.curHP = 1;
        Run(3);
        Assert.Contains("[ui] LevelOverTitle: 失败", Engine.Lines);
        int shots = Engine.Sounds.Count(s => s == "audio1");
        Gun("a");
        // After the loss, a pull plays no shot sound.
        Assert.Equal(shots, Engine.Sounds.Count(s => s == "audio1"));
    }

    [Fact]
    public void FarMonsterShootsABulletThatHurts()
    {
        Load("Warmonster");     // guide not done: no waves
        var far = Object.Instantiate(Resources.Load<GameObject>("Warmonster/RolePrefab/msMonster5"), new Vector3(0, 0, 20), Quaternion.identity);
        Run(1);
        // From z 20 it stops at z 15 within 1 s.
        Assert.Equal(15, far.transform.position.z, 0);
        Run(2.5f);
        // One bullet costs 15.
        Assert.Equal(1000 - 15, M.curHP);
        Assert.Contains("右边", Engine.Lines);    // HurtPic turned to the side the bullet came from
        Assert.NotNull(GameObject.Find("hpDemage1").GetComponent<UITexture>().mainTexture);
    }

    [Fact]
    public void JoystickMovesTheCrosshairWithinItsBoundsAndCentresOnStop()
    {
        Load("Warmonster");
        var rb = ReciveBluetooth.Instance;
        Gun("767,511");
        Assert.Equal(-1, rb.obj1.localPosition.x, 2);
        Assert.Equal(rb.obj1.position, rb.obj.position);
        Gun("0,1023");
        // "0,1023" clamps the crosshair at (1.5, 1.5) on its plane at z 11.
        Assert.Equal(new Vector3(1.5f, 1.5f, 11), rb.obj1.localPosition);
        Assert.False(float.IsNaN(M.myUIPoint.position.x));     // the HUD crosshair still follows
        Gun("o");
        Assert.Equal(new Vector3(0, 0, 11), rb.obj1.localPosition);
        Assert.Equal(rb.obj1.position, rb.obj.position);
    }
}
