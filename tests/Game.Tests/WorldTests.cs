/*
 * Covers the world around the player: doors and locks, checkpoints with recovery and respawn,
 * camera shake and hit stop, unlock messages, settings, tweened UI and post-processing parameters.
 * Values such as SpawnDirector.spawnpoint, Battery.battery, the AudioVolume volumes and what
 * CanvasDirector has already shown outlive Engine.Clear, so the respawn and unlock tests rebuild a
 * scene to check what carries across.
 */
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// A Player-layer object with a 0.5 circle collider and no rigidbody, matched by the layer
    /// masks below rather than by tag.
    /// </summary>
    static GameObject Visitor(Vector3 at, int layer = Make.Player)
    {
        var v = Make.Object("visitor", at, null, layer);
        v.Circle(0.5f);
        return v;
    }

    /// <summary>
    /// Watches a radius of 3 around itself; 1 &lt;&lt; Make.Player turns the layer number into a
    /// mask bit.
    /// </summary>
    static Doa Door(int type, bool open = false)
    {
        var d = Make.Object("door", Vector3.zero);
        d.Add<Animator>();
        d.Add<AudioSource>();
        return d.Add<Doa>(x => { x.DoaType = type; x.open = open; x.objects = 1 << Make.Player; x.Radius = 3; x.checkPos = d.transform; });
    }

    [Fact]
    public void J14_DoorsOpenByTypeAndLocks()
    {
        // Type 0 opens with the visitor in range and closes once it is 20 units away, firing
        // DoaOpen then DoaClose.
        var auto = Door(0);
        var anim = auto.GetComponent<Animator>();
        Engine.Step();
        var v = Visitor(Vector3.zero);
        Engine.Step();
        Assert.True(auto.open);
        v.transform.position = new Vector3(20, 0);
        Engine.Step();
        Assert.False(auto.open);
        Assert.Equal(new[] { "DoaOpen", "DoaClose" }, anim.triggers);

        // Type 3 created open fires DoaOpen on its first step; type 1 opened by DoaOpen is still
        // open after 90 steps, shut by 105, and DoaChenge opens it again.
        var timed = Door(1);
        var startOpen = Door(3, true);
        var locked = Make.Object("lock", new Vector3(40, 0));
        locked.Add<AudioSource>();
        var lockAnim = locked.Add<Animator>();
        var lockDoor = locked.Add<LockDoor>(l => { l.locknum = 1; l.anim = lockAnim; l.objects = 1 << Make.Player; });
        Engine.Step();
        Assert.Contains("DoaOpen", startOpen.GetComponent<Animator>().triggers);
        timed.DoaOpen();
        Engine.Run(90);
        Assert.True(timed.open);
        Engine.Run(15);
        Assert.False(timed.open);
        timed.DoaChenge();
        Assert.True(timed.open);

        // The lock ignores a visitor five units away until dead() is called; then it opens, and
        // closes once the visitor moves off.
        v.transform.position = new Vector3(45, 0);
        Engine.Step();
        Assert.Empty(lockAnim.triggers);
        lockDoor.dead();
        Engine.Step();
        Assert.Equal(new[] { "DoaOpen" }, lockAnim.triggers);
        v.transform.position = new Vector3(60, 0);
        Engine.Step();
        Assert.Equal(new[] { "DoaOpen", "DoaClose" }, lockAnim.triggers);
    }

    [Fact]
    public void J15_CheckpointsRecoveryAndRespawn()
    {
        var point = Make.Object("check", Vector3.zero);
        var box = point.Box(1, 1);
        box.enabled = false;
        var light = point.Add<Light2D>(l => l.enabled = false);
        point.Add<SpriteRenderer>();
        point.Add<AudioSource>();
        point.Add<CheckPoinst>(c => { c.particle = Make.Particle("glow"); c.playerlayer = 1 << Make.Player; });
        Engine.Step();
        // A visitor at 1.5 units turns light and collider on, the collider goes off within 40
        // steps, and leaving then returning spawns one glow clone.
        var v = Visitor(new Vector3(1.5f, 0));
        Engine.Step();
        Assert.True(light.enabled && box.enabled);
        Engine.Run(40);
        Assert.False(box.enabled);
        v.transform.position = new Vector3(9, 0);
        Engine.Step();
        v.transform.position = Vector3.zero;
        Engine.Run(2);
        Assert.Single(Named("glow(Clone)"));

        var s = Scene(x => x.Enemy.SetActive(false));
        // A Recovery pad lifts HP from 9.5 to 10 and stores the pad's position as the spawn point.
        s.PlayerHP.HP = 9.5f;
        var pad = Make.Object("pad", s.Torso.transform.position + new Vector3(0, 0, 1), null, 0, "Recovery");
        pad.Box(0.5f, 0.5f).isTrigger = true;
        Engine.Run(3);
        Assert.Equal(10, s.PlayerHP.HP);
        Assert.Equal(pad.transform.position, SpawnDirector.spawnpoint);

        // Across Engine.Clear, a new player with a SpawnDirector starts on the stored pad with
        // battery 4 and full HP.
        Engine.Clear();
        Battery.battery = 0;
        var bar = Make.Object("battery", Vector3.zero).Add<Image>();
        bar.gameObject.Add<PlayerBatterybar>(b => { b.max = 4; b.speed = 2; });
        Engine.Step();
        s = Scene(x => x.Player.Add<SpawnDirector>(d => d.hpmanager = x.PlayerHP));
        Assert.Equal(pad.transform.position, s.Player.transform.position);
        Assert.Equal(4, Battery.battery);
        Assert.Equal(10, s.PlayerHP.HP);
        Engine.Run(50);
        Assert.Equal(0.5f, bar.fillAmount, 1);
        Engine.Run(60);
        Assert.Equal(1, bar.fillAmount);

        // After Reset the next spawn is the default: (-3, -4), turned 70 degrees, HP 9 and battery
        // 0.
        s.Player.GetComponent<SpawnDirector>().Reset();
        Engine.Clear();
        s = Scene(x => x.Player.Add<SpawnDirector>(d => d.hpmanager = x.PlayerHP));
        Assert.Equal(new Vector3(-3, -4), s.Player.transform.position);
        Assert.Equal(70, s.Player.transform.eulerAngles.z, 2);
        Assert.Equal(9, s.PlayerHP.HP);
        Assert.Equal(0, Battery.battery);
    }

    [Fact]
    public void J17_CameraShakeHitStopAndMessenger()
    {
        var s = Scene(x => x.Enemy.SetActive(false));
        s.Shake.ShakeCamera(2, 0.1f, 1);
        Engine.Step();
        Assert.Equal(2, s.Perlin.m_AmplitudeGain);
        Assert.Empty(s.PostAnim.triggers);
        Engine.Run(5);
        Assert.Equal(0, s.Perlin.m_AmplitudeGain);

        // Shakee adds hit stop: gain 3, time scale 0.65 and a Damage trigger; gain is 0 after 10
        // steps and time scale back to 1 one step later.
        s.Player.SendMessage("Shakee");
        Engine.Step();
        Assert.Equal(3, s.Perlin.m_AmplitudeGain);
        Assert.Equal(0.65f, Time.timeScale);
        Assert.Equal(new[] { "Damage" }, s.PostAnim.triggers);
        Engine.Run(10);
        Assert.Equal(0, s.Perlin.m_AmplitudeGain);
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
        s.Shake.OnShake();
        Engine.Step();
        Assert.Equal(0.5f, s.Perlin.m_AmplitudeGain);
        Assert.Single(s.PostAnim.triggers);
    }

    [Fact]
    public void J18_UnlockMessagesShowOncePerRun()
    {
        var s = Scene(x => x.Enemy.SetActive(false));
        s.CanvasDirector.Reset();
        Engine.Step();
        var text = s.CanvasDirector.messagetext;
        PickUpItem.hasgunnum = 1;
        Engine.Step();
        Assert.Equal("pistol unlock", text.text);
        // Going through 3 shows the shotgun message; returning to 1 does not repeat the pistol
        // one, leaving two window triggers.
        PickUpItem.hasgunnum = 3;
        Engine.Step();
        PickUpItem.hasgunnum = 1;
        Engine.Run(2);
        Assert.Equal("Shotgun Unlock", text.text);
        Assert.Equal(2, s.WindowAnim.triggers.Count);

        s.CanvasDirector.GetShield();
        Assert.Equal("Shield Unlock", text.text);
        s.CanvasDirector.GetShield();
        Assert.Equal(3, s.WindowAnim.triggers.Count);
        // The shield unlock outlives a rebuild, enabling ShieldHolder; after Reset and another
        // rebuild it is off and the pistol message shows again.
        Engine.Clear();
        s = Scene();
        Assert.True(s.Canvas.transform.GetChild(0).GetComponent<ShieldHolder>().enabled);

        s.CanvasDirector.Reset();
        Engine.Clear();
        s = Scene();
        Assert.False(s.Canvas.transform.GetChild(0).GetComponent<ShieldHolder>().enabled);
        PickUpItem.hasgunnum = 1;
        Engine.Step();
        Assert.Equal("pistol unlock", s.CanvasDirector.messagetext.text);
    }

    [Fact]
    public void J22_FrameRateAndVolumeSettings()
    {
        // With fps at 60 the dropdown starts at 2; index 0 selects 120, and index 7 leaves 120
        // unchanged.
        GameMaster.fps = 60;
        var dropdown = Make.Object("dropdown", Vector3.zero).Add<TMP_Dropdown>();
        var settings = dropdown.gameObject.Add<SettingDirector>(d => d.dropdown = dropdown);
        Engine.Step();
        Assert.Equal(2, dropdown.value);
        dropdown.value = 0;
        settings.OnSelectionChanged();
        Assert.Equal(120, Application.targetFrameRate);
        Assert.Equal(120, GameMaster.fps);
        dropdown.value = 7;
        settings.OnSelectionChanged();
        Assert.Equal(120, GameMaster.fps);

        var mixer = new AudioMixer();
        var master = Make.Object("master", Vector3.zero).Add<Slider>();
        var bgm = Make.Object("bgm", Vector3.zero).Add<Slider>();
        // A master volume of 0.5 lands near -6 dB, matching 20·log10(0.5) ≈ -6.02; a BGM slider at
        // 0 writes -80 dB and stores 0.
        Make.Object("audio", Vector3.zero).Add<AudioVolume>(a => { Set(a, "audioMixer", mixer); Set(a, "masterSlider", master); Set(a, "bgmSlider", bgm); });
        AudioVolume.mastervolume = 0.5f;
        AudioVolume.bgmvolume = 1;
        Engine.Step();
        Assert.True(mixer.GetFloat("_Master", out float db) && db > -6.1f && db < -6f);
        Assert.Equal(0.5f, master.value);
        bgm.value = 0;
        mixer.GetFloat("_BGM", out db);
        Assert.Equal(-80, db);
        Assert.Equal(0, AudioVolume.bgmvolume);
        // Restored so later tests start with full BGM.
        AudioVolume.bgmvolume = 1;
    }

    [Fact]
    public void J23_RollOverFillTweerAndUprightWindow()
    {
        var fill = Make.Object("fill", Vector3.zero).Add<Image>();
        var button = fill.gameObject.Add<ButtonAnimationOnRollOver>(b => Set(b, "FillImage", fill));
        Engine.Step();
        Assert.Equal(0, fill.fillAmount);
        button.OnPointerEnter(new PointerEventData());
        Engine.Run(5);
        Assert.Equal(0.875f, fill.fillAmount, 3);
        Engine.Run(5);
        Assert.Equal(1, fill.fillAmount);
        button.OnPointerExit(new PointerEventData());
        Engine.Run(10);
        Assert.Equal(0, fill.fillAmount);

        // invokeTime delays the move: still at the origin after 10 steps, 10·(1 - 1/256) ≈ 9.961
        // by step 50, exactly 10 by step 60.
        var mover = Make.Object("mover", Vector3.zero).Add<Tweer>(t => { t.toMove = new Vector3(10, 0); t.invokeTime = 0.2f; });
        var rect = new GameObject("panel", typeof(RectTransform));
        var label = Make.Object("label", Vector3.zero).Add<Text>();
        rect.Add<Tweer>(t => { t.UI = true; t.toMove = new Vector3(0, 50); t.tweenTime = 0.5f; t.messagetext = label; t.textcolor = new Color(1, 0, 0, 0); });
        Engine.Run(10);
        Assert.Equal(Vector3.zero, mover.transform.position);
        Engine.Run(40);
        Assert.Equal(10 * (1 - 1 / 256f), mover.transform.position.x, 3);
        Assert.Equal(new Vector2(0, 50), ((RectTransform)rect.transform).anchoredPosition);
        Assert.Equal(new Color(1, 0, 0, 0), label.color);
        Engine.Run(10);
        Assert.Equal(new Vector3(10, 0), mover.transform.position);

        var parent = Make.Object("ragdoll", Vector3.zero);
        parent.transform.rotation = Quaternion.Euler(0, 0, 40);
        var window = Make.Object("window", Vector3.zero, parent.transform).Add<PlayerWindow>();
        Engine.Run(2);
        Assert.Equal(0, window.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void J24_VisualParametersFollowTheirFields()
    {
        var volume = Make.Object("volume", Vector3.zero).Add<Volume>();
        // One of each override, so both parameter scripts can find theirs with TryGet.
        volume.profile.components.AddRange(new VolumeComponent[] { new DepthOfField(), new Bloom(), new ChromaticAberration(), new Vignette(), new ColorAdjustments() });
        var first = volume.gameObject.Add<PostProcessingParamater>(p => Set(p, "volume", volume));
        var second = volume.gameObject.Add<PostProcessingParamater2>(p => { Set(p, "volume", volume); p.coadColor = new Color(0, 0, 1); });
        var particles = volume.gameObject.Add<ParticleSystem>();
        var colour = volume.gameObject.Add<ParticleColer>(c => { c.particlesysytem = particles; c.enemycolor = new Color(1, 0, 0); c.playercolor = new Color(0, 1, 0); });
        var audio = volume.gameObject.Add<AudioSource>();
        volume.gameObject.Add<RandomPitch>(r => { r.audio = audio; r.min = 1.5f; r.max = 2; });
        Engine.Step();
        Assert.InRange(audio.pitch, 1.5f, 2f);
        // Field values reach the overrides on the next step; colerVal 2 gives the particles the
        // enemy colour.
        first.focus = 30;
        first.bloom_threshold = 0.8f;
        second.vignette_intensity = 0.4f;
        colour.colerVal = 2;
        Engine.Step();
        volume.profile.TryGet(out DepthOfField dof);
        volume.profile.TryGet(out Vignette vignette);
        volume.profile.TryGet(out ColorAdjustments adjust);
        Assert.Equal(30, dof.focalLength.value);
        Assert.Equal(0.4f, vignette.intensity.value);
        Assert.Equal(new Color(0, 0, 1), adjust.colorFilter.value);
        Assert.Equal(new Color(1, 0, 0), particles.startColor);
        // Red() sets the filter to (1, 184/255, 184/255) and Nomal() restores coadColor; colerVal
        // 1 leaves the particles red.
        second.Red();
        colour.colerVal = 1;
        Engine.Step();
        Assert.Equal(new Color(1, 184f / 255f, 184f / 255f), adjust.colorFilter.value);
        Assert.Equal(new Color(1, 0, 0), particles.startColor);
        second.Nomal();
        Engine.Step();
        Assert.Equal(new Color(0, 0, 1), adjust.colorFilter.value);
    }
}
