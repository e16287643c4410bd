/*
 * Tests the Space level. Start loads it, skips the guide and runs 4 s so the first NPCs are out.
 * Npcs and Alive<T> query the scene on each access, and Has and Count check the engine's recorded
 * lines and sounds. The tests cover spawning at born points up to ten, aimed fire for score and
 * kills, the switch to follow bullets with its cool-down, the gun's ammo and reload, the shield,
 * the stage change through the black hole and the loss at zero HP.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpaceTests : GameTest
{
    // the guide played through, level 1 started and its first NPCs out
    void Start() { Load("Space"); SkipGuide(); Run(4); }
    static NpcCtrl[] Npcs => Object.FindObjectsOfType<NpcCtrl>();
    /// <summary>
    /// Counts live objects of type T, here the two bullet kinds.
    /// </summary>
    static int Alive<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    [Fact]
    public void GuideStartsLevelOneAndNpcsSpawnAtBornPointsUpToTheCap()
    {
        Load("Space");
        SkipGuide();
        Run(3.4f);
        Assert.Empty(Npcs);
        while (Npcs.Length == 0) Engine.Step(Dt);
        Assert.True(Has("[ui] TipText: 一大波敌机来袭！") && Has("[ui] KilledCount: 0/10"));
        var born = Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("bronpos")).Select(t => t.position);
        // The first NPC stands within one unit of a "bronpos" point.
        Assert.Contains(born, p => Vector3.Distance(p, Npcs.Single().transform.position) < 1);
        Run(25);
        // Ten NPCs by 28.4 s, and still ten 5 s later.
        Assert.Equal(10, Npcs.Length);
        Run(5);
        Assert.Equal(10, Npcs.Length);
    }

    [Fact]
    public void FireKillsTheNpcAimedAtForScoreAndKillCount()
    {
        Start();
        var npc = Npcs[0];
        int hp = npc.MaxHP;
        // Aims and fires every 0.1 s, up to 30 times, stopping once the NPC is destroyed.
        for (int i = 0; i < 30 && npc != null; i++) { Aim(npc.transform.position); Gun("a"); Run(0.1f); }
        Assert.True(npc == null);
        Assert.Contains(Engine.Lines, l => l.StartsWith("[ui] HUDText: -"));
        // Has only needs the bar line at 0.98 to appear once, and the score gained equals the
        // NPC's MaxHP.
        Assert.True(Has("[ui] BulletBar: 0.98") && Has("[ui] KilledCount: 1/10") && Has("[ui] Score: " + hp));
        Assert.Equal(hp, TkswzSceneCtrl.Instance.Score);
    }


    [Fact]
    public void SwitchGivesFollowBulletsForFiveSecondsAndIsRefusedDuringCoolDown()
    {
        Start();
        Aim(Camera.main.transform.position - Npcs[0].transform.position * 100);   // turned away from every NPC
        Gun("c");
        Assert.True(GameObject.Find("ZxTankCGun") != null);
        Gun("a");
        // With no target in view, the follow weapon logs "没目标" and fires nothing.
        Assert.True(Has("没目标") && Alive<TK_FollowBulletCtrl>() == 0);
        Aim(Npcs[0].transform.position);
        Gun("a");
        Assert.Equal(1, Alive<TK_FollowBulletCtrl>());
        Gun("c");                          // cool-down: still weapon 2
        Run(0.5f);
        // The count is taken after 0.5 s, so the next shot's single audio1 can be isolated.
        int shots = Count("audio1");
        Gun("a");
        Assert.Equal(shots + 1, Count("audio1"));
        // Still the follow weapon: the shot is not an ordinary bullet.
        Assert.Equal(0, Alive<TK_BulletCtrl>());
        Run(5);
        // 5 s later the normal weapon is back and fires an ordinary bullet.
        Assert.True(GameObject.Find("ZxTankAim") != null && GameObject.Find("ZxTankCGun") == null);
        Gun("a");
        Assert.Equal(1, Alive<TK_BulletCtrl>());
    }

    [Fact]
    public void EmptyGunDoesNotShoot_ReloadRefillsAndSoundsOnlyWhenNotFull()
    {
        Start();
        int shots = Count("audio1");
        for (int i = 0; i < 63; i++) { Gun("a"); Run(0.1f); }
        // 63 pulls sound only 60 times: the magazine holds 60 and the last three are dry.
        Assert.Equal(shots + 60, Count("audio1"));
        Assert.Equal("[ui] BulletBar: 0.00", Engine.Lines.Last(l => l.StartsWith("[ui] BulletBar")));
        int reloads = Count("audio2");
        Gun("b");
        Assert.Equal("[ui] BulletBar: 1.00", Engine.Lines.Last(l => l.StartsWith("[ui] BulletBar")));
        Gun("b");
        // A second reload at full plays no audio2.
        Assert.Equal(reloads + 1, Count("audio2"));
    }

    [Fact]
    public void ShieldTakesHitsForTenSecondsThenCoolsDown()
    {
        Start();
        Run(6);
        Gun("e");
        int hpLines = Engine.Lines.Count(l => l.StartsWith("[ui] HPBar"));
        Run(9.5f);
        // Within the shield's 10 s, hits land on it and no HPBar line is written.
        Assert.Contains("护盾被击中", Engine.Lines);
        Assert.Contains(Object.FindObjectsOfType<RawImageAnimation>(), a => a.name.StartsWith("wave") && a.transform.localPosition != Vector3.zero);
        Assert.Equal(hpLines, Engine.Lines.Count(l => l.StartsWith("[ui] HPBar")));
        Run(5);
        // Once the shield ends, hits reach HP again and HPBar lines resume.
        Assert.True(Engine.Lines.Count(l => l.StartsWith("[ui] HPBar")) > hpLines);
        Gun("e");                          // 15 s of a 30 s cool-down
        Assert.Equal(1, Count("audio20"));
        // The refused use plays no second audio20 and leaves the shield effect off.
        Assert.False(GameObject.Find("shieldEffect").GetComponent<UnityEngine.UI.RawImage>().enabled);
    }

    [Fact]
    public void KillGoalLeadsThroughTheBlackHoleToTheNextLevelAndTheLastToTheWin()
    {
        Start();
        // Hurts the first NPC every 0.5 s, up to 100 times, until the tip for the next level
        // appears.
        for (int i = 0; i < 100 && !Has("[ui] TipText: 进入下一关！"); i++) { Npcs.FirstOrDefault()?.Hurt(9999); Run(0.5f); }
        // NPCs still out at the stage's end are kept, to check that the hole removes them.
        var pulled = Npcs;
        Assert.NotEmpty(pulled);
        Run(1.1f);
        var gyro = GameObject.Find("ARCamera").GetComponent<GyroController>();
        // The gyro is off during the pull.
        Assert.False(gyro.enabled);
        Npcs[0].Hurt(9999);                // pulled into the hole: no more hits
        Run(15);
        Assert.All(pulled, n => Assert.True(n == null));
        // After the pull the gyro is back and the count restarts at 0/20, with HP at 1.00 and the
        // sky0 skybox.
        Assert.True(gyro.enabled && Has("[ui] KilledCount: 0/20"));
        Assert.Equal("sky0", Camera.main.GetComponent<Skybox>().material.name);
        Assert.Equal("[ui] HPBar: 1.00", Engine.Lines.Last(l => l.StartsWith("[ui] HPBar")));
        for (int i = 0; i < 400 && !Has("[ui] LevelOverTitle: 胜利"); i++) { Npcs.FirstOrDefault()?.Hurt(9999); Run(0.5f); }
        // The count reaches 30/30 with the first stage's 10 added to the second's 20.
        Assert.True(Has("[ui] KilledCount: 30/30") && Has("[ui] LevelOverTitle: 胜利"));
    }

    [Fact]
    public void HpZeroShowsTheLosePanel()
    {
        Start();
        // 90 s without acting lets the NPCs take HP to zero.
        Run(90);
        Assert.True(TkswzSceneCtrl.Instance.isGameOver && Has("[ui] HPBar: 0.00") && Has("[ui] LevelOverTitle: 失败"));
    }
}
