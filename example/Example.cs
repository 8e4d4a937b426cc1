// The start: does Unity's part for the scripts. It builds the menu and the level scene "a" with
// their prefabs, runs the frames, and plays the user and the animator.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Example
{
    public const float Dt = 0.02f;
    public static FillBarControl Bar;
    static Transform prefabs;
    static GameObject coin, effect;

    public static void Main(string[] args)
    {
        int level = args.Length > 0 ? int.Parse(args[0]) : 1;
        Menu();
        Frame();
        ShowButtons();
        var pager = Object.FindObjectsOfType<ContenControl>()[0];
        for (int i = 0; i < 4; i++)
        {
            if (i < 3) pager.next();
            else pager.previous();
            Frames(0.2f);
            Console.WriteLine($"page {pager.index}, content view at x {pager.contnetView.localPosition.x:0.#}");
        }
        Bar.CallStart(3);
        for (int i = 0; i < 4; i++)
        {
            Console.WriteLine(Bar.gameObject.activeSelf ? $"countdown {Bar.t.text}, bar {Bar.bar.fillAmount:0.00}" : "countdown done, bar hidden");
            Frames(1);
        }
        Object.FindObjectsOfType<levelControl>().First(b => b.index == level - 1).clickme();
        Console.WriteLine($"clicked level {level}: slmap {PlayerPrefs.GetInt("slmap")}, scene asked for: {Application.requestedLevel ?? "none"}");
        if (Application.requestedLevel != "a")
        {
            Console.WriteLine("indexes 10 and up do nothing");
            return;
        }
        Engine.Clear();
        Level();
        for (float end = Time.time + 600; !GameManagerDemo.Instance.win.activeSelf; )
        {
            if (Time.time > end)
            {
                Console.WriteLine("time is up before the win");
                return;
            }
            Frame();
            PlayUser();
            Report();
        }
        Engine.Clear();
        Menu();
        Frame();
        ShowButtons();
    }

    public static void Frame()
    {
        Engine.Step(Dt);
        foreach (var a in Object.FindObjectsOfType<Animator>()) Animate(a);
    }

    public static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Dt); i++) Frame();
    }

    static void ShowButtons()
    {
        var looks = Object.FindObjectsOfType<levelControl>().Select(b => b.img.sprite.name + (b.t.gameObject.activeSelf ? " " + b.t.text : "") + (b.pau.activeSelf ? " (pau)" : ""));
        Console.WriteLine("levels: " + string.Join(", ", looks));
    }

    static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static void Box(GameObject g, float width, float height, bool trigger = true)
    {
        var c = g.AddComponent<Collider2D>();
        c.size = new Vector2(width, height);
        c.isTrigger = trigger;
    }

    static GameObject Hitbox(Transform parent, float x)
    {
        var g = Make("hitbox", parent, x);
        Box(g, 1, 1.5f);
        g.SetActive(false);
        return g;
    }

    static void Audio(Transform root)
    {
        var audio = Make("audio", root).AddComponent<AudioControl>();
        audio.source = audio.gameObject.AddComponent<AudioSource>();
        audio.clips = new[] { "bt", "dieeffect", "coin" }.Select(n => new AudioClip { name = n }).ToArray();
    }

    // The menu scene: level buttons 0-11, the three-page content view and the countdown bar.
    public static void Menu()
    {
        var root = Make("menu", null);
        root.SetActive(false);
        Audio(root.transform);
        var spr = new[] { new Sprite { name = "locked" }, new Sprite { name = "unlocked" }, new Sprite { name = "current" } };
        for (int i = 0; i < 12; i++)
        {
            var b = Make("level", root.transform).AddComponent<levelControl>();
            b.index = i;
            b.img = b.gameObject.AddComponent<Image>();
            b.t = Make("label", b.transform).AddComponent<Text>();
            b.spr = spr;
            b.pau = Make("pau", b.transform);
        }
        var pager = Make("content", root.transform).AddComponent<ContenControl>();
        pager.contnetView = Make("view", pager.transform).transform;
        for (int i = 0; i < 3; i++) Make("page", pager.contnetView, i * 10);
        Bar = Make("bar", root.transform).AddComponent<FillBarControl>();
        Bar.bar = Bar.gameObject.AddComponent<Image>();
        Bar.t = Bar.gameObject.AddComponent<Text>();
        root.SetActive(true);
    }

    // Scene "a": the player, camera, UI, ground, and the prefabs under an inactive holder.
    public static void Level()
    {
        var root = Make("a", null);
        root.SetActive(false);
        var r = root.transform;
        Audio(r);
        var ground = Make("ground", r, 75, -0.5f);
        ground.layer = 8;
        Box(ground, 300, 1, false);
        var cam = Make("camera", r).AddComponent<CameraControl>();
        cam.MaxX = 15;
        var ui = Make("ui", r);
        var gm = ui.AddComponent<GameManagerDemo>();
        gm.go = Make("go", ui.transform);
        gm.win = Make("win", ui.transform);
        gm.win.SetActive(false);
        gm.enemyText = ui.AddComponent<Text>();
        ui.AddComponent<hpPlayerControl>().br = ui.AddComponent<Image>();
        prefabs = Make("prefabs", r).transform;
        prefabs.gameObject.SetActive(false);
        var txt = Make("hpTxt", prefabs).AddComponent<hpTxtControl>();
        txt.tz = txt.gameObject.AddComponent<Text>();
        txt.gameObject.AddComponent<Animator>().state = "txt";
        gm.txt = txt.gameObject;
        coin = Make("coin", prefabs);
        coin.AddComponent<coinControl>().rb2d = coin.AddComponent<Rigidbody2D>();
        effect = Make("hitEffect", prefabs);
        var player = Make("player", r, 0, 1);
        player.tag = "Player";
        Box(player, 1, 2);
        var pc = player.AddComponent<PlayerControl>();
        pc.currentdame = 10;
        pc.hp = 100;
        Hitbox(player.transform, 0.9f).AddComponent<AttackPlayerControl>();
        Hitbox(player.transform, 0.9f).AddComponent<AttackPlayerFallControl>();

        var e3 = Enemy<E3Control>("E3", 1.5f, 5, false);
        e3.PosAttack = Make("PosAttack", e3.transform, -0.6f, 0.3f).transform;
        e3.PosAttack.eulerAngles = new Vector2(0, 180);
        var arrow = Make("arrow", prefabs);
        Box(arrow, 0.5f, 0.2f);
        var flight = arrow.AddComponent<arrowE3Control>();
        flight.rb2d = arrow.AddComponent<Rigidbody2D>();
        flight.rb2d.gravityScale = 0.2f;
        e3.Arrow = arrow;
        var e6 = Enemy<E6Control>("E6", 1, 0, false);
        var front = Hitbox(e6.transform, -0.8f);
        front.SetActive(true);
        front.AddComponent<attackE6Control>().e6 = e6;
        var bat = Enemy<E6BatControl>("E6Bat", 1.5f, 5, false);
        bat.PosAttack = Make("PosAttack", bat.transform, -0.6f, 0.3f).transform;
        var bullet = Make("bullet", prefabs);
        Box(bullet, 0.3f, 0.3f);
        bullet.AddComponent<bulletE6Control>().speed = 6;
        bat.Arrow = bullet;
        var e7 = Enemy<E7Control>("E7", 1.5f, 1.5f, true);
        e7.par = e7.transform;
        e7.animator.gameObject.AddComponent<e7ParControl>().e7 = e7;
        var e8 = Enemy<E8Control>("E8", 2, 0, true);
        e8.rb2d = e8.gameObject.AddComponent<Rigidbody2D>();
        e8.distanattack = new[] { 1.5f, 3f };
        player.AddComponent<CreateEnemyControl>().Enemy = new EnemyControl[] { Enemy<E1Control>("E1", 2, 1.5f, true), Enemy<e2Control>("e2", 2, 1.5f, true), e3, e6, bat, e7, e8 }.Select(e => e.gameObject).ToArray();
        root.SetActive(true);
    }

    // E7's animator and its clip events sit on a child, as e7ParControl expects.
    static T Enemy<T>(string name, float speed, float range, bool melee) where T : EnemyControl, new()
    {
        var g = Make(name, prefabs, 0, 1);
        g.tag = "enemy";
        Box(g, 1, 2);
        var e = g.AddComponent<T>();
        e.hp = 30;
        e.speed = speed;
        e.distanceAttack = range;
        e.damageOrigin = 5;
        e.gold = 1;
        e._mat = g.AddComponent<Renderer>();
        e._tintColor = Color.white;
        e.animator = (e is E7Control ? Make("body", g.transform) : g).AddComponent<Animator>();
        e.center = Make("center", g.transform, 0, 0.3f).transform;
        e.EffHit = effect;
        e.coin = coin;
        if (melee) Hitbox(e.animator.transform, -0.8f).AddComponent<hitPlayerControl>().e = e;
        return e;
    }

    // Unity's animator: each clip's events at the points the clip would send them.
    static readonly Dictionary<string, (float length, string end)> Clips = new Dictionary<string, (float, string)>
    {
        ["rising"] = (0.5f, "OutInit"), ["attack"] = (0.6f, "OutAttack"), ["hit"] = (0.4f, "OutHit"), ["die"] = (0.8f, "des"), ["txt"] = (0.6f, "des"),
    };
    static readonly Dictionary<Animator, (float start, float t)> played = new Dictionary<Animator, (float, float)>();

    static void Animate(Animator a)
    {
        if (a.state == null) return;
        bool attack = a.state.StartsWith("attack");
        if (!Clips.TryGetValue(attack ? "attack" : a.state, out var clip)) return;
        float t = Time.time - a.stateTime;
        float before = played.TryGetValue(a, out var p) && p.start == a.stateTime ? p.t : -1;
        played[a] = (a.stateTime, t);
        GameObject melee = null;
        for (int i = 0; i < a.transform.childCount; i++)
        {
            if (a.transform.GetChild(i).GetComponent<hitPlayerControl>() != null) melee = a.transform.GetChild(i).gameObject;
        }
        if (before < 0) melee?.SetActive(false);
        if (attack && before < clip.length / 2 && clip.length / 2 <= t)
        {
            a.gameObject.SendMessage("CallBullet");
            a.gameObject.SendMessage("CreateBullet");
            melee?.SetActive(true);
        }
        if (before < clip.length && clip.length <= t)
        {
            melee?.SetActive(false);
            a.gameObject.SendMessage(clip.end);
        }
    }

    static float swingEnd;
    static int swings;

    // The user: walks right, and near an enemy swings, every fourth swing a falling one.
    static void PlayUser()
    {
        Transform pt = PlayerControl.Instance.transform;
        if (Time.time < swingEnd) return;
        GameObject plain = pt.GetChild(0).gameObject, fall = pt.GetChild(1).gameObject;
        if (plain.activeSelf || fall.activeSelf)
        {
            plain.SetActive(false);
            fall.SetActive(false);
            swingEnd = Time.time + 0.2f;
            return;
        }
        var target = Object.FindObjectsOfType<EnemyControl>().Where(e => e.gameObject.tag == "enemy").OrderBy(e => Mathf.Abs(e.transform.position.x - pt.position.x)).FirstOrDefault();
        float dx = target == null ? 1 : target.transform.position.x - pt.position.x;
        pt.eulerAngles = new Vector2(0, dx < 0 ? 180 : 0);
        if (target == null || Mathf.Abs(dx) > 1.2f) pt.position += new Vector3(dx < 0 ? -4 : 4, 0, 0) * Dt;
        else
        {
            (++swings % 4 == 0 ? fall : plain).SetActive(true);
            swingEnd = Time.time + 0.3f;
        }
    }

    static readonly Dictionary<string, object> shown = new Dictionary<string, object>();
    static readonly HashSet<object> told = new HashSet<object>();

    static void Say(string text) => Console.WriteLine($"{Time.time,6:0.00}  {text}");

    static void Tell(string key, object value, string text)
    {
        if (shown.TryGetValue(key, out var last) && Equals(last, value)) return;
        shown[key] = value;
        Say(text);
    }

    // One line for each thing that happens in the level.
    static void Report()
    {
        var enemies = Object.FindObjectsOfType<EnemyControl>();
        var spawned = enemies.Where(e => told.Add(e)).Select(e => e.name).ToList();
        if (spawned.Count > 0) Say("wave spawned: " + string.Join(", ", spawned));
        foreach (var e in enemies.Where(e => e.enemyState == EnemyControl.EnemyState.die && told.Add((e, "die")))) Say(e.name + " died");
        foreach (var h in Object.FindObjectsOfType<hpTxtControl>().Where(h => told.Add(h))) Say("hit " + h.tz.text + (h.tz.color.g == 0 ? " on the player (red)" : " on an enemy"));
        var gm = GameManagerDemo.Instance;
        var cam = CameraControl.Instance;
        if (gm.enemyText.text != null) Tell("kills", gm.enemyText.text, $"killed {gm.enemyText.text} of the wave");
        Tell("coin", PlayerPrefs.GetFloat("coin"), $"coin collected, coins {PlayerPrefs.GetFloat("coin")}");
        Tell("hp", hpPlayerControl.Instance.br.fillAmount, $"player hp {hpPlayerControl.Instance.br.fillAmount:0.00}");
        Tell("bounds", (cam.minX, cam.MaxX), $"camera at x {cam.transform.position.x:0.0}, bounds {cam.minX}..{cam.MaxX}");
        Tell("shake", cam.cameraState, "camera " + cam.cameraState);
        Tell("go", gm.go.activeSelf, gm.go.activeSelf ? "go sign shown" : "go sign hidden");
        Tell("win", gm.win.activeSelf, gm.win.activeSelf ? "win panel shown" : "win panel hidden");
        Tell("unlock", PlayerPrefs.GetInt("unlock"), $"unlock {PlayerPrefs.GetInt("unlock")}");
    }
}
