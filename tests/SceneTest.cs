using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the example's city scene on fresh saved data and steps the engine.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected const float Frame = 0.02f;
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "city-" + Guid.NewGuid());
    protected CityScene scene;

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        IronSource.Agent.rewardedVideoReady = true;
        scene = CityScene.Load();
        Step();
    }

    /// <summary>
    /// Runs the engine loop for the given seconds (one frame if none).
    /// </summary>
    protected void Step(float seconds = Frame)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Frame)); i++)
        {
            Engine.Step(Frame);
        }
    }

    protected static T Get<T>(object target, string field) { return CityScene.Get<T>(target, field); }

    protected static void Set(object target, string field, object value) { CityScene.Set(target, field, value); }

    public void Dispose()
    {
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }
}
