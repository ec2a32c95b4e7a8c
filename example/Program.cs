/*
 * Runs the level as a text-driven simulation. Main loads it, with the --orbit-sword flag choosing
 * the sword variant, then handles each non-blank line of standard input. Play parses the line,
 * sets the gamepad and steps that many frames, and Screen prints a one-line snapshot. A malformed
 * line prints "cannot read:" and runs no frames. Scene state carries over from line to line.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the level, then reads lines of "frames [Axis=value ...] [Button ...]" from
/// standard input, holds that gamepad for so many frames of 1/60 s and prints what the screen shows.
/// </summary>
public static class Program {
    public static void Main(string[] args) {
        Level.Load(args.Contains("--orbit-sword"));
        string line;
        while ((line = System.Console.ReadLine()) != null) {
            if (line.Trim() == "") continue;
            System.Console.WriteLine(Play(line) ? Screen() : "cannot read: " + line);
        }
    }

    /// <summary>Holds the line's axes and buttons, all others at rest, for its number of frames.</summary>
    public static bool Play(string line) {
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        Dictionary<string, float> axes = new Dictionary<string, float>();
        // Zero frames is allowed: the gamepad changes but no time passes. For example, "30
        // Horizontal=1 Jump" runs 30 frames with Horizontal at 1 and Jump held.
        if (!int.TryParse(words[0], out int frames) || frames < 0) return false;
        foreach (string word in words.Skip(1).Where(w => w.Contains('='))) {
            string[] axis = word.Split('=');
            // "a=b=c" splits into three parts and is rejected; a repeated axis name keeps its last
            // value.
            if (axis.Length != 2 || !float.TryParse(axis[1], out float value)) return false;
            axes[axis[0]] = value;
        }
        // Each word without '=' is a held button; GetButtonDown is true only in the first frame of
        // the line, since each frame records the held set as the previous one.
        Host.SetGamepad(axes, words.Skip(1).Where(w => !w.Contains('=')));
        for (int i = 0; i < frames; i++) Host.Frame();
        return true;
    }

    public static string Screen() {
        // Find searches only the live scene, so a destroyed player or sword shows as "dead" or
        // "gone". The camera, Door, Spikes and HUD texts are assumed to exist.
        GameObject player = GameObject.Find("Player"), sword = GameObject.Find("Sword");
        string swordText = sword == null ? "gone" : sword.transform.position + (sword.GetComponent<Collider>().enabled ? " on" : " off");
        string playerText = player == null ? "dead" : player.transform.position + " health " + player.GetComponent<PlayerController>().health;
        return $"t={Time.time:F2} player {playerText} | sword {swordText} | camera {GameObject.Find("Main Camera").transform.position}"
            + $" | wave {SpawnManager.currWave}, {GameObject.FindGameObjectsWithTag("Enemy").Length} enemies, {GameObject.FindGameObjectsWithTag("Ragdoll").Length} ragdolls, "
            + $"{Object.FindObjectsOfType(typeof(GameObject)).Count(g => ((GameObject)g).GetComponent<BloodSplatter>() != null)} blood splats"
            + $" | door {GameObject.Find("Door").transform.eulerAngles} | spikes {(GameObject.Find("Spikes").GetComponent<Collider>().enabled ? "armed" : "off")}"
            + $" | HUD \"{GameObject.Find("WaveCount").GetComponent<Text>().text}\" \"{GameObject.Find("HealthCount").GetComponent<Text>().text}\"";
    }
}
