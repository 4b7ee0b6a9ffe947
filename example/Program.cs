// The start: does the host's part that Unity would do. It builds a level's objects (the scene Unity
// would load), runs frames, and turns typed commands into keys, clicks and contacts.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Hosts the scene the way Unity would: Load queues a level and runs one frame, Run turns one typed
/// command into input plus frames, and Screen prints the state after each command.
/// </summary>
public static class Program {
    /// <summary>
    /// Seconds per frame, so a wait converts by division: "wait 1" runs Math.Round(1 / 0.02) = 50
    /// frames, and "wait 1.1" runs 55.
    /// </summary>
    public const float Step = 0.02f;

    public static void Main() {
        Load(0);
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null) {
            Run(line);
            Console.WriteLine(Screen());
        }
    }

    public static void Load(int level) {
        // Engine.Frame calls buildLevel as soon as a level is pending, so the builder must be set
        // before that frame runs or the call would fail on null.
        Engine.buildLevel = Build;
        // LoadLevel only records the index; the next Frame clears the live objects and coroutines
        // and then builds the level, so the title is already drawn when Load returns.
        Application.LoadLevel(level);
        Engine.Frame(Step);
    }

    /// <summary>Levels 0 (Prison), 1 (Sewer) and 2 (Town) hold the same objects: their art is missing.</summary>
    public static void Build(int level) {
        // The enemy is never passed to Engine.Add, so it stays out of the live scene and
        // FindWithTag cannot see it; Game and Dots reach it only through their fields.
        var enemy = new GameObject("Enemy") { tag = "Enemy" };
        enemy.AddComponent<Enemy>().Hit = new AudioClip { name = "Hit" };

        // The player and camera are not added to the scene here either, so a player lookup gives
        // null until something puts one in the live list.
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Walk_Basic>().Jump = new AudioClip { name = "Jump" };
        player.AddComponent<Rigidbody>();
        var camera = new GameObject("Camera");
        // Setting parent adds the camera to the player's children, so Instantiate clones it along
        // with the player, and Engine.Add and Remove carry it too.
        camera.transform.parent = player.transform;
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CamFollowplayer>().Player = player.transform;

        var daGame = new GameObject("Game") { tag = "daGame" };
        var game = daGame.AddComponent<Game>();
        game.started = true;
        game.doctor = enemy;
        game.Player = player;
        game.ScoreGUI = daGame.AddComponent<GUIText>();
        game.hpGUI = daGame.AddComponent<GUIText>();
        game.DeadText = daGame.AddComponent<GUIText>();
        game.deadText2 = daGame.AddComponent<GUIText>();
        game.DeadBack = daGame.AddComponent<GUITexture>();
        game.customSkin = new GUISkin { name = "Skin" };
        // Only the game object and the dot are live after building.
        Engine.Add(daGame);

        var dot = new GameObject("Dot") { tag = "Dot" };
        dot.transform.position = new Vector3(60, 45, 0);
        var dots = dot.AddComponent<Dots>();
        dots.Doctor = enemy;
        dots.BoomGUI = dot.AddComponent<GUIText>();
        dots.Hit = new AudioClip { name = "Hit" };
        Engine.Add(dot);
    }

    public static void Run(string line) {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var arg = words.Length > 1 ? words[1] : "";
        // The player is looked up before the switch, so the null-player case below catches every
        // command except click and wait while no player is live.
        var player = GameObject.FindWithTag("Player");
        switch (words.FirstOrDefault()) {
            case "click":
                // OnGUI handles the click at the frame's end; one more frame lets Update show it.
                GUI.click = arg;
                // Two frames: one to handle the click in OnGUI and one so Update can show the
                // result.
                Frames(2);
                break;
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                Frames((int)Math.Round(seconds / Step));
                break;
            case var _ when player == null:
                Console.WriteLine("unknown command, or no player yet: " + line);
                break;
            // "hold D 50" keeps D held for exactly 50 frames, then releases it.
            case "hold" when words.Length > 2 && Enum.TryParse(arg, out KeyCode held) && int.TryParse(words[2], out var n):
                Input.held.Add(held);
                Frames(n);
                Input.held.Remove(held);
                break;
            case "press" when Enum.TryParse(arg, out KeyCode pressed):
                // Engine.Frame clears pressed at the end of every frame, so GetKeyDown sees the
                // key in one frame only.
                Input.pressed.Add(pressed);
                Frames(1);
                break;
            case "touch" when GameObject.FindWithTag(arg) is GameObject other:
                // The contact is sent to both sides, the player first. Any Destroy called from
                // these handlers takes effect only at the end of the frame that follows.
                Engine.Send(player, "OnCollisionEnter", new Collision { gameObject = other });
                Engine.Send(other, "OnCollisionEnter", new Collision { gameObject = player });
                Frames(1);
                break;
            case "stand" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var degrees):
                // Turns degrees from straight up into a unit normal: 0 gives (0, 1, 0) and 60
                // gives about (0.87, 0.5, 0), so Vector3.Angle(normal, up) equals the typed
                // degrees.
                var normal = new Vector3((float)Math.Sin(degrees * Math.PI / 180), (float)Math.Cos(degrees * Math.PI / 180), 0);
                Engine.Send(player, "OnCollisionStay", new Collision { contacts = new[] { new ContactPoint { normal = normal } } });
                Frames(1);
                break;
            case "leave":
                Engine.Send(player, "OnCollisionExit", null);
                Frames(1);
                break;
            default:
                Console.WriteLine("unknown command, or nothing to touch: " + line);
                break;
        }
    }

    static void Frames(int n) {
        // A count of zero or less runs no frame.
        for (var i = 0; i < n; i++) Engine.Frame(Step);
    }

    /// <summary>The enabled texts, whether the panel shows, the last frame's buttons and each live object.</summary>
    public static string Screen() {
        // Only live objects count, so the unadded templates never show, and texts that are
        // disabled or empty are skipped.
        var lines = Engine.live.SelectMany(g => g.components.OfType<GUIText>()).Where(t => t.enabled && t.text != "").Select(t => t.text).ToList();
        if (Engine.live.SelectMany(g => g.components.OfType<GUITexture>()).Any(t => t.enabled)) lines.Add("(panel shows)");
        lines.Add("buttons: " + string.Join(" ", GUI.drawn.Select(b => "[" + b + "]")));
        lines.AddRange(Engine.live.Select(g => g.tag + " " + g.name + " at " + g.transform.position
            + (g.GetComponent<Rigidbody>() is Rigidbody body ? ", force " + body.force : "")));
        return string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }
}
