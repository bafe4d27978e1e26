/*
 * Shows the calibration collection as a tree in a tool window, through one shared instance.
 * UpdateTreeView rebuilds the tree from CalibrationCollection. A right-click gives the node under
 * the pointer its own popup. Label editing is switched on only on request and is routed to
 * calibration nodes for renaming.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.UIControls;


namespace DRAVEVIO.Robotics.Process.Calibration
{
    public class CalibrationExplorer : UserControl, IToolWindowCtrl
    {
        public const string kCalibrationExplorer = "CalibrationExplorer";

        private static CalibrationExplorer _instance;

        private TreeView _treeView;

        public CCCalibrationCollection CalibrationCollection { get; set; }

        private System.ComponentModel.IContainer components = null;

        private CalibrationExplorer()
        {
            InitializeComponent();

            // Each image's index is its position in this order, 0 to 3.
            ImageList imageList = new ImageList();
            imageList.Images.Add(Resources.Calibrations);
            imageList.Images.Add(Resources.Calibration);
            imageList.Images.Add(Resources.CalibPoint);
            imageList.Images.Add(Resources.WorkObject);
            _treeView.ImageList = imageList;
        }

        public static CalibrationExplorer Instance
        {
            get 
            {
                // Created on first access and reused afterwards, so every caller shares the same
                // CalibrationCollection.
                if (_instance == null)
                    _instance = new CalibrationExplorer();

                return _instance;
            }
        }

        private void _treeView_MouseDown(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            TreeNode node = _treeView.GetNodeAt(e.Location);
            if (node != null)
            {
                // Selecting on any button press makes a right-click act on the node under the
                // pointer, not on the previous selection.
                _treeView.SelectedNode = node;

                // The node must be a TreeNodeCalib for this call to succeed.
                if (e.Button == MouseButtons.Right)
                {
                    (node as TreeNodeCalib).OnPopup(_treeView.PointToScreen(e.Location));

                }
            }
            Cursor.Current = Cursors.Default;
        }

        #region IToolWindowCtrl Members

        public void LabelEdit()
        {
            _treeView.LabelEdit = true;
        }


        public void UpdateTreeView()
        {
            // Discards all nodes and builds a fresh tree, so expansion state is lost; ExpandAll
            // then opens every level.
            _treeView.Nodes.Clear();
            TreeNodeCalibrationCollection node = TreeNodeCalibrationCollection.Create(CalibrationCollection);
            _treeView.Nodes.Add(node);
            _treeView.ExpandAll();
        }
        #endregion

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            UIEnvironment.Windows.Remove(tw);
        }

        private void _treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Editing is switched off after each edit, so only another LabelEdit call enables the
            // next one.
            _treeView.LabelEdit = false;
            if (e.Label != null)
            {
                if (e.Node is TreeNodeCalibration)
                {
                    // A refused rename cancels the edit so the node keeps its old text; edits on
                    // other node types are accepted as typed.
                    if (!(e.Node as TreeNodeCalibration).TryRename(e.Label))
                    {
                        e.CancelEdit = true;
                    }
                }
            }
            else
            {
                // A null label means the edit was cancelled or left the text unchanged.
                e.CancelEdit = true;
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._treeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // _treeView
            // 
            this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeView.Location = new System.Drawing.Point(0, 0);
            this._treeView.Name = "_treeView";
            this._treeView.Size = new System.Drawing.Size(240, 150);
            this._treeView.TabIndex = 0;
            this._treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this._treeView_AfterLabelEdit);
            this._treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this._treeView_MouseDown);
            // 
            // CalibrationExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._treeView);
            this.Name = kCalibrationExplorer;
            this.Size = new System.Drawing.Size(240, 150);
            this.ResumeLayout(false);
        }
    }
}
