/*
 * Coordinates editing of a machining path's robot targets across a target list tool window, the 3D
 * selection, a freehand tool and a set-position tool. Picking targets in the 3D view
 * (OnMouseSelect) or in the list (SelectedTargetChanged) fills _selectedTargets, and SelectTarget
 * places a single station target, _rsTarget, on the first one. When that proxy is moved,
 * FreehandApply or SetPositionToolApply turns the move from the first target's matrix (mat0) to
 * the proxy's frame (mat1) into new matrices for every selected target. ApplyNewPosition then
 * records an undo entry, hands the lists to the IPathEdit delegate and refreshes the changed list
 * rows. ViewDidOpen and ViewDidClose attach and detach the selection events, the freehand tool and
 * the undo context. The static helpers at the end work on the shared static Task.
 */
namespace DRAVEVIO.Robotics.Process.PathEdit
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using DRAVEVIO.Robotics.Math;
    using DRAVEVIO.Robotics.Process;
    using DRAVEVIO.Robotics.Process.App;
    using DRAVEVIO.Robotics.Process.Motion;
    using DRAVEVIO.Robotics.Process.Machining;
    using DRAVEVIO.Robotics.Process.UIControls;
    using DRAVEVIO.Robotics.RobotStudio;
    using DRAVEVIO.Robotics.RobotStudio.Environment;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
    using System.Linq;
    /// <summary>
    /// Holds one selection list, one proxy target and the tool windows for the path being edited;
    /// list rows are refreshed through _targetsView, and model changes go to Delegate.
    /// </summary>
    public class PathEdit
    {
        private UCTargetListView _targetsView;
        /// <summary>
        /// While true, SelectedTargetChanged returns at once; OnMouseClear and OnMouseSelect set it
        /// around their own changes to the grid selection.
        /// </summary>
        private bool _forbidTargetITargetView = false;
        private ToolWindow _targetsToolWindow;
        private FreehandWrapper _freehandWrapper;
        private SetPositionToolWrapper _setPositionTool;
        /// <summary>
        /// The station target that the freehand and set-position tools move; its frame is read as
        /// mat1 and compared with the first selected target.
        /// </summary>
        private RsTarget _rsTarget;
        /// <summary>
        /// While true, RsTargetPositionChanged ignores every change; SelectTarget sets it and the
        /// timer clears it 500 ms later.
        /// </summary>
        private bool _ignoreRsTargetChange = false;
        private Timer _ignoreRsTargetChangeTimer = null;
        /// <summary>
        /// Order matters: element 0 is the anchor whose MatInActiveWobj is mat0 in both apply
        /// callbacks, and whose matrix is the one copied onto the proxy.
        /// </summary>
        private List<RobotTarget> _selectedTargets;
        private List<RobotInstructionNode> _lastSelectedNodes;
        // Begin: Ribbon
        public static string RIBBON_TAB_ID_HOME = "Home";
        /// <summary>
        /// POST_TREE_STRING_ID holds the same value and is used as a tool window id in
        /// ShowSetPositionTool.
        /// </summary>
        public static string RIBBON_TAB_ID_POWER_PAC = "Addin_CamConvert_ID";
        public static string RIBBON_GROUP_ID_FREEHAND = "Freehand";
        public static string POST_TREE_STRING_ID = "Addin_CamConvert_ID";
        /// <summary>
        /// The tab id seen last, starting at the PowerPac tab, so a switch away from that tab can
        /// be detected.
        /// </summary>
        private string _activeRibbonId;
        // End: Ribbon

        private RsMechanicalUnit[] _exAxisList;
        /// <summary>
        /// Created on the first single-node selection when no ToolPart is set, and deleted in
        /// ViewDidClose.
        /// </summary>
        private SimTool _simTool;
        private Part _toolPart;
        private CCCanvas _previewCanvas;
        private int _dynamicPreviewIndex = 0;
        /// <summary>
        /// Static, so every instance and the static helpers share the task set by the most recently
        /// constructed PathEdit.
        /// </summary>
        static RsTask _task;
        public static RsTask Task
        {
            get { return _task; }
            set { _task = value; }
        }
        private IPathEdit _delegate;
        public IPathEdit Delegate
        {
            get { return this._delegate; }
            set { this._delegate = value; }
        }

        public RsMechanicalUnit[] ExAxisList {
          get
          {
            return this._exAxisList;
          }
          set
          {
            this._exAxisList = value;
          }
        }
        List<Speedinfo> _speedList;
        public List<Speedinfo> SpeedList
        {
            get { return _speedList; }
            set { _speedList = value; }
        }
        public event EventHandler OnClose;

        /// <summary>
        /// Needs Station.ActiveStation to be non-null, because the task is read from it here.
        /// </summary>
        public PathEdit()
        {
            _activeRibbonId = RIBBON_TAB_ID_POWER_PAC;
            _selectedTargets = new List<RobotTarget>();
            _lastSelectedNodes = new List<RobotInstructionNode>();
            
            _freehandWrapper = new FreehandWrapper();
            // Freehand applies come back through FreehandApply, which expects at least one
            // selected target and an existing proxy.
            _freehandWrapper.OnApply = FreehandApply;
            
            Task = Station.ActiveStation.ActiveTask;
            // ViewDidOpen resumes this context and ViewDidClose suspends it.
            UndoContext = new RAUndoContext();
        }

        public RAUndoContext UndoContext { get; set; }

        /// <summary>
        /// False until ShowTargetsView has found or created the tool window.
        /// </summary>
        public bool Active
        {
            get
            {
                return _targetsToolWindow != null ? _targetsToolWindow.Visible : false;
            }
        }

        /// <summary>
        /// Reads false and ignores writes until the list view exists.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _targetsView != null ? _targetsView.Enabled : false;
            }
            set
            {
                if (_targetsView != null)
                    _targetsView.Enabled = value;
            }
        }

        public void EnablePlayer(bool enabled)
        {
            if (_targetsView != null)
                _targetsView.EnablePlayer(enabled);
        }

        private void Project_Undoing(object sender, EventArgs e)
        {
            RALogger.Debug("Project_Undoing");
        }

        /// <summary>
        /// Read only by SetPositionToolApply for non-local reference systems: when false, every
        /// selected target gets the proxy's absolute frame.
        /// </summary>
        private bool _isPositionRelative;
        public bool IsPositionRelative
        {
            get { return _isPositionRelative; }
            set { _isPositionRelative = value; }
        }

        public bool IsSetPositionToolActive
        {
            get
            {
                return _setPositionTool != null ? _setPositionTool.Visible : false;
            }
        }
  
        /// <summary>
        /// Acts only while the targets window is visible. Entering the PowerPac tab activates the
        /// set-position tool and loads freehand. Leaving it, when the previous id was PowerPac,
        /// deactivates and unloads them and clears the selection. Switching between two other tabs
        /// only records the id.
        /// </summary>
        public void UIEnvironment_ActiveRibbonTabChanged()
        {
            // Captured before the field is overwritten, since the leave branch compares against
            // it.
            string preId = _activeRibbonId;
            _activeRibbonId = UIEnvironment.ActiveRibbonTab.Id;

            if (Active)
            {
                RALogger.Debug("ActiveRibbonTabChanged caption:{0}, id:{1}", UIEnvironment.ActiveRibbonTab.Caption,
                    UIEnvironment.ActiveRibbonTab.Id);

                if (UIEnvironment.ActiveRibbonTab.Id == RIBBON_TAB_ID_POWER_PAC)
                {
                    if (_setPositionTool != null) _setPositionTool.OnRibbonActivate(); 
                    _freehandWrapper.Load();
                }
                else if (preId == RIBBON_TAB_ID_POWER_PAC)
                {
                    if (_setPositionTool != null) _setPositionTool.OnRibbonDeActivate();
                    _freehandWrapper.Unload();
                    Selection.SelectedObjects.Clear();
                }
            }
        }

        /// <summary>
        /// Unlike ApplyNewPosition, this adds no undo entry. robotTargets and matrices are parallel
        /// lists, and the delegate is told only when there is at least one target.
        /// </summary>
        public void ApplyNewPositionImpl(List<RobotTarget> robotTargets, List<Matrix4> matrices)
        {
            if (Delegate != null && robotTargets.Count > 0)
                Delegate.TargetsUpdated(_targetsView.OperationIndex, robotTargets, matrices);

            // A node can own Target1 and Target2; if both were moved, the node is kept once so its
            // row is refreshed once.
            List<RobotInstructionNode> changedNodes = new List<RobotInstructionNode>();
            foreach (RobotTarget target in robotTargets)
            {
                if (!changedNodes.Contains(target.Instruction))
                    changedNodes.Add(target.Instruction);
            }

            List<RobotInstructionNode> robotPath = _targetsView.RobotPath;
            List<int> changedIndexes = new List<int>();

            int index;
            foreach (RobotInstructionNode node in changedNodes)
            {
                index = robotPath.IndexOf(node);
                // Nodes that are not in the view's current path give -1 and are skipped.
                if (index >= 0)
                    changedIndexes.Add(index);
            }

            _targetsView.UpdateListViewItems(changedIndexes);
            //This function will check the unselect state of targets, so it must call after CallUpdateListViewItems. 
            CCSelection.ActiveSelection.UpdateGraphic();
        }


        /// <summary>
        /// The undo change is built from the same lists before the positions are applied, and it is
        /// added to the context only after ApplyNewPositionImpl returns.
        /// </summary>
        private void ApplyNewPosition(List<RobotTarget> robotTargets, List<Matrix4> matrices)
        {
            SetPositionUndoChange undoChange = new SetPositionUndoChange(robotTargets, matrices, this);
            ApplyNewPositionImpl(robotTargets, matrices);
            UndoContext.AddChange(undoChange);
        }

        /// <summary>
        /// Applies the motion that takes mat0 to mat1, as seen in refCoordSys, to each matrix in
        /// that same frame: result = R * delta * R⁻¹ * mat. Traced for mat == mat0, the R and R⁻¹
        /// pairs cancel and the result is exactly mat1, so the anchor lands on the proxy and the
        /// others follow rigidly.
        /// </summary>
        private List<Matrix4> TransformByRefCoordSys(Matrix4 refCoordSys, Matrix4 mat0, Matrix4 mat1, List<Matrix4> matList0)
        {
            //delta matrix from 0 to 1
            Matrix4 refInv = refCoordSys.Inverse();
            Matrix4 refMat0 = refInv * mat0;
            Matrix4 refMat1 = refInv * mat1;
            // Delta expressed in the reference frame: delta * refMat0 == refMat1. Example: with
            // refCoordSys at identity, delta reduces to mat1 * mat0.Inverse().
            Matrix4 delta = refMat1 * refMat0.Inverse();

            // One output per input matrix, in the same order, which keeps it parallel to
            // _selectedTargets.
            List<Matrix4> retLst = new List<Matrix4>();
            //delta tempMat by the transform of refCoordSys
            foreach (Matrix4 mat in matList0)
            {
                //1. convert to the ref coordinate
                //2. transform by the delta
                //3. convert back to the current coodinate
                retLst.Add(refCoordSys * (delta * (refInv * mat)));
            }
            
            return retLst;
        }

        /// <summary>
        /// Requires a non-empty _selectedTargets and a non-null _rsTarget, and throws otherwise.
        /// Matrices read from station frames go through MatM2MM before being compared with
        /// MatInActiveWobj; matrices handed back to station objects go through MatMM2M.
        /// </summary>
        public void FreehandApply()
        {
            List<RobotTarget> robotTargets = new List<RobotTarget>();
            List<Matrix4> matrices = new List<Matrix4>();

            RobotTarget target0 = _selectedTargets[0];
            Matrix4 mat0 = target0.MatInActiveWobj;

            Matrix4 mat1 = _rsTarget.RobTarget.Frame.Matrix;
            TargetInfoHelper.MatM2MM(ref mat1);

            Matrix4 refCoordSys = Matrix4.Identity; 
            // In every case the anchor ends up at mat1. Case 0 pre-multiplies by mat1·mat0⁻¹, so
            // (mat1·mat0⁻¹)·mat0 = mat1. Case 1 post-multiplies by mat0⁻¹·mat1, so
            // mat0·mat0⁻¹·mat1 = mat1. Cases 2–4 use TransformByRefCoordSys with the station UCS,
            // the work object frame or the tool frame. Any other index throws before anything is
            // applied.
            switch (_freehandWrapper.RefCoordSysIndex)
            {
                case 0: // New => Original
                    refCoordSys = mat1 * mat0.Inverse();
                    foreach (RobotTarget target in _selectedTargets)
                    {
                        matrices.Add(refCoordSys * target.MatInActiveWobj);
                    }
                    break;
                case 1: // Original => New
                    refCoordSys = mat0.Inverse() * mat1;
                    foreach (RobotTarget target in _selectedTargets)
                    {
                        matrices.Add(target.MatInActiveWobj * refCoordSys);
                    }
                    break;
                case 2: // Station                   
                    matrices = TransformByRefCoordSys(Station.ActiveStation.UCS.GlobalMatrix, mat0, mat1,
                        _selectedTargets.Select(item => item.MatInActiveWobj).ToList());
                    break;
                case 3: // WorkObject                    
                    matrices = TransformByRefCoordSys(_targetsView.WorkObject.ObjectFrame.GlobalMatrix, mat0, mat1,
                        _selectedTargets.Select(item => item.MatInActiveWobj).ToList());
                    break;
                case 4: // Tool
                    matrices = TransformByRefCoordSys(_targetsView.ToolData.Frame.GlobalMatrix, mat0, mat1,
                        _selectedTargets.Select(item => item.MatInActiveWobj).ToList());                   
                    break;
                default:
                    throw new NotImplementedException();
            }

           // Copied in selection order so it stays parallel to matrices.
           robotTargets.AddRange(_selectedTargets);
           ApplyNewPosition(robotTargets, matrices);

           // Reads the anchor's matrix after ApplyNewPosition has run.
           if(null != ToolPart)
           {
               MoveToolPart(robotTargets[0].MatInActiveWobj);
           }
        }

        // Callback when SetPositionTool Applied
        private void SetPositionToolApply()
        {
            // Same anchor scheme as FreehandApply, but the transform is chosen by the type of the
            // set-position tool's current reference system. Called from RsTargetPositionChanged.
            List<RobotTarget> robotTargets = new List<RobotTarget>();
            List<Matrix4> matrices = new List<Matrix4>();

            RobotTarget target0 = _selectedTargets[0];
            Matrix4 mat0 = target0.MatInActiveWobj;

            Matrix4 mat1 = _rsTarget.RobTarget.Frame.Matrix;
            TargetInfoHelper.MatM2MM(ref mat1);

            Matrix4 refCoordSys = Matrix4.Identity;
            RefCoordSysItem currentRefCoorSys = _setPositionTool.ReferenceCoordSys.Current;

            // Local reference: post-multiplied delta, the same as freehand case 1, so each target
            // moves in its own frame.
            if (currentRefCoorSys is LocalRefCoordSys)
            {
                refCoordSys = mat0.Inverse() * mat1;
                foreach (RobotTarget target in _selectedTargets)
                {
                    matrices.Add(target.MatInActiveWobj * refCoordSys);
                }
            }
            else
            {
                // Relative mode: World pre-multiplies like freehand case 0, UCS uses the station
                // UCS, and Parent uses the work object frame through TransformByRefCoordSys.
                if (IsPositionRelative)
                {
                    if (currentRefCoorSys is WorldRefCoordSys)
                    {
                        refCoordSys = mat1 * mat0.Inverse();
                        foreach (RobotTarget target in _selectedTargets)
                        {
                            matrices.Add(refCoordSys * target.MatInActiveWobj);
                        }
                    }
                    else if (currentRefCoorSys is UcsRefCoordSys)
                    {
                        matrices = TransformByRefCoordSys(Station.ActiveStation.UCS.GlobalMatrix, mat0, mat1,
                            _selectedTargets.Select(item => item.MatInActiveWobj).ToList());
                    }
                    else if (currentRefCoorSys is ParentRefCoordSys)
                    {
                        matrices = TransformByRefCoordSys(_targetsView.WorkObject.ObjectFrame.GlobalMatrix, mat0, mat1,
                            _selectedTargets.Select(item => item.MatInActiveWobj).ToList());
                    }

                    RALogger.Debug("coordSys: " + currentRefCoorSys.Text);
                }
                else
                {
                    // Absolute mode: each selected target gets the identical matrix mat1, so with
                    // three targets all three end on the proxy's pose.
                    foreach (RobotTarget target in _selectedTargets)
                    {
                        matrices.Add(mat1);
                    }
                }                
            }

            robotTargets.AddRange(_selectedTargets);
            ApplyNewPosition(robotTargets, matrices);
        }

        // Callback when SetPositionTool closed
        private void SetPositionToolClose()
        {
            // Undoes the subscription made in ShowSetPositionTool.
            ProjectObject.ProjectObjectChanged -= new ProjectObjectChangedEventHandler(RsTargetPositionChanged);
        }

        /// <summary>
        /// Called for every project object change. It reacts only on the PowerPac tab, when not
        /// muted, when the tool is visible, and for a Modify of the proxy itself. _setPositionTool
        /// is non-null here, because only ShowSetPositionTool subscribes this handler, after
        /// creating the tool.
        /// </summary>
        private void RsTargetPositionChanged(object sender, ProjectObjectChangedEventArgs e)
        {
            if (UIEnvironment.ActiveRibbonTab.Id == RIBBON_TAB_ID_POWER_PAC)
            {
                if (_ignoreRsTargetChange)
                {
                    return;
                }

                if (_setPositionTool.Visible && _rsTarget != null && e.ChangedObject == _rsTarget
                    && e.ChangeType == ProjectObjectChangeType.Modify)
                {
                    RALogger.Debug("RsTarget Position Set");
                    SetPositionToolApply();
                }
            }
        }

        /// <summary>
        /// Clears the mute flag, creates the tool once with its close callback, and shows and docks
        /// it above the tool window found by POST_TREE_STRING_ID.
        /// </summary>
        private void ShowSetPositionTool()
        {
            _ignoreRsTargetChange = false;

            if (_setPositionTool == null)
            {
                _setPositionTool = new SetPositionToolWrapper();
                _setPositionTool.OnClose = SetPositionToolClose;
            }

            _setPositionTool.Show();

            // Removing first keeps a single registration however often this runs, because removing
            // a handler that is not registered does nothing.
            ProjectObject.ProjectObjectChanged -= new ProjectObjectChangedEventHandler(RsTargetPositionChanged);
            ProjectObject.ProjectObjectChanged += new ProjectObjectChangedEventHandler(RsTargetPositionChanged);

            if (_selectedTargets.Count > 1)
                _setPositionTool.Caption = App.Resources.SetPosition + ": Multiple";

            ToolWindow treeWnd = UIControls.ToolWindowManager.SearchToolWindow(POST_TREE_STRING_ID);
            _setPositionTool.Dock(DockStyle.Top, treeWnd);
        }

        /// <summary>
        /// Reuses a window found under "OperationInstructions". Otherwise it builds the view and
        /// fills it through Update before adding the window. Either way the tab is activated.
        /// </summary>
        public void ShowTargetsView(string operationGroup, int operationIndex, bool enabled)
        {
            _lastSelectedNodes.Clear();

            _targetsToolWindow = UIControls.ToolWindowManager.SearchToolWindow("OperationInstructions");
            
            if (_targetsToolWindow == null)
            {
                _targetsView = new UCTargetListView();
                _targetsView.Enabled = enabled;
                _targetsView.PathEdit = this;
                Update(operationGroup, operationIndex, true, true);

                _targetsToolWindow = UIControls.ToolWindowManager.Add("OperationInstructions", _targetsView.Caption, _targetsView, DockStyle.Right, RIBBON_TAB_ID_POWER_PAC);
            }
            else
            {
                Update(operationGroup, operationIndex, true, true);
            }

            _targetsToolWindow.ActiveTab = true;
        }

        public void CloseTargetsView()
        {
            if (Active)
            {
                _targetsToolWindow.Close();
                // Re-reads the window by id instead of keeping the closed reference, so Active
                // reflects what the manager still holds.
                _targetsToolWindow = UIControls.ToolWindowManager.SearchToolWindow("OperationInstructions");
            }
        }

        public void Update()
        {
            _targetsView.UpdateListViewItems(null);
        }

        public void UpdateSpeed()
        {
            _targetsView.UpdateSpeed();
        }

        public void UpdateForLockStatus()
        {
            if (_targetsView != null)
                _targetsView.UpdateForLockStatus();
        }

        private void ClearDisplayedTargets()
        {
            Selection.SelectedObjects.Clear();
        }

        /// <summary>
        /// Without force, this returns early when the group is unchanged and either a group-level
        /// view is asked for a null group or an operation-level view is asked for its current
        /// index. For example, with group "A" showing operation 2, ("A", 2, false, …) returns,
        /// while ("A", 3, false, …) clears the selection and reloads.
        /// </summary>
        public void Update(string operationGroup, int operationIndex, bool force, bool updateComboBox)
        {
            if (!force && _targetsView.OperationGroup == operationGroup)
            {
                if ((_targetsView.ActionObject == UCTargetListView.ActionObjectType.OperationGroup && operationGroup == null) ||
                    (_targetsView.ActionObject == UCTargetListView.ActionObjectType.Operation && operationIndex == _targetsView.OperationIndex))
                {
                    return;
                }
            }

            // Read before the view reloads, so a visible set-position tool is shown again
            // afterwards; that also clears the mute flag and re-registers its handler.
            bool setPositionVisible = IsSetPositionToolActive;

            if (_targetsView.OperationGroup != operationGroup || _targetsView.OperationIndex != operationIndex)
                ClearDisplayedTargets();
            _targetsView.Update(operationGroup, operationIndex, updateComboBox);
                       
            if (setPositionVisible)
                ShowSetPositionTool();
        }

        public bool IsOperationInEditor(string operationGroup, int operationIndex)
        {
            return _targetsView.OperationGroup == operationGroup && _targetsView.OperationIndex == operationIndex;
        }

        /// <summary>
        /// The first target selected (count 0) gets the proxy. It is created once, after
        /// RSHelper.RemoveRsTargetsCreatedByPathEditor, and added to the task's declarations and
        /// targets. Later it is reset onto the new target and made visible again. Any exception is
        /// logged as a warning and swallowed; if it is thrown before the adds at the end, the
        /// target stays out of both lists.
        /// </summary>
        private void SelectTarget(RobotTarget target)
        {
            try
            {
                int num = _selectedTargets.Count;

                if (num == 0)
                {
                    RsWorkObject wobj = _targetsView.WorkObject;
                    // While the set-position tool is visible, Modify events that arrive in the
                    // next 500 ms do not run SetPositionToolApply.
                    if (_setPositionTool != null && _setPositionTool.Visible)
                    {
                        RALogger.Debug("Set ignoreRsTargetChange with true");
                        _ignoreRsTargetChange = true;
                        if (_ignoreRsTargetChangeTimer == null)
                        {
                            _ignoreRsTargetChangeTimer = new Timer();
                            _ignoreRsTargetChangeTimer.Interval = 500;
                            _ignoreRsTargetChangeTimer.Tick += _ignoreRsTargetChangeTimer_Tick;
                        }
                        else
                        {
                            // Stopping and starting again restarts the 500 ms count when targets
                            // are picked in quick succession.
                            _ignoreRsTargetChangeTimer.Stop();
                        }
                        _ignoreRsTargetChangeTimer.Start();                     
                    }

                    if (_rsTarget == null)
                    {
                        RSHelper.RemoveRsTargetsCreatedByPathEditor();
                        _rsTarget = RSHelper.CreateRsTarget(target, wobj);

                        Task.DataDeclarations.Add(_rsTarget.RobTarget);
                        Task.Targets.Add(_rsTarget);
                    }
                    else
                    {
                        RSHelper.ResetRsTarget(_rsTarget, target, wobj);
                        _rsTarget.Visible = true;
                    }

                    Selection.SelectedObjects.Add(_rsTarget);

                    if (IsSetPositionToolActive && _rsTarget != null)
                        _setPositionTool.Caption = App.Resources.SetPosition + ": " + _rsTarget.Name;
                }
                else if (num == 1)
                {
                    // A second target switches the caption to "Multiple"; further targets leave it
                    // unchanged.
                    if (IsSetPositionToolActive)
                        _setPositionTool.Caption = App.Resources.SetPosition + ": Multiple";
                }

                _selectedTargets.Add(target);

                CCSelection.SelectedTargets.Add(target);
            }
            catch (Exception e)
            {
                RALogger.Warning("SelectTarget {0}", e.Message);
            }
        }

        /// <summary>
        /// Stops the timer, so each Start gives a single tick.
        /// </summary>
        private void _ignoreRsTargetChangeTimer_Tick(object sender, EventArgs e)
        {
            RALogger.Debug("Reset ignoreRsTargetChange");
            _ignoreRsTargetChange = false;
            Timer timer = sender as Timer;
            timer.Stop();
        }

        /// <summary>
        /// Target1 is selected before Target2, so on an empty selection Target1 becomes the anchor.
        /// </summary>
        private void SelectInstruction(RobotInstructionNode node)
        {
            if (node.Target1 != null)
                SelectTarget(node.Target1);
            if (node.Target2 != null)
                SelectTarget(node.Target2);
        }

        public void UpdateSelectedNode(int oprIndex, int nodeIndex)
        {
            _targetsView.UpdateSelectedNode(oprIndex, nodeIndex);
        }

        /// <summary>
        /// Removes the proxy from the task's targets and declarations, and the next first selection
        /// creates a new one. With no active station, only the selection is cleared and the field
        /// keeps its value.
        /// </summary>
        private void RemoveRsTarget()
        {
            Selection.SelectedObjects.Clear();
            if (_rsTarget != null && Station.ActiveStation != null)
            {
                Task.Targets.Remove(_rsTarget);
                RemoveDataDeclaration(_rsTarget.RobTarget);
                _rsTarget = null;
            }
        }

        /// <summary>
        /// Empties both target lists and the grid selection, but leaves Selection.SelectedObjects
        /// and the proxy as they are.
        /// </summary>
        public void OnMouseClear(object sender)
        {
            // User cannot operate targets when the UCTargetListView is disabled.
            if (!_targetsView.Enabled)
                return;
            _selectedTargets.Clear();
            CCSelection.SelectedTargets.Clear();
            _forbidTargetITargetView = true;
            _targetsView.DataGrid.ClearSelection();
            _forbidTargetITargetView = false;
        }

        /// <summary>
        /// An empty list removes the proxy. Otherwise, and only while the window is visible, the
        /// targets are appended to the current selection rather than replacing it, and their rows
        /// are selected in the grid under the suppress flag.
        /// </summary>
        public void OnMouseSelect(object sender, List<RobotTarget> targets)
        {            
            // User cannot operate targets when the UCTargetListView is disabled.
            if (!_targetsView.Enabled)
                return;
                            
            if (targets.Count == 0)
            {
                RemoveRsTarget();
            }
            else
            {
                if (Active)
                {
                    foreach (RobotTarget target in targets)
                    {
                        SelectTarget(target);                        
                    }

                    _forbidTargetITargetView = true;
                    List<RobotInstructionNode> nodes = _targetsView.CurrentInstructions;
                    if (nodes != null)
                    {
                        int index;                        
                        foreach (RobotTarget target in targets)
                        {
                            // The instruction's position in CurrentInstructions is used as the
                            // grid row index; it is matched by reference, not by value.
                            index = nodes.FindIndex(node => object.ReferenceEquals(node, target.Instruction));
                            if (index >= 0)
                                _targetsView.DataGrid.Rows[index].Selected = true;
                        }
                    }
                    _forbidTargetITargetView = false;

                    if (_targetsView.DataGrid.SelectedRows.Count > 0)
                    {
                        // Scrolls so that the last entry of SelectedRows is the first displayed
                        // row.
                        _targetsView.DataGrid.FirstDisplayedScrollingRowIndex = 
                            _targetsView.DataGrid.SelectedRows[(_targetsView.DataGrid.SelectedRows.Count - 1)].Index;
                    }
                }
            }
        }
        
        /// <summary>
        /// Remove-then-add keeps each handler registered once when the view is opened again.
        /// </summary>
        public void ViewDidOpen()
        {
            CCSelection.ActiveSelection.OnActivate();
            CCSelection.ActiveSelection.OnClear -= OnMouseClear;
            CCSelection.ActiveSelection.OnClear += OnMouseClear;
            CCSelection.ActiveSelection.OnSelect -= OnMouseSelect;
            CCSelection.ActiveSelection.OnSelect += OnMouseSelect;
            _freehandWrapper.Load();
            UndoContext.Resume();
        }

        /// <summary>
        /// Removal errors are only logged, and the field is cleared even when there is no station
        /// or removal fails.
        /// </summary>
        public void RemoveToolPart()
        {            
            if (null != _toolPart)
            {
                if (null != Station.ActiveStation)
                {
                    try
                    {
                        Station.ActiveStation.GraphicComponents.Remove(_toolPart);
                        _toolPart.Delete();
                    }
                    catch (Exception e)
                    {
                        RALogger.Debug(e.Message);
                    }
                }
                _toolPart = null;
            }
        }
        /// <summary>
        /// Mirrors ViewDidOpen, then drops the proxy selection, the sim tool, the tool part, the
        /// preview frames and the set-position tool before raising OnClose.
        /// </summary>
        public void ViewDidClose()
        {            
            CCSelection.ActiveSelection.OnDeactivate();  
            CCSelection.ActiveSelection.OnClear -= OnMouseClear;
            CCSelection.ActiveSelection.OnSelect -= OnMouseSelect;
            _freehandWrapper.Unload();         
            UndoContext.Suspend();         
            ClearDisplayedTargets();            
           
            if (null != _simTool)
            {
                _simTool.Delete();
                _simTool = null;
            }
            RemoveToolPart();

            if (null != _previewCanvas)
            {
                _previewCanvas.Clear();
            }

            if (null != _setPositionTool)
            {
                _setPositionTool.Close();
            }

            if (OnClose != null)
            {
                OnClose(this, new EventArgs());
            }
        }

        private List<Matrix4> _previewMatrices;
        public List<Matrix4> PreviewMatrices
        {
            get { return _previewMatrices; }
            set { _previewMatrices = value; }
        }

        /// <summary>
        /// Delegate must be set, since it is not checked here. The computed matrices are only
        /// stored in PreviewMatrices; Preview draws them.
        /// </summary>
        public void CalcBasedOnHValues(List<RobotInstructionNode> nodes, double[] hValues, bool toolAxisFixed)
        {
            List<Matrix4> previewMatrices;
            Delegate.TargetsConvertHValue(_targetsView.OperationIndex, nodes, hValues, toolAxisFixed, out previewMatrices);
            this.PreviewMatrices = previewMatrices;
        }

        public void CalcBasedOnRotation(List<RobotInstructionNode> nodes, double[] angles)
        {
            List<Matrix4> previewMatrices;
            Delegate.TargetsConvertContactAngle(_targetsView.OperationIndex, nodes, angles, out previewMatrices);
            this.PreviewMatrices = previewMatrices;
        }

        /// <summary>
        /// mat is relative to the active work object: after MatMM2M it is pre-multiplied by the
        /// work object's global matrix before it goes to the delegate.
        /// </summary>
        public void MoveToolPart(Matrix4 mat)
        {
            TargetInfoHelper.MatMM2M(ref mat);
            Delegate.MoveToolPart(ToolPart,  _targetsView.WorkObject.ObjectFrame.GlobalMatrix 
                                           * mat);
        }

        private double _toolHLimit;

        public double ToolHLimit 
        {
            get { return _toolHLimit; }
            set { _toolHLimit = value; }
        }

        /// <summary>
        /// The previous part is removed from the station and deleted before the new one is stored;
        /// assigning null only removes.
        /// </summary>
        public Part ToolPart
        {
            get { return _toolPart; }
            set
            {
                this.RemoveToolPart();

                _toolPart = value;

                if (null != _toolPart)
                {
                    try
                    {
                        Station.ActiveStation.GraphicComponents.Add(_toolPart);                        
                    }
                    catch (Exception e)
                    {
                        RALogger.Debug(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Draws every frame at size 0.05 and moves the tool part to matrices[index], which must be
        /// in range whenever the list is non-empty.
        /// </summary>
        public void Preview(List<Matrix4> matrices, int index)
        {
            if(null == _previewCanvas)
                _previewCanvas = new CCCanvas();
            _previewCanvas.Clear();
            _previewCanvas.DrawFrames(matrices, 0.05);
            GraphicControl.UpdateAll();

            if (matrices.Count > 0)
            {
                MoveToolPart(matrices[index]);
            }
        }
        
        /// <summary>
        /// Blocks the calling thread about 100 ms per matrix (50 matrices ≈ 5 s); DoEvents lets the
        /// UI repaint and may run other UI events during the loop.
        /// </summary>
        public void DynamicPreview(List<Matrix4> matrices)
        {
            _dynamicPreviewIndex = 0;

            for(;_dynamicPreviewIndex < matrices.Count; ++_dynamicPreviewIndex)
            {                
                MoveToolPart(matrices[_dynamicPreviewIndex]);
                GraphicControl.UpdateAll();
                System.Threading.Thread.Sleep(100);
                System.Windows.Forms.Application.DoEvents();
            }           
        }
        
        /// <summary>
        /// Like the two smoothing methods below, this records no undo entry and refreshes only the
        /// selected rows, not indexes computed from the targets.
        /// </summary>
        public void ApplyHValueSmoothing(List<RobotInstructionNode> nodes, double[] hValues, bool toolAxisFixed)
        {
            Delegate.TargetsHValuesUpdated(_targetsView.OperationIndex, nodes, hValues, toolAxisFixed);
            _targetsView.UpdateSelectedItems();
            //This function will check the unselect state of targets, so it must call after CallUpdateListViewItems. 
            CCSelection.ActiveSelection.UpdateGraphic();
        }

        public void ApplyPositionSmoothing(List<RobotTarget> targets, List<Matrix4> matrices)
        {
            Delegate.TargetsUpdated(_targetsView.OperationIndex, targets, matrices);
            _targetsView.UpdateSelectedItems();

            //This function will check the unselect state of targets, so it must call after CallUpdateListViewItems. 
            CCSelection.ActiveSelection.UpdateGraphic();
        }

        public void ApplyRotationSmoothing(List<RobotInstructionNode> nodes, double[] angles)
        {
            Delegate.TargetsRotationUpdated(_targetsView.OperationIndex, nodes, angles);
            _targetsView.UpdateSelectedItems();

            //This function will check the unselect state of targets, so it must call after CallUpdateListViewItems. 
            CCSelection.ActiveSelection.UpdateGraphic();           
        }

        /// <summary>
        /// After the delegate adds the node at index, the set-position tool is opened with the
        /// current selection.
        /// </summary>
        public void AddPoints(int index, RobotInstructionNode node)
        {
            if (Delegate != null)
            {
                Delegate.TargetsAdded(_targetsView.OperationIndex, index, node);
            }

            ShowSetPositionTool();
        }

        /// <summary>
        /// Only informs the delegate; the list view is not refreshed here.
        /// </summary>
        public void DeletePoints(List<RobotInstructionNode> points)
        {
            if (Delegate != null)
            {
                Delegate.TargetsDeleted(_targetsView.OperationIndex, points);
            }
        }

        /// <summary>
        /// Replaces the selection with targets, so targets[0] becomes the anchor and gets the
        /// proxy. A null or empty list keeps the current selection, and the tool is shown either
        /// way.
        /// </summary>
        public void SetPosition(List<RobotTarget> targets)
        {
            if (targets != null && targets.Count > 0)
            {
                Selection.SelectedObjects.Clear();
                CCSelection.SelectedTargets.Clear();
                _selectedTargets.Clear();

                foreach (RobotTarget target in targets)
                    SelectTarget(target);
            }

            ShowSetPositionTool();
        }

        /// <summary>
        /// Rebuilds the selection from the list view's nodes unless suppressed. A single node also
        /// notifies the delegate and moves the tool part or sim tool to its Target1, so that node
        /// needs a non-null Target1. With zero nodes the 3D selection is cleared but the proxy
        /// stays in the task.
        /// </summary>
        public void SelectedTargetChanged(List<RobotInstructionNode> nodes)
        {
            if (_forbidTargetITargetView)
                return;

            CCSelection.SelectedTargets.Clear();
            _selectedTargets.Clear();
            int num = nodes.Count;

            if (num == 0)
            {
                Selection.SelectedObjects.Clear();
            }
            else if (num > 0)
            {
                if (num == 1)
                {
                    if (Delegate != null)
                        Delegate.TargetSelectionChanged(nodes[0].Targets);

                    if (ToolPart != null)
                    {
                        MoveToolPart(nodes[0].Target1.MatInActiveWobj);
                    }
                    else
                    {
                        // Created once at identity, then attached to the work object and moved to
                        // the converted target matrix on each single selection.
                        if (null == _simTool)
                        {
                            _simTool = SimTool.Create(Matrix4.Identity);
                        }

                        if (null != _simTool)
                        {
                            _simTool.Attach(_targetsView.WorkObject);
                            Matrix4 mat = nodes[0].Target1.MatInActiveWobj;
                            TargetInfoHelper.MatMM2M(ref mat);
                            _simTool.Matrix = mat;                   
                        }
                    }
                }

                foreach (RobotInstructionNode node in nodes)
                {
                    SelectInstruction(node);
                }
            }
        }

        /// <summary>
        /// Needs ExAxisList to hold at least two entries. The index into joints is the unit's first
        /// logical axis minus 7: axis 7 reads joints[0] and axis 8 reads joints[1]. The first
        /// unit's value is multiplied by π/180 (90 → about 1.5708) and the second's is divided by
        /// 1000. Only joint 0 of each mechanism is changed.
        /// </summary>
        private void ExternalJustJumpTo(double[] joints)
        {
            RsMechanicalUnit rsRail = this.ExAxisList[0];
            if (rsRail != null)
            {
                int joint = rsRail.GetLogicalAxis()[0] - 7;
                double[] jointValues = rsRail.Mechanism.GetJointValues();
                jointValues[0] = joints[joint] * System.Math.PI / 180.0;
                rsRail.Mechanism.SetJointValues(jointValues, false);
            }
            RsMechanicalUnit rsPositioner = this.ExAxisList[1];
            if (rsPositioner != null)
            {
                int joint = rsPositioner.GetLogicalAxis()[0] - 7;
                double[] jointValues = rsPositioner.Mechanism.GetJointValues();
                jointValues[0] = (joints[joint] / 1000);
                rsPositioner.Mechanism.SetJointValues(jointValues, false);
            }
        }

        /// <summary>
        /// The robot joints are set only when the error type is none of the three listed and
        /// Joints[0] is above -900000000.0; external axes are set in every case.
        /// </summary>
        public void JumpTo(RobotTarget target)
        {
            if (target.ErrorType != MotionErrorType.ModuleFull && target.ErrorType != MotionErrorType.Unreachable
                && target.ErrorType != MotionErrorType.ExJointsLimitExceed && target.Joints[0] > -900000000.0)
            {
                Task.Mechanism.SetJointValues(target.DoubleJoints(), false);
            }
            this.ExternalJustJumpTo(target.ExAxisValues);
        }

        public void JumpHome()
        {
            Mechanism mech = Task.Mechanism;
            mech.SetJointValues(mech.GetHomePosition(), true, true);
        }

        /// <summary>
        /// Removes the declaration only when the task finds a declaration with the same name in
        /// "user" module scope and the same object is in the collection. The loop stops right after
        /// Remove, so it never continues over the collection it just changed.
        /// </summary>
        public static void RemoveDataDeclaration(RsDataDeclaration declaration)
        {
            RsDataDeclarationCollection dataDeclarations = Task.DataDeclarations;
            RsDataDeclaration declaration2 = Task.FindDataDeclarationFromModuleScope(declaration.Name, "user");
            if (declaration2 != null)
            {
                foreach (RsDataDeclaration declaration3 in dataDeclarations)
                {
                    if (declaration3 == declaration)
                    {
                        dataDeclarations.Remove(declaration3);
                        break;
                    }
                }
            }            
        }

        /// <summary>
        /// Returns the first work object whose name matches exactly, or null.
        /// </summary>
        public static RsWorkObject GetWobjByName(RsTask task, string name)
        {
            RsDataDeclaration[] declarations = task.FindDataDeclarationsByType(typeof(RsWorkObject));
            foreach (RsDataDeclaration declaration in declarations)
            {
                RsWorkObject wobj = declaration as RsWorkObject;
                if (wobj != null && wobj.Name == name)
                {
                    return wobj;
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first, pre-order search by exact full type name: the control itself is checked
        /// before its children, and the first match wins.
        /// </summary>
        public static Control FindControl(Control ctrl, string typeName)
        {
            if (ctrl.GetType().FullName == typeName)
                return ctrl;
            else
            {
                if (ctrl.HasChildren)
                {
                    Control retCtrl;
                    foreach (Control control in ctrl.Controls)
                    {
                        retCtrl = FindControl(control, typeName);
                        if (null != retCtrl)
                            return retCtrl;
                    }
                }
                return null;
            }                            
        }

        /// <summary>
        /// Same search, but a control must also match on Text.
        /// </summary>
        public static Control FindControl(Control ctrl, string typeName, string text)
        {
            if (ctrl.GetType().FullName == typeName && ctrl.Text == text)
                return ctrl;
            else
            {
                if (ctrl.HasChildren)
                {
                    Control retCtrl;
                    foreach (Control control in ctrl.Controls)
                    {
                        retCtrl = FindControl(control, typeName, text);
                        if (null != retCtrl)
                            return retCtrl;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Tries name first, then name+separator+step with step increasing by one. For example,
        /// with "T" and "T_1" taken, ("T", "_", 1) returns "T_2". Uniqueness is checked against the
        /// static Task.
        /// </summary>
        public static string GetValidName(string name, string separator, int step)
        {
            string validName = name;
            while (true)
            {
                if (ValidateName(validName))
                    break;

                validName = string.Format("{0}{1}{2}", name, separator, step++);                
            }
            return validName;
        }

        /// <summary>
        /// Case-sensitive exact comparison against every declaration name in the task; an empty
        /// task accepts any name.
        /// </summary>
        private static bool ValidateName(string name)
        {
            bool isValid = true;

            foreach(RsDataDeclaration dataDeclaration in Task.DataDeclarations)
            {
                if (dataDeclaration.Name == name)
                {
                    isValid = false;
                    break;
                }
            }

            return isValid;
        }

        /// <summary>
        /// The index of a node's first target among the targets of the nodes, in the order
        /// GetRobotTargets gives them.
        /// </summary>
        public static int FirstTargetIndex(List<RobotInstructionNode> nodes, int nodeIndex)
        {
            // Example: nodes holding {Target1}, {Target1, Target2} and {Target1} with nodeIndex 2
            // give 1 + 2 = 3. nodeIndex may range from 0 to nodes.Count, and GetRange throws
            // outside that range.
            return GetRobotTargets(nodes.GetRange(0, nodeIndex)).Count;
        }

        /// <summary>
        /// Lists Target1 then Target2 for each node in path order, skipping nulls.
        /// </summary>
        public static List<RobotTarget> GetRobotTargets(List<RobotInstructionNode> robotPath)
        {
            List<RobotTarget> robotTargets = new List<RobotTarget>();
            foreach (RobotInstructionNode node in robotPath)
            {
                if (null != node.Target1)
                    robotTargets.Add(node.Target1);
                if (null != node.Target2)
                    robotTargets.Add(node.Target2);
            }

            return robotTargets;
        }
    }
}
