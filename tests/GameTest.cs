// Base of the tests: each one starts from an empty scene with its own PlayerPrefs file, and reads
// what the game prints. The engine is one per process, so tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();

    protected GameTest()
    {
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "maze-tests", Guid.NewGuid() + ".json"));
        Host.Reset();
        Host.Out = Output;
    }

    public void Dispose()
    {
        Host.Reset();
        File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"));
    }

    /// <summary>Builds the start's scene with the tutorials read, and waits out the countdown.</summary>
    protected void StartGame(int stage = 1, bool isMale = true, StageInfo.ControlSetting control = StageInfo.ControlSetting.STICK)
    {
        for (int page = 1; page <= 3; page++)
        {
            PlayerPrefs.SetInt("PAGE_IS_READ" + page, 1);
        }
        GameScene.Build(stage, isMale, control);
        Play("wait 5");
        Assert.Equal(GameManager.GameState.RUNNING, GameManager.Instance.State);
    }

    protected static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Command(command);
        }
    }

    protected static T Find<T>(string name) where T : Component
    {
        return Host.Objects.Where(go => go.name == name && go.activeInHierarchy).Select(go => go.GetComponent<T>()).First(c => c != null);
    }

    protected string Look()
    {
        Output.GetStringBuilder().Clear();
        Play("look");
        return Output.ToString();
    }
}
