using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, through its own scene and input lines, and reads what it
/// shows. The scripts keep static state across scenes, so each start resets it first.
/// </summary>
public static class Play
{
    private static StringWriter output = new StringWriter();

    /// <summary>
    /// The scripts' static fields as their types first set them; lists and arrays are made anew,
    /// empty, at each start.
    /// </summary>
    private static readonly (FieldInfo field, object value)[] statics = typeof(GameState).Assembly.GetTypes()
        .Where(t => t.Namespace == null && typeof(MonoBehaviour).IsAssignableFrom(t))
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    public static void Start(string save = null, int seed = 1)
    {
        foreach ((FieldInfo field, object value) in statics)
        {
            field.SetValue(null, value is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : value is System.Collections.ICollection ? Activator.CreateInstance(value.GetType()) : value);
        }
        Engine.Reset(seed);
        if (save == null) File.Delete(PlayerPrefs.FileName);
        else if (save != "kept") File.WriteAllText(PlayerPrefs.FileName, "gameData=" + save);
        output = new StringWriter();
        Engine.Out = output;
        Scene.Build();
        Commands.Wait(Engine.FrameTime);
    }

    public static string Run(params string[] lines)
    {
        string status = null;
        foreach (string line in lines) status = Commands.Run(line);
        Assert.Equal(0, Engine.exceptions);
        return status;
    }

    /// <summary>
    /// What was printed since the last call.
    /// </summary>
    public static string Said()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static GameState State => GameState.gameState;

    /// <summary>
    /// The first of the level's fish that is out swimming.
    /// </summary>
    public static GameObject FirstFish()
    {
        for (int i = 0; i < 64; i++)
        {
            if (Find("Fish" + i) != null) return Find("Fish" + i);
        }
        return null;
    }
    public static string Animation(GameObject o) => o.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName;
    public static float Alpha(GameObject o) => o.GetComponent<SpriteRenderer>().color.a;

    /// <summary>
    /// Screen pixels of a world point.
    /// </summary>
    public static string At(float x, float y)
    {
        Vector3 p = Commands.ToScreen(new Vector3(x, y, 0));
        return FormattableString.Invariant($"{p.x} {p.y}");
    }

    public static void ToMap(string bear = "BBear") => Run("tap " + bear, "wait 4");

    public static void ToLevel(string bear = "BBear")
    {
        ToMap(bear);
        Run("tap Map" + bear, "wait 2");
    }

    /// <summary>
    /// Casts toward the creature (within the water band) and, once the hook is a unit down, holds
    /// the creature on its path until the condition holds or ten seconds pass.
    /// </summary>
    public static bool Hook(GameObject creature, Func<bool> caught)
    {
        Run("tap " + At(creature.transform.position.x, Math.Max(creature.transform.position.y, -3.4f)));
        for (int i = 0; i < 600 && !caught(); i++)
        {
            if (FRod.rodState == FRod.FRodStates.HookDown && State.gameRope.transform.localScale.y > 3.75f) creature.transform.position = new Vector3(FRod.hookPosition.x, FRod.hookPosition.y, 0);
            Commands.Wait(Engine.FrameTime);
        }
        return caught();
    }

    /// <summary>
    /// Runs frames until the condition holds, at most the given seconds.
    /// </summary>
    public static bool WaitFor(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) Commands.Wait(Engine.FrameTime);
        return condition();
    }

    /// <summary>
    /// Counts the level's last fish as a landed catch does, and lets the win play out.
    /// </summary>
    public static void WinLevel()
    {
        GameState.fishesCurrent = GameState.fishesMax;
        GameState.isCounterUpdated = false;
        Run("wait 4");
    }
}
