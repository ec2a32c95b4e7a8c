using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the level as the start does and plays lines of its input, keeping what it prints.</summary>
public abstract class LevelTest {
    protected readonly StringWriter printed = new StringWriter();

    protected LevelTest(bool orbitSword = false) {
        System.Console.SetOut(printed);
        Level.Load(orbitSword);
        // Half a second and more at rest clears what the last test left in the scripts' static state.
        Play("40");
    }

    /// <summary>How many times source played a sound whose name starts with sound.</summary>
    protected int Plays(string source, string sound) => printed.ToString().Split('\n').Count(l => l.StartsWith($"{source} plays {sound}"));

    protected static void Play(params string[] lines) {
        foreach (string line in lines) Assert.True(Program.Play(line), line);
    }

    protected static Transform Player => GameObject.Find("Player").transform;
    protected static Transform Sword => GameObject.Find("Sword").transform;
    protected static Collider SwordCollider => GameObject.Find("Sword").GetComponent<Collider>();

    protected static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
        Assert.True((expected - actual).magnitude < within, $"{actual} is not near {expected}");
}
