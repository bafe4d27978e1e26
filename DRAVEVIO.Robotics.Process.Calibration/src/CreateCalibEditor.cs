/*
 * Tool-window editor that builds a new calibration from a name, five point positions and a set of
 * checked work objects. Init fills the form with a fresh valid name, zeroed points and the work
 * objects whose RobotHold flag matches the editor's mode, kept in a list index-aligned with the
 * list box. Create stays disabled until at least one work object is checked. Clicking it adds a
 * calibration to the collection, refreshes the explorer tree and calls Init again to reset the
 * form. In robot-hold-work-object mode, a point value changed outside the focused control is
 * transformed and written back with the change event detached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    public partial class CreateCalibEditor : UserControl, IToolWindowCtrl
    {
        /// <summary>
        /// Tool window IDs, one per mode; the close button picks one from _robotHoldWobj.
        /// </summary>
        public const string kCalibrationCreateEditorIdRobotHoldWobj = "CalibrationCreateEditorIdRobotHoldWobj";
        public const string kCalibrationCreateEditorIdRobotHoldTool = "CalibrationCreateEditorIdRobotHoldTool";
        private bool _robotHoldWobj;
        private PositionControl[] _positionControls;
        /// <summary>
        /// The position control that has focus, or null; edits arriving in this control are not
        /// transformed.
        /// </summary>
        private PositionControl _highlightPositionControl;
        private CCCalibrationCollection _calibrationCollection;
        /// <summary>
        /// Parallel to _wobjListBox.Items: entry i is the work object shown as item i, which lets
        /// Create map CheckedIndices back to objects.
        /// </summary>
        private List<RsWorkObject> _wobjList;
        public CreateCalibEditor(CCCalibrationCollection calibrationCollection, bool robotHoldWobj)
        {
            InitializeComponent();
            //Set texts
            _gbName.Text = App.Resources.Name;
            _positonZone.Text = App.Resources.PointPosition;
            _gbwobjs.Text = App.Resources.WorkObject;
            _btnCreate.Text = App.Resources.Create;
            _btnClose.Text = App.Resources.Close;
            _calibrationCollection = calibrationCollection;
            _robotHoldWobj = robotHoldWobj;
            // ItemCheck is added on top of the designer's SelectedIndexChanged hook, so a click
            // that checks or unchecks updates Create at once.
            _wobjListBox.ItemCheck += new ItemCheckEventHandler(EnableCreate);
            Init();
        }
        /// <summary>
        /// Runs from the constructor and after every Create attempt, so it rebuilds all state: the
        /// name is replaced, points return to zero and both lists are refilled.
        /// </summary>
        private void Init()
        {
            _tbName.Text = _calibrationCollection.GetValidRapidName("Calib", "_", 1);
            _positionControls = new PositionControl[] { _pt1, _pt2, _pt3, _pt4, _pt5 };
            for (int i = 0; i < _positionControls.Length; i++)
            {
                PositionControl pc = _positionControls[i];
                pc.LabelText = "CalibPoint" + (i + 1);
                // Zeroed with the change handler detached, so the reset values are not
                // transformed.
                SetPositionControlValueWithoutEvent(pc, new Vector3(0, 0, 0));             
            }
            _wobjList = new List<RsWorkObject>();
            FillList();
            // Disabled because the refilled list has nothing checked.
            _btnCreate.Enabled = false;
        }
        /// <summary>
        /// Detaching the handler around the assignment keeps the write from re-entering
        /// PositionControl_ValueChanged, which itself calls this method.
        /// </summary>
        private void SetPositionControlValueWithoutEvent(PositionControl pc, Vector3 value)
        {
            pc.ValueChanged -= new EventHandler(PositionControl_ValueChanged);
            pc.Value = value;
            pc.ValueChanged += new EventHandler(PositionControl_ValueChanged);
        }
        private void PositionControl_ValueChanged(object sender, EventArgs e)
        {
            if (_robotHoldWobj)
            {
                PositionControl pc = sender as PositionControl;
                // A value typed into the focused control stays as entered; only changes arriving
                // while the control is not focused are transformed.
                if(pc != _highlightPositionControl)
                {
                    Vector3 value = CalibrationHelper.TransformPointInWobj0RobotHold(pc.Value);
                    SetPositionControlValueWithoutEvent(pc, value);
                }
            }
        }
        private void _btnCreate_Click(object sender, EventArgs e)
        {
            // A rejected name disables Create; it turns back on when the list box selection or an
            // item's check changes.
            if (!_calibrationCollection.IsValidRapidName(_tbName.Text))
            {
                MessageBox.Show("Invalid rapid name!", "Machining Plus", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _btnCreate.Enabled = false;
                return;
            }
            try
            {
                RsWorkObject wobj0 = StationEntity.GetWorkObject(Station.ActiveStation.ActiveTask, "wobj0");
                // The calibration joins the collection before its points and work objects are
                // filled in.
                CCCalibration calib = new CCCalibration(_tbName.Text);
                _calibrationCollection.Add(calib);
                // Writes one point per position control into CalibPoints[0..4], so CalibPoints
                // must hold at least five entries; each point takes a name the collection
                // generates from "CalibPoint".
                for (int i = 0; i < _positionControls.Length; i++)
                {
                    calib.CalibPoints[i] = new CCCalibPoint(_calibrationCollection.GetValidRapidName("CalibPoint", "_", 1));
                    calib.CalibPoints[i].Position = _positionControls[i].Value;
                }
                calib.WorkObjects = new List<RsWorkObject>();
                // CheckedIndices index straight into _wobjList because FillList adds to both lists
                // in the same order.
                foreach (int index in _wobjListBox.CheckedIndices)
                {
                    calib.WorkObjects.Add(_wobjList[index]);
                }
                CalibrationExplorer.Instance.UpdateTreeView();
            }
            catch (Exception ex)
            {
                // A failure is only logged; the form is still reset by Init below.
                Logger.AddMessage(new LogMessage("Create calibration failed: " + ex.ToString(), LogMessageSeverity.Error));
            }
            finally{}
            // Resets the form after success and failure alike, clearing the entered points and
            // checks.
            Init();
        }
        /// <summary>
        /// Wired to SelectedIndexChanged and ItemCheck; during ItemCheck the count is adjusted by
        /// the pending change, since CheckedItems is not yet updated.
        /// </summary>
        private void EnableCreate(object sender, EventArgs e)
        {
            int count = _wobjListBox.CheckedItems.Count;
            ItemCheckEventArgs ice = e as ItemCheckEventArgs;
            // Example: one item checked and the user unchecks it gives count = 1 + (0 - 1) = 0, so
            // Create turns off; checking a second item gives 1 + (1 - 0) = 2.
            if (ice != null)
                count += (ice.NewValue != CheckState.Unchecked ? 1 : 0) - (ice.CurrentValue != CheckState.Unchecked ? 1 : 0);
            if(count > 0)
                _btnCreate.Enabled = true;
            else
                _btnCreate.Enabled = false;
        }
        /// <summary>
        /// Returns the parent of the first station attachment whose child equals rw when that
        /// parent is a Part; attachments with a null parent or child are skipped, and null is
        /// returned when none matches.
        /// </summary>
        private Part FindAttachedPartForWobj(RsWorkObject rw)
        {
            AttachmentCollection ac = Station.ActiveStation.Attachments;
            foreach (Attachment attach in ac)
            {
                if (attach.AttachmentParent != null && attach.AttachmentChild != null)
                {
                    ProjectObject po = attach.AttachmentParent;
 
                    if ((attach.AttachmentChild.Equals(rw))
                        && (po is Part))
                    {
                        return po as Part;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Builds the list label: the work object's name alone, or followed by "( Attacheded to:"
        /// plus the attached part's name and "; )" when a part is found.
        /// </summary>
        private string GetWobjName(RsWorkObject wobj)
        {
            string name = string.Empty;
            Part po = FindAttachedPartForWobj(wobj);
            if (po != null)
                name = wobj.Name + "( Attacheded to:" + po.Name + "; )";
            else
                name = wobj.Name;
            return name;
        }
        private void FillList()
        {
            _wobjListBox.Items.Clear();
            _wobjList.Clear();
            // Work objects from every task are gathered first, then filtered by mode.
            List<RsTask> tasks = StationEntity.GetAllTasks();
            List<RsWorkObject> wobjList = new List<RsWorkObject>();
            foreach (RsTask task in tasks)
            {
                wobjList.AddRange(StationEntity.GetAllWorkObjects(task));
            }
            RsWorkObject wobj;
            if (_robotHoldWobj)
            {
                foreach (RsWorkObject rw in wobjList)
                {
                    wobj = rw;
                    // Names are compared lower-cased, so "wobj0" in any casing is left out; this
                    // branch keeps only work objects with RobotHold set.
                    if (wobj.Name.ToLower() != "wobj0"
                        && wobj.RobotHold)
                    {
                        _wobjListBox.Items.Add(GetWobjName(wobj));
                        _wobjList.Add(wobj);
                    }
                }
            }
            else
            {
                foreach (RsWorkObject rw in wobjList)
                {
                    wobj = rw;
                    // Same filter, keeping only work objects with RobotHold cleared.
                    if (wobj.Name.ToLower() != "wobj0"
                        && !wobj.RobotHold)
                    {
                        _wobjListBox.Items.Add(GetWobjName(wobj));
                        _wobjList.Add(wobj);
                    }
                }
            }
        }
        private void PositionControl_Enter(object sender, EventArgs e)
        {
            PositionControl pc = sender as PositionControl;
            _highlightPositionControl = pc;
            // A dark red background marks the focused control; Leave resets both back and fore
            // colors.
            pc.BackColor = Color.DarkRed;
        }
        private void PositionControl_Leave(object sender, EventArgs e)
        {
            PositionControl pc = sender as PositionControl;
            // Clearing it lets later value changes in this control be transformed again.
            _highlightPositionControl = null;
            pc.ResetBackColor();
            pc.ResetForeColor();
        }
        private void _btnClose_Click(object sender, EventArgs e)
        {
            string windowID = _robotHoldWobj ? kCalibrationCreateEditorIdRobotHoldWobj : kCalibrationCreateEditorIdRobotHoldTool;
            // Removes the window registered under this editor's mode ID.
            UIEnvironment.Windows.Remove(ToolWindowManager.SearchToolWindow(windowID));
        }
        #region IToolWindowCtrl Members
        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
        }
        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            // A hidden window is removed from the environment rather than kept for reuse.
            UIEnvironment.Windows.Remove(tw);
        }

        #endregion
    }
}
