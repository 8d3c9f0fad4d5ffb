using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    [ModuleInitializer]
    internal static void PointPlayerPrefsAtATemporaryFile()
    {
        string file = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");
        // a file left by an earlier run under the same process id would hand its settings on
        File.Delete(file);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
    }
}
