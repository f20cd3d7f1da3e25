/*
 * Covers the boss cutscenes, the scene flow between title, play and clear scenes, the intro movie
 * with its typed briefing, and the clear-time counter. Each test builds objects with Make,
 * advances the engine with Engine.Step and Engine.Run, and asserts on component state. The three
 * BossMovie message flags, GameMaster.fps and the TimeCounter totals are static and shared by
 * every test, so a test sets them before its first step instead of relying on defaults.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FlowTests : GameTest
{
    /// <summary>
    /// Builds a minimal player: tagged Player on layer 0, with a rigidbody and a circle collider of
    /// radius 0.5, which is enough to set off the BossMovie trigger boxes placed at the origin.
    /// </summary>
    static GameObject Walker(Vector3 at)
    {
        var p = Make.Object("player", at, null, 0, "Player");
        p.Body();
        p.Circle(0.5f);
        return p;
    }

    [Fact]
    public void J13_CoreCutsceneCallsOnAndStopAndPlayResumes()
    {
        var boss = Make.Object("core", new Vector3(50, 0));
        var hp = boss.Add<HPmanager>(h => { h.Enemy = true; h.HP = 40; });
        var core = boss.Add<CoreEnemy>(c => { c.enabled = false; c.rb = boss.Body(); c.anim = boss.Add<Animator>(); c.needleanim = boss.Add<Animator>(); });
        var bars = Make.Object("bars", Vector3.zero);
        var bar = Make.Bar(bars.transform, "bar");
        var slow = Make.Bar(bars.transform, "slow");
        bars.Add<BossHPbar>(b => { b.hpmanager = hp; b.maxhp = 40; b.bar = bar; b.slowbar = slow; });
        var movieObj = Make.Object("BossMovie", Vector3.zero);
        movieObj.Box(2, 2).isTrigger = true;
        // Markers at 0.2, 0.4 and 0.6 carry ON, STOP, ON; the first ON is expected to enable the
        // core and STOP to pause playback just past 0.4.
        var pd = Director(movieObj, (0.2, "ON"), (0.4, "STOP"), (0.6, "ON"));
        var movie = movieObj.Add<BossMovie>(m => { m.core = core; m.pd = pd; });
        // Cleared first, so the assertion after entry proves that entering the trigger set it.
        BossMovie.ismessagetwo = false;
        Engine.Step();
        Walker(Vector3.zero);
        Engine.Step();
        Assert.True(pd.isPlaying && BossMovie.ismessagetwo);
        Engine.Run(12);
        Assert.True(core.enabled);
        Engine.Run(10);
        Assert.False(pd.isPlaying);
        // Paused at the STOP marker: time 0.42 to two places, still short of the second ON at 0.6.
        Assert.Equal(0.42, pd.time, 2);
        // PLAY resumes from the pause; twenty steps later the director has stopped again at 0.7.
        movie.PLAY();
        Engine.Run(20);
        Assert.False(pd.isPlaying);
        Assert.Equal(0.7, pd.time, 3);

        // 30 of the 40 maximum gives 0.75; the main bar matches exactly, while the slow bar is
        // only expected to have caught up to two places after 50 steps.
        hp.HP = 30;
        Engine.Run(50);
        Assert.Equal(0.75f, bar.fillAmount);
        Assert.Equal(0.75f, slow.fillAmount, 2);
    }

    [Fact]
    public void J13_RobotCutscenePlaysOnTheSecondEntry()
    {
        var robot = Make.Object("robot", new Vector3(50, 0)).Add<CombatRobot>(r => r.enabled = false);
        var message = Make.Object("message", Vector3.zero);
        message.SetActive(false);
        var movieObj = Make.Object("BossMovie", Vector3.zero);
        var door = movieObj.Box(2, 2);
        door.isTrigger = true;
        var pd = Director(movieObj, (5, "ON"));
        movieObj.Add<BossMovie>(m => { m.combat = robot; m.pd = pd; m.message = message; m.messagecollider = door; });
        // With ismessage true, the first entry only shows the message and disables the door
        // collider instead of playing the director.
        BossMovie.ismessage = true;
        Engine.Step();
        var walker = Walker(Vector3.zero);
        Engine.Step();
        Assert.True(message.activeSelf);
        Assert.False(door.enabled);
        Assert.False(pd.isPlaying);
        // Stepping out and straight back in does not start the director; only an entry made after
        // 25 more steps does, and ismessage is still true afterwards.
        door.enabled = true;
        walker.transform.position = new Vector3(9, 0);
        Engine.Step();
        walker.transform.position = Vector3.zero;
        Engine.Step();
        Assert.False(pd.isPlaying);
        Engine.Run(25);
        walker.transform.position = new Vector3(9, 0);
        Engine.Step();
        walker.transform.position = Vector3.zero;
        Engine.Run(12);
        Assert.True(pd.isPlaying && BossMovie.ismessage);
    }

    [Fact]
    public void J19_SceneFlowKeepsTheIntroFlagAcrossLoads()
    {
        // Each scene name maps to a factory that builds its contents when that scene loads; Title
        // and Clear get only a named root object.
        foreach (var name in new[] { "TitleScene", "ClearScene" })
            SceneManager.Register(name, () => Make.Object(name + " root", Vector3.zero));
        GameObject intro = null;
        // The factory reassigns intro on every build of PlayScene, so later assertions on intro
        // refer to the most recently built one.
        SceneManager.Register("PlayScene", () =>
        {
            intro = Make.Object("intro", Vector3.zero);
            intro.SetActive(false);
            Make.Object("GameMaster", Vector3.zero).Add<GameMaster>(g => g.Startmovie = intro);
            Make.Object("PlayerCanvas", Vector3.zero).Add<CanvasScript>().gameObject.Add<Animator>();
        });
        var master = Make.Object("menu", Vector3.zero).Add<GameMaster>();
        BossMovie.ismessage = BossMovie.ismessagetwo = BossMovie.ismessagethree = true;
        GameMaster.fps = 60;
        // Loading from the menu makes PlayScene active within two steps, clears all three flags,
        // shows the intro and applies GameMaster.fps as Application.targetFrameRate.
        master.LoadPlayScene();
        Engine.Run(2);
        Assert.Equal("PlayScene", SceneManager.GetActiveScene().name);
        Assert.False(BossMovie.ismessage || BossMovie.ismessagetwo || BossMovie.ismessagethree);
        Assert.True(intro.activeSelf);
        Assert.Equal(60, Application.targetFrameRate);

        var canvas = GameObject.Find("PlayerCanvas");
        var anim = canvas.GetComponent<Animator>();
        // Escape toggles the SettingOpen bool on the canvas animator: on, then off.
        PressKey(KeyCode.Escape);
        Assert.True(anim.GetBool("SettingOpen"));
        PressKey(KeyCode.Escape);
        Assert.False(anim.GetBool("SettingOpen"));
        canvas.SendMessage("RetryPanel_Open");
        Assert.Contains("youaredead", anim.triggers);
        // After Button_Retry the object held in intro is inactive, unlike after the load from the
        // menu.
        canvas.SendMessage("Button_Retry");
        Engine.Run(2);
        Assert.False(intro.activeSelf);

        // Blackout keeps PlayScene active for at least four steps and has switched to TitleScene
        // by the seventh.
        GameObject.Find("PlayerCanvas").SendMessage("Blackout");
        Engine.Run(4);
        Assert.Equal("PlayScene", SceneManager.GetActiveScene().name);
        Engine.Run(3);
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
        master = Make.Object("menu", Vector3.zero).Add<GameMaster>();
        master.LoadClearScene();
        Engine.Step();
        Assert.NotNull(GameObject.Find("ClearScene root"));
        master = Make.Object("menu", Vector3.zero).Add<GameMaster>();
        master.LoadTitleScene();
        Engine.Step();
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
        master = Make.Object("menu", Vector3.zero).Add<GameMaster>();
        master.ExitGame();
        Engine.Run(10);
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void J20_IntroMovieSkipsOnlyAfterPlayAndBriefingTypes()
    {
        var pd = Director(Make.Object("target", Vector3.zero), (40, "none"));
        var director = pd.gameObject.Add<TimeLineDirector>(d => d.pd = pd);
        director.PlayMovie();
        Engine.Step();
        // S is ignored while only PlayMovie has run: time stays under 1.
        PressKey(KeyCode.S);
        Assert.True(pd.time < 1);
        // After Play, the same key skips ahead to 35.5.
        director.Play();
        PressKey(KeyCode.S);
        Assert.Equal(35.5, pd.time, 1);

        // Nine hidden boxes, each with a Text, receive the briefing lines in order; the writer's
        // private fields are filled by name through Set.
        var boxes = Enumerable.Range(0, 9).Select(i => Make.Object("box" + i, Vector3.zero)).ToArray();
        var texts = boxes.Select(b => b.Add<Text>()).ToArray();
        foreach (var b in boxes) b.SetActive(false);
        var audio = Make.Object("typing", Vector3.zero).Add<AudioSource>();
        var writer = Make.Object("writer", Vector3.zero).Add<TextWriter>(w => { Set(w, "messagebox", boxes); Set(w, "messagetext", texts); Set(w, "_audioSource", audio); });
        Engine.Step();
        writer.PlayText();
        // After 16 steps the first box is visible and partly typed, 8 to 15 characters, with one
        // typing sound per character so far.
        Engine.Run(16);
        Assert.True(boxes[0].activeSelf);
        Assert.Equal(texts[0].text.Length, audio.plays);
        Assert.InRange(texts[0].text.Length, 8, 15);
        Engine.Run(100);
        // Box 1 ends in trailing spaces, and the sound count rises by exactly three, matching its
        // three non-space characters.
        Assert.Equal("-完了         ", texts[1].text);
        Assert.Equal(texts[0].text.Length + 3, audio.plays);
        // 576 steps after typing began, box 7 is showing and box 8 is not; 200 steps later box 8
        // holds its full line.
        Engine.Run(460);
        Assert.True(boxes[7].activeSelf);
        Assert.False(boxes[8].activeSelf);
        Engine.Run(200);
        Assert.Equal("建物の最上階に保管されている＜CORE＞を破壊せよ", texts[8].text);
    }

    [Fact]
    public void J21_ClearTimeCountsWhileAliveAndScramblesIn()
    {
        var text = Make.Object("time", Vector3.zero).Add<Text>();
        var counter = text.gameObject.Add<TimeCounter>(c => { c.playText = text; c.count = true; });
        // 3723.5 seconds is 1 h 2 min 3.5 s; while counting, the text reads 01:02:04 after 30
        // steps and stays there once the player is dead.
        TimeCounter.clearTimer = 3723.5f;
        TimeCounter.deathCount = 3;
        Engine.Run(30);
        Assert.Equal("01:02:04", text.text);
        movement.Dead = true;
        Engine.Run(100);
        Assert.Equal("01:02:04", text.text);

        var clear = Make.Object("clear", Vector3.zero).Add<Text>();
        var deaths = Make.Object("deaths", Vector3.zero).Add<Text>();
        // An object named ClearScene makes the counter show the result: first an eight-character
        // text beginning 01:0 followed by scrambled digits, then the exact 01:02:04, with deaths
        // showing 3.
        Make.Object("ClearScene", Vector3.zero).Add<TimeCounter>(c => { c.clearText = clear; c.clearText_death = deaths; });
        Engine.Run(50);
        Assert.Equal(8, clear.text.Length);
        Assert.StartsWith("01:0", clear.text);
        Assert.True(clear.text.Skip(4).All(char.IsDigit));
        Assert.Equal("3", deaths.text);
        Engine.Run(50);
        Assert.Equal("01:02:04", clear.text);
        // Reset zeroes both shared totals.
        counter.Reset();
        Assert.Equal(0, TimeCounter.clearTimer + TimeCounter.deathCount);
    }
}
