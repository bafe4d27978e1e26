/*
 * Drives the path editor through its own UI, the way a user does: select grid rows, pick a
 * context-menu entry, find the panel it opens, set its controls, and raise Apply's Click. The
 * constructor resets the shared UI and CAM statics, starts the machining add-in and opens a
 * side-milling operation, so every test begins from a freshly generated path. Assertions then read
 * the operation's CAMPath nodes and RobotTargets, not the grid. Target translations come back in
 * millimetres while the panels take metres: 0.010 m entered shows as a move of 10.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using ExampleHost;
using Xunit;

namespace DRAVEVIO.Robotics.Tests
{
    /// <summary>
    /// The path editor (004) on a generated operation, opened by the start's command: the
    /// instruction list, its edit panels, set position with undo, and the path player.
    /// </summary>
    public class PathEditTests
    {
        /// <summary>
        /// Static, so one graphics control serves every test in the class; each test's constructor
        /// adds it to the host tools again.
        /// </summary>
        private static readonly GraphicControl _graphics = new GraphicControl { Width = 800, Height = 600 };
        private readonly Station _station;
        private CAMOperation _operation;
        private UCTargetListView _view;

        public PathEditTests()
        {
            _station = ExampleStation.Open();
            UIEnvironment.RibbonTabs.Clear();
            UIEnvironment.Windows.Clear();
            Selection.SelectedObjects.Clear();
            HostTools.Add(_graphics);
            // These statics outlive each test instance, so they are cleared before the add-in
            // starts. Initialize then fills CAMSetup.Instance, which the next line already reads.
            CAMSetup.AppDir = null;
            CAMSetup.Instance = null;
            MachiningAddin.Initialize();
            // A contact height of 0.02 m appears as 20 in the nodes' ToolContactHeight, the value
            // the contact tests start from.
            Edit(new TCutter(CAMSetup.Instance.ToolRoot) { SideMachining = true, ContactHValue = 0.02 });
        }

        /// <summary>
        /// Generates a side-milling operation with the tool and opens it with the start's command.
        /// </summary>
        private void Edit(CAMTool tool)
        {
            _operation = SideMillingOperation(tool);
            // GenerateOperation returns 0 on success. The command below needs a generated path to
            // list.
            Assert.Equal(0, _operation.GenerateOperation());
            CommandBarButton.FromID("BtnEditRobotPath").Execute();
            // The command opens the instruction list as a tool window. Its control is kept so that
            // tests can select rows and open its context menu.
            _view = (UCTargetListView)ToolWindowManager.SearchToolWindow("OperationInstructions").Control;
        }

        /// <summary>
        /// A side-milling operation round the edges of a 30 mm by 20 mm plate at the active work
        /// object.
        /// </summary>
        private CAMOperation SideMillingOperation(CAMTool tool)
        {
            Part part = new Part { Name = "Plate" };
            part.Bodies.Add(Body.CreateSurfaceRectangle(Matrix4.Identity, 0.03, 0.02));
            // The plate is placed at the active work object's frame, so the generated targets are
            // expressed in that work object.
            part.Transform.GlobalMatrix = _station.ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix;
            _station.GraphicComponents.Add(part);
            Face plate = part.Bodies[0].Shells[0].Faces[0];

            CAMSetup setup = CAMSetup.Instance;
            EdgeGeometry geometry = new EdgeGeometry(new CAMWorkobject(setup.GeomRoot));
            geometry.Area.BuildArea(new List<Face> { plate });
            geometry.SelectedEdges.BuildChain(plate.GetEdges().ToList());
            Assert.Equal(0, geometry.GenerateGeometry());
            return new CAMOperation(geometry, tool, new CAMProgramGroup(setup.ProgramRoot));
        }

        private void SelectRows(params int[] rows)
        {
            // Clearing first makes the given rows the whole selection, so a menu command applies
            // to them alone.
            _view.DataGrid.ClearSelection();
            foreach (int row in rows)
            {
                _view.DataGrid.Rows[row].Selected = true;
            }
        }

        private static T Panel<T>(string id) where T : Control
        {
            return (T)ToolWindowManager.SearchToolWindow(id).Control;
        }

        private static IEnumerable<Control> All(Control control)
        {
            // Yields every descendant depth-first, each control before its own children. The root
            // itself is left out.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private static void Click(Control panel, string text)
        {
            Button button = All(panel).OfType<Button>().Single(b => b.Text == text);
            // The protected OnClick raises Click directly. PerformClick does nothing for a button
            // that cannot be selected, as in a panel that is never shown.
            typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
        }

        private List<RobotTarget> Targets
        {
            get { return _operation.RobotTargets; }
        }

        private void Menu(string text)
        {
            // Picks the context-menu entry by its displayed text. Single throws if the text is
            // missing or appears twice.
            _view.DataGrid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == text).PerformClick();
        }

        /// <summary>
        /// The first row of a run of process rows whose targets all point the same way, turned
        /// about z by less than 2.5 rad so that a small turn keeps clear of the Euler angles' wrap.
        /// </summary>
        private int StraightRun(int length)
        {
            List<CAMInstructionNode> path = _operation.CAMPath;
            // Tries each start index and returns the first run whose nodes are all ProcVia with
            // the same Euler ZYX as the run's first node; First throws if no run exists. The limit
            // 2.5 leaves room for a 0.4 rad turn: 2.5 + 0.4 = 2.9, still below PI.
            return Enumerable.Range(0, path.Count - length).First(i => path.Skip(i).Take(length).All(n =>
                n.ProcessType == ProcessType.ProcVia && n.Target1.MatInActiveWobj.EulerZYX.AlmostEquals(path[i].Target1.MatInActiveWobj.EulerZYX)
                && System.Math.Abs(n.Target1.MatInActiveWobj.EulerZYX.z) < 2.5));
        }

        private static void AssertClose(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).Length() < 1e-6, expected + " != " + actual);
        }

        [Fact]
        public void TheStartsCommandListsEveryInstructionOfTheOperation()
        {
            Assert.True(_operation.CAMPath.Count > 4);
            // Grid rows follow CAMPath one to one, in the same order, with the node name in the
            // first column.
            Assert.Equal(_operation.CAMPath.Count, _view.DataGrid.Rows.Count);
            Assert.Equal(_operation.CAMPath.Select(n => n.Name), _view.DataGrid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
        }

        [Fact]
        public void TheShownListRefillsOnTheCommandAndOnDelete()
        {
            // The view is put on a shown form so that it is live while the command runs again and
            // rows are deleted. The grid must then still match CAMPath, one row per node.
            Form form = new Form();
            form.Controls.Add(_view);
            form.Show();
            CommandBarButton.FromID("BtnEditRobotPath").Execute();
            Assert.Equal(_operation.CAMPath.Count, _view.DataGrid.Rows.Count);
            SelectRows(3, 4);
            Menu(Process.App.Resources.MenuDelete);
            Assert.Equal(_operation.CAMPath.Select(n => n.Name), _view.DataGrid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
            form.Close();
        }

        [Fact]
        public void SetSpeedChangesOnlyTheSelectedInstructions()
        {
            // The SpeedInfo objects are kept by reference, so Assert.Same below shows that rows
            // outside 3 to 5 kept their own objects and were not replaced.
            List<Speedinfo> before = _operation.CAMPath.Select(n => n.SpeedInfo).ToList();
            SelectRows(3, 4, 5);
            Menu(Process.App.Resources.MenuSetSpeed);
            UCSetSpeed panel = Panel<UCSetSpeed>(UCSetSpeed.ID);
            ComboBox speeds = All(panel).OfType<ComboBox>().Single();
            // The first speed in the preferences whose name differs from row 3's, so the change is
            // visible after Apply.
            speeds.SelectedIndex = CAMSetup.Instance.Preferences.SpeedList.FindIndex(speed => speed.Name != before[3].Name);
            Click(panel, Process.App.Resources.Apply);

            string chosen = (string)speeds.SelectedItem;
            for (int i = 0; i < before.Count; i++)
            {
                if (i >= 3 && i <= 5)
                    Assert.Equal(chosen, _operation.CAMPath[i].SpeedInfo.Name);
                else
                    Assert.Same(before[i], _operation.CAMPath[i].SpeedInfo);
            }
            Assert.NotEqual(chosen, before[4].Name);
            // Column 2 of the grid shows the speed name, and the row refreshes after Apply.
            Assert.Equal(chosen, _view.DataGrid.Rows[4].Cells[2].Value);
        }

        [Fact]
        public void SmoothingTheToolAxisTurnsTheRowsBetweenTheKeyNodesEvenly()
        {
            int first = StraightRun(5);
            RobotTarget last = _operation.CAMPath[first + 4].Target1;
            Matrix4 turned = last.MatInActiveWobj;
            // Turning about the target's own position changes only its orientation. The end key is
            // then 0.4 rad further round z than the start key.
            turned.Rotate(turned.Translation, Vector3.ZVector, 0.4);
            last.MatInActiveWobj = turned;
            Vector3 start = _operation.CAMPath[first].Target1.MatInActiveWobj.EulerZYX;
            List<Vector3> positions = Targets.Select(t => t.MatInActiveWobj.Translation).ToList();

            SelectRows(first, first + 1, first + 2, first + 3, first + 4);
            Menu(Process.App.Resources.MenuSmoothToolAxis);
            Click(Panel<UCSmoothToolAxis>(UCSmoothToolAxis.ID), Process.App.Resources.Apply);

            for (int k = 1; k < 4; k++)
            {
                RobotTarget target = _operation.CAMPath[first + k].Target1;
                // The 0.4 rad between the keys is shared evenly over four gaps, so row k sits 0.1
                // * k rad from the start.
                Assert.Equal(start.z + 0.1 * k, target.MatInActiveWobj.EulerZYX.z, 6);
                // The operation has the pose: the conversion gave the target its wobj0 frame.
                AssertClose(target.MatInActiveWobj.GetAxisVector(Axis.X), target.MatInWobj0.GetAxisVector(Axis.X));
            }
            // Smoothing changes orientation only: every target's position, inside the run and
            // outside, is unchanged.
            Assert.Equal(positions, Targets.Select(t => t.MatInActiveWobj.Translation).ToList());
        }

        [Fact]
        public void SmoothingTheToolAxisGoesTheShortWayAcross180Degrees()
        {
            // The keys turned about x to rx = 180 +- 2.9 degrees: 0.1 rad apart across +-180.
            int first = StraightRun(5);
            foreach (int k in new[] { 0, 4 })
            {
                Matrix4 turned = _operation.CAMPath[first + k].Target1.MatInActiveWobj;
                // The start key turns about its own x axis by PI + 0.05 and the end key by PI -
                // 0.05, so they are 0.1 rad apart across the wrap.
                turned.Rotate(turned.Translation, turned.GetAxisVector(Axis.X), System.Math.PI + (k == 0 ? 0.05 : -0.05));
                _operation.CAMPath[first + k].Target1.MatInActiveWobj = turned;
            }
            Vector3 start = _operation.CAMPath[first].Target1.MatInActiveWobj.GetAxisVector(Axis.Z);

            SelectRows(first, first + 1, first + 2, first + 3, first + 4);
            Menu(Process.App.Resources.MenuSmoothToolAxis);
            Click(Panel<UCSmoothToolAxis>(UCSmoothToolAxis.ID), Process.App.Resources.Apply);

            for (int k = 1; k < 4; k++)
            {
                // The short way spreads 0.1 rad over four gaps, so row k's z axis is 0.025 * k rad
                // from the start key's; the long way round would give about 1.55 rad per row.
                Assert.Equal(0.025 * k, _operation.CAMPath[first + k].Target1.MatInActiveWobj.GetAxisVector(Axis.Z).Angle(start), 6);
            }
        }

        [Fact]
        public void SettingTheContactHeightMovesTheTargetsAlongTheToolAxisAndKeepsTheirRoll()
        {
            int first = StraightRun(4);
            List<Matrix4> before = Targets.Select(t => t.MatInActiveWobj).ToList();
            SelectRows(first, first + 1, first + 2);
            Menu(Process.App.Resources.MenuSetToolContact);
            UCSetToolContact panel = Panel<UCSetToolContact>(UCTargetListView.SET_TOOL_CONTACT_ID);
            // Contact height 20 becomes 12, so each selected target moves 8 back along its own z
            // axis. The x axis, the roll, must stay as it was.
            All(panel).OfType<SliderEx>().Single().Value = 12;
            Click(panel, Process.App.Resources.Apply);

            for (int i = 0; i < before.Count; i++)
            {
                bool moved = i >= first && i < first + 3;
                AssertClose(before[i].Translation + before[i].GetAxisVector(Axis.Z) * (moved ? -8 : 0), Targets[i].MatInActiveWobj.Translation);
                AssertClose(before[i].GetAxisVector(Axis.X), Targets[i].MatInActiveWobj.GetAxisVector(Axis.X));
                // Only the three selected nodes take the new height; the rest keep the 20 they
                // were generated with.
                Assert.Equal(moved ? 12 : 20, _operation.CAMPath[i].ToolContactHeight, 6);
            }

            // One node, its pose from the contact frame ("Normal Axis"): the slider gives it alone
            // the new height.
            before = Targets.Select(t => t.MatInActiveWobj).ToList();
            SelectRows(first + 3);
            Menu(Process.App.Resources.MenuSetToolContact);
            panel = Panel<UCSetToolContact>(UCTargetListView.SET_TOOL_CONTACT_ID);
            // Selects the second mode, then moves the one selected row from 20 to 15: a shift of 5
            // back along its z axis.
            All(panel).OfType<ComboBox>().Single().SelectedIndex = 1;
            All(panel).OfType<SliderEx>().Single().Value = 15;
            Click(panel, Process.App.Resources.Apply);

            for (int i = 0; i < before.Count; i++)
            {
                AssertClose(before[i].Translation + before[i].GetAxisVector(Axis.Z) * (i == first + 3 ? -5 : 0), Targets[i].MatInActiveWobj.Translation);
                AssertClose(before[i].GetAxisVector(Axis.X), Targets[i].MatInActiveWobj.GetAxisVector(Axis.X));
            }
            // The right arrow key cannot step the graph of one node past it, so the slider still previews.
            Message rightArrow = Message.Create(IntPtr.Zero, 0x0100, (IntPtr)39, IntPtr.Zero);
            // WM_KEYDOWN with the right-arrow key code, sent straight to the graph. There is no
            // assertion, so this step passes as long as the key press and the slider change after
            // it throw nothing.
            All(panel).OfType<LineGraphView>().Single().PreProcessMessage(ref rightArrow);
            All(panel).OfType<SliderEx>().Single().Value = 12;

            // A ball cutter (D 40) in Tool Axis mode, 18 -> 12 mm: the axis is kept and the contact
            // point lies on the ball 12 mm above the tip; a rotate of 0 deg after it moves nothing.
            Edit(new BallCutter(CAMSetup.Instance.ToolRoot) { SideMachining = true, TipDiameter = 0.04, HolderDiameter = 0.03, HolderLength = 0.07, ContactHValue = 0.018 });
            first = StraightRun(3);
            before = Targets.Select(t => t.MatInActiveWobj).ToList();
            // Contact points are taken before the change and then checked in each moved target's
            // frame.
            List<Vector3> contacts = _operation.CAMPath.Select(n => n.PositionInfo.CCSMat.Translation).ToList();
            SelectRows(first, first + 1, first + 2);
            Menu(Process.App.Resources.MenuSetToolContact);
            panel = Panel<UCSetToolContact>(UCTargetListView.SET_TOOL_CONTACT_ID);
            All(panel).OfType<SliderEx>().Single().Value = 12;
            Click(panel, Process.App.Resources.Apply);

            for (int i = first; i < first + 3; i++)
            {
                Vector3 contact = Targets[i].MatInActiveWobj.Inverse().MultiplyPoint(contacts[i]);
                // In the target frame, the contact point is 12 below the origin along z and lies
                // 20 from the ball centre at (0, 0, -20). The point is therefore on the ball, and
                // the tool axis has not turned.
                Assert.Equal(-12, contact.z, 6);
                Assert.Equal(20, contact.Distance(new Vector3(0, 0, -20)), 6);
                AssertClose(before[i].GetAxisVector(Axis.Z), Targets[i].MatInActiveWobj.GetAxisVector(Axis.Z));
            }
            before = Targets.Select(t => t.MatInActiveWobj).ToList();
            // The three rows stay selected from the step above. Applying the rotate panel's
            // initial values must leave every target exactly where it was.
            Menu(Process.App.Resources.MenuRotateToolContact);
            Click(Panel<UCRotateToolContact>(UCTargetListView.ROTATE_TOOL_CONTACT_ID), Process.App.Resources.Apply);
            Assert.True(before.Zip(Targets, (b, t) => b.AlmostEquals(t.MatInActiveWobj)).All(same => same));
        }

        [Fact]
        public void SetPositionMovesTwoTargetsAndUndoAndRedoFollow()
        {
            List<Vector3> original = Targets.Select(t => t.MatInActiveWobj.Translation).ToList();
            SelectRows(6, 7);
            Menu(Process.App.Resources.MenuSetPosition);
            Control tool = UIEnvironment.Windows.Single(w => w.HelpId == "ToolSetPosition").Control;
            // The exact type is matched, so controls that derive from PositionControl inside the
            // tool are skipped.
            PositionControl position = All(tool).OfType<PositionControl>().Single(c => c.GetType() == typeof(PositionControl));
            // Value is in metres: (0.010, 0.005, 0) moves rows 6 and 7 by (10, 5, 0) in the
            // targets' millimetres.
            position.Value = position.Value + new Vector3(0.010, 0.005, 0);
            Click(tool, "Apply");

            Vector3 offset = new Vector3(10, 5, 0);
            // Checks all targets: rows 6 and 7 carry the offset when moved is true, and every row
            // is at its original place otherwise.
            Action<bool> assertMoved = moved =>
            {
                for (int i = 0; i < original.Count; i++)
                {
                    AssertClose(original[i] + (moved && (i == 6 || i == 7) ? offset : new Vector3()), Targets[i].MatInActiveWobj.Translation);
                }
            };
            assertMoved(true);
            // One undo must restore both targets at once and one redo must move both again, so the
            // two moves form a single undo step.
            Assert.True(Project.UndoContext.Undo());
            assertMoved(false);
            Assert.True(Project.UndoContext.Redo());
            assertMoved(true);

            // In the parent (work object) frame two differently turned targets move the same way.
            int turned = Enumerable.Range(0, Targets.Count).First(i => !Targets[i].MatInActiveWobj.GetAxisVector(Axis.X).AlmostEquals(Targets[6].MatInActiveWobj.GetAxisVector(Axis.X)));
            List<Matrix4> before = Targets.Select(t => t.MatInActiveWobj).ToList();
            SelectRows(6, turned);
            Menu(Process.App.Resources.MenuSetPosition);
            ReferenceComboBox reference = All(tool).OfType<ReferenceComboBox>().Single();
            // Entering the move in the parent (work object) frame moves both targets by +10 along
            // the work object's y, whatever way they face.
            reference.SelectedItem = reference.Items.OfType<ParentRefCoordSys>().Single();
            position.Value = position.Value + new Vector3(0, 0.010, 0);
            Click(tool, "Apply");
            foreach (int i in new[] { 6, turned })
            {
                AssertClose(before[i].Translation + new Vector3(0, 10, 0), Targets[i].MatInActiveWobj.Translation);
                Assert.True(before[i].GetAxisVector(Axis.X).AlmostEquals(Targets[i].MatInActiveWobj.GetAxisVector(Axis.X)));
            }
        }

        [Fact]
        public void ThePlayerStepsThroughEveryInstructionAndStopsAtTheEnd()
        {
            UCPathPlayer player = All(_view).OfType<UCPathPlayer>().Single();
            List<int> shown = new List<int>();
            player.ValueChanged += () => shown.Add(player.Value);
            // The play button is a private field, so reflection fetches it and raises its Click.
            Button play = (Button)typeof(UCPathPlayer).GetField("_playButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player);
            typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(play, new object[] { EventArgs.Empty });

            Stopwatch clock = Stopwatch.StartNew();
            // Pumps the message queue until Maximum + 1 values are recorded, or for at most 60
            // seconds if the player stalls.
            while (shown.Count <= player.Maximum && clock.Elapsed.TotalSeconds < 60)
            {
                Application.DoEvents();
            }
            Assert.Equal(_operation.CAMPath.Count - 1, player.Maximum);
            // The player steps from 1 to Maximum, one value per instruction after the first, then
            // returns to 0 and goes idle.
            Assert.Equal(Enumerable.Range(1, player.Maximum).Concat(new[] { 0 }), shown);
            Assert.Equal(PathPlayerState.Idle, player.State);
        }
    }
}
