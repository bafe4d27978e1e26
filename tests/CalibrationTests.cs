/*
 * Drives the Calibration part through the add-in's ribbon commands and the WinForms controls of
 * its tool windows. The constructor opens the example station, adds a plain work object and a
 * robot-held one next to the station's Workobject_1, sets the robot's joints, reinitializes the
 * add-in and empties its calibration sets. Each test therefore starts from the same three work
 * objects and no sets. Tests build sets with AddSet, open the explorer with OpenExplorer, and then
 * run command buttons by ID, which act on the tree nodes the explorer has just built. Controls are
 * reached by name through Find, and a timer answers any modal message box that the next click
 * raises.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Calibration;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using ExampleHost;
using Xunit;

namespace DRAVEVIO.Robotics.Tests
{
    /// <summary>
    /// The Calibration part: the explorer opened from the add-in's tab, its node commands, the
    /// editors and the export.
    /// </summary>
    public class CalibrationTests
    {
        private readonly Station _station;
        private readonly RsWorkObject _table;
        private readonly RsWorkObject _fixture;
        private readonly RsWorkObject _held;

        public CalibrationTests()
        {
            _station = ExampleStation.Open();
            _table = StationWorkObject("Workobject_1");
            _fixture = new RsWorkObject { Name = "Fixture" };
            // RobotHold marks this work object as held by the robot: the robot-held work object
            // editor lists only this one, and the tool editor leaves it out.
            _held = new RsWorkObject { Name = "Held", RobotHold = true };
            _station.ActiveTask.DataDeclarations.Add(_fixture);
            _station.ActiveTask.DataDeclarations.Add(_held);
            // Puts the robot in a fixed pose, so the flange transform used by the robot-held
            // editor is the same in every run.
            _station.ActiveTask.Mechanism.SetJointValues(new[] { 0.3, 0.2, -0.1, 0, 0.5, 0 }, false);
            UIEnvironment.RibbonTabs.Clear();
            UIEnvironment.Windows.Clear();
            MachiningAddin.Initialize();
            // Emptied after Initialize so each test sees only the sets it adds itself.
            MachiningAddin.CalibrationCollection.Calibrations.Clear();
        }

        private RsWorkObject StationWorkObject(string name)
        {
            return _station.ActiveTask.DataDeclarations.OfType<RsWorkObject>().Single(w => w.Name == name);
        }

        private static T Find<T>(Control control, string name) where T : Control
        {
            // Searches the whole control tree by name; Single throws if the name is missing or
            // found more than once, so a renamed control fails the test at once.
            return (T)control.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// A set with points (0.1 i, 0.2, 0.3) named after the set, added to the add-in's sets.
        /// </summary>
        private static CCCalibration AddSet(string name, params RsWorkObject[] wobjs)
        {
            CCCalibration calib = new CCCalibration(name);
            for (int i = 0; i < 5; i++)
            {
                // P1 sits at (0.1, 0.2, 0.3) and P5 at (0.5, 0.2, 0.3); the export test expects
                // these in millimetres as [100,200,300] and [500,200,300].
                calib.CalibPoints[i] = new CCCalibPoint(name + "_P" + (i + 1)) { Position = new Vector3(0.1 * (i + 1), 0.2, 0.3) };
            }
            // The set gets its own list built from the params array.
            calib.WorkObjects = new List<RsWorkObject>(wobjs);
            MachiningAddin.CalibrationCollection.Add(calib);
            return calib;
        }

        private static TreeNode OpenExplorer()
        {
            CommandBarButton.FromID(CCCalibrationCollection.BTN_CALIBRATION_EXPLORER).Execute();
            ToolWindow tw = ToolWindowManager.SearchToolWindow(CalibrationExplorer.kCalibrationExplorer);
            // The explorer is one shared instance, and the tool window must host exactly that
            // instance.
            Assert.Same(CalibrationExplorer.Instance, tw.Control);
            // The tree has a single root, and the sets hang under it.
            return Find<TreeView>(tw.Control, "_treeView").Nodes[0];
        }

        private static CreateCalibEditor OpenCreateEditor(string buttonId, string windowId)
        {
            // The explorer is opened first, then the create command runs, and the editor is
            // fetched from the tool window with the given ID.
            OpenExplorer();
            CommandBarButton.FromID(buttonId).Execute();
            return (CreateCalibEditor)ToolWindowManager.SearchToolWindow(windowId).Control;
        }

        /// <summary>
        /// Clicks OK on the message box that the next action shows.
        /// </summary>
        private static void CloseNextMessageBox()
        {
            // A WinForms timer ticks on the UI thread; a modal box runs its own message loop, so
            // ticks still arrive while the click is blocked inside it.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                // Until a modal form appears the timer keeps ticking; once one is found it stops,
                // and setting DialogResult closes the box and lets the blocked click return.
                if (box != null)
                {
                    timer.Stop();
                    box.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
        }

        [Fact]
        public void ExplorerCommandShowsTheSetsWithTheirPointsAndWorkObjects()
        {
            AddSet("Cal_A", _table, _fixture);

            TreeNode root = OpenExplorer();

            Assert.Equal("Cal_A", root.Nodes.Cast<TreeNode>().Single().Text);
            // The set node lists its five points first, then its work objects in the order given.
            Assert.Equal(new[] { "Cal_A_P1", "Cal_A_P2", "Cal_A_P3", "Cal_A_P4", "Cal_A_P5", "Workobject_1", "Fixture" },
                root.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void CreateEditorAddsASetWithItsPointsAndCheckedWorkObjectsAndRefusesAnEmptyName()
        {
            CreateCalibEditor editor = OpenCreateEditor(CCCalibrationCollection.BTN_CALIBRATION_ROBOTHOLD_TOOL,
                CreateCalibEditor.kCalibrationCreateEditorIdRobotHoldTool);
            CheckedListBox wobjs = Find<CheckedListBox>(editor, "_wobjListBox");
            // The tool editor lists only the work objects not held by the robot, so Held is
            // missing.
            Assert.Equal(new[] { "Workobject_1", "Fixture" }, wobjs.Items.Cast<string>());
            for (int i = 1; i <= 5; i++)
            {
                Find<PositionControl>(editor, "_pt" + i).Value = new Vector3(0.1 * i, -0.2, 0.3);
            }
            // Both work objects are checked, so both go into the new set in list order.
            wobjs.SetItemChecked(0, true);
            wobjs.SetItemChecked(1, true);
            wobjs.SetSelected(1, true);

            // Create makes a set with the default name Calib_1, the five entered positions and the
            // checked work objects, and the name box then moves on to Calib_2.
            editor._btnCreate.PerformClick();

            CCCalibration calib = MachiningAddin.CalibrationCollection.Calibrations.Single();
            Assert.Equal("Calib_1", calib.Name);
            Assert.Equal(5, calib.CalibPoints.Select(p => p.Name).Distinct().Count());
            for (int i = 0; i < 5; i++)
            {
                Assert.True(calib.CalibPoints[i].Position.AlmostEquals(new Vector3(0.1 * (i + 1), -0.2, 0.3)));
            }
            Assert.Equal(new[] { _table, _fixture }, calib.WorkObjects);
            Assert.Equal("Calib_2", Find<TextBox>(editor, "_tbName").Text);

            Find<TextBox>(editor, "_tbName").Text = string.Empty;
            wobjs.SetItemChecked(0, true);
            wobjs.SetSelected(0, true);
            // The empty name makes Create show a message box that must be answered before
            // PerformClick returns, so the timer is started first.
            CloseNextMessageBox();
            editor._btnCreate.PerformClick();

            // No second set was added, and Create is now turned off.
            Assert.Single(MachiningAddin.CalibrationCollection.Calibrations);
            Assert.False(editor._btnCreate.Enabled);

            // A check change alone, without a new selection, turns Create on or off by what is checked.
            wobjs.SetItemChecked(1, true);
            Assert.True(editor._btnCreate.Enabled);
            wobjs.SetItemChecked(0, false);
            wobjs.SetItemChecked(1, false);
            Assert.False(editor._btnCreate.Enabled);
        }

        [Fact]
        public void RobotHeldWorkObjectEditorOffersHeldWorkObjectsAndTakesPointsIntoTheFlange()
        {
            CreateCalibEditor editor = OpenCreateEditor(CCCalibrationCollection.BTN_CALIBRATION_ROBOTHOLD_WOBJ,
                CreateCalibEditor.kCalibrationCreateEditorIdRobotHoldWobj);
            CheckedListBox wobjs = Find<CheckedListBox>(editor, "_wobjListBox");
            // The robot-held work object editor offers only Held.
            Assert.Equal(new[] { "Held" }, wobjs.Items.Cast<string>());
            Vector3 world = new Vector3(1.2, 0.3, 0.9);
            Matrix4 flange = _station.ActiveTask.Mechanism.GetFlanges()[0].GlobalMatrix;

            PositionControl pt1 = Find<PositionControl>(editor, "_pt1");
            // The position is entered in world coordinates and read back in the flange frame: the
            // flange matrix takes the read value back to the world point (1.2, 0.3, 0.9).
            pt1.Value = world;

            Assert.True(flange.MultiplyPoint(pt1.Value).AlmostEquals(world));
        }

        [Fact]
        public void PointEditorLoadsStoredPositionsAsTheyAreAndAppliesNewOnes()
        {
            CCCalibration held = AddSet("Cal_H", _held);
            OpenExplorer();
            // The edit command acts on the last point node built, P5, so the editor shows
            // CalibPoints[4]; the stored value appears as it is, even though the set holds a
            // robot-held work object.
            CommandBarButton.FromID(CCCalibrationCollection.BTN_CALIBRATION_EDIT_POINT).Execute();
            CalibrationPointEditor editor = (CalibrationPointEditor)ToolWindowManager
                .SearchToolWindow(CalibrationPointEditor.kCalibrationPointEditorId).Control;
            PositionControl position = Find<PositionControl>(editor, "_pickPosition");
            Assert.True(position.Value.AlmostEquals(held.CalibPoints[4].Position));

            // Choosing a point again reuses the open editor.
            CommandBarButton.FromID(CCCalibrationCollection.BTN_CALIBRATION_EDIT_POINT).Execute();
            Assert.Same(editor, ToolWindowManager.SearchToolWindow(CalibrationPointEditor.kCalibrationPointEditorId).Control);
            Assert.True(position.Value.AlmostEquals(held.CalibPoints[4].Position));

            // A set without work objects is not robot-held: the value is kept as given.
            held.WorkObjects.Clear();
            // With no work objects left, Apply stores (0.5, 0.6, 0.7) as given, with no flange
            // transform.
            position.Value = new Vector3(0.5, 0.6, 0.7);
            Find<Button>(editor, "_btnApply").PerformClick();
            Assert.True(held.CalibPoints[4].Position.AlmostEquals(new Vector3(0.5, 0.6, 0.7)));
        }

        [Fact]
        public void RenamingASetKeepsItUnderTheNewNameAndRefusesInvalidNames()
        {
            CCCalibration calib = AddSet("Cal_A", _table);
            AddSet("Cal_B", _table);
            // The root's first child is the Cal_A node.
            TreeNodeCalibration node = (TreeNodeCalibration)OpenExplorer().Nodes[0];

            // A valid rename changes the set in place, keeping its place in the collection, and
            // updates the node text.
            Assert.True(node.TryRename("Renamed"));
            Assert.Equal(new[] { "Renamed", "Cal_B" }, MachiningAddin.CalibrationCollection.Calibrations.Select(c => c.Name));
            Assert.Equal("Renamed", node.Text);

            // Refused names: one starting with a digit, the name of another set, and the name of a
            // work object in the station; each refusal leaves the name and the set unchanged.
            Assert.False(node.TryRename("1bad"));
            Assert.False(node.TryRename("Cal_B"));
            Assert.False(node.TryRename("Fixture"));
            Assert.Equal("Renamed", calib.Name);
            Assert.Same(calib, MachiningAddin.CalibrationCollection.Calibrations[0]);
        }

        [Fact]
        public void DeletingAWorkObjectOrASetRemovesItFromTheCollectionAndTheTree()
        {
            CCCalibration calib = AddSet("Cal_A", _table, _fixture);
            TreeNode setNode = OpenExplorer().Nodes[0];

            // The buttons last made belong to the last work object node and the last set node.
            CommandBarButton.FromID(CCCalibrationCollection.BTN_CALIBRATION_DELETE_WOBJ).Execute();

            Assert.Equal(new[] { _table }, calib.WorkObjects);
            Assert.DoesNotContain(setNode.Nodes.Cast<TreeNode>(), n => n.Text == "Fixture");
            Assert.Equal(6, setNode.Nodes.Count);

            TreeNode root = setNode.Parent;
            // Deleting the set removes it from the collection and its node from the root.
            CommandBarButton.FromID(CCCalibrationCollection.BTN_CALIBRATION_DELETE_CALIBRATION).Execute();
            Assert.Empty(MachiningAddin.CalibrationCollection.Calibrations);
            Assert.Equal(0, root.Nodes.Count);
        }

        [Fact]
        public void ExportWritesAModulePerSetWithPointsInMillimetresAndAProcPerWorkObject()
        {
            AddSet("Cal_A", _table, _fixture);
            AddSet("Cal_B", _fixture);
            // A GUID names a fresh folder so runs don't read each other's files; the folder is
            // deleted at the end.
            string dir = Path.Combine(Path.GetTempPath(), "calib_export_" + Guid.NewGuid().ToString("N"));
            List<string> files;
            string error;

            // ToFiles gives success, the names of the files written and an error text, which the
            // assert shows if writing fails.
            bool written = new CCCalibrationFormatter(MachiningAddin.CalibrationCollection).ToFiles(dir, out files, out error);

            Assert.True(written, error);
            Assert.Equal(new[] { "Cal_A_CalibData.mod", "Cal_B_CalibData.mod" }, files);
            string mod = File.ReadAllText(Path.Combine(dir, "Cal_A_CalibData.mod"));
            Assert.Contains("MODULE Cal_A_CalibData", mod);
            // Positions go out in millimetres: P1 at (0.1, 0.2, 0.3) becomes [100,200,300]. Each
            // point also gets a _c companion, which here sits at the origin.
            Assert.Contains("CONST robtarget Cal_A_P1:=[[100,200,300],", mod);
            Assert.Contains("CONST robtarget Cal_A_P5:=[[500,200,300],", mod);
            Assert.Contains("CONST robtarget Cal_A_P5_c:=[[0,0,0],", mod);
            string points = "Cal_A_P1,Cal_A_P2,Cal_A_P3,Cal_A_P4,Cal_A_P5,Cal_A_P1_c,Cal_A_P2_c,Cal_A_P3_c,Cal_A_P4_c,Cal_A_P5_c";
            // Cal_A has two work objects, so it gets two procedures, Cal_A_1 for Workobject_1 and
            // Cal_A_2 for Fixture, each passing the five points and then the five _c points;
            // carriage returns are dropped so line endings don't matter.
            Assert.Contains("PROC Cal_A_1()\n\t\tCalibWOBJ Workobject_1," + points + ";", mod.Replace("\r", ""));
            Assert.Contains("PROC Cal_A_2()\n\t\tCalibWOBJ Fixture," + points + ";", mod.Replace("\r", ""));
            Assert.Contains("CalibWOBJ Fixture,Cal_B_P1,", File.ReadAllText(Path.Combine(dir, "Cal_B_CalibData.mod")));
            Directory.Delete(dir, true);
        }
    }
}
