using System.Linq;
using Selrarel.TimelineEvents;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine; the stand-in and the game keep static state.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Clear();
        movement.Dead = false;
    }

    /// <summary>The PlayScene as the game loads it, after its first frame (Awake and Start).</summary>
    protected static PlayScene Scene(System.Action<PlayScene> setup = null)
    {
        var s = PlayScene.Build();
        setup?.Invoke(s);
        Engine.Step();
        return s;
    }

    protected static void Press(string button, int frames = 1)
    {
        Input.SetButton(button, true);
        Engine.Run(frames);
        Input.SetButton(button, false);
        Engine.Step();
    }

    protected static void PressKey(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
    }

    /// <summary>A scene with the enemy switched off, holding the given floor item in the right hand.</summary>
    protected static GameObject Holding(PlayScene s, GameObject itemPrefab, float ammo)
    {
        s.Enemy.SetActive(false);
        UnityEngine.Object.Destroy(s.FloorPistol);
        var item = UnityEngine.Object.Instantiate(itemPrefab, s.HandR.transform.position + new Vector3(1, 0), Quaternion.identity);
        if (item.GetComponent<Pistol_Item>() is Pistol_Item p) p.BulletNUM = ammo;
        if (item.GetComponent<SubmachineGun_Item>() is SubmachineGun_Item m) m.BulletNUM = ammo;
        Engine.Step();
        PressKey(KeyCode.E);
        Engine.Run(3);
        return s.HandR.transform.GetChild(1).gameObject;
    }

    /// <summary>A director on its own object playing a timeline of event clips (time, method) bound to target.</summary>
    protected static PlayableDirector Director(GameObject target, params (double at, string method)[] events)
    {
        var timeline = new TimelineAsset();
        var track = timeline.CreateTrack<TimelineEventTrack>();
        foreach (var (at, method) in events)
        {
            var clip = track.CreateClip<TimelineEventClip>();
            clip.start = at;
            clip.duration = 0.1;
            ((TimelineEventClip)clip.asset).template.MethodName = method;
        }
        var pd = Make.Object("director", Vector3.zero).Add<PlayableDirector>(d => d.playableAsset = timeline);
        pd.SetGenericBinding(track, target);
        return pd;
    }

    /// <summary>Sets a private [SerializeField] field as the scene file would.</summary>
    protected static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>Live scene objects whose name starts with the given text.</summary>
    protected static GameObject[] Named(string name) =>
        Engine.SceneObjects.Where(g => g.name.StartsWith(name)).ToArray();
}
