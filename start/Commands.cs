using System;
using System.Globalization;
using System.Linq;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The player's lines: tap X Y (screen pixels, 0, 0 at the bottom left), tap NAME (the middle of
/// the active object of that name), drag X1 Y1 X2 Y2, wait SECONDS and look. Each runs frames of
/// game time and returns the status line.
/// </summary>
public static class Commands
{
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
        switch (words.FirstOrDefault())
        {
            case "tap" when numbers.Length == 2 && !numbers.Contains(float.NaN):
                Tap(numbers[0], numbers[1]);
                break;
            case "tap" when words.Length == 2:
                if (!Tap(words[1])) Engine.Out.WriteLine("no active object named " + words[1]);
                break;
            case "drag" when numbers.Length == 4 && !numbers.Contains(float.NaN):
                Drag(numbers[0], numbers[1], numbers[2], numbers[3]);
                break;
            case "wait" when numbers.Length == 1 && numbers[0] >= 0:
                Wait(numbers[0]);
                break;
            case "look" when words.Length == 1:
                Engine.Out.Write(Look());
                break;
            case null:
                break;
            default:
                Engine.Out.WriteLine("lines: tap X Y | tap NAME | drag X1 Y1 X2 Y2 | wait SECONDS | look");
                break;
        }
        return Status();
    }

    /// <summary>
    /// A press, one held frame and the release, at one spot.
    /// </summary>
    public static void Tap(float x, float y)
    {
        Vector3 p = new Vector3(x, y, 0);
        Frame(p, true, true, false);
        Frame(p, false, true, false);
        Frame(p, false, false, true);
    }

    public static bool Tap(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null) return false;
        Vector3 p = ToScreen(target.transform.position);
        Tap(p.x, p.y);
        return true;
    }

    /// <summary>
    /// A press at the first spot, half a second held while moving to the second, and the release.
    /// </summary>
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Frame(new Vector3(x1, y1, 0), true, true, false);
        for (int i = 1; i <= 30; i++)
        {
            Frame(new Vector3(x1 + (x2 - x1) * i / 30, y1 + (y2 - y1) * i / 30, 0), false, true, false);
        }
        Frame(new Vector3(x2, y2, 0), false, false, true);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Engine.exitRequested; i++)
        {
            Frame(Input.mousePosition, false, false, false);
        }
    }

    private static void Frame(Vector3 pointer, bool down, bool held, bool up)
    {
        if (Engine.exitRequested) return;
        Engine.SetPointer(pointer, down, held, up);
        Engine.Frame();
        Engine.SetPointer(pointer, false, false, false);
    }

    /// <summary>
    /// World to screen pixels through the main camera, the inverse of ScreenToWorldPoint.
    /// </summary>
    public static Vector3 ToScreen(Vector3 world)
    {
        Camera camera = Camera.main;
        float h = camera.orthographicSize, w = h * Screen.width / Screen.height;
        return new Vector3((world.x - camera.transform.position.x + w) / (2 * w) * Screen.width, (world.y - camera.transform.position.y + h) / (2 * h) * Screen.height, 0);
    }

    public static string Status()
    {
        return string.Format(CultureInfo.InvariantCulture, "status: {0} bear={1} level={2}/{3} fish={4}/{5} time={6:0.0}/{7:0} bearState={8} rod={9} volume={10:0.##} gameData={11}",
            GameState.uiState, GameState.playerState, GameState.currentLevel, GameState.maxLevel, GameState.fishesCurrent, GameState.fishesMax,
            GameState.gameTime, GameState.maxGameTime, Bear.bearState, FRod.rodState, AudioListener.volume, PlayerPrefs.GetString("gameData"));
    }

    /// <summary>
    /// The active objects that would be drawn: name, position, animation and alpha.
    /// </summary>
    public static string Look()
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        foreach (GameObject o in Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy && o.GetComponent<Renderer>() != null))
        {
            Vector3 p = o.transform.position;
            string animation = o.GetComponent<SkeletonAnimation>()?.AnimationName;
            float alpha = o.GetComponent<SpriteRenderer>()?.color.a ?? 1;
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} at ({1:0.00}, {2:0.00}){3} alpha {4:0.##}", o.name, p.x, p.y, animation == null ? "" : " playing " + animation, alpha));
        }
        return text.ToString();
    }
}
