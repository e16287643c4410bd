/*
 * Tests the Sniper level through JJTest, an abstract base that holds the player shortcut, the
 * enemy ahead, the start of a game and killing. JJTest.Play loads a game, waits 5.5 s for the
 * enemies, skips the guide (which fires once) and lets 0.3 s settle. Kill calls DeathAllTest once
 * a second until the player's kill total reaches the target. SniperTests checks the enemies' entry
 * and patrol, scoped shots, the grenade launcher and its reload, stage moves on kills, enemy fire
 * and healing. It reads PlayerController fields and the engine's lines and sounds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Shared by SniperTests and WowTests: the player, the enemy ahead and killing (aiming: GameTest.Turn).
public abstract class JJTest : GameTest
{
    /// <summary>
    /// Read on each access from the static field, so it follows whichever player the loaded scene
    /// set.
    /// </summary>
    protected static PlayerController P => PlayerController.m_PlayerController;

    // the enemy at the position straight ahead (posA0, walking away along the line of sight)
    protected static JJEnemyController Ahead => P.currentMonsterList.First(e => e.pos.name.StartsWith("posA0"));

    // the game once its enemies are out (5 s)
    protected void Play(string game)
    {
        Load(game);
        Run(5.5f);
        SkipGuide();    // its step "a" fires once
        Run(0.3f);
    }

    protected void Kill(int kills)
    {
        // The target is a total, not an increment: Kill(20) after Kill(10) adds ten more. It makes
        // up to 60 rounds, each advancing 1 s, and stops as soon as killNum reaches the target.
        for (int i = 0; i < 60 && P.killNum < kills; i++)
        {
            P.DeathAllTest();
            Run(1);
        }
    }
}

// Sniper (狙击): PlayerController with GunSniper (scope) and GunGrenadeLuncher, SniperMove, JJEnemyController.
public class SniperTests : JJTest
{
    [Fact]
    public void EnemiesEnterAfterTheNoticeAndPatrol()
    {
        Load("Sniper");
        // The notice appears between 2.8 and 3.2 s, before any enemy is listed.
        Run(2.8f);
        Assert.DoesNotContain("[ui] jump: 敌方士兵已进入战场", Engine.Lines);
        Run(0.4f);
        Assert.Contains("[ui] jump: 敌方士兵已进入战场", Engine.Lines);
        Assert.Empty(P.currentMonsterList);
        Run(2);
        // five free positions, but at most targetCreatMonsterNum_max enemies
        Assert.Equal(3, P.currentMonsterList.Count);
        // Every position in use ends its name with "*".
        Assert.All(P.currentMonsterList, e => Assert.EndsWith("*", e.pos.name));
        var e0 = Ahead;
        Run(1.5f);
        // After 1.5 s of patrol, the enemy ahead sits within one unit short of its position's dP
        // point along z.
        Assert.InRange(e0.transform.position.z, e0.pos.transform.Find("dP").position.z - 1, e0.pos.transform.Find("dP").position.z);
    }

    [Fact]
    public void ScopeShotHitsWhatTheSightCovers()
    {
        Play("Sniper");
        // With the scope closed, "a" fires nothing.
        Gun("a");   // scope closed: no shot
        Assert.DoesNotContain("sniperShot", Engine.Sounds);
        Gun("b");
        Assert.Equal(1, P.sight.alpha);
        Assert.False(P.zx.activeSelf);
        Assert.False(P.mainCamera.transform.Find("GunSniper").gameObject.activeSelf);
        Run(0.6f);
        // The scope zooms to a field of view of 10 within 0.6 s.
        Assert.Equal(10, P.mainCamera.fieldOfView, 1);
        var e = Ahead;
        Gun("a");
        Assert.Contains("sniperShot", Engine.Sounds);
        // Enemies start with 300 blood, so a hit of 350 to 650 takes it below zero and kills. The
        // damage number is that hit times 10: blood -200 means 500 damage, shown as "-5000".
        Assert.InRange(300 - e.blood, 350, 650);
        Assert.True(e.death);
        Assert.Contains("[ui] HUDText: -" + (300 - e.blood) * 10, Engine.Lines);
        // Firing closes the scope: the sight hides, zx shows, and the view returns to 60.
        Assert.Equal(0, P.sight.alpha);
        Assert.True(P.zx.activeSelf);
        Run(0.6f);
        Assert.Equal(60, P.mainCamera.fieldOfView, 1);
        Assert.True(P.sightBG.transform.localPosition.y > 10);   // the recoil kick, then its tween's On Finished brings it back
        Run(1.5f);
        Assert.Equal(0, P.sightBG.transform.localPosition.y, 1);

        // the bucket blows up, the ground shows the hit
        Turn(-16.7f, 0);
        Gun("b");
        Run(0.6f);
        Gun("a");
        Assert.Null(GameObject.Find("Bucket"));
        Assert.NotNull(GameObject.Find("Exp_Wave_06(Clone)"));
        // Turned down 30 so the shot meets the ground.
        Turn(0, -30);
        Gun("b");
        Run(0.6f);
        Gun("a");
        Assert.NotNull(GameObject.Find("AttackGound(Clone)"));
        Assert.True(Engine.Tap("ShowButton"));  // the touch screen's scope button
        Assert.Equal(1, P.sight.alpha);
    }

    [Fact]
    public void GrenadeBlastsTheAimedEnemyAndTheRifleComesBack()
    {
        Play("Sniper");
        Gun("c");
        // A second switch during the 2 s change is refused and logs the line checked below.
        Gun("c");   // switching: refused
        Assert.Contains("cd中", Engine.Lines);
        Run(2.1f);
        Assert.Equal(PlayerController.GUN_TYPE.biggun, P.gun_type);
        var e = Ahead;
        Gun("a");
        Assert.Contains("audio4", Engine.Sounds);
        // Fired straight after the first, so the launcher goes from 5 to only 4.
        Gun("a");   // one grenade a second
        Assert.Equal(4, P.mainCamera.GetComponentInChildren<GunGrenadeLuncher>().CurrBullet);
        Run(1);
        Assert.Contains("audio8", Engine.Sounds);
        // One explosion takes the enemy from 300 to at most -190, at least 490 damage.
        Assert.True(e.blood <= 300 - 490);
        Turn(0, -3);    // the ground 19 ahead: the last step must not pass the point
        Gun("a");
        Run(1);
        Assert.Equal(2, Engine.Sounds.FindAll(s => s == "audio8").Count);
        Run(6.5f);  // ChangeGunCDTime + 1 after the switch, then the switch back
        Assert.Equal(PlayerController.GUN_TYPE.biggun, P.gun_type);
        Run(1);
        Assert.Equal(PlayerController.GUN_TYPE.smallgun, P.gun_type);
    }

    // b reloads the launcher in hand once its grenades are spent
    [Fact]
    public void ReloadRefillsTheEmptiedGrenadeLauncher()
    {
        Play("Sniper");
        Gun("c");
        Run(2.1f);
        var launcher = P.mainCamera.GetComponentInChildren<GunGrenadeLuncher>();
        // Five shots a second apart empty the five-round launcher.
        for (int i = 0; i < 5; i++) { Gun("a"); Run(1); }
        Assert.Equal(0, launcher.CurrBullet);
        Gun("b");
        // A reload takes under 1.6 s to fill it back to 5.
        Run(1.6f);
        Assert.Equal(5, launcher.CurrBullet);
        Gun("a");
        Assert.Equal(4, launcher.CurrBullet);
    }

    [Fact]
    public void KillsScoreMoveThePlayerOnAndWin()
    {
        Play("Sniper");
        Kill(10);
        Assert.Contains("[ui] jump: 进入下一关", Engine.Lines);
        // Score is killNum times 1000; DeathAllTest can leave killNum above 10, so the actual
        // count is used.
        Assert.Contains("[ui] Score: " + P.killNum * 1000, Engine.Lines);
        Assert.Contains("[ui] KilledCount: 10/30", Engine.Lines);
        // 9 s covers the move to the next stand.
        Run(9);
        Assert.Equal(1, SniperMove.Instance._Length);
        // The first move puts the player at (0, 1, 60) and brings enemies in at posB positions;
        // the second brings them in at posC.
        Assert.True(Vector3.Distance(P.transform.position, new Vector3(0, 1, 60)) < 0.5f);
        Assert.NotEmpty(P.currentMonsterList);
        Assert.All(P.currentMonsterList, e => Assert.StartsWith("posB", e.pos.name));
        Kill(20);
        Run(9);
        Assert.Equal(2, SniperMove.Instance._Length);
        Assert.All(P.currentMonsterList, e => Assert.StartsWith("posC", e.pos.name));
        Assert.DoesNotContain("[ui] LevelOverTitle: 胜利", Engine.Lines);
        Kill(30);
        Assert.Contains("[ui] LevelOverTitle: 胜利", Engine.Lines);
        // No line starting with "Exception" may appear across the three stages.
        Assert.DoesNotContain(Engine.Lines, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void EnemiesShootBackUntilTheLosePanel()
    {
        Play("Sniper");
        // Steps until the first enemy hit, which costs 20 of 1000 (HPBar 980/1000 = 0.98).
        for (int i = 0; i < 900 && P.curHP == 1000; i++) Engine.Step(Dt);
        Assert.Equal(980, P.curHP);
        Assert.Contains("[ui] HPBar: 0.98", Engine.Lines);
        Assert.True(P.HurtPic.activeSelf);
        Assert.NotNull(GameObject.Find("hpDemage1").GetComponent<UITexture>().mainTexture);
        Run(0.3f);
        // The hurt picture hides again within 0.3 s.
        Assert.False(P.HurtPic.activeSelf);
        // At 20 HP one more hit ends the game.
        P.curHP = 20;
        for (int i = 0; i < 1800 && P.curHP > 0; i++) Engine.Step(Dt);
        Assert.Contains("[ui] LevelOverTitle: 失败", Engine.Lines);
    }

    [Fact]
    public void HealAddsAHundredUpToFullOncePerCooldown()
    {
        Play("Sniper");
        P.curHP = 950;
        Gun("e");
        // 950 plus 100 stops at 1000.
        Assert.Equal(1000, P.curHP);
        P.curHP = 500;
        Gun("h");
        // "e" and "h" share one cool-down, so "h" right after "e" does nothing.
        Assert.Equal(500, P.curHP);
        Run(30);
        // HP is read afresh because enemies may have hit during the 30 s.
        int hp = P.curHP;
        Gun("h");
        Assert.Equal(hp + 100, P.curHP);
    }
}
