/*
 * Edits one calibration point's name and position in a tool window. The control caches the point's
 * node and its parent calibration node, loads values without raising change events, and enables
 * Apply only after a change. Apply checks a changed name, then writes the name and position into
 * the point object. If the set's first work object is robot-held, a position that arrives other
 * than by typing is converted through the flange transform.
 */
using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Process.UIControls;


namespace DRAVEVIO.Robotics.Process.Calibration
{
    public class CalibrationPointEditor : UserControl, IToolWindowCtrl
    {
        public const string kCalibrationPointEditorId = "CalibrationPointEditor";

        private TreeNodeCalibPoint _calibPointNode;

        public TreeNodeCalibPoint CalibPointNode
        {
            get { return _calibPointNode; }
            // Also caches the parent calibration node; assigning null keeps the previously cached
            // parent.
            set 
            {
                _calibPointNode = value;
                if (_calibPointNode!=null)
                {
                    _calibrationNode = _calibPointNode.Parent as TreeNodeCalibration;
                }
            }
        } 

        private TreeNodeCalibration _calibrationNode;

        private GroupBox _gbname;
        private TextBox _tbName;
        private GroupBox _gbPosition;
        private Button _btnClose;
        private Button _btnApply;
        private PositionControl _pickPosition;
        private System.ComponentModel.IContainer components = null;

        public CalibrationPointEditor(TreeNodeCalibPoint  calibPointNode)
        {
            // Assigned before InitializeComponent, which is possible because the setter touches no
            // controls.
            CalibPointNode = calibPointNode;

            InitializeComponent();

            //Position
            SetPositionControlValueWithoutEvent(_pickPosition, _calibPointNode.CalibPoint.Position);

            _tbName.Text = _calibPointNode.Text;

            _btnApply.Enabled = false;
        }

        /// <summary>
        /// Detaching the handler during the write stops a programmatic load from enabling Apply or
        /// being transformed. It also stops ValueChanged from re-entering itself when it writes a
        /// value back.
        /// </summary>
        private void SetPositionControlValueWithoutEvent(PositionControl pc, Vector3 value)
        {
            pc.ValueChanged -= PositionControl_ValueChanged;
            pc.Value = value;
            pc.ValueChanged += PositionControl_ValueChanged;
        }

        private PositionControl _highlightPositionControl;

        private void PositionControl_Enter(object sender, EventArgs e)
        {
            PositionControl pc = sender as PositionControl;
            _highlightPositionControl = pc;

            // Records which control has focus; ValueChanged uses this to tell typed input from
            // other changes.
            pc.BackColor = Color.DarkRed;
        }

        private void PositionControl_Leave(object sender, EventArgs e)
        {
            PositionControl pc = sender as PositionControl;
            _highlightPositionControl = null;
            pc.ResetBackColor();
            pc.ResetForeColor();
        }

        private void PositionControl_ValueChanged(object sender, EventArgs e)
        {
            // Only the first work object is checked; a set without work objects is not robot-held.
            if (_calibrationNode.Calibration.WorkObjects.Count > 0 && _calibrationNode.Calibration.WorkObjects[0].RobotHold)
            {
                PositionControl pc = sender as PositionControl;
  
                // A value changed while the control has focus is kept as typed; any other value is
                // converted and written back without a new event.
                if (pc != _highlightPositionControl)
                {
                    Vector3 globalPos = CalibrationHelper.TransformPointInWobj0RobotHold(pc.Value);
                    SetPositionControlValueWithoutEvent(pc, globalPos);
                }
            }

            _btnApply.Enabled = true;
        }

        private void _btnApply_Click(object sender, EventArgs e)
        {
            if (_tbName.Text != _calibPointNode.Text)
            {
                // Rejects names longer than 14 characters and restores the old name; Apply stays
                // enabled here, unlike in the invalid-name branch.
                if (_tbName.Text.Length > 14)
                {
                    MessageBox.Show("Name is too long (Max 14 charaters).", "Machining Plus", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _tbName.Text = _calibPointNode.Text;
                    return;
                }

                // Only a changed name is checked, so the point never collides with its own current
                // name.
                if (!CalibrationExplorer.Instance.CalibrationCollection.IsValidRapidName(_tbName.Text))
                {
                    MessageBox.Show("Invalid rapid name!", "Machining Plus", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _tbName.Text = _calibPointNode.Text;
                    _btnApply.Enabled = false;
                    return;
                }

                _calibPointNode.CalibPoint.Name = _tbName.Text;
            }     

            // The position is written on every Apply, even when only the name changed.
            _calibPointNode.CalibPoint.Position = _pickPosition.Value;
            _btnApply.Enabled = false;
        }

        #region IToolWindowCtrl Members

        public void UpdateCtrl(TreeNodeCalibPoint calibPointNode)
        {
            CalibPointNode = calibPointNode;

            // Loaded without events, as in the constructor, so a stored robot-held position is not
            // transformed again.
            SetPositionControlValueWithoutEvent(_pickPosition, _calibPointNode.CalibPoint.Position);

            _tbName.Text = _calibPointNode.Text;

            _btnApply.Enabled = false;
        }

        #endregion

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            UIEnvironment.Windows.Remove(tw);
        }

        private void _btnClose_Click(object sender, EventArgs e)
        {
            // Finds the window by kCalibrationPointEditorId, the same string that
            // InitializeComponent gives this control as its Name.
            UIEnvironment.Windows.Remove(ToolWindowManager.SearchToolWindow(kCalibrationPointEditorId));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The name box is created disabled, so the name branch of Apply only acts if code enables
        /// that box.
        /// </summary>
        private void InitializeComponent()
        {
            this._btnApply = new System.Windows.Forms.Button();
            this._btnClose = new System.Windows.Forms.Button();
            this._gbname = new System.Windows.Forms.GroupBox();
            this._tbName = new System.Windows.Forms.TextBox();
            this._gbPosition = new System.Windows.Forms.GroupBox();
            this._pickPosition = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._gbname.SuspendLayout();
            this._gbPosition.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnApply
            // 
            this._btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnApply.Enabled = false;
            this._btnApply.Location = new System.Drawing.Point(116, 118);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(75, 24);
            this._btnApply.TabIndex = 3;
            this._btnApply.Text = "Apply";
            this._btnApply.UseVisualStyleBackColor = true;
            this._btnApply.Click += new System.EventHandler(this._btnApply_Click);
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.Location = new System.Drawing.Point(197, 118);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 24);
            this._btnClose.TabIndex = 4;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // _gbname
            // 
            this._gbname.Controls.Add(this._tbName);
            this._gbname.Dock = System.Windows.Forms.DockStyle.Top;
            this._gbname.Location = new System.Drawing.Point(0, 0);
            this._gbname.Name = "_gbname";
            this._gbname.Size = new System.Drawing.Size(275, 44);
            this._gbname.TabIndex = 1;
            this._gbname.TabStop = false;
            this._gbname.Text = "Name";
            // 
            // _tbName
            // 
            this._tbName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tbName.Enabled = false;
            this._tbName.Location = new System.Drawing.Point(3, 16);
            this._tbName.Name = "_tbName";
            this._tbName.Size = new System.Drawing.Size(269, 20);
            this._tbName.TabIndex = 1;
            // 
            // _gbPosition
            // 
            this._gbPosition.Controls.Add(this._pickPosition);
            this._gbPosition.Dock = System.Windows.Forms.DockStyle.Top;
            this._gbPosition.Location = new System.Drawing.Point(0, 44);
            this._gbPosition.Name = "_gbPosition";
            this._gbPosition.Size = new System.Drawing.Size(275, 68);
            this._gbPosition.TabIndex = 2;
            this._gbPosition.TabStop = false;
            // 
            // _pickPosition
            // 
            this._pickPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pickPosition.ErrorProviderControl = null;
            this._pickPosition.ExpressionErrorString = "Bad Expression";
            this._pickPosition.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pickPosition.LabelText = "Position";
            this._pickPosition.Location = new System.Drawing.Point(3, 16);
            this._pickPosition.MaxValueErrorString = "Value exceeds maximum";
            this._pickPosition.MinValueErrorString = "Value is below minimum";
            this._pickPosition.Name = "_pickPosition";
            this._pickPosition.NumTextBoxes = 3;
            this._pickPosition.ReadOnly = false;
            this._pickPosition.RefCoordSys = null;
            this._pickPosition.ShowLabel = true;
            this._pickPosition.Size = new System.Drawing.Size(269, 34);
            this._pickPosition.TabIndex = 1;
            this._pickPosition.Text = "Position";
            this._pickPosition.VerticalLayout = false;
            this._pickPosition.ValueChanged += new System.EventHandler(this.PositionControl_ValueChanged);
            this._pickPosition.Enter += new System.EventHandler(this.PositionControl_Enter);
            this._pickPosition.Leave += new System.EventHandler(this.PositionControl_Leave);
            // 
            // CalibrationPointEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._btnApply);
            this.Controls.Add(this._gbPosition);
            this.Controls.Add(this._gbname);
            this.Name = kCalibrationPointEditorId;
            this.Size = new System.Drawing.Size(275, 149);
            this._gbname.ResumeLayout(false);
            this._gbname.PerformLayout();
            this._gbPosition.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
