using System;
using System.Diagnostics;
using System.IO.IsolatedStorage;
using System.Threading;
using Xunit;

// Settings, isolated storage, the stand-in device and the phone's application are shared static
// state, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class TestState
    {
        // Empties the settings and deletes the stored action log, as on a new phone.
        public static void Reset()
        {
            IsolatedStorageSettings.ApplicationSettings.Clear();
            IsolatedStorageFile l_Store = IsolatedStorageFile.GetUserStoreForApplication();
            if (l_Store.FileExists("ActionLog.zip")) l_Store.DeleteFile("ActionLog.zip");
        }
        // ---
        // Waits up to 5 s for a_Condition, and fails when it never holds.
        public static void WaitFor(Func<bool> a_Condition)
        {
            Stopwatch l_Stopwatch = Stopwatch.StartNew();
            while (!a_Condition())
            {
                Assert.True(l_Stopwatch.ElapsedMilliseconds < 5000, "timed out");
                Thread.Sleep(20);
            }
        }
    }
}
