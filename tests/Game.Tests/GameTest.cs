using System.Linq;
using UnityEngine;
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
    protected static PlayScene Scene()
    {
        var s = PlayScene.Build();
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

    /// <summary>Live scene objects whose name starts with the given text.</summary>
    protected static GameObject[] Named(string name) =>
        Engine.SceneObjects.Where(g => g.name.StartsWith(name)).ToArray();
}
