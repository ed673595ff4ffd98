// The host's part, which Unity plays elsewhere: it builds the three scenes in code, as their scene
// files hold them, runs frames on the stand-in engine and turns typed commands into key presses
// and button clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Seconds of game time per engine frame. Command divides a run time by it, so a key's 1.25 s
    /// runs 63 frames: 1.25 / 0.02 is 62.5, and the loop counts 0 to 62.
    /// </summary>
    public const float frame = 0.02f;
    /// <summary>
    /// Stage builds this and writes it into QMove's private dText field. Screen reads it to report
    /// a hit, so it stays null until the stage scene has been built once.
    /// </summary>
    public static GameObject deathText;

    public static void Main()
    {
        Start();
        Console.Write(Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line));
        }
    }

    public static void Start()
    {
        // The argument order gives the build indexes that SceneManager.LoadScene picks from: 0 is
        // the main menu, 1 the stage and 2 name entry.
        Engine.Start(MainMenu, Stage, NameEntry);
        // One frame runs Awake, Start and a first Update, so the menu scripts are ready before
        // Screen first reads them.
        Engine.Frame(frame);
    }

    public static string Command(string line)
    {
        // The command is lower-cased, so "Wait 1", "START" or "A" match the keys below, which are
        // all lower case.
        var command = line.Trim().ToLower();
        var menu = Find<MenuScript>();
        var game = Find<GameMenuScript>();
        var entry = Find<HighScoreMenuScript>();
        // The key goes out on the first frame only. Commands that do not set time run 0.1 s of
        // frames.
        var key = KeyCode.None;
        float time = 0.1f;
        var buttons = new Dictionary<string, Action>();
        // A wait is stored under its whole text so the lookup below finds it; pressing it only
        // sets the run time, so "wait 2" runs 2 s.
        if (command.StartsWith("wait ") && float.TryParse(command.Substring(5), out var seconds))
        {
            buttons[command] = () => time = seconds;
        }
        if (menu != null)
        {
            buttons["start"] = menu.toStartGame;
            buttons["leaderboard"] = menu.toLeaderBoard;
            buttons["back"] = menu.toMainMenu;
            buttons["exit"] = menu.exitGame;
        }
        if (game != null)
        {
            // Keypad keys and escape exist in the stage scene whether or not the game is paused,
            // so escape can also close the pause panel.
            foreach (var (name, code) in new[] { ("1", KeyCode.Keypad1), ("3", KeyCode.Keypad3), ("7", KeyCode.Keypad7), ("9", KeyCode.Keypad9), ("escape", KeyCode.Escape) })
            {
                buttons[name] = () => { key = code; time = 1.25f; };
            }
        }
        if (game != null && game.pauseMenu.activeSelf)
        {
            buttons["resume"] = game.Resume;
            buttons["main menu"] = game.toMainMenu;
        }
        if (entry != null)
        {
            buttons["delete"] = entry.DelV;
            buttons["enter"] = entry.EndName;
            // Letters are keyed in lower case to match the command but passed on in upper case:
            // "b" calls AddV("B").
            for (var c = 'A'; c <= 'Z'; c++)
            {
                var letter = c.ToString();
                buttons[letter.ToLower()] = () => entry.AddV(letter);
            }
        }
        if (!buttons.TryGetValue(command, out var press))
        {
            return "Nothing here takes \"" + line.Trim() + "\".\n";
        }
        press();
        for (int i = 0; i < time / frame && !Engine.quit; i++)
        {
            // With the key sent on one frame only, Input.GetKeyDown reports it once, like a single
            // press.
            Engine.Frame(frame, i == 0 ? key : KeyCode.None);
        }
        return Engine.quit ? "Bye.\n" : Screen();
    }

    public static string Screen()
    {
        var text = new StringBuilder();
        var menu = Find<MenuScript>();
        var entry = Find<HighScoreMenuScript>();
        var game = Find<GameMenuScript>();
        // The branch follows the scene, told apart by which script exists: the main menu, then
        // name entry, and otherwise the stage with its game menu.
        if (menu != null)
        {
            text.AppendLine("MAIN MENU: start, leaderboard, back, exit");
            var board = menu.LeaderBoard.GetComponent<LeaderBoardScript>();
            // Rows print only while the leaderboard panel is shown. The 10 matches the name and
            // score Texts that MainMenu makes.
            for (int i = 0; menu.LeaderBoard.activeSelf && i < 10; i++)
            {
                text.AppendLine("  " + board.t[i].text + " " + board.s[i].text);
            }
        }
        else if (entry != null)
        {
            var slots = entry.Name.Select(n => string.IsNullOrEmpty(n.text) ? "_" : n.text);
            text.AppendLine("NEW HIGH SCORE, your name: " + string.Join(" ", slots) + "  (A-Z, delete, enter)");
        }
        else if (game.pauseMenu.activeSelf)
        {
            text.AppendLine("PAUSED: resume, main menu, escape");
        }
        else
        {
            // Only cells with column up to row are printed, and each holds one tile, which marks
            // it '#' once claimed and '.' before that.
            var grid = new char[7, 7];
            foreach (var tile in Engine.objects.Select(g => g.GetComponent<StageScript>()).Where(t => t != null))
            {
                grid[tile.row, tile.column] = tile.isPassed ? '#' : '.';
            }
            foreach (var g in Engine.objects)
            {
                var p = g.transform.position;
                // Tiles sit at (-column, -row, row - column), so row and column come back as -y
                // and -x. For example, Q at (-1, -2, 1) gives row 2, column 1.
                int r = (int)Math.Round(-p.y), c = (int)Math.Round(-p.x);
                var ball = g.GetComponent<BallScript>();
                char mark = g.tag == "QFeet" ? 'Q' : g.tag == "Coily" ? 'C' : ball == null ? ' ' : ball.isRed ? 'r' : ball.isGreen ? 'g' : 'p';
                // Only objects on a pyramid cell are drawn: row 0 to 6, column 0 to row, and z
                // within 0.5 of row - column. Q at (-1, -2, 1) passes, as 1 - 2 + 1 is 0; a ball
                // at a spawn point, row -1, does not.
                if (mark != ' ' && 0 <= c && c <= r && r < 7 && Math.Abs(p.z - r + c) < 0.5f)
                {
                    grid[r, c] = mark;
                }
            }
            for (int r = 0; r < 7; r++)
            {
                text.Append(' ', 6 - r);
                for (int c = 0; c <= r; c++)
                {
                    text.Append(grid[r, c]).Append(' ');
                }
                text.AppendLine();
            }
            text.AppendLine(deathText.activeSelf ? "Q was hit!" : "1 3 7 9 jump, escape pauses");
        }
        var hud = Find<TextManager>();
        if (hud != null)
        {
            text.AppendLine("Score " + hud.score.text + "  Lives " + (hud.Life1.activeSelf ? "Q " : "") + (hud.Life2.activeSelf ? "Q" : ""));
        }
        return text.ToString();
    }

    /// <summary>
    /// Returns the first component of type T among all listed objects, active or not, or null when
    /// there is none. Prefabs are kept off the list, so only live copies are found.
    /// </summary>
    public static T Find<T>()
    {
        return Engine.objects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    static void MainMenu()
    {
        new GameObject().AddComponent<StageSingleton>();
        var panel = new GameObject();
        panel.SetActive(false);
        var board = panel.AddComponent<LeaderBoardScript>();
        board.t = Texts(10);
        board.s = Texts(10);
        new GameObject().AddComponent<MenuScript>().LeaderBoard = panel;
    }

    static void Stage()
    {
        // Every stage piece is a child of this object. Once GameMenuScript.Objects is made
        // inactive, the engine's updates and physics skip them all, as both check
        // activeInHierarchy.
        var objects = new GameObject();
        var q = Make("QFeet", new Vector3(0, 0, 0), objects);
        q.AddComponent<Collider>();
        var body = q.AddComponent<Rigidbody>();
        var move = q.AddComponent<QMove>();
        deathText = new GameObject();
        deathText.SetActive(false);
        // Set writes private fields by name, so these names must match QMove's own fields.
        Set(move, "dText", deathText);
        Set(move, "k1", KeyCode.Keypad1);
        Set(move, "k3", KeyCode.Keypad3);
        Set(move, "k7", KeyCode.Keypad7);
        Set(move, "k9", KeyCode.Keypad9);
        Sound(move, "jump", "die", "green", "elevator");
        // One Material is shared by every tile as its claimed look, and tests compare a tile's
        // material with it by reference.
        var passed = new Material();
        for (int r = 0; r < 7; r++)
        {
            for (int c = 0; c <= r; c++)
            {
                // Row r, column c sits at (-c, -r, r - c); for example, row 2, column 1 is at (-1,
                // -2, 1). The rows hold 1 + 2 + ... + 7 = 28 tiles.
                var tile = Make("Stage", new Vector3(-c, -r, r - c), objects);
                tile.AddComponent<Collider>();
                tile.AddComponent<Renderer>().material = new Material();
                var stage = tile.AddComponent<StageScript>();
                stage.row = r;
                stage.column = c;
                stage.Player = move;
                stage.PassedTile = passed;
            }
        }
        foreach (var (left, position) in new[] { (false, new Vector3(-4, -3, -1)), (true, new Vector3(1, -3, 4)) })
        {
            var elevator = Make("Elevator", position, objects);
            elevator.AddComponent<Collider>();
            // With gravity off, an elevator moves only by its velocity, and Step treats it as a
            // solid that falling bodies can land on.
            elevator.AddComponent<Rigidbody>().useGravity = false;
            var script = elevator.AddComponent<ElevatorScript>();
            script.Player = body;
            Set(script, "leftElevator", left);
        }
        var small = new Vector3(0.2f, 0.2f, 0.2f);
        // Touch uses half sizes, so the end box meets any body within 10 in x and z and 0.5 in y
        // of (-3, -7, 3), just below the bottom row at y = -6.
        foreach (var (tag, position, size) in new[] { ("RCollider", new Vector3(0, 1, -1), small), ("LCollider", new Vector3(1, 1, 0), small), ("EndCollider", new Vector3(-3, -7, 3), new Vector3(20, 1, 20)) })
        {
            var trigger = Make(tag, position, objects).AddComponent<Collider>();
            trigger.isTrigger = true;
            trigger.size = size;
        }
        Engine.objects.Last(g => g.tag == "EndCollider").AddComponent<EndScript>();
        var spawner = Make(null, new Vector3(), objects).AddComponent<SpawnScript>();
        spawner.spawns = new List<GameObject> { Make(null, new Vector3(0, 1, 1), objects), Make(null, new Vector3(-1, 1, 0), objects) };
        var coily = Prefab("Coily", false);
        Sound(coily.AddComponent<CoilyScript>(), "jump");
        spawner.ballPrefabs = new List<GameObject>();
        // Index 0 is red, 1 green and 2 purple; tests take prefabs 1 and 2 by index. Each ball
        // holds the Coily prefab.
        for (int i = 0; i < 3; i++)
        {
            var ball = Prefab("None", true);
            var script = ball.AddComponent<BallScript>();
            script.isRed = i == 0;
            script.isGreen = i == 1;
            script.isPurple = i == 2;
            script.Coily = coily;
            Sound(script, "jump");
            spawner.ballPrefabs.Add(ball);
        }
        spawner.ballPrefabs[2].AddComponent<PurpleBallScript>();
        var pause = new GameObject();
        pause.SetActive(false);
        var menu = new GameObject().AddComponent<GameMenuScript>();
        menu.pauseMenu = pause;
        menu.Objects = objects;
        var hud = new GameObject().AddComponent<TextManager>();
        hud.score = new Text();
        hud.Arrow1 = new GameObject();
        hud.Arrow2 = new GameObject();
        hud.Arrow3 = new GameObject();
        hud.Arrow4 = new GameObject();
        hud.Life1 = new GameObject();
        hud.Life2 = new GameObject();
    }

    static void NameEntry()
    {
        new GameObject().AddComponent<HighScoreMenuScript>().Name = Texts(3).ToList();
    }

    static GameObject Make(string tag, Vector3 position, GameObject parent)
    {
        var g = new GameObject { tag = tag };
        g.transform.position = position;
        g.transform.parent = parent.transform;
        return g;
    }

    static GameObject Prefab(string tag, bool trigger)
    {
        var prefab = new GameObject { tag = tag };
        // The GameObject constructor lists every new object. Removing the prefab keeps the engine
        // from running or moving it, so only copies made by Object.Instantiate take part in play.
        Engine.objects.Remove(prefab);
        prefab.AddComponent<Collider>().isTrigger = trigger;
        prefab.AddComponent<Rigidbody>();
        return prefab;
    }

    static void Sound(MonoBehaviour script, params string[] clips)
    {
        Set(script, "aS", script.gameObject.AddComponent<AudioSource>());
        foreach (var clip in clips)
        {
            Set(script, clip, new AudioClip());
        }
    }

    static void Set(object script, string field, object value)
    {
        // Only non-public instance fields are looked up; a wrong or public name makes GetField
        // return null and SetValue throw.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    static Text[] Texts(int count)
    {
        return Enumerable.Range(0, count).Select(i => new Text()).ToArray();
    }
}
