/*
 * Drives the add-in's simulation through its ribbon commands on a freshly opened example station.
 * The constructor clears tabs, windows and the CAM setup before initializing the add-in. Most
 * tests first generate a plate program with GeneratedOperation. OpenSimulation then fetches the
 * bar from the tool-window manager, and StartAndWait presses Start and pumps messages until the
 * bar stops running. The tests read the bar's point lists, states and slider to check pause and
 * resume, stop at collision, interpolated collisions and the message for an empty program. The
 * collision-set editor's modal dialogs are driven by WhenShown timers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using ExampleHost;
using Xunit;

namespace DRAVEVIO.Robotics.Tests
{
    /// <summary>
    /// The Simulation part: the simulation bar opened from the add-in's tab on a generated program,
    /// its quick simulation with pause, resume and stop at collision, and the collision-set editor.
    /// </summary>
    public class SimulationTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own freshly opened
        /// station.
        /// </summary>
        private readonly Station _station;

        public SimulationTests()
        {
            _station = ExampleStation.Open();
            UIEnvironment.RibbonTabs.Clear();
            UIEnvironment.Windows.Clear();
            // Reset before Initialize so no CAM setup is carried over between tests;
            // GeneratedOperation later reads CAMSetup.Instance and uses its roots.
            CAMSetup.AppDir = null;
            CAMSetup.Instance = null;
            // A known starting value, so the editor test can show that entering 2 in the editor
            // becomes 0.002.
            SimulationGlobal.CollisionTolerance = 0.001;
            MachiningAddin.Initialize();
        }

        /// <summary>
        /// Searches all descendants by control name; Single throws when no control or more than one
        /// control matches, so a renamed control fails the test here.
        /// </summary>
        private static T Find<T>(Control control, string name) where T : Control
        {
            return (T)control.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// A program with one operation round the four edges of a plate of the given size, lying at
        /// an offset (metres) from the active work object, generated.
        /// </summary>
        private CAMOperation GeneratedOperation(double x, double length, double width)
        {
            Part part = new Part { Name = "Plate" };
            part.Bodies.Add(Body.CreateSurfaceRectangle(Matrix4.Identity, length, width));
            // The offset x is applied along the work object's own x axis, so the plate is placed
            // relative to that frame.
            part.Transform.GlobalMatrix = _station.ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix.Multiply(new Matrix4(new Vector3(x, 0, 0)));
            _station.GraphicComponents.Add(part);
            // The created rectangle's first face is the plate; all of its edges form the chain the
            // operation follows.
            Face plate = part.Bodies[0].Shells[0].Faces[0];
            CAMSetup setup = CAMSetup.Instance;
            EdgeGeometry geometry = new EdgeGeometry(new CAMWorkobject(setup.GeomRoot));
            geometry.Area.BuildArea(new List<Face> { plate });
            geometry.SelectedEdges.BuildChain(plate.GetEdges().ToList());
            // Both generation calls are asserted to return 0; any other result fails the test
            // before the simulation is opened.
            Assert.Equal(0, geometry.GenerateGeometry());
            CAMOperation operation = new CAMOperation(geometry, new TCutter(setup.ToolRoot), new CAMProgramGroup(setup.ProgramRoot));
            Assert.Equal(0, operation.GenerateOperation());
            return operation;
        }

        /// <summary>
        /// Runs the add-in's simulation command and gives the bar it shows.
        /// </summary>
        private static UCProcessBar OpenSimulation()
        {
            CommandBarButton.FromID("BtnSimulation").Execute();
            // If the command opened no window, SearchToolWindow gives null and this line throws.
            return (UCProcessBar)ToolWindowManager.SearchToolWindow(Simulation.kSimulationWindowStringId).Control;
        }

        /// <summary>
        /// Clicks the bar's start (or pause) button and lets the run go on until it stops.
        /// </summary>
        private static void StartAndWait(UCProcessBar bar)
        {
            // The same button starts and pauses; the first test's timer presses it again during a
            // run.
            CommandBarButton.FromID("Start").Execute();
            // Pumping messages lets Windows Forms timers and bar updates run on this thread; the
            // 60 s cap stops a hung run, and the assertion then fails.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (bar.RunState && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
            Assert.False(bar.RunState);
        }

        /// <summary>
        /// Runs an action on the next form of a type that shows, from a timer (so inside its modal loop).
        /// </summary>
        private static void WhenShown<T>(Action<T> action) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, so it still fires while ShowDialog's
            // modal loop pumps messages.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    // Stopped before the action runs, so an action that opens its own modal form
                    // does not re-enter this tick.
                    timer.Stop();
                    action(form);
                }
            };
            timer.Start();
        }

        [Fact]
        public void QuickSimulationVisitsEveryPointInOrderAndResumesWherePaused()
        {
            // A plate across the edge of the robot's reach: its near end is reachable, its far end not.
            CAMOperation operation = GeneratedOperation(0.7, 0.06, 0.02);
            UCProcessBar bar = OpenSimulation();
            // The slider's value is an index into this list of shown points.
            List<EditPoint> points = bar.Simulate.Data.ShowPoints;
            TrackBar slider = Find<TrackBar>(bar, "m_trackbarProcess");
            List<int> shown = new List<int>();
            slider.ValueChanged += (sender, e) => shown.Add(slider.Value);
            List<Tuple<int, int>> reported = new List<Tuple<int, int>>();
            bar.TrackBarUpdated += (path, instruction) => reported.Add(Tuple.Create(path, instruction));
            // Fires only while StartAndWait pumps messages; once the slider reaches 5 it presses
            // Start, which pauses the run.
            Timer pause = new Timer { Interval = 10 };
            pause.Tick += (sender, e) =>
            {
                if (slider.Value >= 5)
                {
                    pause.Stop();
                    CommandBarButton.FromID("Start").Execute();
                }
            };
            pause.Start();

            StartAndWait(bar);

            // CurrentIndex is one past the last finished target, so next is the number of points
            // done. For example, a last totalIndex of 6 gives next = 7 and ready points 0 to 6.
            int next = bar.Simulate.Data.InPoints[bar.Simulate.Data.CurrentIndex - 1].EditPoint.totalIndex + 1;
            Assert.Equal(SimulationState.Paused, bar.Simulate.State);
            // The run pauses at index 5 or later and leaves at least two points still to run.
            Assert.InRange(next, 5, points.Count - 2);
            Assert.All(points.Take(next), p => Assert.True(p.IsReady));
            Assert.All(points.Skip(next), p => Assert.False(p.IsReady));
            EditPoint paused = points[next - 1];
            // Up to the pause the bar raised exactly one TrackBarUpdated event, for path 0 and the
            // paused point's instruction.
            Assert.Equal(Tuple.Create(0, paused.instructionindex), reported.Single());
            // The CAM path holds millimetres and the edit point holds metres; for example, 0.7 m
            // is compared as 700.
            Assert.True(operation.CAMPath[paused.instructionindex].Target1.MatInWobj0.Translation.AlmostEquals(paused.MatInWobj0.Translation * 1000));

            // Pressing Start again resumes the run.
            StartAndWait(bar);

            Assert.Equal(SimulationState.Stopped, bar.Simulate.State);
            // Each index from 1 to Count − 1 is shown once and in order, then 0 on stop; this
            // proves the resume went on from the paused point instead of restarting.
            Assert.Equal(Enumerable.Range(1, points.Count - 1).Concat(new[] { 0 }), shown);
            Assert.All(points, p => Assert.True(p.IsReady));
            List<EditPoint> reached = points.Where(p => p.mError == ErrorType.None).ToList();
            // mError is a flag set, so reach is tested by its bit, and other flags may be set as
            // well.
            List<EditPoint> unreachable = points.Where(p => (p.mError & ErrorType.OutsideReach) != 0).ToList();
            Assert.NotEmpty(reached);
            Assert.NotEmpty(unreachable);
            Mechanism robot = _station.ActiveTask.Mechanism;
            foreach (EditPoint p in reached)
            {
                // Setting a reached point's joints must put the tool frame on that point within
                // 1e-6 m.
                Assert.True(robot.SetJointValues(p.Joints, false));
                Assert.True(_station.ActiveTask.ActiveTool.Frame.GlobalMatrix.Translation.Distance(p.MatInWobj0.Translation) < 1e-6);
            }
            Assert.Equal(Color.Red, Find<UCTargetBar>(bar, "_targetBar").GetPenForLine(true, unreachable[0].mError, 1).Color);
        }

        [Fact]
        public void WithStopAtCollisionTheRunStopsAtTheFirstCollidingPoint()
        {
            // A small plate at the work object's origin, well inside reach.
            GeneratedOperation(0, 0.04, 0.02);
            UCProcessBar bar = OpenSimulation();
            List<EditPoint> points = bar.Simulate.Data.ShowPoints;
            // A sheet across the wrist, 0.24 m above a target halfway along the path.
            int middle = points.Count / 2;
            Part sheet = new Part { Name = "Sheet" };
            sheet.Bodies.Add(Body.CreateSurfaceRectangle(Matrix4.Identity, 0.02, 0.02));
            sheet.Transform.GlobalMatrix = new Matrix4(points[middle].MatInWobj0.Translation + new Vector3(-0.01, -0.01, 0.24));
            _station.GraphicComponents.Add(sheet);
            // The robot and the sheet are placed in opposite groups, and the command turns on
            // stopping at collision.
            CollisionSet set = SimulationGlobal.GetStationCollisionSet();
            set.FirstGroup.Add(_station.ActiveTask.Mechanism);
            set.SecondGroup.Add(sheet);
            CommandBarButton.FromID("Stop when collision").Execute();

            StartAndWait(bar);

            // Unlike a pause, CurrentIndex itself is the target where the run stopped.
            int stop = bar.Simulate.Data.InPoints[bar.Simulate.Data.CurrentIndex].EditPoint.totalIndex;
            Assert.Equal(SimulationState.Stopped, bar.Simulate.State);
            Assert.InRange(stop, 1, middle);
            Assert.Equal(ErrorType.Collision, points[stop].mError & ErrorType.Collision);
            Assert.All(points.Take(stop), p => Assert.Equal(ErrorType.None, p.mError));
            // Points after the collision are never simulated.
            Assert.All(points.Skip(stop + 1), p => Assert.False(p.IsReady));
            Assert.Equal(Color.Blue, Find<UCTargetBar>(bar, "_targetBar").GetPenForLine(true, points[stop].mError, 3).Color);
        }

        [Fact]
        public void ACollisionBetweenTwoProgrammedPointsIsFoundOnTheInterpolatedMove()
        {
            // One target at each corner of the plate: its first edge, 0.1 m long, is one move.
            CAMOperation operation = GeneratedOperation(0, 0.1, 0.06);
            // A spacing larger than the 0.1 m edge leaves no programmed points inside it; the
            // operation is regenerated with it.
            operation.InterDistance = 0.2;
            Assert.Equal(0, operation.GenerateOperation());
            UCProcessBar bar = OpenSimulation();
            List<EditPoint> points = bar.Simulate.Data.ShowPoints;
            Part sheet = new Part { Name = "Sheet" };
            sheet.Bodies.Add(Body.CreateSurfaceRectangle(Matrix4.Identity, 0.03, 0.03));
            // The −0.015 offsets are half of the sheet's 0.03 m size, so the sheet is centred
            // above the midpoint of points 2 and 3.
            sheet.Transform.GlobalMatrix = new Matrix4((points[2].MatInWobj0.Translation + points[3].MatInWobj0.Translation) * 0.5 + new Vector3(-0.015, -0.015, 0.24));
            _station.GraphicComponents.Add(sheet);
            CollisionSet set = SimulationGlobal.GetStationCollisionSet();
            set.FirstGroup.Add(_station.ActiveTask.Mechanism);
            set.SecondGroup.Add(sheet);
            CommandBarButton.FromID("Stop when collision").Execute();

            StartAndWait(bar);

            SimTarget stop = bar.Simulate.Data.InPoints[bar.Simulate.Data.CurrentIndex];
            Assert.Equal(SimulationState.Stopped, bar.Simulate.State);
            // The stop falls on an interpolated target between the two points; it belongs to the
            // move's end point, points[3], whose error is InterCollision alone.
            Assert.True(stop.IsInterpolated);
            Assert.Same(points[3], stop.EditPoint);
            Assert.Equal(ErrorType.InterCollision, points[3].mError);
        }

        [Fact]
        public void SimulationOfAProgramWithoutRobotPathOpensNothingAndSaysSo()
        {
            // No program was generated here, so the command finds no path; it opens no window and
            // logs the message instead.
            CommandBarButton.FromID("BtnSimulation").Execute();

            Assert.Null(ToolWindowManager.SearchToolWindow(Simulation.kSimulationWindowStringId));
            Assert.Contains("no robot path to simulate", Logger.Messages.Last().Text);
        }

        [Fact]
        public void CollisionSetEditorWritesThePickedObjectsIntoBothGroupsAndItsTolerance()
        {
            Action<FrmSelectPart, string> pick = (form, name) =>
            {
                CheckedListBox list = Find<CheckedListBox>(form, "m_listParts");
                // FindIndex gives −1 for a missing name, and SetItemChecked then throws.
                list.SetItemChecked(list.Items.Cast<object>().ToList().FindIndex(item => item.ToString() == name), true);
                Find<Button>(form, "m_btnOK").PerformClick();
            };
            // Each WhenShown is armed before the click that opens its dialog, because PerformClick
            // blocks until that modal dialog closes.
            WhenShown<FrmEditCS>(editor =>
            {
                WhenShown<FrmSelectPart>(form => pick(form, "IRB_6AX"));
                Find<Button>(editor, "m_btnCollisionAAdd").PerformClick();
                WhenShown<FrmSelectPart>(form => pick(form, "Box"));
                Find<Button>(editor, "m_btnCollisionBAdd").PerformClick();
                Find<NumericUpDown>(editor, "m_numTolerance").Value = 2;
                Find<Button>(editor, "m_btnOK").PerformClick();
            });

            // Blocks in the editor's modal loop, where the timers above do the picking.
            CommandBarButton.FromID("BtnEditCollisionSet").Execute();

            CollisionSet set = _station.CollisionSets.Single(cs => cs.Name == "CollisionSet");
            Assert.Equal(new GraphicComponent[] { _station.ActiveTask.Mechanism }, set.FirstGroup);
            Assert.Equal(new[] { _station.GraphicComponents["Box"] }, set.SecondGroup);
            // The value 2 entered in the editor is stored as 0.002; the comparison uses 9 decimal
            // places.
            Assert.Equal(0.002, SimulationGlobal.CollisionTolerance, 9);
        }
    }
}
