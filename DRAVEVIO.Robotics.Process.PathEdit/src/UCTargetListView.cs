/*
 * Lists the instructions of one operation or one operation group, with a path player below the
 * list and a context menu that opens edit panels. Update fetches the OperationData through
 * PathEdit.Delegate, keeps its robot path, work object and tool, passes the targets to the
 * selection and the player, and then rebuilds the rows. Each row is mapped back to its node
 * through the row's Tag. When the selection changes, PathEdit is told and every open edit panel,
 * found by its tool window id, is reloaded. Insert and delete work through PathEdit and then call
 * Update again, which rebuilds every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// The instruction list of an operation: one row per RobotInstructionNode of its robot path,
    /// the row's Tag being the node's index in RobotPath. The path player sits below the list, and
    /// the list's context menu opens the edit panels on the selected rows.
    /// </summary>
    public class UCTargetListView : UserControl, IToolWindowCtrl
    {
        /// <summary>
        /// What the list shows: a group of operations or one operation.
        /// </summary>
        public enum ActionObjectType
        {
            /// <summary>
            /// Update chooses this value when operationIndex is negative, for example -1.
            /// </summary>
            OperationGroup,
            Operation
        }

        /// <summary>
        /// The same ids are used both to open these panels and to look them up again when the
        /// selection changes.
        /// </summary>
        public const string SET_TOOL_CONTACT_ID = "SetToolContact";
        public const string ROTATE_TOOL_CONTACT_ID = "RotateToolContact";

        private DataGridView _dataGrid;
        private UCPathPlayer _player;
        private ContextMenuStrip _menu;
        /// <summary>
        /// Replaced by the list from OperationData on each Update; the player is given that same
        /// list.
        /// </summary>
        private List<RobotInstructionNode> _robotPath = new List<RobotInstructionNode>();

        public UCTargetListView()
        {
            _dataGrid = new DataGridView();
            _dataGrid.Dock = DockStyle.Fill;
            _dataGrid.AllowUserToAddRows = false;
            _dataGrid.AllowUserToDeleteRows = false;
            // Users cannot edit or add cells in the grid; every change goes through the context
            // menu.
            _dataGrid.ReadOnly = true;
            _dataGrid.RowHeadersVisible = false;
            _dataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _dataGrid.Columns.Add("Instruction", App.Resources.ColumnInstruction);
            _dataGrid.Columns.Add("Motion", App.Resources.ColumnMotion);
            _dataGrid.Columns.Add("Speed", App.Resources.ColumnSpeed);
            _dataGrid.Columns.Add("ContactHeight", App.Resources.ColumnCH);
            _dataGrid.Columns.Add("State", App.Resources.ColumnState);
            _dataGrid.SelectionChanged += _dataGrid_SelectionChanged;

            _menu = new ContextMenuStrip();
            // Each menu action reads the selected nodes, in row order, at the moment it is
            // clicked.
            _menu.Items.Add(App.Resources.MenuSetPosition, null, (s, e) => PathEdit.SetPosition(PathEdit.GetRobotTargets(SelectedInstructions)));
            _menu.Items.Add(App.Resources.JumpTo, null, (s, e) => JumpTo(SelectedInstructions));
            _menu.Items.Add(App.Resources.MenuJumpHome, null, (s, e) => PathEdit.JumpHome());
            _menu.Items.Add(App.Resources.MenuSetSpeed, null, (s, e) => ShowSetSpeed());
            _menu.Items.Add(App.Resources.MenuSmoothToolAxis, null, (s, e) => ShowSmoothToolAxis());
            _menu.Items.Add(App.Resources.MenuSetToolContact, null, (s, e) => ShowSetToolContact(false));
            _menu.Items.Add(App.Resources.MenuSmoothToolContactHeight, null, (s, e) => ShowSetToolContact(true));
            _menu.Items.Add(App.Resources.MenuRotateToolContact, null, (s, e) => ShowRotateToolContact(false));
            _menu.Items.Add(App.Resources.MenuSmoothRotationAroundToolContact, null, (s, e) => ShowRotateToolContact(true));
            _menu.Items.Add(App.Resources.MenuSmoothPosition, null, (s, e) => ShowSetPositionSmooth());
            _menu.Items.Add(App.Resources.MenuInsertBelow, null, (s, e) => InsertBelow());
            _menu.Items.Add(App.Resources.MenuDelete, null, (s, e) => DeleteSelected());
            // UpdateForLockStatus later detaches and reattaches this menu depending on Enabled.
            _dataGrid.ContextMenuStrip = _menu;

            _player = new UCPathPlayer();
            _player.Dock = DockStyle.Bottom;
            _player.ValueChanged += _player_ValueChanged;

            Controls.Add(_dataGrid);
            Controls.Add(_player);
        }

        public PathEdit PathEdit { get; set; }

        public string Caption
        {
            get { return App.Resources.PathEditor; }
        }

        public string OperationGroup { get; private set; }

        public int OperationIndex { get; private set; }

        public ActionObjectType ActionObject { get; private set; }

        /// <summary>
        /// The shown operation's robot path; row Tags index it.
        /// </summary>
        public List<RobotInstructionNode> RobotPath
        {
            get { return _robotPath; }
        }

        public RsWorkObject WorkObject { get; private set; }

        public RsToolData ToolData { get; private set; }

        public DataGridView DataGrid
        {
            get { return _dataGrid; }
        }

        /// <summary>
        /// The nodes in row order.
        /// </summary>
        public List<RobotInstructionNode> CurrentInstructions
        {
            // Each row's Tag, cast to int, picks its node from _robotPath.
            get { return _dataGrid.Rows.Cast<DataGridViewRow>().Select(row => _robotPath[(int)row.Tag]).ToList(); }
        }

        /// <summary>
        /// Shows an operation (index >= 0) or a group: reads its robot path, work object and tool
        /// through the PathEdit's delegate and fills the rows. The list has no operation combo box,
        /// so updateComboBox changes nothing.
        /// </summary>
        public void Update(string operationGroup, int operationIndex, bool updateComboBox)
        {
            OperationGroup = operationGroup;
            OperationIndex = operationIndex;
            ActionObject = operationIndex >= 0 ? ActionObjectType.Operation : ActionObjectType.OperationGroup;
            // With no delegate or no data, the list is empty, and the work object and tool fall
            // back to the active task's.
            OperationData data = PathEdit.Delegate == null ? null
                : PathEdit.Delegate.GetOperationData(operationGroup, operationIndex);
            RsTask task = Station.ActiveStation.ActiveTask;
            _robotPath = data != null ? data.RobotPath : new List<RobotInstructionNode>();
            WorkObject = data != null && data.WorkObject != null ? data.WorkObject : task.ActiveWorkObject;
            ToolData = data != null && data.ToolData != null ? data.ToolData : task.ActiveTool;
            // The selection receives the targets of the whole path, not only the selected rows.
            CCSelection.ActiveSelection.Targets = PathEdit.GetRobotTargets(_robotPath);
            CCSelection.ActiveSelection.ActiveWobj = WorkObject;
            _player.RobotPath = _robotPath;
            // Always a full rebuild, so any earlier selection is gone afterwards.
            UpdateListViewItems(null);
        }

        /// <summary>
        /// Refreshes the rows of the given RobotPath indexes; null rebuilds every row.
        /// </summary>
        public void UpdateListViewItems(List<int> indexes)
        {
            // Rebuild: every row is recreated from _robotPath, in path order.
            if (indexes == null)
            {
                _dataGrid.Rows.Clear();
                for (int i = 0; i < _robotPath.Count; i++)
                {
                    // The row is whole before it joins the grid: a shown grid selects a new row,
                    // and the selection handler reads its Tag.
                    DataGridViewRow row = new DataGridViewRow { Tag = i };
                    row.CreateCells(_dataGrid);
                    FillRow(row);
                    _dataGrid.Rows.Add(row);
                }
                // Leaves no row selected once the rebuild is done.
                _dataGrid.ClearSelection();
                return;
            }
            // Partial refresh: with indexes {2, 5}, only the rows tagged 2 and 5 are filled again;
            // indexes with no matching row are ignored.
            foreach (DataGridViewRow row in _dataGrid.Rows)
            {
                if (indexes.Contains((int)row.Tag))
                    FillRow(row);
            }
        }

        private void FillRow(DataGridViewRow row)
        {
            RobotInstructionNode node = _robotPath[(int)row.Tag];
            row.Cells[0].Value = node.Name;
            row.Cells[1].Value = node.MotionType.ToString();
            // Uses the SpeedInfo name when one is set, otherwise the stored SpeedName.
            row.Cells[2].Value = node.SpeedInfo != null ? node.SpeedInfo.Name : node.SpeedName;
            // Shows at most three decimals, so 1.23456 becomes "1.235" and 2 becomes "2".
            row.Cells[3].Value = node.ToolContactHeight.ToString("0.###");
            // The state column shows the first target's ErrorType, or stays empty when there is no
            // first target.
            row.Cells[4].Value = node.Target1 != null ? node.Target1.ErrorType.ToString() : string.Empty;
        }

        /// <summary>
        /// Refills every column of every row, not only the speed column.
        /// </summary>
        public void UpdateSpeed()
        {
            foreach (DataGridViewRow row in _dataGrid.Rows)
                FillRow(row);
        }

        /// <summary>
        /// The context menu and the player follow whether the list may be edited.
        /// </summary>
        public void UpdateForLockStatus()
        {
            _dataGrid.ContextMenuStrip = Enabled ? _menu : null;
            _player.Enabled = Enabled;
        }

        public void UpdateSelectedItems()
        {
            foreach (DataGridViewRow row in _dataGrid.SelectedRows)
                FillRow(row);
        }

        /// <summary>
        /// Selects the row of a node of the shown operation, as the simulation bar steps through it.
        /// </summary>
        public void UpdateSelectedNode(int operationIndex, int nodeIndex)
        {
            // Calls for other operations are ignored.
            if (operationIndex != OperationIndex)
                return;
            foreach (DataGridViewRow row in _dataGrid.Rows)
                row.Selected = (int)row.Tag == nodeIndex;
            _player.Value = nodeIndex;
        }

        public void EnablePlayer(bool enabled)
        {
            _player.Enabled = enabled;
        }

        /// <summary>
        /// The selected nodes in row order.
        /// </summary>
        public List<RobotInstructionNode> GetSelectedInstructionsContinuous()
        {
            // Rows are sorted by their grid index, so the nodes come in row order whatever order
            // they were selected in; rows with gaps between them are still all returned.
            return SelectedRowIndexes().Select(i => _robotPath[(int)_dataGrid.Rows[i].Tag]).ToList();
        }

        /// <summary>
        /// Whether the selected rows follow one another with no gap.
        /// </summary>
        public bool IsSelectedRowsContinuous()
        {
            List<int> rows = SelectedRowIndexes();
            // Rows 3, 4, 5 give 5 - 3 = 2 = 3 - 1, so the result is true; rows 3, 5 give 2, not 1,
            // so it is false; no selection gives false.
            return rows.Count > 0 && rows.Last() - rows.First() == rows.Count - 1;
        }

        private List<int> SelectedRowIndexes()
        {
            return _dataGrid.SelectedRows.Cast<DataGridViewRow>().Select(row => row.Index).OrderBy(i => i).ToList();
        }

        private List<RobotInstructionNode> SelectedInstructions
        {
            get { return GetSelectedInstructionsContinuous(); }
        }

        private void _dataGrid_SelectionChanged(object sender, EventArgs e)
        {
            // On every selection change, PathEdit is told first. Then the speed panel, if open,
            // gets the nodes, and the other open panels reload their data.
            List<RobotInstructionNode> nodes = SelectedInstructions;
            PathEdit.SelectedTargetChanged(nodes);
            UCSetSpeed setSpeed = OpenPanel<UCSetSpeed>(UCSetSpeed.ID);
            if (setSpeed != null)
                setSpeed.Nodes = nodes;
            ReloadPanel<UCSmoothToolAxis>(UCSmoothToolAxis.ID, p => p.ReloadData());
            ReloadPanel<UCSetToolContact>(SET_TOOL_CONTACT_ID, p => p.ReloadData());
            ReloadPanel<UCRotateToolContact>(ROTATE_TOOL_CONTACT_ID, p => p.ReloadData());
            ReloadPanel<UCSetPositionSmooth>(UCSetPositionSmooth.ID, p => p.ReloadData());
        }

        /// <summary>
        /// Returns null when no tool window has this id or when its control is not of type T.
        /// </summary>
        private static T OpenPanel<T>(string id) where T : Control
        {
            ToolWindow tw = ToolWindowManager.SearchToolWindow(id);
            return tw != null ? tw.Control as T : null;
        }

        private static void ReloadPanel<T>(string id, Action<T> reload) where T : Control
        {
            T panel = OpenPanel<T>(id);
            if (panel != null)
                reload(panel);
        }

        /// <summary>
        /// The player's position is a node index: the robot jumps to that node's first target.
        /// </summary>
        private void _player_ValueChanged()
        {
            // The player's Value is used directly as an index into _robotPath. A node with no
            // first target leaves the robot where it is.
            RobotInstructionNode node = _robotPath[_player.Value];
            if (node.Target1 != null)
                PathEdit.JumpTo(node.Target1);
        }

        private void JumpTo(List<RobotInstructionNode> nodes)
        {
            // Only the first selected node's first target is used.
            if (nodes.Count > 0 && nodes[0].Target1 != null)
                PathEdit.JumpTo(nodes[0].Target1);
        }

        private void InsertBelow()
        {
            List<RobotInstructionNode> nodes = SelectedInstructions;
            if (nodes.Count == 0)
                return;
            // A clone of the last selected node is inserted just after it in the path. Update then
            // reloads the operation from the delegate and rebuilds every row.
            RobotInstructionNode last = nodes.Last();
            PathEdit.AddPoints(_robotPath.IndexOf(last) + 1, last.Clone());
            Update(OperationGroup, OperationIndex, false);
        }

        private void DeleteSelected()
        {
            List<RobotInstructionNode> nodes = SelectedInstructions;
            if (nodes.Count == 0)
                return;
            // After the delete, the list is reloaded, so row Tags match the shorter path again.
            PathEdit.DeletePoints(nodes);
            Update(OperationGroup, OperationIndex, false);
        }

        /// <summary>
        /// Shows a panel; the tool preview its edits drew goes when it closes.
        /// </summary>
        private void ShowPanel(string id, string caption, Control panel)
        {
            // The panel is docked on the right, under the ribbon tab id that PathEdit gives.
            ToolWindowManager.Add(id, caption, panel, DockStyle.Right, PathEdit.RIBBON_TAB_ID_POWER_PAC);
        }

        public void ShowSetSpeed()
        {
            UCSetSpeed panel = new UCSetSpeed();
            panel.SetSpeedList(PathEdit.SpeedList);
            panel.DidUpdate = PathEdit.UpdateSpeed;
            ShowPanel(UCSetSpeed.ID, UCSetSpeed.CAPTION, panel);
            // The nodes are given only after the panel has been shown.
            panel.Nodes = SelectedInstructions;
        }

        public void ShowSmoothToolAxis()
        {
            UCSmoothToolAxis panel = new UCSmoothToolAxis();
            panel.PathEdit = PathEdit;
            panel.TargetListView = this;
            panel.ViewDidClose = ClearPreview;
            ShowPanel(UCSmoothToolAxis.ID, UCSmoothToolAxis.CAPTION, panel);
            panel.ReloadData();
        }

        /// <summary>
        /// One contact height for all selected rows, or in smooth mode heights between key nodes.
        /// </summary>
        public void ShowSetToolContact(bool smoothMode)
        {
            UCSetToolContact panel = new UCSetToolContact();
            panel.SmoothMode = smoothMode;
            panel.Caption = smoothMode ? App.Resources.MenuSmoothToolContactHeight : App.Resources.MenuSetToolContact;
            panel.TargetListView = this;
            panel.PathEdit = PathEdit;
            // Only this panel gets an apply callback here; the rotate and smooth panels are not
            // given one.
            panel.OnApply = PathEdit.ApplyHValueSmoothing;
            panel.ViewDidClose = ClearPreview;
            ShowPanel(SET_TOOL_CONTACT_ID, panel.Caption, panel);
            panel.ReloadData();
        }

        public void ShowRotateToolContact(bool smoothMode)
        {
            UCRotateToolContact panel = new UCRotateToolContact();
            panel.SmoothMode = smoothMode;
            panel.Caption = smoothMode ? App.Resources.MenuSmoothRotationAroundToolContact : App.Resources.MenuRotateToolContact;
            panel.TargetListView = this;
            panel.PathEdit = PathEdit;
            panel.ViewDidClose = ClearPreview;
            ShowPanel(ROTATE_TOOL_CONTACT_ID, panel.Caption, panel);
            panel.ReloadData();
        }

        public void ShowSetPositionSmooth()
        {
            UCSetPositionSmooth panel = new UCSetPositionSmooth();
            panel.PathEdit = PathEdit;
            panel.TargetListView = this;
            panel.ViewDidClose = ClearPreview;
            ShowPanel(UCSetPositionSmooth.ID, UCSetPositionSmooth.CAPTION, panel);
            panel.ReloadData();
        }

        private void ClearPreview()
        {
            // An empty matrix list with 0 is passed to remove the preview that a panel drew.
            PathEdit.Preview(new List<DRAVEVIO.Robotics.Math.Matrix4>(), 0);
        }

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            // PathEdit is told before the tool window is shown.
            PathEdit.ViewDidOpen();
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            // The window is removed from the environment's window list before PathEdit is told
            // that the view has closed.
            UIEnvironment.Windows.Remove(tw);
            PathEdit.ViewDidClose();
        }
    }
}
