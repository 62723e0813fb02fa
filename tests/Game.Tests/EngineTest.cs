using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from an empty engine with its own data folder and the example's scenes registered.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath;

        protected EngineTest()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "range-tests", Guid.NewGuid().ToString("N"));
            EngineHost.Reset(DataPath);
            Example.Scenes.RegisterAll();
        }

        /// <summary>Runs frames until work on another thread has made the condition true (at most 10 s of real time).</summary>
        protected static bool WaitFor(Func<bool> condition)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > 10) return false;
                EngineHost.RunFrame();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
