using System;
using System.IO;
using System.Linq;
using CSharpScripts.ManagedCodes;
using EngineStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] // one engine runs at a time

namespace CSharpScripts.Tests
{
    // A test's run: a scene and keys through the engine stand-in, as a person runs them with Engine.exe.
    public abstract class EngineTest
    {
        /// <summary>
        /// Each Start replaces this. Anything read from the old engine no longer tracks the run.
        /// </summary>
        protected Engine engine;

        protected EngineTest()
        {
            Natives.Register(); // before Mono compiles the test method, which may inline a script's internal call
        }

        protected Engine Start(string scene, string keys = "")
        {
            engine = new Engine();
            engine.Keys = Keys.Parse(keys);
            // Scene paths are relative to the test output folder.
            engine.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, scene));
            return engine;
        }

        protected void RunTo(int frame)
        {
            // Step returns false once the run has ended, so a target frame past the end returns
            // early instead of looping.
            while (engine.Frame < frame && engine.Step())
            {
            }
        }

        protected void RunUntil(Func<bool> done)
        {
            // done is checked before each step, so a condition already true steps nothing.
            while (!done() && engine.Step())
            {
            }
        }

        protected EntityData Entity(string name)
        {
            return engine.Find(name);
        }

        protected bool Active(string name)
        {
            return engine.Find(name).Active;
        }

        protected UIState UI(string name)
        {
            return engine.Find(name).Get<UIComponentData>().state;
        }

        protected Vector2D Position(string name)
        {
            return engine.Find(name).Get<TransformData>().translate;
        }

        protected bool Printed(string text)
        {
            return engine.Lines.Any(line => line.Contains(text));
        }

        // the frame of the first line that holds the text, or -1
        protected int FrameOf(string text)
        {
            string found = engine.Lines.FirstOrDefault(line => line.Contains(text));
            // Each line begins "[frame]". For "[720] ChangeScene" the result is 720.
            return found == null ? -1 : int.Parse(found.Substring(1, found.IndexOf(']') - 1));
        }
    }
}
