using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// Static state (DataManager, singletons, Stage's statics) lives for the whole process, as in the
// Unity player, so the tests run one at a time against a save folder of their own, on a machine
// set to English.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestEnv
{
    public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "dragon-tests-" + Guid.NewGuid().ToString("N"));

    [ModuleInitializer]
    internal static void Init()
    {
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        UnityEngine.Application.systemLanguage = UnityEngine.SystemLanguage.English;
    }
}
