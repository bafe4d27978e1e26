/*
 * Exercises the App part through the example host: add-in start-up with a refused licence, saved
 * and newer version handling, the version check against a one-shot local HTTP server, undo changes
 * routed through the host's undo stack, logging of text with braces, object attributes, and
 * station lookups by name. Each test opens the example station fresh in the constructor and clears
 * the host's ribbon tabs and windows. Dispose clears the version-check URL variable, so no test
 * sees tabs or a URL left by another. The tests share static host state such as the logger, the UI
 * collections and that environment variable, so parallel runs are turned off for the whole
 * assembly.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using ExampleHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRAVEVIO.Robotics.Tests
{
    /// <summary>
    /// The start, the App part's station helpers, version check and undo.
    /// </summary>
    public class AppTests : IDisposable
    {
        private readonly Station _station;

        public AppTests()
        {
            _station = ExampleStation.Open();
            // Clearing the tabs here lets the first test assert that a refused licence registers
            // no tab at all.
            UIEnvironment.RibbonTabs.Clear();
            UIEnvironment.Windows.Clear();
        }

        public void Dispose()
        {
            // Runs after every test, so a URL set by one test doesn't redirect the version check
            // of the next.
            Environment.SetEnvironmentVariable(MachiningVersionChecker.kUrlSetting, null);
        }

        [Fact]
        public void StartWithRefusedLicenceRegistersNothingAndInitializeAddsTheTab()
        {
            // Points the version check at a local address that gives no usable page, so the
            // background check must end by logging that no version could be read.
            Environment.SetEnvironmentVariable(MachiningVersionChecker.kUrlSetting, "http://127.0.0.1:9/");
            MachiningAddin.AddinMain();
            Assert.Empty(UIEnvironment.RibbonTabs);
            Assert.Contains(Logger.Messages, m => m.Text.Contains("no valid licence"));
            // The check finishes on another thread, so the test polls for up to 20 seconds;
            // ToArray takes a snapshot so the scan isn't disturbed by messages added meanwhile.
            Assert.True(SpinWait.SpinUntil(
                () => Logger.Messages.ToArray().Any(m => m.Text.Contains("no version could be read")), 20000));

            // Initialize adds the tab even though AddinMain registered nothing.
            MachiningAddin.Initialize();
            Assert.NotNull(UIEnvironment.RibbonTabs["Addin_CamConvert_ID"]);
        }

        [Fact]
        public void SavedVersionIsReadBackAndNewerVersionsAreSeen()
        {
            // Records 6.2.1 as the saved version; the next instance, built with 6.3, reads that
            // record back rather than its own version.
            new RAApp("MachiningPowerPac", "Machining PowerPac", "6.2.1").SaveVersion();
            RAApp app = new RAApp("MachiningPowerPac", "Machining PowerPac", "6.3");
            Assert.Equal("6.2.1", app.RecordVersion);
            Assert.True(app.NewVersionReady("6.3.0.1"));
            Assert.False(app.NewVersionReady("6.2.9"));
            Assert.False(app.NewVersionReady("6.3"));
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under fr-FR the decimal separator is a comma; the same comparison must still give
            // true, so the version comparison can't depend on the current culture.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
            try
            {
                Assert.True(app.NewVersionReady("6.3.0.1"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Theory]
        [InlineData("<a href=\"x\">Download Machining PowerPac 9.1.2</a>", true, "9.1.2")]
        [InlineData("<p>No downloads today</p>", false, null)]
        public void VersionCheckReadsTheLocalPage(string page, bool newer, string version)
        {
            HttpListener listener = new HttpListener();
            // Picks a port from 18000 to 18999, so repeated runs are less likely to hit a port
            // still in use.
            int port = 18000 + new Random().Next(1000);
            string url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(url);
            listener.Start();
            // Only one request is answered: the callback writes the given page to the first
            // caller, and no further BeginGetContext is made.
            listener.BeginGetContext(result =>
            {
                HttpListenerContext context = listener.EndGetContext(result);
                byte[] body = Encoding.UTF8.GetBytes(page);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }, null);
            Environment.SetEnvironmentVariable(MachiningVersionChecker.kUrlSetting, url);
            try
            {
                RAApp app = new RAApp("MachiningPowerPac", "Machining PowerPac", "6.3");
                ManualResetEvent done = new ManualResetEvent(false);
                // OnResult is set before Start so the result can't be missed; the event lets the
                // test wait for the background check.
                app.VersionChecker.OnResult = checker => done.Set();
                app.VersionChecker.Start(false);
                Assert.True(done.WaitOne(20000));
                // Both pages count as successful reads; only the first holds a download version,
                // so the second gives no newer version and a null Version.
                Assert.Equal(VersionCheckResult.Succeed, app.VersionChecker.Result);
                Assert.Equal(newer, app.VersionChecker.HasNewVersion);
                Assert.Equal(version, app.VersionChecker.Version);
            }
            finally
            {
                listener.Close();
            }
        }

        /// <summary>
        /// Undo change whose counter goes down on Undo and up on Redo, after the base class has
        /// done its own step, so the test can see which direction the host stack called.
        /// </summary>
        private class CountChange : RAUndoChange
        {
            public int Value;

            public CountChange() : base("Count")
            {
            }

            public override void Undo()
            {
                base.Undo();
                Value--;
            }

            public override void Redo()
            {
                base.Redo();
                Value++;
            }
        }

        [Fact]
        public void ChangeIsUndoneAndRedoneThroughTheHostStack()
        {
            // Empties the host stack so the Undo below can only reach the change added here.
            Project.UndoContext.Clear();
            RAUndoContext context = new RAUndoContext();
            CountChange change = new CountChange { Value = 1 };
            context.AddChange(change);

            // Undoing through the host stack runs the change's Undo (1 to 0) and takes it out of
            // the context's list; Redo puts it back and counts up to 1 again.
            Assert.True(Project.UndoContext.Undo());
            Assert.Equal(0, change.Value);
            Assert.Empty(context.Changes);
            Assert.True(Project.UndoContext.Redo());
            Assert.Equal(1, change.Value);
            Assert.Single(context.Changes);
        }

        [Fact]
        public void ChangesMadeWhileSuspendedReachTheHostStackOnceOnResume()
        {
            Project.UndoContext.Clear();
            RAUndoContext context = new RAUndoContext();
            // While suspended, added changes stay off the host stack; Resume pushes them as a
            // single entry, so the count goes from 0 to 1.
            context.Suspend();
            context.AddChange(new CountChange { Value = 1 });
            Assert.Equal(0, Project.UndoContext.UndoCount);
            context.Resume();
            Assert.Equal(1, Project.UndoContext.UndoCount);
        }

        [Fact]
        public void TextWithBracesIsLoggedAsItIs()
        {
            // With no arguments the text is logged unchanged and the braces aren't read as format
            // items; with arguments, {0} and {1} are filled in.
            RALogger.Error("Unexpected token {x}");
            RALogger.Info("{0} of {1}", 1, 2);
            Assert.Equal("Unexpected token {x}", Logger.Messages[Logger.Messages.Count - 2].Text);
            Assert.Equal("1 of 2", Logger.Messages[Logger.Messages.Count - 1].Text);
        }

        [Fact]
        public void AttributesAreWrittenAndReadBack()
        {
            RsTask task = _station.ActiveTask;
            ObjAttributes.WriteString(task, "s", "text");
            ObjAttributes.WriteInt(task, "i", 7);
            // A second write to the same key replaces the first, so 8 is read back.
            ObjAttributes.WriteInt(task, "i", 8);
            ObjAttributes.WriteDouble(task, "d", 2.5);
            ObjAttributes.WriteBool(task, "b", true);
            Assert.Equal("text", ObjAttributes.ReadString(task, "s"));
            Assert.Equal(8, ObjAttributes.ReadInt(task, "i", 0));
            Assert.Equal(2.5, ObjAttributes.ReadDouble(task, "d", 0));
            Assert.True(ObjAttributes.ReadBool(task, "b", false));
            // Reading a missing key, or a key such as "s" whose stored value isn't an integer,
            // gives the default passed in.
            Assert.Equal(-1, ObjAttributes.ReadInt(task, "missing", -1));
            Assert.Equal(3, ObjAttributes.ReadInt(task, "s", 3));
        }

        [Fact]
        public void StationQueriesFindByNameOrGiveNull()
        {
            RsTask task = RAHelper.GetTask("T_ROB1");
            Assert.Same(_station.ActiveTask, task);
            Assert.Equal("Spindle", RAHelper.GetToolData(task, "Spindle").Name);
            Assert.Equal("Workobject_1", RAHelper.GetWorkObject(task, "Workobject_1").Name);
            // Lookups by a name that doesn't exist give null rather than throwing.
            Assert.Null(RAHelper.GetTask("T_ROB9"));
            Assert.Null(RAHelper.GetToolData(task, "nothing"));
            Assert.Null(RAHelper.GetWorkObject(task, "nothing"));
        }
    }
}
