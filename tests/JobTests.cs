// One test a job of the game, each from a fresh engine through the host's scenes and commands.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>20 s of a tone of amplitude 0.05 at bin 20 of a 256-sample window.</summary>
    static AudioClip Tone(string name) =>
        new AudioClip(name, Enumerable.Range(0, 160000).Select(i => 0.05f * (float)System.Math.Sin(2 * System.Math.PI * 20 * i / 256)).ToArray(), 8000);

    /// <summary>
    /// The commands run in order through Host.Run. The forms used here are "step N", "click name",
    /// "hold key seconds" and "mouse x y".
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (string c in commands)
            Host.Run(c);
    }

    /// <summary>
    /// The search matches on name only and does not check activeSelf, so hidden panels are found
    /// too; this lets the panel test assert that a panel is inactive.
    /// </summary>
    static GameObject Find(string name) => GameObject.all.FirstOrDefault(g => g.name == name);

    /// <summary>
    /// The lookup runs by tag on each use, so after a scene load it returns whichever tagged object
    /// the search meets first.
    /// </summary>
    static UstawieniaGraczaSkrypt Settings => GameObject.FindGameObjectWithTag("UstawieniaGracza").GetComponent<UstawieniaGraczaSkrypt>();

    static void Menu()
    {
        // Five clips are given, each named after a song button. "Zaden" has no clip and serves as
        // the no-song choice.
        Host.Start("menu", new[] { "TNT", "All Star", "Nyan Cat", "Deja Vu", "Inny" }.Select(Tone).ToList());
        Do("step 1");
    }

    /// <summary>The level after choosing the song and the skin in the menu.</summary>
    static RuchPostaci Level(string song = "TNT", string skin = "Rainbow", float intro = 30)
    {
        Menu();
        // The value is set on the settings object before Graj is clicked, since that object
        // survives into the level (see OneSettingsObjectLivesAcrossLoads).
        Settings.IntroKratki = intro;
        Do("click Muzyka", "click " + song, "click Wstecz", "click Kulki", "click " + skin, "click Wstecz", "click Graj", "step 1");
        return Find("Postac").GetComponent<RuchPostaci>();
    }

    static void Fire()
    {
        Host.Start("testscene", new List<AudioClip>());
        // With mouse y = 100 on the stub's 600-pixel-high screen, the ray's y component is (100 −
        // 300)·tan 30°/300 ≈ −0.385 per unit of z. The ray therefore points down towards the
        // ground ahead of the camera.
        Do("mouse 400 100", "hold fire1 1", "step 1");
    }

    [Theory]
    [InlineData("Muzyka", "PanelMuzyki")]
    [InlineData("Kulki", "PanelKulek")]
    public void PanelOpensAndCloses(string button, string panel)
    {
        Menu();
        Do("click " + button);
        Assert.True(Find(panel).activeSelf);
        Assert.False(Find("PanelGlowny").activeSelf);
        Do("click Wstecz");
        Assert.False(Find(panel).activeSelf);
        Assert.True(Find("PanelGlowny").activeSelf);
    }

    [Fact]
    public void SongIsChosenOrNone()
    {
        Menu();
        TextWriter console = System.Console.Out;
        StringWriter log = new StringWriter();
        // Output is captured here so the "Wybrano:" lines can be checked. Console.Out is restored
        // before the asserts, so later tests print normally.
        System.Console.SetOut(log);
        Do("click Muzyka", "click Nyan Cat");
        Assert.Equal("Nyan Cat", Settings.muzyka.name);
        Do("click Zaden");
        System.Console.SetOut(console);
        Assert.Null(Settings.muzyka);
        Assert.Contains("Wybrano: Nyan Cat", log.ToString());
        Assert.Contains("Wybrano: Zaden utwor", log.ToString());
    }

    [Fact]
    public void SkinIsChosenWithEitherButton()
    {
        Menu();
        Do("click Kulki", "click Rainbow");
        Assert.Equal("Rainbow", Settings.SkinPostaci.name);
        // Only the stub's Renderer.material produces a name ending in " (Instance)", so the
        // preview now shows a copy of the skin rather than the stored material itself.
        Assert.Equal("Rainbow (Instance)", Find("Podglad").GetComponent<MeshRenderer>().sharedMaterial.name);
        Do("click Czerwony");
        Assert.Equal("Czerwony", Settings.SkinPostaci.name);
        // The chosen skin also goes to the ChangeTexture on Kulka, as its black material.
        Assert.Equal("Czerwony", Find("Kulka").GetComponent<ChangeTexture>().black.name);
    }

    [Fact]
    public void PreviewShowsTheStoredSkin()
    {
        Menu();
        // When the menu first opens, before any click, the preview holds the stored material
        // itself rather than a copy.
        Assert.Same(Settings.SkinPostaci, Find("Podglad").GetComponent<MeshRenderer>().sharedMaterial);
    }

    [Fact]
    public void MenuPlaysTheChosenSong()
    {
        Level("Deja Vu");
        // In the level, space returns to the menu (as in
        // KeysRestartTheLevelGoBackToTheMenuAndQuit). The menu's Odtwarzacz then plays the song
        // chosen earlier.
        Do("hold space 1", "step 1");
        AudioSource player = Find("Odtwarzacz").GetComponent<AudioSource>();
        Assert.True(player.isPlaying);
        Assert.Equal("Deja Vu", player.clip.name);
    }

    [Fact]
    public void MenuCameraStaysPinned()
    {
        Menu();
        Camera.main.transform.position = new Vector3(1, 2, 3);
        Do("step 1");
        // One step puts the camera back at (300, 200, −200), wherever it was moved.
        Assert.Equal("(300.00, 200.00, -200.00)", Camera.main.transform.position.ToString());
    }

    [Fact]
    public void GrajLoadsTheLevel()
    {
        Menu();
        Do("click Graj");
        Assert.Equal("Poziom", SceneManager.activeScene);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Postac"));
    }

    [Fact]
    public void WyjscieQuits()
    {
        Menu();
        Do("click Wyjscie");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void OneSettingsObjectLivesAcrossLoads()
    {
        Level("Nyan Cat", "Czerwony");
        Do("hold space 1", "step 1");
        Assert.Single(GameObject.FindGameObjectsWithTag("UstawieniaGracza"));
        Assert.Equal("Nyan Cat", Settings.muzyka.name);
        Assert.Equal("Czerwony", Find("Podglad").GetComponent<MeshRenderer>().sharedMaterial.name);
        // Unity finds tagged objects in no set order: the kept copy stays when the fresh one comes first.
        GameObject kept = Settings.gameObject;
        Do("click Graj", "hold space 1");
        // Moving the kept object to the end of GameObject.all puts the new level's copy ahead of
        // it in the list.
        GameObject.all.Remove(kept);
        GameObject.all.Add(kept);
        Do("step 1");
        Assert.Same(kept, Assert.Single(GameObject.FindGameObjectsWithTag("UstawieniaGracza")));
    }

    [Fact]
    public void KeysRestartTheLevelGoBackToTheMenuAndQuit()
    {
        Menu();
        GameObject camera = Camera.main.gameObject;
        Do("hold r 1", "hold space 1");
        // In the menu, neither r nor space reloads the scene, since the same camera object is
        // still there.
        Assert.Same(camera, Camera.main.gameObject);
        Level();
        Do("step 50");
        float time = Find("SO").GetComponent<AudioSource>().time;
        Do("hold r 1", "step 1");
        Assert.True(Find("Postac").transform.position.x < 1);
        // After the restart, the song has moved on by 0.1 + 0.02/1.05 ≈ 0.119 s rather than going
        // back to zero, while the ball is back near the start (x < 1).
        Assert.Equal(time + 0.1f + 0.02f / 1.05f, Find("SO").GetComponent<AudioSource>().time, 3);
        Do("hold space 1");
        Assert.Equal("menu", SceneManager.activeScene);
        Do("hold escape 1");
        Assert.True(Application.hasQuit);
    }

    [Theory]
    [InlineData("TNT", 1.05f)]
    [InlineData("All Star", 1.7419f)]
    [InlineData("Nyan Cat", 2.3784f)]
    [InlineData("Deja Vu", 2.5894f)]
    [InlineData("Inny", 1f)]
    [InlineData("Zaden", 1f)]
    public void LevelStartsForTheSong(string song, float speed)
    {
        RuchPostaci ball = Level(song);
        // Each song sets its own game speed, which is also used as Time.timeScale. Inny and no
        // song both give 1.
        Assert.Equal(speed, ball.PrędkośćGry);
        Assert.Equal(speed, Time.timeScale);
        Assert.Equal(song != "Zaden", Find("SO").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(song == "Deja Vu", Find("VHS").activeSelf);
        Assert.Equal(song == "Nyan Cat", Find("NyanCat").activeSelf);
        Assert.Equal(30, GameObject.FindGameObjectsWithTag("CzarnaKostkaTag").Length);
        Do("step 10");
        // Only for Nyan Cat does the NyanCat object keep 2 units ahead of the ball in x; for any
        // other song it stays at x = 0.
        Assert.Equal(song == "Nyan Cat" ? ball.transform.position.x + 2 : 0, Find("NyanCat").transform.position.x, 3);
    }

    [Fact]
    public void BallWearsTheChosenSkin()
    {
        Assert.Equal("Czerwony (Instance)", Level(skin: "Czerwony").GetComponent<MeshRenderer>().sharedMaterial.name);
    }

    [Fact]
    public void CountdownRunsThenClears()
    {
        Level(intro: 100);
        Text text = Find("TekstKoncaGry").GetComponent<Text>();
        List<string> shown = new List<string> { text.text };
        // Each change of the text is recorded; 260 steps with a 100 intro are enough to see the
        // countdown through to the cleared text.
        for (int i = 0; i < 260; i++)
        {
            Do("step 1");
            if (text.text != shown.Last())
                shown.Add(text.text);
        }
        Assert.Equal(new[] { "3", "2", "1", "START", "" }, shown);
    }

    [Fact]
    public void BallRunsRightAndJumpsOnUp()
    {
        Transform ball = Level().transform;
        float x = ball.position.x;
        Do("step 10");
        // Ten steps move the ball 2 units right, while it rests at y = 0.5 on the ground. Up then
        // lifts it above 1.4 within ten steps.
        Assert.Equal(x + 2, ball.position.x, 3);
        Assert.Equal(0.5f, ball.position.y, 3);
        Do("hold up 1", "step 10");
        Assert.True(ball.position.y > 1.4f);
    }

    [Fact]
    public void CubesBehindTheBallAreReleased()
    {
        Level();
        Do("step 10");
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("CzarnaKostkaTag");
        // This relies on the tag search returning the cubes in course order. The first cube has
        // already fallen, the second is released but may not have dropped yet, and the third is
        // still held kinematic.
        Assert.True(blocks[0].transform.position.y < -0.5f);
        Assert.False(blocks[1].GetComponent<Rigidbody>().isKinematic);
        Assert.True(blocks[2].GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void ScoreCountsAndObstaclesAppearAhead()
    {
        RuchPostaci ball = Level(intro: 100);
        Do("step 300");
        // After 300 steps the score reads 200 and no obstacle exists yet. One obstacle appears
        // during the next 100 steps, 19 to 20 units ahead of the ball.
        Assert.Equal("Wynik: 200", Find("Wynik").GetComponent<Text>().text);
        Assert.DoesNotContain(GameObject.all, g => g.name.StartsWith("Przeszkoda"));
        Do("step 100");
        GameObject obstacle = Assert.Single(GameObject.all, g => g.name.StartsWith("Przeszkoda"));
        Assert.InRange(obstacle.transform.position.x - ball.transform.position.x, 19, 20);
    }

    [Fact]
    public void SpectrumBarsFollowTheSong()
    {
        Level();
        Do("step 10");
        GameObject[] bars = GameObject.all.Where(g => g.name == "Cube").ToArray();
        // The bars are taken in list order, so index 20 is the tone's bin: it stands 10 high, bar
        // 30 is flat and bar 5 sits at y = 100.
        Assert.Equal(10, bars[20].transform.localScale.y, 2);
        Assert.Equal(0, bars[30].transform.localScale.y, 2);
        Assert.Equal(100, bars[5].transform.position.y);
    }

    [Theory]
    [InlineData("Rainbow", 20)]
    [InlineData("Czerwony", 0)]
    public void RainbowSkinDrawsATrail(string skin, int points)
    {
        Transform ball = Level(skin: skin).transform;
        Do("step 30");
        LineRenderer line = ball.GetComponent<LineRenderer>();
        Assert.Equal(points, line.positionCount);
        if (points > 0)
        {
            // The trail holds 20 points, running from 3.7 units behind the ball (index 0) to 0.1
            // behind it (index 19). A non-Rainbow skin leaves it empty.
            Assert.Equal(ball.position.x - 0.1f, line.GetPosition(19).x, 3);
            Assert.Equal(ball.position.x - 3.7f, line.GetPosition(0).x, 3);
        }
    }

    [Fact]
    public void TriggerKillsTheBallAndTheMenuComesBackAfterNogametime()
    {
        RuchPostaci ball = Level();
        // Shortening the wait lets the return to the menu happen within a few steps of death. The
        // loop stops as soon as the ball dies, after at most 3000 steps.
        ball.nogametime = 0.1f;
        for (int i = 0; i < 3000 && ball.isAlive; i++)
            Do("step 1");
        Assert.Equal("Koniec Gry", Find("TekstKoncaGry").GetComponent<Text>().text);
        Assert.NotNull(Find("Wybuch(Clone)"));
        Assert.All(GameObject.FindGameObjectsWithTag("NiebieskaKostkaTag"), k => Assert.False(k.GetComponent<Rigidbody>().isKinematic));
        Assert.All(GameObject.FindGameObjectsWithTag("CzarnaKostkaTag"), k => Assert.True(k.GetComponent<Rigidbody>().isKinematic));
        float x = ball.transform.position.x;
        Do("step 1");
        // On the step after death the ball moves left, pushed back rather than carrying on.
        Assert.True(ball.transform.position.x < x);
        // The ball is checked through its Unity-style truth test, which turns false once it is
        // destroyed. Within six steps it is gone and the menu is loaded.
        for (int i = 0; i < 6 && ball; i++)
            Do("step 1");
        Assert.True(ball == null);
        Assert.Equal("menu", SceneManager.activeScene);
    }

    [Fact]
    public void CameraFollowsWithItsLead()
    {
        Transform ball = Level("All Star").transform;
        Do("step 20");
        Vector3 lead = Camera.main.transform.position - ball.position;
        // For All Star (speed 1.7419), the camera leads by 2.5·1.7419 ≈ 4.355 in x and 1.5 in y,
        // and sits −10 − 5·1.7419 ≈ −18.71 in z.
        Assert.Equal(1.7419f * 2.5f, lead.x, 3);
        Assert.Equal(1.5f, lead.y, 3);
        Assert.Equal(-10 - 1.7419f * 5, lead.z, 3);
    }

    [Fact]
    public void BackgroundLeapsAhead()
    {
        Level(intro: 100);
        Transform background = Find("Tlo").transform;
        Do("step 340");
        // The background does not slide: it stays at x = 0 through step 340, then is at 140 by
        // step 360.
        Assert.Equal(0, background.position.x);
        Do("step 20");
        Assert.Equal(140, background.position.x);
    }

    [Fact]
    public void DeathZoneFollowsAndDestroysTheFallenBallThenTheMenuComesBack()
    {
        RuchPostaci ball = Level(intro: 5);
        Transform zone = Find("DeathZone").transform;
        Do("step 10");
        // The death zone keeps the ball's x. With a short intro of 5 the ball is destroyed within
        // 100 steps, and the menu returns on the next step.
        Assert.Equal(ball.transform.position.x, zone.position.x, 3);
        for (int i = 0; i < 100 && ball; i++)
            Do("step 1");
        Assert.True(ball == null);
        Do("step 1");
        Assert.Equal("menu", SceneManager.activeScene);
    }

    [Fact]
    public void CrosshairFollowsTheMouseOntoTheGroundAndFirePlacesAnExplosion()
    {
        Host.Start("testscene", new List<AudioClip>());
        Transform crosshair = Find("Celownik").transform;
        // With mouse y = 500 the ray points upwards, so it hits no ground. The crosshair stays at
        // the origin and firing places no bomb.
        Do("mouse 400 500", "hold fire1 1");
        Assert.Equal("(0.00, 0.00, 0.00)", crosshair.position.ToString());
        Assert.Null(Find("Bomba(Clone)"));
        Do("step 1", "mouse 400 100", "hold fire1 1");
        Assert.Equal("(0.00, 0.00, 2.99)", crosshair.position.ToString());
        Assert.Equal(crosshair.position.ToString(), Find("Bomba(Clone)").transform.position.ToString());
    }

    [Fact]
    public void ExplosiveSpawnsDebrisAndAFlashPushesBodiesAndGoes()
    {
        Fire();
        Assert.Null(Find("Bomba(Clone)"));
        Assert.NotNull(Find("Odlamki(Clone)"));
        Assert.NotNull(Find("Blysk(Clone)"));
        Rigidbody[] crates = GameObject.all.Where(g => g.name == "Skrzynia").Select(g => g.GetComponent<Rigidbody>()).ToArray();
        // This relies on the crates' list order. The blast throws them outward (+x, −x and +z) and
        // all of them upwards.
        Assert.True(crates[0].velocity.x > 1 && crates[1].velocity.x < -1 && crates[2].velocity.z > 1);
        Assert.All(crates, c => Assert.True(c.velocity.y > 1));
    }

    [Fact]
    public void DebrisPlaysAnImpactSoundOnlyOnAHardHit()
    {
        Fire();
        GameObject piece = Find("Odlamek");
        AudioSource audio = piece.GetComponent<AudioSource>();
        // The loop waits up to 150 steps for a debris piece to land hard enough to play a sound.
        // It checks that the first clip was used, with a pitch from 0.9 to 1.
        for (int i = 0; i < 150 && !audio.isPlaying; i++)
            Do("step 1");
        Assert.True(audio.isPlaying);
        Assert.Same(audio.clip, piece.GetComponent<ImpactAudio>().impactSounds[0]);
        Assert.InRange(audio.pitch, 0.9f, 1);
        Transform debris = Find("Sterowanie").GetComponent<testscenecontroller>().explosion.GetComponent<explosive>().spawnobject;
        // A fresh copy of the debris is dropped from only 0.01 up. Its child piece settles at y =
        // 0.15 within 12 steps without playing a sound, since the landing is too soft.
        Transform soft = Object.Instantiate(debris, new Vector3(5, 0.01f, 5), Quaternion.identity).GetChild(0);
        Do("step 12");
        Assert.Equal(0.15f, soft.position.y, 3);
        Assert.False(soft.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ObjectsGoAfterTheirWaitAndTheEmptiedContainerGoes()
    {
        Fire();
        // The flash goes between steps 45 and 55. The debris piece lasts past step 145 and is gone
        // by step 155, and its container goes with it once emptied.
        Do("step 45");
        Assert.NotNull(Find("Blysk(Clone)"));
        Do("step 10");
        Assert.Null(Find("Blysk(Clone)"));
        Do("step 90");
        Assert.NotNull(Find("Odlamek"));
        Assert.NotNull(Find("Odlamki(Clone)"));
        Do("step 10");
        Assert.Null(Find("Odlamek"));
        Assert.Null(Find("Odlamki(Clone)"));
    }
}
