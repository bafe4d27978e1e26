/*
 * Opens the work-envelope editor through the add-in's command on a fresh station and checks the
 * part it creates against reach computed from the robot's Denavit–Hartenberg parameters. The
 * constructor reads these parameters once into _dh. OpenEditor runs the command and fetches the
 * editor from its tool window, and CreateEnvelope clicks create and finds the one part named for
 * the robot. Tests set the base transform, tool, axis-1 range, wrist orientation, opacity and
 * colour, then check the part's placement, bounding box and appearance.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.WorkEnvelope;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using ExampleHost;
using Xunit;

namespace DRAVEVIO.Robotics.Tests
{
    /// <summary>
    /// The WorkEnvelope part: the editor opened from the add-in's tab builds the robot's envelope.
    /// </summary>
    public class WorkEnvelopeTests
    {
        private readonly Station _station;
        /// <summary>
        /// Indexed by joint from 0; the expected reaches below are built from these parameters.
        /// </summary>
        private readonly DenavitHartenbergParameters[] _dh;

        public WorkEnvelopeTests()
        {
            _station = ExampleStation.Open();
            _dh = _station.ActiveTask.Mechanism.GetDenavitHartenbergParameters();
            UIEnvironment.RibbonTabs.Clear();
            UIEnvironment.Windows.Clear();
            MachiningAddin.Initialize();
        }

        private EditorRobotWorkspace OpenEditor()
        {
            CommandBarButton.FromID("BtnSetWorkEnvelope").Execute();
            return (EditorRobotWorkspace)ToolWindowManager.SearchToolWindow("EditorRobotWorkspace").Control;
        }

        private static T Find<T>(Control editor, string name) where T : Control
        {
            return (T)editor.Controls.Find(name, true).Single();
        }

        private Part CreateEnvelope(EditorRobotWorkspace editor)
        {
            Find<Button>(editor, "_btnCreateRobobFwdWorkspace").PerformClick();
            // Single throws if creating twice left two parts, so the second call in the first test
            // proves the first part was replaced.
            return _station.GraphicComponents.OfType<Part>().Single(p => p.Name == "WorkSpace_IRB_6AX");
        }

        /// <summary>
        /// Reach from joint 3 to the wrist point (forearm with its offset), plus a length along the
        /// forearm.
        /// </summary>
        private double Forearm(double extension)
        {
            // The length along the forearm, D plus the extension (for example D + 0.085 with the
            // flange), forms a right triangle with the offset A; the wrist reach is its
            // hypotenuse.
            double d = _dh[3].D + extension;
            return System.Math.Sqrt(d * d + _dh[3].A * _dh[3].A);
        }

        [Fact]
        public void CommandOpensEditorAndCreatePlacesTheFullEnvelopeAtTheRobotBase()
        {
            Matrix4 robotBase = Matrix4.Identity;
            robotBase.Translation = new Vector3(1, 0.5, 0.25);
            _station.ActiveTask.Mechanism.Transform.Matrix = robotBase;
            EditorRobotWorkspace editor = OpenEditor();
            ToolWindow tw = ToolWindowManager.SearchToolWindow("EditorRobotWorkspace");
            Assert.Same(UIEnvironment.RibbonTabs["Addin_CamConvert_ID"], UIEnvironment.ActiveRibbonTab);
            Assert.Equal("tool0", Find<ComboBox>(editor, "_cbTCP").Text);

            CreateEnvelope(editor);
            Part part = CreateEnvelope(editor);

            // Wrist horizontal with tool0: the flange (0.085 m) lengthens the forearm; joint 1
            // turns all the way round.
            Assert.True(part.Transform.GlobalMatrix.AlmostEquals(robotBase));
            // Horizontal reach is A1 + A2 + the forearm, the same in every direction because joint
            // 1 turns all the way round, so x and y span it either side of the base.
            double reach = _dh[1].A + _dh[2].A + Forearm(0.085);
            BoundingBox box = part.GetBoundingBox(true);
            Assert.Equal(1 - reach, box.min.x, 3);
            Assert.Equal(1 + reach, box.max.x, 3);
            Assert.Equal(0.5 - reach, box.min.y, 3);
            Assert.Equal(0.5 + reach, box.max.y, 3);
            // The top is the base height 0.25 plus D0, A2 and the forearm.
            Assert.Equal(0.25 + _dh[0].D + _dh[2].A + Forearm(0.085), box.max.z, 3);

            ToolWindowManager.Hide(tw);
            Assert.Null(ToolWindowManager.SearchToolWindow("EditorRobotWorkspace"));
        }

        [Fact]
        public void LimitedAxis1AndWristDownSweepTheLimitedRangeBelowTheTool()
        {
            EditorRobotWorkspace editor = OpenEditor();
            ComboBox tcp = Find<ComboBox>(editor, "_cbTCP");
            // The tool is chosen by its name from the combo box's RsToolData items.
            tcp.SelectedItem = tcp.Items.Cast<RsToolData>().Single(t => t.Name == "Spindle");
            Find<CheckBox>(editor, "_ckbAxis1Limit").Checked = true;
            RangeSlider range = Find<RangeSlider>(editor, "_rangeSlider1");
            range.MinValue = -90;
            range.MaxValue = 60;
            Find<RadioButton>(editor, "_rbtnWristDown").Checked = true;

            Part part = CreateEnvelope(editor);

            // The wrist point traces the envelope; the tool tip hangs 0.2 + 0.085 m below it.
            Assert.Equal(-0.285, part.Transform.GlobalMatrix.Translation.z, 6);
            double reach = _dh[1].A + _dh[2].A + Forearm(0);
            BoundingBox box = part.GetBoundingBox(true);
            // With axis 1 limited to −90..60, the envelope reaches full extent along −y and +x,
            // but its −x side stays more than 0.1 m short of full reach.
            Assert.Equal(-reach, box.min.y, 3);
            Assert.Equal(reach, box.max.x, 3);
            Assert.True(box.min.x > -reach + 0.1);
            // The whole envelope hangs 0.285 m lower, so its top is lowered by the same amount.
            Assert.Equal(_dh[0].D + _dh[2].A + Forearm(0) - 0.285, box.max.z, 3);
        }

        [Fact]
        public void OpacityAndColourSetInTheEditorReachThePart()
        {
            EditorRobotWorkspace editor = OpenEditor();
            SliderEx opacity = Find<SliderEx>(editor, "_sliderOpacity");
            opacity.Value = 30;
            // The colour is taken from the button's BackColor.
            Find<Button>(editor, "_btnSetWorkspaceColor").BackColor = Color.Red;

            Part part = CreateEnvelope(editor);
            Assert.Equal(Color.Red.ToArgb(), part.Color.ToArgb());
            // The slider reads in percent: 30 becomes an opacity of 0.3.
            Assert.Equal(0.3, part.Opacity, 6);

            // Moving the slider after creation updates the existing part: 80 becomes 0.8.
            opacity.Value = 80;
            Assert.Equal(0.8, part.Opacity, 6);
        }
    }
}
