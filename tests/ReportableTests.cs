/*
 * Xunit tests drive the Reportable base class through TestScript, whose Execute raises lifecycle
 * events in a fixed order: started, an optional warning, an optional error, then finished. Each
 * test attaches handlers, calls Execute or OnProgressUpdate, and checks the messages, Status and
 * Progress it observes. The assembly attributes let the last test find both marker attributes on
 * this test assembly.
 */
using System;
using System.Collections.Generic;
using ScriptEngineInterface;
using ScriptEngineInterface.Scriptengine;
using Xunit;

[assembly: CydemexPSScriptDLL]
[assembly: CydemexPSScriptDependencyDLL]

namespace ScriptEngineInterface.Tests
{
    class TestScript : Reportable, ISqlExecutable
    {
        /// <summary>
        /// When non-null, Execute reports this warning between start and finish.
        /// </summary>
        public string Warning;
        /// <summary>
        /// When non-null, Execute reports this through OnError and returns early, so a failed run
        /// never raises ItemFinished.
        /// </summary>
        public Exception Failure;

        public override string Name
        {
            get { return "Delta 1.0.1"; }
        }

        public Version Version
        {
            get { return new Version(1, 0, 1, 0); }
        }

        public void Execute(IScriptEngine scriptEngine, ITransactedSqlExecuter sqlExecuter)
        {
            OnItemStarted();
            if (Warning != null)
                OnWarn(Warning);
            if (Failure != null)
            {
                OnError("Delta failed", Failure);
                return;
            }
            OnItemFinished();
        }
    }

    public class ReportableTests
    {
        [Fact]
        public void ExecuteSignalsStartAndFinish()
        {
            var script = new TestScript();
            var seen = new List<string>();
            // Status and Progress are read inside the handler, so each value is the one current
            // when the event fires, not the one after Execute.
            script.ItemStarted += (s, e) => seen.Add(e.Message + " " + script.Status + " " + script.Progress);
            script.ItemFinished += (s, e) => seen.Add(e.Message + " " + script.Status + " " + script.Progress);

            script.Execute(null, null);

            // On start the Status is Running with Progress 0, and on finish it is DoneOk with
            // Progress 1.
            Assert.Equal(new[] { "Exekverar [Delta 1.0.1] Running 0", "[Delta 1.0.1] klar DoneOk 1" }, seen);
        }

        [Fact]
        public void WarningKeepsDoneWarningsAfterFinishing()
        {
            var script = new TestScript { Warning = "index missing" };
            string warned = null;
            script.Warn += (s, e) => warned = e.Message;

            script.Execute(null, null);

            Assert.Equal("index missing", warned);
            // Finishing after a warning must not reset the status to DoneOk.
            Assert.Equal(TaskStatus.DoneWarnings, script.Status);
        }

        [Fact]
        public void ErrorGivesDoneFailedWithException()
        {
            var failure = new InvalidOperationException("boom");
            var script = new TestScript { Failure = failure };
            ReportableEventArgs error = null;
            bool finished = false;
            script.Error += (s, e) => error = e;
            script.ItemFinished += (s, e) => finished = true;

            script.Execute(null, null);

            Assert.Equal(TaskStatus.DoneFailed, script.Status);
            Assert.Same(failure, error.ErrorException);
            Assert.Same(script, error.ReportableObject);
            Assert.False(finished);
        }

        /// <summary>
        /// Values above 1 clamp to 1, values below 0 clamp to 0, and in-range values pass through
        /// unchanged.
        /// </summary>
        [Theory]
        [InlineData(1.5f, 1.0f)]
        [InlineData(-0.5f, 0.0f)]
        [InlineData(0.25f, 0.25f)]
        public void ProgressUpdateClampsAndSignals(float value, float expected)
        {
            var script = new TestScript();
            float reported = float.NaN;
            script.ProgressUpdate += (s, e) => reported = ((IReportable)s).Progress;

            script.OnProgressUpdate(value);

            Assert.Equal(expected, reported);
        }

        [Fact]
        public void DisposeDetachesAllHandlers()
        {
            var script = new TestScript { Warning = "w" };
            int calls = 0;
            ReportableEventHandler count = (s, e) => calls++;
            script.ItemStarted += count;
            script.Warn += count;
            script.ItemFinished += count;
            script.ProgressUpdate += count;

            // Dispose runs before any event is raised, so a handler left attached would increment
            // calls.
            script.Dispose();
            script.Execute(null, null);
            script.OnProgressUpdate(0.5f);

            Assert.Equal(0, calls);
        }

        [Fact]
        public void AssemblyMarkersAreFoundOnScriptAssembly()
        {
            var assembly = typeof(ReportableTests).Assembly;

            Assert.True(assembly.IsDefined(typeof(CydemexPSScriptDLL), false));
            Assert.True(assembly.IsDefined(typeof(CydemexPSScriptDependencyDLL), false));
        }
    }
}
