/*
 * Tool-window panel that gathers the inputs for a robot reach envelope and passes them to the
 * shared RobotWorkspace instance. Picking a controller task fills the robot list; picking a robot
 * fills the tool list and resets the axis-1 slider to that robot's joint-1 limits. The create
 * button packs the selections into WS_Robot, WS_Tool and WS_Limit, then builds and shows the
 * shape. Angles are in degrees in the UI and in radians in the model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;

using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.WorkEnvelope;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public partial class EditorRobotWorkspace : EditorBase, IToolWindowCtrl
    {
        private Quantity m_LengthQuantity = Quantity.Length;
        private Quantity m_AngleQuantity = Quantity.Angle;
        /// <summary>
        /// Singleton shared with every other user of RobotWorkspace.Instance, so its colour,
        /// opacity and limits are not kept per panel.
        /// </summary>
        private RobotWorkspace _workspace = RobotWorkspace.Instance;

        public EditorRobotWorkspace()
        {
            // This call is required by the Windows.Forms UserControl Designer.
            InitializeComponent();

            BuildControls();
        }

        private void BuildControls()
        {
            _rangeSlider1.Enabled = _ckbAxis1Limit.Checked;
            _ucControllerTask.RefreshUI();
            // Starts the slider from the instance's stored opacity, scaled from the 0–1 range to
            // the 0–100 slider range.
            _sliderOpacity.Value = _workspace.Opacity * 100;
        }

        private void UpdateRobots(RsTask rsTask)
        {
            _cbRobot.Items.Clear();
            if (rsTask == null)
                return;
            // Only the task's own mechanism is listed; selecting it raises SelectedIndexChanged,
            // which fills the tool list.
            _cbRobot.Items.Add(rsTask.Mechanism);
            if (_cbRobot.Items.Count > 0)
                _cbRobot.SelectedIndex = 0;
        }

        private void UpdateRobotAxisRange(WS_Robot wsRobot)
        {
            if (wsRobot == null)
                return;
            if (wsRobot.Joints.Count > 0)
            {
                double lower = wsRobot.Joints[0].Lower;
                double upper = wsRobot.Joints[0].Upper;
                // Limits arrive in radians and are shown in degrees; both ends are reset to the
                // full joint range, so any earlier axis-1 restriction is dropped.
                _rangeSlider1.MinLimit = Globals.RadToDeg(lower);
                _rangeSlider1.MinValue = Globals.RadToDeg(lower);
                _rangeSlider1.MaxLimit = Globals.RadToDeg(upper);
                _rangeSlider1.MaxValue = Globals.RadToDeg(upper);
            }
        }

        private void UpdateTCPs(RsTask rsTask)
        {
            _cbTCP.Items.Clear();
            if (rsTask == null)
                return;



            RsDataDeclaration[] rsDataDacls = rsTask.FindDataDeclarationsByType(typeof(RsToolData));
            foreach (RsDataDeclaration rsDataDacl in rsDataDacls)
            {
                RsToolData rsToolData = rsDataDacl as RsToolData;
                _cbTCP.Items.Add(rsToolData);
            }

            if (_cbTCP.Items.Count > 0)
                _cbTCP.SelectedIndex = 0;

        }

        private void _ucControllerTask_RsTaskSelectedIndexChanged(object obj, EventArgs eArgs)
        {
            UpdateRobots(_ucControllerTask.SelectedRsTask);
        }

        private void _cbRobot_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateTCPs(_ucControllerTask.SelectedRsTask);
            if (_cbRobot.SelectedItem != null)
            {
                Mechanism robot = _cbRobot.SelectedItem as Mechanism;
                // Builds a full robot model only to read the joint-1 limits; a mechanism that is
                // not a robot makes WS_Robot throw here.
                WS_Robot ws_robot = new WS_Robot(robot);
                UpdateRobotAxisRange(ws_robot);
            }
        }

        private void _btnCreateRobotFwdWorkspace_Click(object sender, EventArgs e)
        {
            Station stn = Project.ActiveProject as Station;
            if (null == stn)
            {
                MessageBox.Show("No station.");
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            double opacity = _sliderOpacity.Value / 100.0;
            Mechanism robot = _cbRobot.SelectedItem as Mechanism;

            // With no robot selected this receives null, which gives a model with no arms or
            // joints.
            WS_Robot ws_robot = new WS_Robot(robot);
            RsToolData rsToolData = _cbTCP.SelectedItem as RsToolData;
            WS_Tool ws_tool = new WS_Tool(rsToolData);

            WS_Limit ws_limit = new WS_Limit();
            ws_limit.Axis1Limited = _ckbAxis1Limit.Checked;
            // The slider's minimum and maximum in degrees become Axis1Start and Axis1End in
            // radians, so -60 becomes about -1.047.
            ws_limit.Axis1Start = Globals.DegToRad(_rangeSlider1.MinValue);
            ws_limit.Axis1End = Globals.DegToRad(_rangeSlider1.MaxValue);
            ws_limit.WristDown = _rbtnWristDown.Checked;
            ws_limit.WristHorizontal = _rbtnWristHorizontal.Checked;
            _workspace.WSLimit = ws_limit;

            _workspace.Color = _btnSetWorkspaceColor.BackColor;
            // A slider value of 50 becomes opacity 0.5.
            _workspace.Opacity = _sliderOpacity.Value / 100.0;


            _workspace.Create(ws_robot, ws_tool);
            _workspace.Show();
            Cursor.Current = Cursors.Default;
        }

        private void _ckbAxis1Limit_CheckedChanged(object sender, EventArgs e)
        {
            _rangeSlider1.Enabled = _ckbAxis1Limit.Checked;
        }

        private void _sliderOpacity_ValueChanged(object sender, EventArgs e)
        {
            // Applies the opacity to the shared instance at once, without calling Create.
            _workspace.Opacity = _sliderOpacity.Value / 100.0;
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            UIEnvironment.Windows.Remove(tw);
        }

        void IToolWindowCtrl.BeforeShowToolWindow(DRAVEVIO.Robotics.RobotStudio.Environment.ToolWindow tw)
        {
            // Reloads the task list each time the window is about to be shown.
            _ucControllerTask.RefreshUI();
        }

        private void _btnSetWorkspaceColor_MouseDown(object sender, MouseEventArgs e)
        {
            Button btn_clr = sender as Button;
            Point pt_pointInMe = e.Location;
            // Converts the click point to screen coordinates so the colour dialog opens near the
            // pointer.
            Point pt_positionOnScreen = btn_clr.PointToScreen(pt_pointInMe);
            ColorDialogExt cpColorPicker = new ColorDialogExt(pt_positionOnScreen.X, pt_positionOnScreen.Y, null);
            cpColorPicker.AllowFullOpen = true;
            cpColorPicker.Color = btn_clr.BackColor;
            if (cpColorPicker.ShowDialog() == DialogResult.OK)
            {
                // Only an OK result changes the colour; the button's BackColor also stores the
                // colour, which the create handler reads.
                btn_clr.BackColor = cpColorPicker.Color;
                _workspace.Color = btn_clr.BackColor;
            }
        }
    }
}
