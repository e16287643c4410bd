/*
 * Drives the TowerDefence scene frame by frame and checks its waves, the player's gun, the three
 * towers, the headquarters repairs and the end panels. Start loads the scene with a fixed random
 * seed, skips the guide and waits for the first wave, so each test begins from the same monsters.
 * Shoot aims at a monster and sends the trigger message without stepping a frame, and Roll reseeds
 * Unity's generator so the next repair roll passes or fails. The static helpers read the manager's
 * singleton, its clone list, its towers and the logged HUD lines, so they only work once a scene
 * is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class TowerDefenceTests : GameTest
{
    static DefensiveTowerGameManager M => DefensiveTowerGameManager.us;
    /// <summary>
    /// Rebuilt from the manager's clone list on every read, so it shows the list as it stands at
    /// that moment; a killed monster drops out of a fresh read.
    /// </summary>
    static Moveing[] Wave => M.MonsterClone.Select(g => g.GetComponent<Moveing>()).ToArray();
    /// <summary>
    /// Single throws unless exactly one tower has the id, so a wrong id fails the test at once.
    /// </summary>
    static TowerAttack Tower(int id) => M.taList.Single(t => t.TowerID == id);
    /// <summary>
    /// Substring(15) drops the 15-character prefix "[ui] HUDText: -", minus sign included, so "[ui]
    /// HUDText: -500" yields 500.
    /// </summary>
    static IEnumerable<int> HudTexts => Engine.Lines.Where(l => l.StartsWith("[ui] HUDText: -")).Select(l => int.Parse(l.Substring(15)));
    /// <summary>
    /// Matches any Transform in the scene with that name, not one particular instance.
    /// </summary>
    static bool Alive(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

    // the guide played through and the first wave born (seed 3: a ranged monster in the middle, a melee one at the side)
    void Start(int seed = 3)
    {
        Load("TowerDefence");
        // Seeding after the load and before the guide makes the first wave's monster types
        // repeatable.
        Random.InitState(seed);
        SkipGuide();
        // The first wave gets at most 5 s to appear; Until fails the test if it does not.
        Until(() => M.MonsterClone.Count > 0, 5);
        Engine.Step(Dt);
    }

    void Until(Func<bool> done, float seconds)
    {
        // The condition is checked before each step, so one that is already true costs no frame;
        // at most `seconds` of time pass, in steps of Dt.
        for (float t = 0; t < seconds && !done(); t += Dt) Engine.Step(Dt);
        // Checked once more after the loop, so a condition still false when time runs out fails
        // here.
        Assert.True(done());
    }

    // the phone turned to the monster, the trigger pulled (no frame stepped yet)
    void Shoot(Moveing m)
    {
        // Aims 1.5 units above the monster's root position.
        Aim(m.transform.position + Vector3.up * 1.5f);
        Engine.SendMessage("ReciveBluetooth", "eee", "a");
    }

    // the next Random.Range(0, 1000) (a tower's repair roll) made to pass or fail
    static void Roll(bool repair)
    {
        int s = 0;
        // Tries seeds 0, 1, 2, … until the first Range(0, 1000) drawn from that seed falls on the
        // wanted side: 600–999 repairs and 0–599 does not, which makes a 40 percent chance.
        for (; ; s++) { Random.InitState(s); if (Random.Range(0, 1000) >= 600 == repair) break; }
        // Reseeding with the found seed rewinds the generator, so the game's next Range(0, 1000)
        // draws that same value.
        Random.InitState(s);
    }

    [Fact]
    public void WavesSpawnStrongerMonstersEverySevenSecondsAndTheNextStartsWhenTheLastDies()
    {
        Start();
        Assert.True(Has("[ui] CurWave: 1") && Has("[ui] KilledCount: 1/20"));
        // Every first-wave monster starts with 30 HP and attack 10.
        Assert.All(Wave, m => Assert.True(m.MonsterHP == 30 && m._monsterAttack == 10));
        Run(2);
        Assert.All(Wave, m => Assert.InRange(m.transform.position.z, 54, 59));   // walking to the exit
        // Each monster gets its own frame after its shot, so its kill is handled before the next
        // aim.
        foreach (var m in Wave) { Shoot(m); Engine.Step(Dt); }
        Engine.Step(Dt);
        Assert.Empty(M.MonsterClone);
        Run(0.5f);
        Assert.True(Has("[ui] CheckPoint: 第  二  波"));
        // The second wave's first spawn gets up to 8 s.
        Until(() => M.MonsterClone.Count > 0, 8);
        Assert.True(Has("[ui] CurWave: 2") && Has("[ui] KilledCount: 2/20"));
        var boss = Object.FindObjectsOfType<Moveing>().Single(m => m.id == 4);
        Assert.True(boss.MonsterHP == 500 && !M.MonsterClone.Contains(boss.gameObject));   // the boss, outside the wave's list
        Engine.Step(Dt);
        Assert.True(Has("[ui] BossHp: 0.50"));
        // Run(6.5f) and Run(0.6f) bracket the next spawn: two clones before it, four after.
        Run(6.5f);
        Assert.Equal(2, M.MonsterClone.Count);
        Run(0.6f);
        Assert.Equal(4, M.MonsterClone.Count);
        // The later pair has 40 HP and attack 11, so each spawn within a wave is stronger than the
        // one before.
        Assert.Equal(new[] { 30f, 30f, 40f, 40f }, Wave.Select(m => m.MonsterHP));
        Assert.Equal(11, Wave.Last()._monsterAttack);

        // the wave cleared with the boss still up, then the boss killed between waves: no wave skipped
        foreach (var m in Wave) { Shoot(m); Engine.Step(Dt); }
        Engine.Step(Dt);
        // Emptying the clone list is enough to move WaveNum to 3 while the boss still lives.
        Assert.Equal(3, M.WaveNum);
        // At most 20 shots, one per frame, stopping once the boss's HP reaches zero.
        for (int i = 0; i < 20 && boss.MonsterHP > 0; i++) { Shoot(boss); Engine.Step(Dt); }
        Engine.Step(Dt);
        Assert.Equal(0, boss.MonsterHP);
        Assert.Equal(3, M.WaveNum);
    }

    // clearing the 20th wave wins: the win panel, the game over, no 21st wave
    [Fact]
    public void ClearingTheTwentiethWaveWins()
    {
        Start();
        // Setting WaveNum to 20 directly makes the first wave count as the last.
        M.WaveNum = 20;
        foreach (var m in Wave) { Shoot(m); Engine.Step(Dt); }
        Run(4);
        Assert.True(M.IsOver && Has("[ui] LevelOverTitle: 胜利"));
        // No exception may be logged, so ending the game must not try to start a 21st wave.
        Assert.DoesNotContain(Engine.Lines, l => l.StartsWith("Exception"));
        Assert.Empty(M.MonsterClone);
    }

    [Fact]
    public void FireHitsTheMonsterAimedAtAndReloadRefillsTheGun()
    {
        Start();
        Assert.Equal(29, M.Bulletnum);   // the guide's shot
        var m = Wave[0];
        Shoot(m);
        var muzzle = GameObject.Find("GunFire").GetComponent<MeshRenderer>();
        Assert.True(M.Bulletnum == 28 && Count("td0") == 2 && Alive("Blood_Around(Clone)") && M._lineShoot.enabled && muzzle.enabled);
        Assert.InRange(HudTexts.Single(), 350, 650);
        Run(0.5f);
        Assert.False(M._lineShoot.enabled || muzzle.enabled);

        // 28 rounds remain, so 28 pulls fire and the 29th finds the gun empty; with the guide's
        // shot and the aimed one that makes 30 td0 counts and one td10.
        for (int i = 0; i < 29; i++) Gun("a");
        Assert.True(M.Bulletnum == 0 && Count("td0") == 30 && Count("td10") == 1 && Has("[ui] BulletBar: 0.00"));   // the last pull is empty
        Gun("b");
        Assert.True(M.Bulletnum == 30 && Has("[ui] BulletBar: 1.00"));
        Gun("b");   // full: nothing
        Assert.True(Count("td4") == 1 && M.recordNum == 1);
    }

    [Fact]
    public void BowTowerShootsTheFirstQueuedAfterTheButtonAndTheDeadLeaveEveryQueue()
    {
        Start();
        // Waits until tower 1 has queued both first-wave monsters.
        Until(() => Tower(1).Monster.Count == 2, 6);
        Run(2);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());   // closed: no arrows
        Assert.True(Engine.Tap("BowTower"));
        Assert.True(M.IsBowOpen && M.ShowArrowTower.activeSelf);
        var first = Tower(1).Monster[0].GetComponent<Moveing>();
        var second = Tower(1).Monster[1];
        // The first arrow must appear within 1.1 s of opening and must target the head of the
        // queue.
        Until(() => Object.FindObjectsOfType<Bullet>().Any(), 1.1f);
        Assert.Equal(first.transform, Object.FindObjectsOfType<Bullet>().Single().Target);
        Until(() => first.MonsterHP < 30, 2);
        Assert.InRange(30 - first.MonsterHP, 14, 26);
        Until(() => first.MonsterHP <= 0, 3);
        Engine.Step(Dt);
        // The dead monster must leave every tower's queue, not only tower 1's.
        Assert.All(M.taList, t => Assert.DoesNotContain(first.gameObject, t.Monster));
        Assert.Equal(new[] { second }, Tower(1).Monster);
        Assert.True(M.killNum == 1 && Has("[ui] Score: 1000") && Count("td15") == 1);
        Until(() => second.GetComponent<Moveing>().MonsterHP < 30, 2);   // the next in queue is shot
    }

    [Fact]
    public void FireTowerShootsFireAtTheFirstQueuedWhileOpen()
    {
        Start();
        // Runs to 20.1 s of game time, measured from Time.time, just past the fire tower's 20 s
        // cool-down from the start.
        Run(20.1f - Time.time);
        var target = Tower(3).Monster[0].GetComponent<Moveing>();
        // Speeding the second monster to 8 makes it leave tower 3's range first, leaving only
        // target queued.
        Tower(3).Monster[1].GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 8;   // a faster one leaves the range first
        Run(1.5f);
        Assert.Equal(new[] { target.gameObject }, Tower(3).Monster);
        Gun("c");
        Until(() => Alive("FireSputtering(Clone)"), 1.5f);
        Assert.InRange(30 - target.MonsterHP, 21, 39);
    }

    [Fact]
    public void ElectricTowerZapsTheFirstQueuedWithItsLightning()
    {
        Start();
        // 30.1 s is past the electric tower's start cool-down; the cool-down test shows it still
        // refused at 20.1 s.
        Run(30.1f - Time.time);
        var target = Tower(2).Monster[0].GetComponent<Moveing>();
        Gun("e");
        Until(() => target.MonsterHP < 30, 1.1f);
        Assert.InRange(30 - target.MonsterHP, 14, 26);
        Engine.Step(Dt);
        var bolt = Tower(2).Electric.GetComponent<LineRenderer>();
        // GetPosition(1) is the bolt's end point, which must sit exactly on the target.
        Assert.True(bolt.enabled && Count("td6") == 1 && bolt.GetPosition(1) == target.transform.position);
    }

    [Fact]
    public void FireAndElectricTowersOpenForTenSecondsOnTheirCoolDowns()
    {
        Load("TowerDefence");
        SkipGuide();
        Assert.True(Engine.Tap("BowTower"));   // open across the wave's last spawn, which must not keep it open
        Gun("c");
        Gun("e");
        Assert.False(M.IsFireOpen || M.IsElectricOpen);   // both cool down from the start
        Run(20.1f - Time.time);
        Assert.False(M.IsBowOpen || M.ShowArrowTower.activeSelf);
        Gun("c");
        Gun("e");
        // At 20.1 s fire opens but electric is still refused.
        Assert.True(M.IsFireOpen && M.ShowFireTower.activeSelf && !M.IsElectricOpen);
        // Open at 9.8 s and closed by 10.1 s, so the opening lasts 10 s.
        Run(9.8f);
        Assert.True(M.IsFireOpen);
        Run(0.3f);
        Assert.False(M.IsFireOpen || M.ShowFireTower.activeSelf);
        Gun("e");
        // Electric opens at about 30.2 s.
        Assert.True(M.IsElectricOpen && M.ShowElectricTower.activeSelf);
        Gun("c");
        Assert.False(M.IsFireOpen);   // 20 s from the last opening
        Run(10);
        Assert.False(M.IsElectricOpen || M.ShowElectricTower.activeSelf);
    }

    [Fact]
    public void AnOpeningTowerRepairsTheHeadquartersFortyPercentOfTheTime()
    {
        Start();
        // 500 HP makes each 100-point repair visible: 500 → 600 → 700.
        M.HeadTowerHp = 500;
        // At 27.1 s fire's start cool-down has passed but electric's has not.
        Run(27.1f - Time.time);
        Roll(true);
        Gun("c");
        Assert.True(M.HeadTowerHp == 600 && M.Chuizi.activeSelf && Has("[ui] HPBar: 0.60"));
        Run(3);
        // 3 s at one knock every 0.5 s gives 6, or 7 if a knock falls on the first frame.
        Assert.InRange(Count("td16"), 6, 7);   // the hammer knocks every 0.5 s
        Roll(true);
        Gun("e");
        Assert.Equal(700, M.HeadTowerHp);
        Run(4.5f);
        Assert.True(M.Chuizi.activeSelf);   // shown 5 s from the last repair
        Run(0.6f);
        Assert.False(M.Chuizi.activeSelf);
        // 47.2 s is more than 20 s after fire's opening at 27.1 s, so fire can open again.
        Run(47.2f - Time.time);
        Roll(true);
        Gun("c");
        Run(4.5f);
        Assert.True(M.Chuizi.activeSelf);   // nothing left of the earlier repairs hides it
        Run(60.3f - Time.time);
        Roll(false);
        float hp = M.HeadTowerHp;
        // Sent straight through ReciveBluetooth with the roll rigged to fail: the tower opens but
        // HP stays the same.
        Engine.SendMessage("ReciveBluetooth", "eee", "e");
        Assert.True(M.IsElectricOpen && M.HeadTowerHp == hp);
    }

    [Fact]
    public void MonstersAtTheHeadquartersAttackOnTimersAndItsFallLosesTheGame()
    {
        Start();
        var ranged = Wave.Single(m => m.id == 1);
        Until(() => !ranged._MonsterPos.enabled, 30);   // stopped at the HeadquartersTower trigger
        Assert.InRange(ranged.transform.position.z, 15, 18);
        Until(() => Alive("MonsterBullet(Clone)"), 4.6f);
        Until(() => M.HeadTowerHp < 1000, 2);
        // The HUD number is ten times the damage: 15 shows as 150 here, and the melee attack of 10
        // as 100 below.
        Assert.Equal(985, M.HeadTowerHp);   // the bullet's 15
        Assert.True(M.Shuijing.color == new Color(1, 0, 0, 0) && HudTexts.Contains(150) && Calls.Contains("Move"));
        Run(1.1f);
        Assert.Equal(Color.white, M.Shuijing.color);
        var melee = Wave.Single(m => m.id != 1);
        Until(() => !melee._MonsterPos.enabled, 10);
        Assert.InRange(melee.transform.position.z, 5, 8);   // at the InHeadTower trigger
        Until(() => HudTexts.Contains(100), 3.6f);   // Fs1Attack: its attack of 10

        // 5 HP leaves room for only one more hit.
        M.HeadTowerHp = 5;
        Until(() => M.IsOver, 5);
        Assert.True(M.HeadquartersTower.IsPlaying("death") && Has("[ui] TowerHp: 0.00"));
        // When IsOver first holds, the loss title is not shown yet; it appears within 3.1 s more.
        Assert.False(Has("[ui] LevelOverTitle: 失败"));
        Run(3.1f);
        // Score 0 because nothing was killed.
        Assert.True(Has("[ui] LevelOverTitle: 失败") && Has("[ui] LevelOverScore: 得分: 0") && Count("td7") == 1);
    }
}
