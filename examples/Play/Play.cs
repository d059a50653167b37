// The start: does the Unity engine's part for the scripts in src/ and no more: builds the two scenes from blank
// placeholders, runs frames in the engine's order, feeds the commands of shared/JOBS.md and prints a status line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Play
{
    /// <summary>
    /// Only objects bearing one of these names answer hover, leave and click, and they must also be
    /// in the current scene; any other name gets the "no button shown" reply.
    /// </summary>
    static readonly string[] buttons = { "Play", "Quit", "Resume", "Return", "Restart" };
    /// <summary>
    /// started holds objects that have had Start and so get frame messages; behind holds objects
    /// already sent OnBecameInvisible, so each gets it once; touching holds colliders the player
    /// overlaps, so enter and exit come in pairs. Build empties all three for each scene.
    /// </summary>
    static readonly HashSet<GameObject> started = new(), behind = new();
    static readonly HashSet<Collider> touching = new();
    /// <summary>
    /// A null pc means the menu scene is up, and Status picks its format by that; Build sets pc and
    /// cam again for each scene.
    /// </summary>
    public static PlayerController pc;
    public static GameObject cam;
    public static Image playImg, quitImg;
    public static AudioSource music;
    public static bool quit;

    static Play()
    {
        // SceneManager.LoadScene empties the object list and then calls this, so a script's scene
        // load rebuilds the scene at once, inside the frame that asked for it; the new objects get
        // Start at that frame's end.
        SceneManager.builder = scene =>
        {
            Console.WriteLine($"{Status()} -> scene {scene} loads");
            Build(scene);
        };
        Application.quitting += () => quit = true;
    }

    static void Main() => Run(Console.In);

    public static void Run(TextReader input)
    {
        Open(0);
        Console.WriteLine(Status());
        // Reading stops at the end of input or once quit is set, so lines after a quitting command
        // stay unread.
        for (string line; !quit && (line = input.ReadLine()) != null;)
            Console.WriteLine(Do(line));
    }

    /// <summary>
    /// Unlike a load by a script, this also clears quit and timeScale, empties the object list
    /// itself and starts every object before returning; the tests call it directly.
    /// </summary>
    public static void Open(int scene)
    {
        quit = false;
        Time.timeScale = 1;
        SceneManager.objects.Clear();
        Build(scene);
        Starts();
    }

    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // arg is set only for exactly two words, so "click Play now" falls through to "not a
        // command".
        string command = words.FirstOrDefault(), arg = words.Length == 2 ? words[1] : null;
        int frames = 1;
        // A lone a, d, p or r presses that key for one frame; "wait" runs one frame and "wait 5"
        // five; "wait x" fails TryParse and is not a command.
        if (words.Length == 1 && command.Length == 1 && "adpr".Contains(command))
            Frame(command);
        else if (command == "wait" && words.Length <= 2 && (arg == null || int.TryParse(arg, out frames)))
            for (int i = 0; i < frames; i++)
                Frame();
        else if (arg != null && (command == "hover" || command == "leave" || command == "click"))
        {
            GameObject button = SceneManager.objects.FirstOrDefault(g => g.name == arg && buttons.Contains(arg));
            // Refuses a button that exists but is hidden, such as Resume while its pause menu is
            // inactive.
            if (button == null || !button.activeInHierarchy)
                return $"no {arg} button shown: nothing happens";
            // The mouse message reaches the button's scripts before the frame runs, so its Update
            // effects and any scene load show in the reply.
            button.SendMessage(command == "hover" ? "OnMouseOver" : command == "leave" ? "OnMouseExit" : "OnMouseDown");
            Frame();
            return $"{Status()} | {arg} {button.GetComponent<Image>().sprite?.name}";
        }
        else
            return $"not a command: {line}";
        return Status();
    }

    /// <summary>One frame in the engine's order; what is new gets Start at its end, before its first frame.</summary>
    static void Frame(string key = null)
    {
        // The key holds for this one frame: every script's Update sees it through GetKeyDown, and
        // it is cleared after OnGUI.
        Input.key = key;
        // A snapshot of the scene: objects made during the frame get no messages until Start at
        // its end, and objects removed mid-frame, or the whole old scene after a load, are skipped
        // by Live.
        List<GameObject> objects = SceneManager.objects.ToList();
        // At timeScale 0, while paused or dead, no FixedUpdate runs and no triggers are checked,
        // but Update, LateUpdate and OnGUI still run.
        if (Time.timeScale > 0)
        {
            Send(objects, "FixedUpdate");
            // pc can become null if a FixedUpdate loads a scene.
            if (pc != null && Live(pc.gameObject))
                Triggers();
        }
        Send(objects, "Update");
        Send(objects, "LateUpdate");
        // An object counts as invisible once its x is below the camera's x; behind.Add makes this
        // fire only once per object.
        foreach (GameObject g in objects)
            if (cam != null && Live(g) && g.transform.position.x < cam.transform.position.x && behind.Add(g))
                g.SendMessage("OnBecameInvisible");
        Send(objects, "OnGUI");
        Input.key = null;
        Starts();
    }

    static bool Live(GameObject g) => started.Contains(g) && SceneManager.objects.Contains(g) && g.activeInHierarchy;

    static void Send(List<GameObject> objects, string message)
    {
        foreach (GameObject g in objects.Where(Live))
            g.SendMessage(message);
    }

    static void Starts()
    {
        // Searches from the front each time, because a Start may make new objects; these also get
        // Start in this call. The loop ends when every active object has started.
        for (GameObject g; (g = SceneManager.objects.FirstOrDefault(o => o.activeInHierarchy && !started.Contains(o))) != null;)
        {
            started.Add(g);
            g.SendMessage("Start");
        }
    }

    /// <summary>Enter and exit messages to the player, by box overlap with every other collider.</summary>
    static void Triggers()
    {
        Collider me = pc.GetComponent<Collider>();
        // A snapshot, because trigger handlers may destroy objects; the check below skips any
        // removed earlier in this loop.
        foreach (Collider other in SceneManager.objects.Select(g => g.GetComponent<Collider>()).Where(c => c != null && c != me).ToList())
        {
            if (!SceneManager.objects.Contains(other.gameObject))
                continue;
            Vector3 d = me.transform.position - other.transform.position, s = me.size + other.size;
            // Boxes overlap when the centres differ by less than half the summed sizes on every
            // axis: the player's 4, 4, 2 box and a 16, 4, 4 obstacle give s = 20, 8, 6, so they
            // touch while |dx| < 10, |dy| < 4 and |dz| < 3.
            bool on = other.gameObject.activeInHierarchy && Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
            // OnTriggerEnter is sent once when the overlap starts, and OnTriggerExit once when it
            // ends or the other object turns inactive.
            if (on && touching.Add(other))
                pc.gameObject.SendMessage("OnTriggerEnter", other);
            if (!on && touching.Remove(other))
                pc.gameObject.SendMessage("OnTriggerExit", other);
        }
    }

    public static string Status()
    {
        // The menu status needs Menu's images and music to be set.
        if (pc == null)
            return $"menu: Play {playImg.sprite.name}, Quit {quitImg.sprite.name}, music {(music.isPlaying ? "plays" : "off")}";
        Vector3 p = pc.transform.position;
        Animator a = pc.animChar;
        ParticleSystem sparks = pc.GetComponent<lightningTouch>().particleSys;
        return $"game: x {p.x:0.##} z {p.z:0.##} score {pc.scoreText.text} speed {pc.speed:0.###} anim {a.speed:0.###}"
            + $" JumpLft {a.GetBool("JumpLft")} JumpRt {a.GetBool("JumpRt")} Run {a.GetBool("Run")} eye {pc.eyePU.sprite?.name}"
            + $" sparks {(sparks.isPlaying ? "play" : sparks.isPaused ? "paused" : "stopped")} death sound {pc.deathClip.isPlaying}"
            + $" paused {pc.paused} dead {pc.dead} pause menu {pc.pauseMenu.activeSelf} dead screen {pc.deadScreen.activeSelf} time {Time.timeScale}";
    }

    static void Build(int scene)
    {
        // Empties the per-scene sets; the caller has already cleared SceneManager.objects.
        started.Clear();
        behind.Clear();
        touching.Clear();
        pc = null;
        cam = null;
        if (scene == 0)
            Menu();
        else
            Game();
    }

    static void Menu()
    {
        var play = Button<playButton>("Play", null, "imgNorm", out playImg);
        (play.plImg, play.imgNorm, play.imgOver, play.imgClick) = (playImg, playImg.sprite, Art("imgOver"), Art("imgClick"));
        play.playMusic = music = Obj("Music").AddComponent<AudioSource>();
        var quitButton = Button<quitButton>("Quit", null, "imgNorm", out quitImg);
        (quitButton.qtImg, quitButton.imgNorm, quitButton.imgOver) = (quitImg, quitImg.sprite, Art("imgOver"));
    }

    static void Game()
    {
        // The player faces +x, along the track; its local left, where targetLeft stands, is world +z.
        GameObject player = Box(Obj("Player", null, -90, 63.33f, 0), 4, 4, 2);
        player.transform.rotation = Quaternion.Euler(0, 90, 0);
        pc = player.AddComponent<PlayerController>();
        pc.player = player;
        pc.maxBoostCollected = 10;
        pc.animChar = player.AddComponent<Animator>();
        pc.targetLeft = Obj("targetLeft", player, -9.65f).transform;
        pc.targetRight = Obj("targetRight", player, 9.65f).transform;
        player.AddComponent<lightningTouch>().particleSys = Box(Obj("sparks", player), 1, 1, 1).AddComponent<ParticleSystem>();
        pc.deathClip = Obj("deathClip").AddComponent<AudioSource>();
        pc.scoreText = Obj("Score").AddComponent<Text>();
        pc.scoreText.text = "0";
        pc.eyePU = Obj("Eye").AddComponent<Image>();
        (pc.eye0, pc.eye50, pc.eye100) = (Art("eye0"), Art("eye50"), Art("eye100"));

        pc.pauseMenu = Obj("PauseMenu");
        var resume = Button<pause_PlayBtn>("Resume", pc.pauseMenu, "img_Norm", out Image image);
        (resume.playBtnImg, resume.img_Norm, resume.img_Over, resume.charRef) = (image, image.sprite, Art("img_Over"), pc);
        var back = Button<pause_Return>("Return", pc.pauseMenu, "img_Norm", out image);
        (back.rtrnImg, back.img_Norm, back.img_Over) = (image, image.sprite, Art("img_Over"));
        pc.deadScreen = Obj("DeadScreen");
        Button<restartButton>("Restart", pc.deadScreen, null, out image);

        // Five lanes at z -19.3, -9.65, 0, 9.65 and 19.3, all at y 61.33.
        pc.lineArr = Enumerable.Range(0, 5).Select(i => Obj("line" + i, null, 0, 61.33f, (i - 2) * 9.65f)).ToArray();
        // Each tile carries one part on a lane at the player's height; tiles spawn at y -168.6878, z -14.64534.
        string[] parts = { "wires", "broken", "exposed", "turnL", "turnR" };
        int[] lanes = { 1, -1, 2, 1, -2 };
        pc.tiles = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            pc.tiles[i] = Prefab(Box(Obj("tile" + i), 200, 500, 100));
            // With the tile spawned at y -168.6878, the part's local y of 63.33 + 168.6878 puts it
            // back at 63.33, the player's height; turnR on lane -2 lands at z -19.3.
            Box(Obj(parts[i], pc.tiles[i], 50, 63.33f + 168.6878f, lanes[i] * 9.65f + 14.64534f), 16, 4, 4).tag = i == 0 ? "Wires" : "Untagged";
        }
        // Each obstacle template carries DestroyObstacle, so every copy made from it does too.
        pc.obstacleTest = new[] { "powerUpSpeedBoost", "shoes mesh fix", "branch" }.Select(name => Prefab(Box(Obj(name), 16, 4, 4))).ToArray();
        foreach (GameObject obstacle in pc.obstacleTest)
            obstacle.AddComponent<DestroyObstacle>();

        // The camera starts 40 behind the player in x and 16.67 above it.
        cam = Obj("Camera", null, -130, 80, 0);
        cam.AddComponent<CameraFollowPlayer>().player = player;
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // The parent setter keeps the world position, so the local offset is set only after
        // parenting, which makes it relative to the parent.
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Box(GameObject g, float x, float y, float z)
    {
        g.AddComponent<Collider>().size = new Vector3(x, y, z);
        return g;
    }

    static T Button<T>(string name, GameObject parent, string sprite, out Image image) where T : MonoBehaviour, new()
    {
        GameObject g = Obj(name, parent);
        image = g.AddComponent<Image>();
        image.sprite = Art(sprite);
        return g.AddComponent<T>();
    }

    /// <summary>
    /// A new Sprite on each call; the tests compare sprites by name only.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>A prefab is an asset, not a scene object: it gets no messages and touches nothing.</summary>
    static GameObject Prefab(GameObject g)
    {
        // Removes g and its children from the scene list only; the object and its components stay
        // whole as a template to copy from.
        Object.Destroy(g);
        return g;
    }
}
