/*
 * Drives the OldFactory level through GameTest's helpers (Load, SkipGuide, Gun, Run, Engine.Step)
 * and checks what the game leaves behind: object state, a private field read by reflection, and
 * the lines, sounds and calls the engine records. The static properties query fresh state on each
 * access, so values read before and after a Run differ. Play loads the level, skips the guide and
 * releases its trigger, which opens the door and costs one round. Kill then hits live monsters one
 * at a time, stepping frames while none are out. The tests cover spawning, the ammo and reload
 * cycle, the big gun, stage moves, damage to the player, healing and death.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

// OldFactory (海报): HbController, the door, HbMonsterController monsters, HbHitpoint, HBPlayerHitPoint (the flame).
public class OldFactoryTests : GameTest
{
    static HbController H => HbController.Instance;
    /// <summary>
    /// Reads the private curHP on every access; if the field is renamed, GetField returns null and
    /// the GetValue call throws.
    /// </summary>
    static int HP => (int)typeof(HbController).GetField("curHP", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(H);
    /// <summary>
    /// Only monsters whose BoxCollider is enabled count as alive, and each monster must have a
    /// BoxCollider or GetComponent returns null and this throws.
    /// </summary>
    static HbMonsterController[] Alive => Object.FindObjectsOfType<HbMonsterController>().Where(m => m.GetComponent<BoxCollider>().enabled).ToArray();
    /// <summary>
    /// Substring(14) removes the 14-character prefix "[ui] HUDText: " and keeps the minus sign, so
    /// "-85" parses to -85 and is negated to 85.
    /// </summary>
    static int[] HudNumbers => Engine.Lines.Where(l => l.StartsWith("[ui] HUDText: -")).Select(l => -int.Parse(l.Substring(14))).ToArray();

    // the guide's trigger pull ("a", released by "j") is the first shot: it hits the door straight ahead and opens it
    void Play()
    {
        Load("OldFactory");
        SkipGuide();
        Gun("j");
    }

    // kills n more monsters as they come (the shot's own Hitby, with a killing blow)
    void Kill(int n)
    {
        // Each pass either kills one monster or advances one frame, so there are at most 3000
        // passes in all; if monsters stop coming, Kill returns with fewer kills and gives no sign
        // of it.
        for (int i = 0; n > 0 && i < 3000; i++)
        {
            // Alive runs a fresh query on each pass, so a monster already hit and no longer alive
            // is not picked twice.
            var m = Alive.FirstOrDefault();
            if (m == null) Engine.Step(Dt);
            else { m.Hitby(1000); n--; }
        }
    }

    [Fact]
    public void ShootingTheDoorOpensItAndMonstersComeEverySecond()
    {
        // No SkipGuide here, so the level's opening prompt and the door-closed state can be
        // checked.
        Load("OldFactory");
        Assert.Contains("[ui] level: 请扫描【废弃厂区】海报!", Engine.Lines);
        // 8 s pass with nothing spawned: monsters wait for the door.
        Run(8);
        Assert.Empty(Alive);
        Gun("a");
        Gun("j");
        Assert.True(H.DoorIsOpen);
        Assert.True(GameObject.Find("JXM").GetComponent<Animator>().GetBool("isOpen"));
        // Once the door is open, its collider object is removed.
        Assert.Null(GameObject.Find("men_collider"));
        Assert.NotNull(GameObject.Find("AttackGound(Clone)"));
        Run(1.1f);
        var m = Assert.Single(Alive);
        // The first stage's damage depends on how the monster moves: 5 for crawl, 8 for walk.
        Assert.Equal(m.moveType == "crawl" ? 5 : 8, m.demage);
        Assert.Contains(m.moveType, new[] { "crawl", "walk" });
        Assert.True(m.GetComponent<Animator>().GetBool(m.moveType));
        // Monsters are parented under the map object, so moving the map in later stages carries
        // them along.
        Assert.Equal("pingminjiao", m.transform.parent.name);
        float z = m.transform.position.z;
        Run(1);
        // In one second the monster must move more than 1.5 units toward -z.
        Assert.True(m.transform.position.z < z - 1.5f);
        Assert.Equal(2, Alive.Length);
    }

    [Fact]
    public void AtMostFiveAliveAndTenPerStage()
    {
        Play();
        // By 12 s the cap of five is reached.
        Run(12);
        Assert.Equal(5, Alive.Length);
        Kill(5);
        // The 5 killed plus 5 new ones make the first stage's 10 spawns.
        Run(6);
        Assert.Equal(5, Alive.Length);
        Kill(4);
        Run(6);
        // After 9 kills only the stage's tenth monster is left, and nothing new comes in 6 s.
        Assert.Single(Alive);
    }

    [Fact]
    public void HeldTriggerShootsEveryAttackTimeAndATapOnce()
    {
        Play();
        Assert.Equal(99, H.firstAmmo_cur);
        Run(5.5f);
        Gun("a");
        // A held pull over 1.5 s spends one round (99 to 98), and the release spends another (97).
        Run(1.5f);
        Assert.Equal(98, H.firstAmmo_cur);
        Gun("j");
        Assert.Equal(97, H.firstAmmo_cur);
        // The bar is rounds over 100 with two decimals: 97 shows as 0.97.
        Assert.Contains("[ui] BulletBar: 0.97", Engine.Lines);
        Assert.True(GameObject.Find("GunFire").GetComponent<MeshRenderer>().enabled);
        Assert.True(Camera.main.GetComponent<LineRenderer>().enabled);
        // Only the two shots fired after monsters were out produce damage numbers; the door shot
        // produces none.
        Assert.Equal(2, HudNumbers.Length);
        Assert.All(HudNumbers, n => Assert.InRange(n, 70, 130));
        // audio1 counts all three shots: the guide's and these two.
        Assert.Equal(3, Engine.Sounds.Count(s => s == "audio1"));
        Assert.Equal(2, Engine.Sounds.Count(s => s == "audio17"));
        Assert.NotNull(GameObject.Find("green_blood(Clone)"));
        Run(0.2f);
        Assert.False(GameObject.Find("GunFire").GetComponent<MeshRenderer>().enabled);
        Assert.False(Camera.main.GetComponent<LineRenderer>().enabled);
    }

    [Fact]
    public void EmptyGunClicksAndReloadFillsOnlyWhenNotFull()
    {
        Play();
        // One round left, so the next pull empties the gun and the one after it only clicks.
        H.firstAmmo_cur = 1;
        Gun("a");
        Gun("j");
        Gun("a");
        Gun("j");
        Assert.Equal(0, H.firstAmmo_cur);
        // Two shots sounded (the guide's and the last round), and the empty pull played audio3
        // once.
        Assert.Equal(2, Engine.Sounds.Count(s => s == "audio1"));
        Assert.Single(Engine.Sounds, "audio3");
        Gun("b");
        Assert.Equal(100, H.firstAmmo_cur);
        Assert.Contains("[ui] BulletBar: 1.00", Engine.Lines);
        // A reload at full does nothing, so audio2 stays at the single play from the first reload.
        Gun("b");
        Assert.Single(Engine.Sounds, "audio2");
    }

    [Fact]
    public void BigGunChargesThenBurnsAndTurnsBackAfterItsTime()
    {
        Play();
        // 12 s brings monsters into view and lets the switch cool-down run out.
        Run(12);
        Gun("c");
        Assert.Equal(HbController.GUN_TYPE.biggun, H.gun_type);
        Gun("c");   // cooling down
        Assert.Equal(HbController.GUN_TYPE.biggun, H.gun_type);
        Gun("a");
        // The big gun charges: after 4.8 s of holding there is still no burn sound and no damage.
        Run(4.8f);
        Assert.Empty(HudNumbers);
        Assert.DoesNotContain("audio4", Engine.Sounds);
        Run(0.3f);
        Assert.Contains("audio4", Engine.Sounds);
        Assert.NotEmpty(HudNumbers);
        Assert.All(HudNumbers, n => Assert.InRange(n, 70, 130));
        // A burning monster shows its "fire" child.
        Assert.Contains(Alive, m => m.transform.Find("fire").gameObject.activeSelf);
        Gun("j");
        // The big gun's time runs out within 4 s of the release and the small gun returns.
        Run(4);
        Assert.Equal(HbController.GUN_TYPE.smallgun, H.gun_type);
        // Marks where the small gun's numbers begin, so Skip(hits) isolates its single hit.
        int hits = HudNumbers.Length;
        Gun("a");
        Gun("j");
        Assert.InRange(HudNumbers.Skip(hits).Single(), 70, 130);   // the small gun's own damage again
        Gun("c");   // the switch back restarted the cool-down
        Assert.Equal(HbController.GUN_TYPE.smallgun, H.gun_type);
        // 8 s outlasts the restarted cool-down, so this "c" switches to the big gun again.
        Run(8);
        Gun("c");
        Run(8.5f);
        Gun("c");   // switched back by hand before the big gun's time was up
        Run(8.1f);
        Gun("c");
        Gun("a");
        Run(2);
        Assert.True(H.fireHitpoint.activeSelf);   // the big gun's time starts anew: it still burns
    }

    [Fact]
    public void TenAndTwentyKillsMoveTheMapToTheNextStageAndThirtyWin()
    {
        Play();
        // Map and blur are captured before the kills so that their changes during the stage moves
        // can be read.
        var map = GameObject.Find("pingminjiao").transform;
        var blur = Camera.main.GetComponent<CameraMotionBlur>();
        Kill(10);
        Assert.Contains("[ui] KilledCount: 10/30", Engine.Lines);
        // 10 kills finish the first stage.
        Assert.Contains("[ui] level: 进入下一关!", Engine.Lines);
        Run(4.2f);
        Assert.Null(GameObject.Find("JXM"));
        // Motion blur is on while the map moves and off again 2 s later.
        Assert.True(blur.enabled);
        Run(2);
        Assert.False(blur.enabled);
        Assert.InRange(map.position.z, -45, -35);
        // Waits up to 60 frames for the first spawn of the new stage.
        for (int i = 0; i < 60 && Alive.Length == 0; i++) Engine.Step(Dt);
        var m = Alive.First();
        // Second-stage monsters appear at points tagged POS1.
        Assert.Contains(GameObject.FindGameObjectsWithTag("POS1"), p => Vector3.Distance(p.transform.position, m.transform.position) < 0.5f);
        // Second-stage damage: 10 for crawl, 15 for walk, 20 otherwise.
        Assert.Equal(m.moveType == "crawl" ? 10 : m.moveType == "walk" ? 15 : 20, m.demage);
        Kill(10);
        Run(6.5f);
        Assert.InRange(map.position.z, -85, -75);
        Kill(10);
        Assert.Contains("[ui] LevelOverTitle: 胜利", Engine.Lines);
        // 30 kills at 1000 each give the score 30000.
        Assert.Contains("[ui] LevelOverScore: 得分: 30000", Engine.Lines);
    }

    [Fact]
    public void MonstersInReachHurtThePlayerAndHealHasACoolDown()
    {
        Play();
        // Steps until the first hit lands, then checks that it cost the 5 or 8 a first-stage
        // monster deals.
        for (int i = 0; i < 900 && HP == 1000; i++) Engine.Step(Dt);
        Assert.InRange(1000 - HP, 5, 8);
        Assert.Contains(Alive, m => Vector3.Distance(m.transform.position, Camera.main.transform.position) < 5);
        Assert.Contains("Move", Calls);
        Assert.NotNull(GameObject.Find("hpDemage1").GetComponent<UITexture>().mainTexture);
        // Waits until at least 120 HP are lost, so the 100 healed stays below the starting 1000.
        for (int i = 0; i < 900 && HP > 880; i++) Engine.Step(Dt);
        int hp = HP;
        Engine.SendMessage("ReciveBluetooth", "eee", "e");
        Assert.Equal(hp + 100, HP);
        // A second heal message during the cool-down leaves HP unchanged.
        Engine.SendMessage("ReciveBluetooth", "eee", "h");
        Assert.Equal(hp + 100, HP);
    }

    [Fact]
    public void DeathLeavesTheBloodAndHpZeroLosesWithNoMoreKillsCounted()
    {
        Play();
        Run(13);
        var dead = Alive.First();
        dead.Hitby(1000);
        Run(2.1f);
        Assert.True(dead == null);
        // The dead monster's blood particles are left at the scene root, as the only root-level
        // ParticleSystem, and are destroyed 4 s later.
        var blood = Assert.Single(Object.FindObjectsOfType<ParticleSystem>(), p => p.transform.parent == null);
        Assert.True(blood.isPlaying);
        Run(4);
        Assert.True(blood == null);

        // Two hits of 600 are enough to take 1000 HP below zero.
        foreach (var m in Alive) m.demage = 600;
        Run(6);
        Assert.True(HP <= 0);
        Assert.Contains("[ui] LevelOverTitle: 失败", Engine.Lines);
        Alive.First().Hitby(1000);
        // The kill after the loss is not counted: the count stays at the 1 from the first kill.
        Assert.DoesNotContain("[ui] KilledCount: 2/30", Engine.Lines);
    }
}
