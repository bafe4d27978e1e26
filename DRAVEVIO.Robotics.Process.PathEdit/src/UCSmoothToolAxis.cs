/*
 * Builds a tool window that smooths tool orientation across a continuous run of selected robot
 * instructions, using checked rows as key nodes between which Euler ZYX angles are linearly
 * interpolated. ReloadData reads the selection from TargetListView, fills the checkbox list and
 * either enables editing or covers the control with a translucent mask and message. SmoothToolAxis
 * fills _orientations per node, then writes one matrix per target into PathEdit.PreviewMatrices,
 * which the preview, apply and row-selection handlers all read. The Nodes setter must run before
 * smoothing, because it sizes the data that _orientations and the list rows index into.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class UCSmoothToolAxis : UserControl, IToolWindowCtrl     
    {
        public static string CAPTION = App.Resources.MenuSmoothToolAxis;
        public const string ID = "SmoothToolAxis";

        private ToolWindow _toolWindow = null;
        private PathEdit _pathEdit;
        public PathEdit PathEdit
        {
            get { return _pathEdit; }
            set { _pathEdit = value; }
        }
        private UCTargetListView _targetListView;
        public UCTargetListView TargetListView
        {
            get { return _targetListView; }
            set { _targetListView = value; }
        }

        /// <summary>
        /// Assigning Nodes also replaces PathEdit.PreviewMatrices: with each target's current
        /// matrix for a non-empty list, or with null for an empty or null one.
        /// </summary>
        private List<RobotInstructionNode> _nodes;
        public List<RobotInstructionNode> Nodes
        {
            get
            {
                return _nodes;
            }
            set
            {
                _nodes = value;
                if (_nodes != null && _nodes.Count > 0)
                {
                    List<Matrix4> mats = new List<Matrix4>();
                    foreach(RobotTarget target in PathEdit.GetRobotTargets(_nodes))
                    {
                        mats.Add(target.MatInActiveWobj);
                    }
                    PathEdit.PreviewMatrices = mats;
                }
                else
                {
                    PathEdit.PreviewMatrices = null;
                }
            }
        }

        /// <summary>
        /// One Euler ZYX triple per node, indexed like Nodes and the list rows; ReloadData
        /// reallocates it on each reload.
        /// </summary>
        private Vector3[] _orientations;
        private TransparentPanel _maskPanel;
        private Label _infoLabel;

        private Button _dynamicPreviewButton;
        private Button _applyButton;
        private Button _closeButton;
        private ColumnHeader columnHeader1;
        private ListView _listView;
        private Label label4;
        private IContainer components = null;

        public Action ViewDidClose { get; set; }

        /// <summary>
        /// The mask panel and info label are added before InitializeComponent, so they sit earlier
        /// in Controls and therefore above the designer controls when made visible.
        /// </summary>
        public UCSmoothToolAxis()
        {
            _maskPanel = new TransparentPanel();
            _maskPanel.Dock = DockStyle.Fill;
            _maskPanel.BackColor = Color.Black;
            _maskPanel.Alpha = 60;
            Controls.Add(_maskPanel);
            _maskPanel.Visible = false;

            _infoLabel = new Label();
            _infoLabel.Dock = DockStyle.Fill;
            _infoLabel.BackColor = Color.Transparent;
            Controls.Add(_infoLabel);
            _infoLabel.Visible = false;

            InitializeComponent();

            this.label4.Text = App.Resources.SelectedTargets;
            this._dynamicPreviewButton.Text = App.Resources.DynamicPreview;
            this._applyButton.Text = App.Resources.Apply;
            this._closeButton.Text = App.Resources.Close;
        }

        public void ReloadData()
        {
            // The Nodes setter also pushes the target matrices into the preview, so the preview
            // is reset on every reload, even when editing is then disabled.
            Nodes = TargetListView.GetSelectedInstructionsContinuous();
            int targetNumber = Nodes.Count;
            _orientations = new Vector3[targetNumber];
            // Interpolation needs at least one node between two anchors, so two or fewer nodes
            // leave nothing to smooth.
            if (targetNumber <= 2)
            {
                DisableEdit("Please select more than 2 robot instruction nodes!");
            }
            else if (!TargetListView.IsSelectedRowsContinuous())
            {
                DisableEdit("Please ensure the selected rows are continuous!");
            }
            else
            {
                EnableEdit();
                // Suppresses _listView_ItemChecked while rows are filled, so setting Checked from
                // KeyNode does not write back to the nodes.
                _listViewCreating = true;

                _listView.Items.Clear();
                foreach (RobotInstructionNode node in Nodes)
                {
                    ListViewItem item = _listView.Items.Add(node.Name);
                    if (node.KeyNode) item.Checked = true;
                    else item.Checked = false;
                }

                _listViewCreating = false;
            }
            // The caption is updated even when editing was disabled; a count of 1 only reaches
            // here through the disabled branch.
            if (_toolWindow != null)
            {
                if (targetNumber == 1)
                    _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, _nodes[0].Name);
                else if (targetNumber > 1)
                    _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, "Multiple");
                else
                    _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, "None Selection");
            }
        }

        private void DisableEdit(string msg)
        {
            _maskPanel.Visible = true;
            _infoLabel.Visible = true;
            _infoLabel.Text = msg;
        }

        private void EnableEdit()
        {
            _maskPanel.Visible = false;
            _infoLabel.Visible = false;
        }

        #region IToolWindowCtrl
        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            _toolWindow = tw;
        }

        /// <summary>
        /// Removes the window from the environment before notifying ViewDidClose.
        /// </summary>
        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            UIEnvironment.Windows.Remove(tw);

            if (ViewDidClose != null)
                ViewDidClose();
        }
        #endregion

        /// <summary>
        /// Only Target1 of the two anchor nodes is read, and only the strictly inner indices are
        /// written, so the anchors keep the orientations set by the caller.
        /// </summary>
        private void SmoothToolAxis(List<RobotInstructionNode> nodes, int startIndex, int endIndex)
        {
            Matrix4 start_mat = nodes[startIndex].Target1.MatInActiveWobj;
            Matrix4 end_mat = nodes[endIndex].Target1.MatInActiveWobj;
            // This is the angle step per node. Example: Z goes from 0 to 30 over endIndex -
            // startIndex = 3, so diff.Z = 10 and the inner nodes get 10 and 20. Each angle goes
            // the short way round: from -175 to 175 degrees the step is -10/3, across ±180.
            Vector3 diff = end_mat.EulerZYX - start_mat.EulerZYX;
            Func<double, double> shortWay = angle => System.Math.IEEERemainder(angle, 2 * System.Math.PI);
            // IEEERemainder returns a value between -π and π, so the per-node step never exceeds
            // half a turn divided by the segment length.
            diff = new Vector3(shortWay(diff.x), shortWay(diff.y), shortWay(diff.z)) / (endIndex - startIndex);
            for (int i = startIndex + 1; i < endIndex; i++)
            {
                RobotInstructionNode node = nodes[i];
                _orientations[i] = start_mat.EulerZYX + diff * (i - startIndex);
            }
        }

        /// <summary>
        /// Row 0 and the last row always act as anchors whether checked or not. Example with 6
        /// nodes and rows 2 and 4 checked: segments 0–2 and 2–4 are interpolated, then 4–5, which
        /// has no inner node and changes nothing.
        /// </summary>
        private void SmoothToolAxis()
        {
            int startIndex = 0;
            // Seeding every entry first keeps anchor nodes at their own orientation, since the
            // segment method never writes its end indices.
            for (int i = 0; i < Nodes.Count; i++)
            {
                _orientations[i] = Nodes[i].Target1.MatInActiveWobj.EulerZYX;
            }
            for (int i = 1; i < Nodes.Count; i++)
            {
                if (_listView.Items[i].Checked)
                {
                    SmoothToolAxis(Nodes, startIndex, i);
                    startIndex = i;
                }
            }
            // Covers the tail after the last checked row; when the last row itself is checked,
            // startIndex already equals Count - 1 and this is skipped.
            if (Nodes.Count - 1 - startIndex > 0)
                SmoothToolAxis(Nodes, startIndex, Nodes.Count - 1);

            List<Matrix4> newOrientMatrices = new List<Matrix4>();
            // Every target of a node receives that node's interpolated angles, while its position
            // comes from the target's own matrix, so PreviewMatrices has one entry per target, not
            // per node.
            for (int i = 0; i < Nodes.Count; i++)
            {
                foreach (RobotTarget target in Nodes[i].Targets)
                {
                    Matrix4 newOrientMatrix = target.MatInActiveWobj;
                    newOrientMatrix.EulerZYX = _orientations[i];
                    newOrientMatrices.Add(newOrientMatrix);
                }
            }
            PathEdit.PreviewMatrices = newOrientMatrices;
        }

        /// <summary>
        /// Recomputes the smoothed matrices and plays them as a preview; nothing is written to the
        /// targets here.
        /// </summary>
        private void _dynamicPreviewButton_Click(object sender, EventArgs e)
        {
            SmoothToolAxis();

            List<RobotTarget> tcpTargets = PathEdit.GetRobotTargets(Nodes);
            PathEdit.DynamicPreview(PathEdit.PreviewMatrices);
            
        }

        /// <summary>
        /// Recomputes the smoothed matrices and hands them to PathEdit with the targets of Nodes,
        /// in the same target order used when PreviewMatrices was built.
        /// </summary>
        private void _applyButton_Click(object sender, EventArgs e)
        {
            SmoothToolAxis();

            List<RobotTarget> tcpTargets = PathEdit.GetRobotTargets(Nodes);
            PathEdit.ApplyPositionSmoothing(tcpTargets, PathEdit.PreviewMatrices);
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            if (_toolWindow != null)
                ToolWindowManager.Hide(_toolWindow);
        }

        private bool _listViewCreating = false;

        /// <summary>
        /// Row index equals node index because ReloadData adds one row per node in order.
        /// </summary>
        private void _listView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (!_listViewCreating)
            {
                Nodes[e.Item.Index].KeyNode = e.Item.Checked;
            }
        }

        private void _listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only on a single selected row; multiple or empty selection does nothing.
            if (_listView.SelectedIndices.Count == 1)
            {
                int index = _listView.SelectedIndices[0];
                // PreviewMatrices holds one matrix per target: the row's node shows its first target.
                if (PathEdit.PreviewMatrices != null)
                    PathEdit.MoveToolPart(PathEdit.PreviewMatrices[PathEdit.FirstTargetIndex(Nodes, index)]);
            }
        }

        /// <summary>
        /// Disposes designer components only on explicit disposal; the base call handles the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the check-box list sits above the preview button, with Apply and Close
        /// to its lower right; localized texts set in the constructor replace the literal texts
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this._dynamicPreviewButton = new Button();
            this._applyButton = new Button();
            this._closeButton = new Button();
            this._listView = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.label4 = new Label();
            this.SuspendLayout();
            // 
            // _dynamicPreviewButton
            // 
            this._dynamicPreviewButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._dynamicPreviewButton.Location = new Point(7, 316);
            this._dynamicPreviewButton.Name = "_dynamicPreviewButton";
            this._dynamicPreviewButton.Size = new Size(295, 23);
            this._dynamicPreviewButton.TabIndex = 15;
            this._dynamicPreviewButton.Text = "Dynamic Preview";
            this._dynamicPreviewButton.UseVisualStyleBackColor = true;
            this._dynamicPreviewButton.Click += new EventHandler(this._dynamicPreviewButton_Click);
            // 
            // _applyButton
            // 
            this._applyButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._applyButton.Location = new Point(146, 346);
            this._applyButton.Name = "_applyButton";
            this._applyButton.Size = new Size(75, 23);
            this._applyButton.TabIndex = 14;
            this._applyButton.Text = "Apply";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new EventHandler(this._applyButton_Click);
            // 
            // _closeButton
            // 
            this._closeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._closeButton.Location = new Point(227, 346);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new Size(75, 23);
            this._closeButton.TabIndex = 13;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new EventHandler(this._closeButton_Click);
            // 
            // _listView
            // 
            this._listView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._listView.CheckBoxes = true;
            this._listView.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
            this._listView.FullRowSelect = true;
            this._listView.HeaderStyle = ColumnHeaderStyle.None;
            this._listView.Location = new Point(7, 27);
            this._listView.Name = "_listView";
            this._listView.Size = new Size(295, 283);
            this._listView.TabIndex = 16;
            this._listView.UseCompatibleStateImageBehavior = false;
            this._listView.View = View.Details;
            this._listView.ItemChecked += new ItemCheckedEventHandler(this._listView_ItemChecked);
            this._listView.SelectedIndexChanged += new EventHandler(this._listView_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 250;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(8, 8);
            this.label4.Name = "label4";
            this.label4.Size = new Size(87, 13);
            this.label4.TabIndex = 17;
            this.label4.Text = "Selected targets:";
            // 
            // UCSmoothToolAxis
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this._listView);
            this.Controls.Add(this._dynamicPreviewButton);
            this.Controls.Add(this._applyButton);
            this.Controls.Add(this._closeButton);
            this.Name = "UCSmoothToolAxis";
            this.Size = new Size(310, 379);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
