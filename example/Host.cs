// The host's part, which Unity plays from its scenes: builds scenes 0 and 1 in code, runs the frames,
// presses what is typed and prints what the screen would show. Art is missing: Renderers only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    // A stage, a row a line: its tiles (W white, B black, . gap), then what each cell holds:
    // S spawn, E end, I ice, T button, t toggle button, M the button's target, m where it goes,
    // C collectible, K key, L lock, P push box, X immovable block, > cannon firing along the row.
    // Black walks on white tiles and White on black ones, so S and E on a white tile are Black's.
    static readonly string[][] Stages =
    {
        new[]
        {
            ".......W. .......M.",
            "WWWWW.W.W SCKLP..mE",
            "BBBBBBBBB ISI...T.E",
            "BBBBBBBBB ....X>...",
        },
        new[]
        {
            "..W. ..M.",
            "WW.W StmE",
            "BBBB S..E",
        },
    };

    static readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();
    static int scene;
    static StageLoader loader;
    static GameObject pauseScreen;
    static List<Transform>[] movers;

    public static void Load()
    {
        Application.quitting = false;
        SceneManager.Register(0, BuildMenu);
        SceneManager.Register(1, BuildGame);
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    // A line is one frame: key names and input buttons pressed in it, click:NAME or wait:SECONDS.
    // Then the frames run on until two frames pass with no tween or coroutine left, 10 seconds at most.
    public static string Play(string line)
    {
        if (line.StartsWith("click:"))
            buttons.FirstOrDefault(b => b.Key.name == line.Substring(6) && b.Key.activeInHierarchy).Value?.Invoke();
        else if (line.StartsWith("wait:"))
            for (var i = 0; i < float.Parse(line.Substring(5), CultureInfo.InvariantCulture) * 30; i++) Engine.Frame();
        else
            foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Input.Press(word);
        for (int i = 0, calm = 0; i < 300 && calm < 2; i++)
        {
            Engine.Frame();
            calm = Engine.Busy ? 0 : calm + 1;
        }
        return Application.quitting ? "quit: the game has ended" : Status();
    }

    public static string Status()
    {
        if (scene == 0)
            return $"scene 0: {Screen.width}x{Screen.height}{(Screen.fullScreen ? " full screen" : "")}, {Application.targetFrameRate} fps";
        var level = Math.Min(loader.stageLevel, movers.Length - 1);
        var text = $"scene 1: stage {level + 1}";
        foreach (var c in loader.characters)
            text += $", {c.gameObject.name} {Cell(c.transform)}{(c.CanMove ? " moves" : "")}{(c.HeldKey ? "" : " holds key")}";
        foreach (var m in movers[level]) text += $", {m.gameObject.name} {Cell(m)}";
        text += $", collectibles {EndScreenCounters.Collectibles}";
        if (pauseScreen.activeSelf) text += ", paused";
        if (loader.stageClear.activeSelf)
            text += $", stage clear: time {loader.clearTime.text}, collectibles {loader.collectibleAmount.text}";
        return text;
    }

    static string Cell(Transform t) =>
        string.Join(",", new[] { t.position.x, t.position.y, t.position.z }.Select(v => ((float)Math.Round(v, 1) + 0f).ToString(CultureInfo.InvariantCulture)));

    static void BuildMenu()
    {
        scene = 0;
        buttons.Clear();
        var menu = new GameObject("main menu");
        var controller = menu.AddComponent<MainMenuController>();
        menu.AddComponent<GraphicalSettings>();
        menu.AddComponent<Music>();
        Button("Start Game", menu, controller.StartGame);
        Button("Quit", menu, controller.QuitGame);
    }

    static void BuildGame()
    {
        scene = 1;
        buttons.Clear();
        var characters = new Character[] { Player<Black>("Black"), Player<White>("White") };
        var ball = new GameObject("cannon ball");
        ball.AddComponent<Renderer>();
        ball.AddComponent<SphereCollider>().size = Vector3.one * 0.4f;
        ball.AddComponent<Rigidbody>();
        ball.SetActive(false);
        var collectibles = new List<Collectible>();
        movers = new List<Transform>[Stages.Length];
        var stages = Stages.Select((rows, i) => BuildStage(rows, ball, collectibles, movers[i] = new List<Transform>())).ToArray();

        var clear = new GameObject("stage clear");
        loader = new GameObject("stage loader").AddComponent<StageLoader>();
        (loader.stages, loader.characters, loader.collectibles, loader.stageClear) = (stages, characters, collectibles.ToArray(), clear);
        (loader.clearTime, loader.collectibleAmount) = (Text("clear time", clear), Text("collectible amount", clear));
        loader.stageClearFlag = new GameObject("flag").transform;
        Button("Restart", clear, loader.Restart);
        Button("Main Menu", clear, loader.MainMenu);
        Button("Quit", clear, loader.QuiteGame);

        var pause = new GameObject("pause menu");
        pauseScreen = new GameObject("pause screen");
        pauseScreen.SetActive(false);
        var menu = pause.AddComponent<PauseMenu>().Set("pausScreen", pauseScreen).Set("source", pause.AddComponent<AudioSource>()).Set("clip", new AudioClip());
        Button("Resume", pauseScreen, menu.Resume);
        Button("Restart", pauseScreen, menu.Restart);
        Button("Main Menu", pauseScreen, menu.MainMenu);
        Button("Quit", pauseScreen, menu.Quit);
    }

    static Transform BuildStage(string[] rows, GameObject ball, List<Collectible> collectibles, List<Transform> moving)
    {
        var stage = new GameObject("stage").transform;
        Key key = null;
        IsLocked keyLock = null;
        MoveTile button = null;
        Transform target = null;
        var end = new Vector3();
        for (var r = 0; r < rows.Length; r++)
        for (var c = 0; c < rows[r].IndexOf(' '); c++)
        {
            var (at, thing, color) = (new Vector3(c, 0, -r), rows[r][c + rows[r].IndexOf(' ') + 1], rows[r][c] == 'W' ? TileColor.WHITE : TileColor.BLACK);
            if (rows[r][c] != '.')
            {
                var tile = Part("tile", stage, at, -0.5f, Vector3.one).AddComponent<TileTag>().Set("tileColor", color);
                (tile.isSpawn, tile.endTile, tile.isIce, tile.isButton) = (thing == 'S', thing == 'E', thing == 'I', thing == 'T' || thing == 't');
                if (tile.isButton) button = tile.gameObject.AddComponent<MoveTile>().Set("isToggle", thing == 't').Set("button", tile.transform);
                if (thing == 'M') target = tile.transform;
            }
            if (thing == 'm') end = at;
            if (thing == 'C')
            {
                var item = Part("collectible", stage, at, 0.5f, new Vector3(0.8f, 1.8f, 0.8f));
                collectibles.Add(item.AddComponent<Collectible>().Set("sparks", item.AddComponent<ParticleSystem>()).Set("aSource", item.AddComponent<AudioSource>()));
            }
            if (thing == 'K') key = Part("key", stage, at, 0.5f, Vector3.one).AddComponent<Key>();
            if (thing == 'L') moving.Add((keyLock = Part("lock", stage, at, 0.5f, Vector3.one).AddComponent<IsLocked>()).transform);
            if (thing == 'P' || thing == 'X')
            {
                var box = Part(thing == 'P' ? "box" : "block", stage, at, 0.5f, Vector3.one).AddComponent<TileTag>().Set("tileColor", color);
                (box.movable, box.isImmovable) = (true, thing == 'X');
                box.gameObject.AddComponent<PushBox>().Set("pushColor", color);
                if (thing == 'P') moving.Add(box.transform);
            }
            if (thing == '>')
            {
                var cannon = new GameObject("cannon");
                (cannon.transform.parent, cannon.transform.position, cannon.transform.rotation) = (stage, at, Quaternion.Euler(new Vector3(0, 90, 0)));
                cannon.AddComponent<Cannon>().Set("cannonBall", ball).Set("fire", cannon.AddComponent<ParticleSystem>()).Set("cannonSound", cannon.AddComponent<AudioSource>());
            }
        }
        key?.Set("keyLock", keyLock);
        button.Set("target", target).Set("endPosition", end);
        moving.Add(target);
        target.gameObject.name = "target";
        stage.gameObject.AddComponent<Stage>().Set("objects", moving.ToArray()).Set("keys", key ? new[] { key } : new Key[0]);
        return stage;
    }

    static T Player<T>(string name) where T : Character, new()
    {
        var player = new GameObject(name);
        Part("body", player.transform, new Vector3(), 0.5f, Vector3.one * 0.8f).AddComponent<Rigidbody>();
        return player.AddComponent<T>().Set("moveParticle", player.AddComponent<ParticleSystem>())
            .Set("aSource", player.AddComponent<AudioSource>()).Set("anim", player.AddComponent<Animator>());
    }

    // A part with its art (a Renderer) and a box collider raised by lift, placed at a world position.
    static GameObject Part(string name, Transform parent, Vector3 position, float lift, Vector3 size)
    {
        var part = new GameObject(name);
        (part.transform.parent, part.transform.position) = (parent, position);
        part.AddComponent<Renderer>();
        var box = part.AddComponent<BoxCollider>();
        (box.center, box.size) = (Vector3.up * lift, size);
        return part;
    }

    static TextMeshProUGUI Text(string name, GameObject screen)
    {
        var text = new GameObject(name);
        text.transform.parent = screen.transform;
        return text.AddComponent<TextMeshProUGUI>();
    }

    static void Button(string name, GameObject screen, Action onClick)
    {
        var button = new GameObject(name);
        button.transform.parent = screen.transform;
        buttons[button] = onClick;
    }

    // What Unity reads from a scene file: a serialized field, private or not.
    public static T Set<T>(this T component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }
}
