using System;
using UnityEngine;

/// <summary>
/// Builds scene objects as the Unity editor would hold them: a named object, its place, layer and
/// tag, and components with their fields set.
/// </summary>
public static class Make
{
    public const int Ground = 8, Wall = 9, Item = 10, Player = 11, Enemy = 12, Bullet = 13;

    public static GameObject Object(string name, Vector3 position, Transform parent = null, int layer = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { layer = layer, tag = tag };
        if (parent != null) g.transform.SetParent(parent);
        g.transform.position = position;
        return g;
    }

    public static GameObject Object(string name, Transform parent, float x, float y) =>
        Object(name, parent.position + new Vector3(x, y, 0), parent);

    public static T Add<T>(this GameObject g, Action<T> setup = null) where T : Component
    {
        var c = g.AddComponent<T>();
        setup?.Invoke(c);
        return c;
    }

    public static Rigidbody2D Body(this GameObject g) => g.Add<Rigidbody2D>();

    public static CircleCollider2D Circle(this GameObject g, float radius, bool trigger = false) =>
        g.Add<CircleCollider2D>(c => { c.radius = radius; c.isTrigger = trigger; });

    public static BoxCollider2D Box(this GameObject g, float w, float h) =>
        g.Add<BoxCollider2D>(c => c.size = new Vector2(w, h));

    /// <summary>A prefab of an object with the given components.</summary>
    public static GameObject Prefab(string name, int layer = 0, string tag = "Untagged") =>
        Engine.Prefab(Object(name, Vector3.zero, null, layer, tag));

    /// <summary>A particle effect prefab that removes itself after a second.</summary>
    public static GameObject Particle(string name)
    {
        var p = Prefab(name);
        p.Add<ParticleSystem>();
        p.Add<InstantDelete>(d => d.DeleteTime = 1f);
        return p;
    }

    /// <summary>
    /// Gives each AudioClip field of a component its own clip, as the scene's sound assets would;
    /// the guns hold theirs in like-named fields but share no base class.
    /// </summary>
    public static void Sounds(Component c)
    {
        foreach (var field in c.GetType().GetFields())
            if (field.FieldType == typeof(AudioClip)) field.SetValue(c, new AudioClip());
    }

    /// <summary>An image child, e.g. an ammo or reload bar.</summary>
    public static UnityEngine.UI.Image Bar(Transform parent, string name) =>
        Object(name, parent.position, parent).Add<UnityEngine.UI.Image>();
}
