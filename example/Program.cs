using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part: loads the city scene and runs the engine loop for the seconds given (30 if
/// none), the player standing in the street, printing what the game logs and, each second, the HUD.
/// </summary>
public static class Program
{
    private const float FrameTime = 0.02f;

    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30;
        Debug.Logged += message => Console.WriteLine("[" + Time.time.ToString("F2") + "] " + message);
        CityScene scene = CityScene.Load();
        int frames = (int)Math.Round(seconds / FrameTime);
        int perSecond = (int)Math.Round(1 / FrameTime);
        for (int frame = 1; frame <= frames; frame++)
        {
            Engine.Step(FrameTime);
            if (frame % perSecond == 0)
            {
                Console.WriteLine(frame / perSecond + " s  " + scene.Status());
            }
        }
        Engine.Quit();
    }
}
