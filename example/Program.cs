/*
 * Drives the scene from standard input until input ends or Application.Quit is called. Each line
 * is checked for a frame count, known input names and numeric axis values; any failure is reported
 * on standard error and the line is skipped. A valid line replaces the held inputs through Hold,
 * runs that many frames with Engine.Run, then prints Status for PlayScene.Current.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the PlayScene from typed input: each line is a frame count and what is held for those
/// frames, e.g. "20 Horizontal=1", "1 E" or "1 Fire0"; a status line follows each.
/// </summary>
public static class Program
{
    static readonly string[] Buttons = { "Fire0", "Jump", "Sliding", "Poi", "Reroad" };
    static readonly string[] Axes = { "Horizontal", "Vertical", "Horizontal2", "Vertical2" };
    static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
    {
        ["A"] = KeyCode.A, ["D"] = KeyCode.D, ["E"] = KeyCode.E, ["S"] = KeyCode.S, ["Escape"] = KeyCode.Escape,
    };

    public static void Main()
    {
        PlayScene.Load();
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // A count of 0 or less runs no frame but still prints a status line.
            if (!int.TryParse(words[0], out int frames))
            {
                Console.Error.WriteLine($"'{words[0]}' is not a frame count; line skipped");
                continue;
            }
            var unknown = words.Skip(1).Select(w => w.Split('=')[0]).FirstOrDefault(n => !Buttons.Contains(n) && !Axes.Contains(n) && !Keys.ContainsKey(n));
            if (unknown != null)
            {
                Console.Error.WriteLine($"'{unknown}' is not an input the game uses; line skipped");
                continue;
            }
            // The value after the first '=' must parse in invariant culture, so 0.5 passes, while
            // 0,5 or an empty value skips the line.
            var notNumber = words.Skip(1).FirstOrDefault(w => w.Contains('=') && !float.TryParse(w.Substring(w.IndexOf('=') + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out _));
            if (notNumber != null)
            {
                Console.Error.WriteLine($"'{notNumber}' has a value that is not a number; line skipped");
                continue;
            }
            // Held inputs are replaced, not added to: after "20 Horizontal=1", a line "1 E" sets
            // Horizontal back to 0.
            Hold(words.Skip(1).ToArray());
            Engine.Run(frames);
            Console.WriteLine(Status(PlayScene.Current));
        }
    }

    /// <summary>Sets what is held for the next frames; everything else is released.</summary>
    public static void Hold(string[] inputs)
    {
        foreach (var b in Buttons) Input.SetButton(b, inputs.Contains(b));
        foreach (var k in Keys) Input.SetKey(k.Value, inputs.Contains(k.Key));
        foreach (var a in Axes)
        {
            // The prefix includes '=', so Horizontal2=1 does not match Horizontal. If an axis
            // appears twice, the first entry wins.
            var given = inputs.FirstOrDefault(i => i.StartsWith(a + "="));
            Input.SetAxis(a, given == null ? 0f : float.Parse(given.Substring(a.Length + 1), CultureInfo.InvariantCulture));
        }
    }

    public static string Status(PlayScene s)
    {
        string gun = "none";
        foreach (var hand in new[] { s.HandL, s.HandR })
            if (hand && hand.transform.childCount > 1)
            {
                var held = hand.transform.GetChild(1);
                var ammo = held.GetComponent<Pistol>()?.NumBullet ?? held.GetComponent<SubmachineGun>()?.NumBullet ?? held.GetComponent<ShotGun>()?.NumBullet;
                gun = held.name + (ammo.HasValue ? $" ammo {ammo}" : "");
            }
        var p = s.Torso.transform.position;
        // HP uses 0.##, so 10 prints as 10 and 7.5 as 7.5.
        return $"player ({p.x:F1}, {p.y:F1}) HP {s.PlayerHP.HP:0.##} gun {gun} enemy HP {s.EnemyHP.HP:0.##} dead {movement.Dead}";
    }
}
