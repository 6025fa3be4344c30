// The engine host's part: makes the assets, builds each scene in code when the scripts load it,
// and steps frames from typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start fills every static field below before it registers the scene builders, and Menu, Level,
/// TestScene and Obstacle only read them, so calling any of them before Start finds nulls.
/// </summary>
public static class Host
{
    /// <summary>
    /// Four materials keyed by name; only Czerwony and Czarny are given a colour, and looking up a
    /// name that is not among the four throws KeyNotFoundException.
    /// </summary>
    static Dictionary<string, Material> materials;
    /// <summary>
    /// Clips from the command-line folder; the list may be empty, and then the music panel in Menu
    /// holds only Zaden and Wstecz.
    /// </summary>
    static List<AudioClip> songs;
    /// <summary>
    /// These are prefabs: MakePrefab takes them out of GameObject.all, so LoadPending never
    /// destroys them and Look never lists them.
    /// </summary>
    static GameObject block, boom, bomb;
    /// <summary>
    /// Fifteen obstacle prefabs; Level hands obstacles[i] to the field named Przeszkoda plus i + 1.
    /// </summary>
    static GameObject[] obstacles;

    public static void Main(string[] args)
    {
        // The scene name defaults to menu; clips come from every .wav file in the second
        // argument's folder, sorted by path, and that order becomes the button order in Menu.
        Start(args.Length > 0 ? args[0] : "menu", args.Length > 1 ? Directory.GetFiles(args[1], "*.wav").OrderBy(f => f).Select(ReadWav).ToList() : new List<AudioClip>());
        string line;
        // The loop ends at end of input, or once a script calls Application.Quit during a command.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>A 16-bit PCM .wav file: only the first channel is read.</summary>
    static AudioClip ReadWav(string path)
    {
        byte[] b = File.ReadAllBytes(path);
        // These values are used when no fmt chunk comes before the data chunk.
        int channels = 1, rate = 44100;
        // Chunks are walked after the 12-byte RIFF header; each is 8 header bytes plus its size,
        // padded to an even length, so a 16-byte fmt at 12 puts the next chunk at 36 and a 17-byte
        // one at 38.
        for (int at = 12, size = 0; at + 8 <= b.Length; at += 8 + size + size % 2)
        {
            size = BitConverter.ToInt32(b, at + 4);
            string id = Encoding.ASCII.GetString(b, at, 4);
            if (id == "fmt ")
            {
                // The channel count sits 10 bytes into the chunk and the rate 12 bytes in; the
                // format and bit-depth fields are not read, so the data is read as 16-bit whatever
                // it holds.
                channels = BitConverter.ToInt16(b, at + 10);
                rate = BitConverter.ToInt32(b, at + 12);
            }
            if (id == "data")
            {
                // Frames = bytes / 2 / channels, with the bytes clipped to what the file holds and
                // any remainder dropped; for example, 1001 bytes of stereo give 250 samples.
                float[] samples = new float[Math.Min(size, b.Length - at - 8) / 2 / channels];
                // Frames lie 2 * channels bytes apart; only the first sample of each frame is
                // kept, and dividing by 32768 puts it in [-1, 1).
                for (int i = 0; i < samples.Length; i++)
                    samples[i] = BitConverter.ToInt16(b, at + 8 + 2 * channels * i) / 32768f;
                // The clip is named after the file without its extension, and Menu uses that name
                // for the button.
                return new AudioClip(Path.GetFileNameWithoutExtension(path), samples, rate);
            }
        }
        throw new InvalidDataException(path + " holds no data chunk");
    }

    /// <summary>A fresh engine with the assets made, the scenes registered and the first one built.</summary>
    public static void Start(string scene, List<AudioClip> songList)
    {
        // Reset must come first because it empties GameObject.all and SceneManager.builders, so
        // anything made or registered before it would be lost.
        Engine.Reset();
        songs = songList;
        materials = new[] { "Bialy", "Rainbow", "Czerwony", "Czarny" }.ToDictionary(n => n, n => new Material(n));
        materials["Czerwony"].color = new Color(1, 0, 0);
        materials["Czarny"].color = new Color(0, 0, 0);
        // Cube reads materials, so this line and Obstacle must run after materials is filled.
        block = Cube("CzarnaKostka", "CzarnaKostkaTag", materials["Czarny"]).MakePrefab();
        boom = Waiting("Wybuch", 1).MakePrefab();
        obstacles = Enumerable.Range(0, 15).Select(Obstacle).ToArray();
        bomb = new GameObject("Bomba");
        // The explosive gets its debris and flash prefabs before the bomb itself becomes a prefab;
        // Copy clones components memberwise, so every copy shares those prefab references.
        explosive e = bomb.AddComponent<explosive>();
        e.hitpoints = 0;
        e.radius = 3;
        e.power = 500;
        e.spawnobject = Debris().MakePrefab().transform;
        e.explosion = Waiting("Blysk", 1).MakePrefab();
        bomb.MakePrefab();
        // LoadPending calls these by scene name; a name with no builder throws
        // KeyNotFoundException there.
        SceneManager.builders["menu"] = Menu;
        SceneManager.builders["Poziom"] = Level;
        SceneManager.builders["testscene"] = TestScene;
        SceneManager.LoadScene(scene);
        // LoadScene only records the name; calling LoadPending here builds the first scene before
        // any command or frame runs.
        SceneManager.LoadPending();
    }

    /// <summary>
    /// With a parent, x, y and z are an offset from the parent's world position; without one they
    /// are the world position itself. For example, a parent at (0, -2, 0) and x 1.5 give (1.5, -2,
    /// 0).
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        g.transform.position = parent == null ? new Vector3(x, y, z) : parent.transform.position + new Vector3(x, y, z);
        return g;
    }

    static T Button<T>(string name, GameObject panel) where T : Component, new()
    {
        GameObject g = Make(name, parent: panel);
        // The button starts inactive, so Engine.Step never wakes its scripts; their Awake and
        // OnEnable run only when Click activates it.
        g.activeSelf = false;
        return g.AddComponent<T>();
    }

    static GameObject Cube(string name, string tag, Material material, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject g = Make(name, tag, parent, x, y);
        g.AddComponent<Rigidbody>().isKinematic = true;
        g.AddComponent<Collider>();
        g.AddComponent<MeshRenderer>().sharedMaterial = material;
        return g;
    }

    static GameObject Waiting(string name, float seconds)
    {
        GameObject g = Make(name);
        g.AddComponent<waitAndDestroy>().waitTime = seconds;
        return g;
    }

    /// <summary>Ten floor cubes in turn red, blue and black; all but the first hold one trigger cube, each at another place.</summary>
    static GameObject Obstacle(int index)
    {
        GameObject o = Make("Przeszkoda" + (index + 1));
        string[] tags = { "CzerwonaKostkaTag", "NiebieskaKostkaTag", "CzarnaKostkaTag" };
        // Cube i sits at x i + 0.5 and y -0.5 within the obstacle. Cubes 0, 3, 6 and 9 get
        // CzerwonaKostkaTag and Czerwony, cubes 1, 4 and 7 get NiebieskaKostkaTag and no material,
        // and cubes 2, 5 and 8 get CzarnaKostkaTag and Czarny.
        for (int i = 0; i < 10; i++)
            Cube("Kostka", tags[i % 3], i % 3 == 1 ? null : materials[i % 3 == 0 ? "Czerwony" : "Czarny"], o, i + 0.5f, -0.5f);
        if (index > 0)
            Make("Kolec", parent: o, x: index * 3 % 10 + 0.5f, y: 0.5f).AddComponent<Collider>().isTrigger = true;
        // MakePrefab works recursively, so the cubes and the Kolec leave the scene along with the
        // obstacle.
        return o.MakePrefab();
    }

    static GameObject Debris()
    {
        GameObject container = Make("Odlamki");
        container.AddComponent<ParentKiller>();
        for (int i = 0; i < 4; i++)
        {
            // The pieces form a 2 by 2 grid, 0.3 up: piece 0 sits at x -0.3, z -0.3 and piece 3 at
            // x 0.3, z 0.3.
            GameObject piece = Make("Odlamek", parent: container, x: i % 2 * 0.6f - 0.3f, y: 0.3f, z: i / 2 * 0.6f - 0.3f);
            piece.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            piece.AddComponent<Rigidbody>();
            piece.AddComponent<Collider>();
            piece.AddComponent<AudioSource>();
            // Each piece gets its own three clips of 1600 zero samples at 8000 Hz, which is 0.2 s
            // of silence each.
            piece.AddComponent<ImpactAudio>().impactSounds = Enumerable.Range(1, 3).Select(n => new AudioClip("Uderzenie" + n, new float[1600], 8000)).ToArray();
            piece.AddComponent<waitAndDestroy>().waitTime = 3;
        }
        return container;
    }

    static void Menu()
    {
        // Level looks this object up by tag after LoadPending has destroyed every root object not
        // marked kept, so Level finds it only if something marks it kept.
        UstawieniaGraczaSkrypt settings = Make("UstawieniaGracza", "UstawieniaGracza").AddComponent<UstawieniaGraczaSkrypt>();
        settings.IntroKratki = 30;
        settings.SkinPostaci = materials["Bialy"];
        settings.gameObject.AddComponent<NieNiszcz>();
        GameObject camera = Make("Main Camera", "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraScript>();
        GameObject player = Make("Odtwarzacz");
        player.AddComponent<AudioSource>();
        player.AddComponent<PlayAudio>();
        GameObject ball = Make("Kulka");
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<ChangeTexture>();
        GameObject preview = Make("Podglad");
        preview.AddComponent<MeshRenderer>();
        preview.AddComponent<ShowBall>();
        // The Canvas tag matters because Click reaches every button through the first active
        // object with this tag.
        GameObject canvas = Make("Canvas", "Canvas");
        Make("Tytul", parent: canvas);
        GameObject music = Make("PanelMuzyki", parent: canvas), balls = Make("PanelKulek", parent: canvas), main = Make("PanelGlowny", parent: canvas);
        // Only PanelGlowny is shown at first, so Click finds only Graj, Muzyka, Kulki and Wyjscie
        // until a script shows another panel.
        music.activeSelf = balls.activeSelf = false;
        Button<WcisnietyGuzikPlaySkrypt>("Graj", main);
        Button<WcisnietyGuzikChooseMusicSkrypt>("Muzyka", main);
        Button<WcisnietyGuzikChooseBallSkrypt>("Kulki", main);
        Button<WcisnietyPrzyciskExit>("Wyjscie", main);
        // Song buttons come before Zaden and Wstecz on the panel, so if a clip has one of those
        // names, Click finds the song button.
        foreach (AudioClip song in songs)
            Button<WcisnietyMusicSkrypt>(song.name, music).muzyka = song;
        // Zaden gets no clip, so its muzyka stays null.
        Button<WcisnietyMusicSkrypt>("Zaden", music);
        Button<WcisnietyGuzikChooseMusicWsteczSkrypt>("Wstecz", music);
        WcisnietyGuzikiSkrypt rainbow = Button<WcisnietyGuzikiSkrypt>("Rainbow", balls);
        rainbow.Material = materials["Rainbow"];
        rainbow.Postać = ball;
        rainbow.ShowBall = preview;
        WcisnietyGuzikaSkrypt red = Button<WcisnietyGuzikaSkrypt>("Czerwony", balls);
        red.gameObject.AddComponent<MeshRenderer>().sharedMaterial = materials["Czerwony"];
        red.UGO = GameObject.FindGameObjectWithTag("UstawieniaGracza");
        red.Postać = ball;
        // Two buttons are named Wstecz; when both panels are shown, Click picks the one on
        // PanelMuzyki, because that panel is the earlier child.
        Button<WcisnietyGuzikChooseBallWsteczSkrypt>("Wstecz", balls);
    }

    static void Level()
    {
        GameObject so = Make("SO", "SO");
        so.AddComponent<AudioSource>();
        StarterPoziomu starter = so.AddComponent<StarterPoziomu>();
        starter.CzarnaKostka = block;
        GameObject ball = starter.Postać = Make("Postac", "Postac", x: 0.5f, y: 0.5f);
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<Collider>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<AudioSource>();
        ball.AddComponent<LineRenderer>();
        ball.AddComponent<ChangeTexture>();
        RuchPostaci run = ball.AddComponent<RuchPostaci>();
        run.PrędkośćPostaciX = 5;
        run.SilaSkoku = 6;
        run.PredkoscObracaniaPostaci = 30;
        run.SpectrumRefreshTime = 0.1f;
        run.explosion = boom;
        // When Poziom is the first scene, no object has this tag yet, so the lookup gives null.
        run.UstawieniaGraczaObiekt = GameObject.FindGameObjectWithTag("UstawieniaGracza");
        for (int i = 0; i < 15; i++)
            typeof(RuchPostaci).GetField("Przeszkoda" + (i + 1)).SetValue(run, obstacles[i]);
        GameObject camera = Make("Main Camera", "MainCamera", x: 0.5f, y: 2, z: -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<RuchKamery>().Postac = ball;
        Make("VHS", parent: camera).activeSelf = false;
        Make("NyanCat", "NyanCat");
        run.TekstKońcaGry = Make("TekstKoncaGry").AddComponent<Text>();
        run.TekstBierzącyWynik = Make("Wynik").AddComponent<Text>();
        GameObject zone = Make("DeathZone", x: 0.5f, y: -2);
        zone.transform.localScale = new Vector3(200, 1, 10);
        zone.AddComponent<Collider>().isTrigger = true;
        zone.AddComponent<RuchDeathZone>().Postac = ball;
        Make("Tlo", z: 10).AddComponent<RuchTła>().Postac = ball;
    }

    static void TestScene()
    {
        Make("Main Camera", "MainCamera", y: 5, z: -10).AddComponent<Camera>();
        GameObject ground = Make("Ziemia", y: -0.5f, z: 10);
        // Layer 8 is the bit that the mask 1 << 8, which is 256, selects on the controller below.
        ground.layer = 8;
        ground.transform.localScale = new Vector3(40, 1, 40);
        ground.AddComponent<Collider>();
        GameObject crosshair = Make("Celownik");
        foreach (Vector3 p in new[] { new Vector3(1.5f, 0.5f, 3), new Vector3(-1.5f, 0.5f, 3), new Vector3(0, 0.5f, 4.5f) })
        {
            GameObject crate = Make("Skrzynia", x: p.x, y: p.y, z: p.z);
            crate.AddComponent<Rigidbody>();
            crate.AddComponent<Collider>();
        }
        testscenecontroller controller = Make("Sterowanie").AddComponent<testscenecontroller>();
        controller.crosshair = crosshair.transform;
        controller.mask = 1 << 8;
        controller.range = 100;
        // The controller gets the bomb prefab, whose explosive already holds the debris and flash
        // prefabs.
        controller.explosion = bomb;
    }

    /// <summary>One typed command.</summary>
    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest is the trimmed text after the first word, so names with spaces stay whole: "click
        // Graj " gives command click and rest Graj.
        string command = w.Length > 0 ? w[0] : "", rest = line.Trim().Substring(command.Length).Trim();
        // A non-number or an extra word falls through to the usage line.
        if (command == "step" && w.Length == 2 && int.TryParse(w[1], out int n))
            Steps(n);
        else if (command == "hold" && w.Length == 3 && int.TryParse(w[2], out n))
        {
            // The key is held for those n frames only; GetKeyDown is true on the first of them if
            // the key was up before, and Remove releases it even if it was already held.
            Input.keys.Add(w[1]);
            Steps(n);
            Input.keys.Remove(w[1]);
        }
        else if (command == "mouse" && w.Length == 3 && float.TryParse(w[1], out float x) && float.TryParse(w[2], out float y))
            Input.mousePosition = new Vector3(x, y, 0);
        else if (command == "click" && rest != "")
            Click(rest);
        else if (command == "look")
            Look(rest);
        else
            Console.WriteLine("commands: step N | hold KEY N (up, r, space, escape, fire1) | mouse X Y | click NAME | look [PREFIX]");
    }

    static void Steps(int n)
    {
        for (int i = 0; i < n && !Application.hasQuit; i++)
            Engine.Step();
    }

    static IEnumerable<Transform> Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);

    /// <summary>A button on a shown panel is activated, which fires its OnEnable, and deactivated again; then one frame runs.</summary>
    static void Click(string name)
    {
        GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
        // Only children of canvas children that are active in the hierarchy are searched; the
        // button's own inactive state does not matter, and the first match in panel order, then
        // child order, wins.
        Transform button = canvas == null ? null : Children(canvas.transform).Where(p => p.gameObject.activeInHierarchy).SelectMany(Children).FirstOrDefault(b => b.name == name);
        if (button == null)
        {
            Console.WriteLine("no button " + name + " is shown");
            return;
        }
        // SetActive fires Enable only on a change from inactive to active, which wakes the
        // button's scripts: Awake the first time and OnEnable each time. Turning the button off
        // again readies it for the next click.
        button.gameObject.SetActive(true);
        button.gameObject.SetActive(false);
        // GetComponent gives a plain null where the script is missing, so ?. skips every button
        // but Wyjscie.
        button.GetComponent<WcisnietyPrzyciskExit>()?.Exit();
        // The frame runs the click's effects, including any pending scene load, before the next
        // command is read.
        Engine.Step();
    }

    static void Look(string prefix)
    {
        Console.WriteLine("frame " + Engine.frame + ", scene " + SceneManager.activeScene);
        // Objects are listed in creation order; prefabs are not in GameObject.all, so they never
        // appear.
        foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy && g.name.StartsWith(prefix)))
        {
            List<string> parts = new List<string> { g.name, g.transform.position.ToString() };
            // Scales are compared as text at two decimals, so a scale of 1.004 counts as 1 and is
            // left out.
            if (g.transform.localScale.ToString() != new Vector3(1, 1, 1).ToString())
                parts.Add("scale " + g.transform.localScale);
            Material m = g.GetComponent<Renderer>()?.sharedMaterial;
            if (m != null)
                parts.Add(m.name + " " + m.color);
            Rigidbody body = g.GetComponent<Rigidbody>();
            if (body != null)
                parts.Add(body.isKinematic ? "kinematic" : "velocity " + body.velocity);
            AudioSource audio = g.GetComponent<AudioSource>();
            // Only sources that are still playing appear, with the time in real-time seconds as
            // Advance counts them.
            if (audio != null && audio.isPlaying)
                parts.Add($"playing {audio.clip.name} at {audio.time:F2} s");
            Text text = g.GetComponent<Text>();
            if (text != null)
                parts.Add($"\"{text.text}\"");
            LineRenderer line = g.GetComponent<LineRenderer>();
            // Only the first and last points of the line are shown.
            if (line != null && line.positionCount > 0)
                parts.Add($"line of {line.positionCount} from {line.GetPosition(0)} to {line.GetPosition(line.positionCount - 1)}");
            Console.WriteLine(string.Join(", ", parts));
        }
    }
}
