/*
 * Drives the game's scenes frame by frame through Example and checks the level menu, content
 * pager, stage progression, combat, each enemy kind's behaviour, coins, camera and the countdown
 * bar. The constructor clears the engine, saved prefs and the requested scene, and sends Console
 * output into a log that Sounds and the analytics checks search. Parallel runs are turned off
 * because the engine and Console are shared by the whole process. Helpers load a level, spawn
 * enemies from CreateEnemyControl's prefabs, switch the player's hitboxes on for a frame, and step
 * frames until a condition holds or a cap runs out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using State = EnemyControl.EnemyState;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does, then the rules it rests on, through the example's scenes.
public class GameTests
{
    /// <summary>
    /// Collects everything written to Console during one test, such as lines like "sound: coin" and
    /// the analytics lines.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one.
    /// </summary>
    public GameTests()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        Application.requestedLevel = null;
        Console.SetOut(log);
    }

    static Transform Player => PlayerControl.Instance.transform;
    /// <summary>
    /// The fill of the player's health bar is 1 at full, and one E1 strike or one arrow brings it
    /// to 0.95.
    /// </summary>
    static float Hp => hpPlayerControl.Instance.br.fillAmount;
    /// <summary>
    /// The pattern ends in a newline, so only whole lines count: "coin" does not match a longer
    /// sound name that starts with coin.
    /// </summary>
    int Sounds(string name) => Regex.Matches(log.ToString(), "sound: " + name + "\n").Count;

    /// <summary>
    /// Runs one frame after placing the player, so the level's first update sees that x and not the
    /// prefab's.
    /// </summary>
    static void Level(float playerX = 0)
    {
        Example.Level();
        Player.position = new Vector3(playerX, 1, 0);
        Example.Frame();
    }

    /// <summary>
    /// Kind is an index into CreateEnemyControl.Instance.Enemy. In these tests 0 is E1, 2 an
    /// E3Control, 3 an E6Control, 4 the bat, 5 an E7Control and 6 an E8Control. T must be a
    /// component on that prefab.
    /// </summary>
    static T Spawn<T>(int kind, float x, float poslock = 10) where T : EnemyControl
    {
        var e = Object.Instantiate(CreateEnemyControl.Instance.Enemy[kind]).GetComponent<T>();
        e.Init(x, poslock);
        return e;
    }

    /// <summary>
    /// A dying enemy is retagged Untagged, as StrikeEnemies checks, so it drops out of this list
    /// before it is destroyed.
    /// </summary>
    static EnemyControl[] Alive() => Object.FindObjectsOfType<EnemyControl>().Where(e => e.gameObject.tag == "enemy").ToArray();

    // The player's plain or falling hitbox on for a frame.
    static void Swing(bool fall)
    {
        // Child 0 is the plain hitbox and child 1 the falling one. The frame with the box off ends
        // the overlap, so the next Swing counts as a new trigger enter.
        var box = Player.GetChild(fall ? 1 : 0).gameObject;
        box.SetActive(true);
        Example.Frame();
        box.SetActive(false);
        Example.Frame();
    }

    static void Until(Func<bool> done)
    {
        // The 2000-frame cap makes a condition that never holds fail the assert instead of hanging
        // the test.
        for (int i = 0; i < 2000 && !done(); i++) Example.Frame();
        Assert.True(done());
    }

    static void ClearStages()
    {
        // Each pass moves the player to the next spawn point (CreateQuai), kills every live enemy
        // and runs a frame. The 1000-pass cap leaves a stuck level to fail the caller's asserts.
        for (int i = 0; i < 1000 && !GameManagerDemo.Instance.win.activeSelf; i++)
        {
            Player.position = new Vector3(CreateEnemyControl.Instance.CreateQuai, 1, 0);
            foreach (var e in Alive()) e.hit(1000);
            Example.Frame();
        }
    }

    [Fact]
    public void ChooseLevel()
    {
        PlayerPrefs.SetInt("unlock", 1);
        PlayerPrefs.SetInt("slmap", 1);
        Example.Menu();
        Example.Frame();
        var b = Object.FindObjectsOfType<levelControl>();
        // With slmap 1, b[1] is the current level and the only one showing pau. Each button's text
        // is its index plus one, so b[1] shows "2".
        Assert.Equal(("unlocked", "1", false), (b[0].img.sprite.name, b[0].t.text, b[0].pau.activeSelf));
        Assert.Equal(("current", "2", true), (b[1].img.sprite.name, b[1].t.text, b[1].pau.activeSelf));
        Assert.Equal(("locked", false, false), (b[2].img.sprite.name, b[2].t.gameObject.activeSelf, b[2].pau.activeSelf));
        b[10].clickme();
        Assert.Null(Application.requestedLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("slmap"));
        b[2].clickme();
        Assert.Equal(("a", 2), (Application.requestedLevel, PlayerPrefs.GetInt("slmap")));
        Assert.DoesNotContain("analytics", log.ToString());
        // The saved slmap is the clicked index, so b[0] stores 0 while its analytics tag names
        // level 1.
        b[0].clickme();
        Assert.Equal(0, PlayerPrefs.GetInt("slmap"));
        Assert.Contains("analytics: Play game / play_level_1", log.ToString());
    }

    [Fact]
    public void PageThroughTheContent()
    {
        Example.Menu();
        Example.Frame();
        // Three next() calls from index 0 come back to 0, so there are three pages, and previous()
        // from 0 wraps to page 2.
        var pager = Object.FindObjectsOfType<ContenControl>()[0];
        pager.next();
        pager.next();
        pager.next();
        Assert.Equal(0, pager.index);
        pager.previous();
        Assert.Equal(2, pager.index);
        // Half a second lets contnetView settle at x -20 for page 2. Each of the four presses
        // played one "bt" sound.
        Example.Frames(0.5f);
        Assert.Equal(-20, pager.contnetView.localPosition.x, 2);
        Assert.Equal(4, Sounds("bt"));
    }

    [Fact]
    public void PlayALevelsStages()
    {
        Level(10);
        var gm = GameManagerDemo.Instance;
        var cam = CameraControl.Instance;
        Assert.Equal((false, 6f), (gm.go.activeSelf, cam.minX));
        // map1 is "0;0,1\n2,0": a stage of two waves, then a stage of one.
        Assert.Equal(new[] { "E1" }, Alive().Select(e => e.name));
        Alive()[0].hit(1000);
        // The text is kills over the size of the current wave. The first wave "0" has one E1, so
        // it shows 1/1, and the next wave "0,1" brings E1 and e2, so it shows 1/2.
        Assert.Equal("1/1", gm.enemyText.text);
        Assert.Equal(new[] { "E1", "e2" }, Alive().Select(e => e.name));
        Alive()[0].hit(1000);
        Assert.Equal("1/2", gm.enemyText.text);
        Alive()[0].hit(1000);
        // Clearing the stage's last wave shows go and moves CreateQuai, the next stage's spawn
        // point, to 25.
        Assert.Equal((true, 25f, 30f), (gm.go.activeSelf, CreateEnemyControl.Instance.CreateQuai, cam.MaxX));
        Example.Frame();
        Assert.Empty(Alive());
        Player.position = new Vector3(25, 1, 0);
        Example.Frame();
        // Stepping to 25 starts the second stage, "2,0", which spawns kinds 2 and 0, named E3 and
        // E1.
        Assert.Equal((false, 21f), (gm.go.activeSelf, cam.minX));
        Assert.Equal(new[] { "E3", "E1" }, Alive().Select(e => e.name));
        ClearStages();
        // unlock starts at 0 after DeleteAll and slmap at 0, so the level played was the highest
        // unlocked and winning raises unlock to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("unlock"));
    }

    [Fact]
    public void AWinUnlocksOnlyWhenTheLevelWasTheHighestUnlocked()
    {
        // slmap 1 is level 2, below the unlocked 3, so the win must not change unlock.
        PlayerPrefs.SetInt("unlock", 3);
        PlayerPrefs.SetInt("slmap", 1);
        Level();
        ClearStages();
        Assert.True(GameManagerDemo.Instance.win.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("unlock"));
    }

    [Fact]
    public void EveryMapParsesAndAllKindsAppear()
    {
        // Each line of a map is a stage, ';' splits it into waves and ',' splits waves into kinds.
        // An empty line, such as one left by a trailing newline, would make int.Parse throw.
        var kinds = Enumerable.Range(1, 10).SelectMany(n => ((TextAsset)Resources.Load("map" + n)).text.Split('\n'))
            .SelectMany(line => line.Split(';')).SelectMany(wave => wave.Split(',')).Select(int.Parse).ToList();
        Assert.All(kinds, k => Assert.InRange(k, 0, 6));
        Assert.Equal(7, kinds.Distinct().Count());
    }

    [Fact]
    public void StrikeEnemies()
    {
        Level();
        // At x 1 the E1 is inside the plain hitbox. The player's damage text shows as "-10" with a
        // green channel of 1.
        var e = Spawn<EnemyControl>(0, 1);
        Swing(false);
        var text = Object.FindObjectsOfType<hpTxtControl>().Single();
        Assert.Equal(("-10", 1f), (text.tz.text, text.tz.color.g));
        var block = new MaterialPropertyBlock();
        e._mat.GetPropertyBlock(block);
        // A red channel above 0.5 on _Black is the hit flash, and a second later it is back to 0.
        Assert.True(block.GetColor(Shader.PropertyToID("_Black")).r > 0.5f);
        Example.Frames(1);
        e._mat.GetPropertyBlock(block);
        Assert.Equal(0, block.GetColor(Shader.PropertyToID("_Black")).r);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "hitEffect");
        Swing(false);
        Swing(true);
        Assert.Equal((State.die, "Untagged", "die"), (e.enemyState, e.gameObject.tag, e.animator.state));
        Assert.InRange(Object.FindObjectsOfType<coinControl>().Length, 2, 3);
        Assert.Equal(1, Sounds("dieeffect"));
        // A dead enemy is no longer struck or counted again (no wave runs here, so "of 0").
        Swing(true);
        Assert.Equal("1/0", GameManagerDemo.Instance.enemyText.text);
        Example.Frames(1);
        // The == null check uses Unity's overloaded equality, which is true once the object is
        // destroyed, a second after the death here.
        Assert.True(e == null);
    }

    [Fact]
    public void PlainHitsInterruptOnlyRunAndIdleFallingHitsAnyState()
    {
        Level();
        // With damage 1, E1 survives every swing, so its state can be read after each one.
        PlayerControl.Instance.currentdame = 1;
        var e1 = Spawn<EnemyControl>(0, 1);
        e1.enemyState = State.attack;
        Swing(false);
        Assert.Equal(State.attack, e1.enemyState);
        Swing(true);
        Assert.Equal(State.hit, e1.enemyState);
        e1.enemyState = State.idle;
        Swing(false);
        Assert.Equal(State.hit, e1.enemyState);
        Object.Destroy(e1.gameObject);
        // Kinds 3, 4 and 5 (E6, the bat and E7) never show the hit animation, even after a falling
        // hit.
        foreach (int kind in new[] { 3, 4, 5 })
        {
            var e = Spawn<EnemyControl>(kind, 1);
            e.enemyState = State.idle;
            Swing(true);
            Assert.NotEqual("hit", e.animator.state);
            Object.Destroy(e.gameObject);
        }
    }

    [Fact]
    public void EnemiesChaseAndStrike()
    {
        Level();
        var e1 = Spawn<EnemyControl>(0, 6);
        Example.Frames(0.6f);
        // Yaw is 0 when the player is on the enemy's left, and 180 when the player is on its
        // right, as for e2 spawned at -1.
        Assert.Equal((State.run, 0f), (e1.enemyState, e1.transform.eulerAngles.y));
        Until(() => e1.enemyState == State.attack);
        // E1 stops within 1.5 of the player at 0 to attack.
        Assert.InRange(e1.transform.position.x, 0, 1.5f);
        // The attack's end, with the player still in range in front, starts the next attack.
        float start = e1.animator.stateTime;
        Until(() => e1.animator.stateTime != start);
        Assert.Equal(State.attack, e1.enemyState);
        Until(() => Hp < 1);
        var e2 = Spawn<EnemyControl>(1, -1);
        Assert.Equal(180, e2.transform.eulerAngles.y);
        // Gathers every state e2 shows over 1000 frames, and both attack clips must be among them.
        var picks = new HashSet<string>();
        for (int i = 0; i < 1000; i++)
        {
            Example.Frame();
            picks.Add(e2.animator.state);
        }
        Assert.Superset(new HashSet<string> { "attack1", "attack2" }, picks);
        Object.Destroy(e1.gameObject);
        Object.Destroy(e2.gameObject);
        // E7 moves its par; its clip events reach it through e7ParControl on the animator's child.
        var e7 = Spawn<E7Control>(5, 5);
        Example.Frames(0.5f);
        Assert.True(e7.par.position.x < 5);
        Until(() => e7.animator.state == "attack");
        start = e7.animator.stateTime;
        Until(() => e7.animator.stateTime != start);
        Assert.Equal("attack", e7.animator.state);
        Player.position = new Vector3(-10, 1, 0);
        Until(() => e7.animator.state == "run");
        e7.hit(1000);
        Example.Frames(1);
        Assert.True(e7 == null);
    }

    [Fact]
    public void E1StaysWithinTenOfItsTrigger()
    {
        Level();
        // poslock 20 with the player at 0: the E1 from 12 runs left but halts at 10, ten short of
        // 20, still in run.
        var e1 = Spawn<EnemyControl>(0, 12, 20);
        Example.Frames(5);
        Assert.Equal((State.run, 10f), (e1.enemyState, e1.transform.position.x));
    }

    [Fact]
    public void E8PicksSkillsByRangeAndNeverLeapsTwiceInARow()
    {
        Level();
        var e8 = Spawn<E8Control>(6, 4);
        string last = null;
        float top = 0;
        var seen = new List<int>();
        for (int i = 0; i < 2000; i++)
        {
            Example.Frame();
            // Clamping with top as the minimum keeps the highest y seen so far, capped at 100.
            top = Mathf.Clamp(e8.transform.position.y, top, 100);
            if (e8.animator.state == last || !e8.animator.state.StartsWith("attack")) continue;
            last = e8.animator.state;
            // State names are "attack" plus a digit, so character 6 is the skill: "attack3" gives
            // 3.
            int skill = last[6] - '0';
            seen.Add(skill);
            // Skills 1 and 2 must start within distanattack[0] of the player, and skills 3 and 4
            // within distanattack[1]. The leaps, 3 and 4, also set a horizontal speed of 3.
            Assert.InRange(Mathf.Abs(e8.transform.position.x - Player.position.x), 0, e8.distanattack[skill < 3 ? 0 : 1]);
            if (skill >= 3) Assert.Equal(3, Mathf.Abs(e8.rb2d.velocity.x));
        }
        Assert.Equal(new[] { 1, 2, 3, 4 }, seen.Distinct().OrderBy(s => s));
        // Zip pairs each skill with the one after it, so no leap may directly follow another.
        Assert.DoesNotContain(seen.Zip(seen.Skip(1)), p => p.First >= 3 && p.Second >= 3);
        Assert.True(top > 1);
        Player.position = new Vector3(-50, 1, 0);
        Until(() => e8.rb2d.velocity.y == 0 && e8.enemyState == State.run);
        Assert.Equal(1, e8.transform.position.y, 2);
    }

    [Fact]
    public void EnemiesShoot()
    {
        Level();
        var e3 = Spawn<E3Control>(2, 4);
        Until(() => Object.FindObjectsOfType<arrowE3Control>().Length > 0);
        var arrow = Object.FindObjectsOfType<arrowE3Control>()[0];
        // From x 4, the arrow flies toward the player at 0 at a horizontal speed of 10.
        Assert.Equal(-10, arrow.rb2d.velocity.x, 2);
        Example.Frame();
        Vector2 v = arrow.rb2d.velocity;
        Assert.Equal(-v.y / 10, arrow.transform.right.y * -v.x / 10, 3);
        Until(() => Hp < 1);
        Assert.Equal(0.95f, Hp, 3);
        Example.Frame();
        Assert.True(arrow == null);
        Object.Destroy(e3.gameObject);
        var bat = Spawn<EnemyControl>(4, 4);
        Until(() => Object.FindObjectsOfType<bulletE6Control>().Length > 0);
        var bullet = Object.FindObjectsOfType<bulletE6Control>()[0];
        // aim is taken before the player moves up to y 2, to show that the bullet keeps its first
        // direction instead of homing.
        var aim = bullet.transform.right;
        Player.position = new Vector3(0, 2, 0);
        Until(() => Hp < 0.95f);
        Assert.Equal(0.9f, Hp, 3);
        Assert.Equal((aim.x, aim.y), (bullet.transform.right.x, bullet.transform.right.y));
        Example.Frame();
        Assert.True(bullet == null);
    }

    [Fact]
    public void E6WalksOnAndTurnsAfterTouchingThePlayer()
    {
        Level();
        var e6 = Spawn<E6Control>(3, 3);
        // Walking left from 3, E6 passes below 1.8, where it touches the player, and the turn
        // timer starts from that frame.
        Until(() => e6.transform.position.x < 1.8f);
        float touched = Time.time;
        Until(() => e6.transform.eulerAngles.y == 180);
        Assert.InRange(Time.time - touched, 0.8f, 2.05f);
        float x = e6.transform.position.x;
        Example.Frames(0.5f);
        Assert.True(e6.transform.position.x > x);
        // Touches while a turn is pending restart it: one turn, not two.
        Player.position = new Vector3(-50, 1, 0);
        e6.ChangeDirection();
        e6.ChangeDirection();
        // Starting from yaw 180, a single turn ends at 0, while two turns would bring it back to
        // 180.
        Example.Frames(2.1f);
        Assert.Equal(0, e6.transform.eulerAngles.y);
    }

    [Fact]
    public void GetHurt()
    {
        Level();
        var cam = CameraControl.Instance;
        Spawn<EnemyControl>(0, 1);
        Until(() => Hp < 1);
        Assert.Equal(0.95f, Hp, 3);
        var text = Object.FindObjectsOfType<hpTxtControl>().Single();
        // Damage to the player shows red (r 1, g 0), while an enemy's damage text has a green
        // channel of 1.
        Assert.Equal(("-5", 1f, 0f), (text.tz.text, text.tz.color.r, text.tz.color.g));
        Assert.Equal(CameraControl.CameraState.shake, cam.cameraState);
    }

    [Fact]
    public void CollectCoins()
    {
        Level();
        var e = Spawn<EnemyControl>(0, 1);
        // Each collected coin adds gold to the saved "coin" total, so with gold 4 the total is 4
        // per coin, with one "coin" sound each.
        e.gold = 4;
        e.hit(1000);
        int coins = Object.FindObjectsOfType<coinControl>().Length;
        Example.Frames(0.1f);
        Assert.All(Object.FindObjectsOfType<coinControl>(), c => Assert.True(c.transform.position.y > 1.3f));
        // By 1.6 seconds every coin has been picked up and destroyed.
        Example.Frames(1.5f);
        Assert.Empty(Object.FindObjectsOfType<coinControl>());
        Assert.Equal((4f * coins, coins), (PlayerPrefs.GetFloat("coin"), Sounds("coin")));
    }

    [Fact]
    public void FollowWithTheCamera()
    {
        Level(20);
        var cam = CameraControl.Instance;
        // A player at 20 leaves the camera at 15, and a player at -5 leaves it at 6, so x is held
        // between limits. y stays 0 even with the player at 3.
        Assert.Equal((15f, 0f), (cam.transform.position.x, cam.transform.position.y));
        Player.position = new Vector3(-5, 3, 0);
        Example.Frame();
        Assert.Equal((6f, 0f), (cam.transform.position.x, cam.transform.position.y));
        Player.position = new Vector3(7, 1, 0);
        cam.Shake(0.5f);
        Example.Frames(0.1f);
        cam.Shake();
        Example.Frames(0.3f);
        Assert.Equal(CameraControl.CameraState.shake, cam.cameraState);
        // While shaking, the camera stays within 0.18 of the player's x 7, then settles exactly on
        // 7 and 0 once idle.
        Assert.InRange(cam.transform.position.x, 6.82f, 7.18f);
        Example.Frames(0.2f);
        Assert.Equal((CameraControl.CameraState.idle, 7f, 0f), (cam.cameraState, cam.transform.position.x, cam.transform.position.y));
    }

    [Fact]
    public void CountDownInWholeSeconds()
    {
        Example.Menu();
        Example.Frame();
        var bar = Example.Bar;
        bar.CallStart(3);
        // Fill is the remaining time over the total, so after 1 of 3 seconds it is 2/3.
        Assert.Equal(("3", 1f), (bar.t.text, bar.bar.fillAmount));
        Example.Frames(1);
        Assert.Equal("2", bar.t.text);
        Assert.Equal(2 / 3f, bar.bar.fillAmount, 3);
        Example.Frames(2);
        Assert.False(bar.gameObject.activeSelf);
        bar.CallStart(2.5f);
        // The shown value drops by 1 for each whole second: 2.5 after 2 seconds shows "0.5", and
        // the fill is 0.5 / 2.5 = 0.2.
        Example.Frames(2);
        Assert.Equal(("0.5", false), (bar.t.text, bar.gameObject.activeSelf));
        Assert.Equal(0.2f, bar.bar.fillAmount, 3);
        // A second call restarts the countdown instead of running a second one beside it.
        bar.CallStart(3);
        Example.Frames(0.5f);
        bar.CallStart(3);
        Example.Frames(2.6f);
        // Restarted at 0.5 seconds, the countdown has run 2.6 seconds, which is two whole ticks,
        // so 3 shows "1".
        Assert.Equal(("1", true), (bar.t.text, bar.gameObject.activeSelf));
    }
}
