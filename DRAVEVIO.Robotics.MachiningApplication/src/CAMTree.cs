using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [Serializable]
    [XmlInclude(typeof(CAMUncategorized))]
    [XmlInclude(typeof(CAMProgramGroup))]
    [XmlInclude(typeof(GeometryRoot))]
    [XmlInclude(typeof(CAMWorkobject))]
    [XmlInclude(typeof(GeometryGroup))]
    [XmlInclude(typeof(CAMTool))]
    [XmlInclude(typeof(ToolRoot))]
    [XmlInclude(typeof(ProgramRoot))]
    /// <summary>
    /// CAMGroup inherited from CAMObject and has the capability of contain other CAMObjects. 
    /// </summary>
    public class CAMGroup : CAMObject
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CAMGroup():base()
        {

        }

        /// <summary>
        /// Overloaded constuctor with its parent
        /// </summary>
        /// <param name="parent">CAMGroup parent</param>
        public CAMGroup(CAMGroup parent)
        {
            Parent = parent;
        }

        #endregion

        #region Property
        private List<CAMObject> _children = new List<CAMObject>();
        public List<CAMObject> Children
        {
            get { return _children; }
            set { _children = value; }
        }

        private CAMGroup _parent;
        /// <summary>
        /// Parent of the CAMObject
        /// </summary>
        [XmlIgnore]
        public CAMGroup Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                if (value != null && value != _parent)
                {
                    if (_parent != null)
                    {
                        if (_parent.Children.Contains(this))
                            _parent.Children.Remove(this);
                    }
                    _parent = value;
                    if (!_parent.Children.Contains(this))
                        _parent.AppendChild(this);
                }
                else if(value == null)
                {
                    if (_parent != null)
                    {
                        if (_parent.Children.Contains(this))
                            _parent.Children.Remove(this);
                        _parent = null;
                    }
                }
                else
                {
                    // nothing changed
                }
            }
        }

        #endregion

        #region Public Function

        /// <summary>
        /// Determine whether or not the CAMObject can accept a specified object.
        /// </summary>
        /// <param name="obj"> Object to be appended.</param>
        /// <returns>True if it can be accepted, otherwise false.</returns>
        /// <seealso cref="DRAVEVIO.Robotics.MachiningApplication.CAMGroup.AppendChild"/>
        public override bool CanAccept(CAMObject obj)
        {
            if (obj == null)
                return false;
            return true;
        }

        /// <summary>
        /// Copy specified parameters from CAMGroup object to the current object. The children and
        /// the parent stay the copy's own: copyObject copies the children under the copy.
        /// </summary>
        /// <param name="obj"> CAMGroup for reference.</param>
        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);
        }

        /// <summary>
        /// Detach self from its parent.
        /// </summary>
        public override void Delete()
        {
            this.Parent = null;
        }

        /// <summary>
        /// Set children objects to reference in new status.
        /// </summary>
        /// <param name="status"> New status </param>
        public void SetChildrenStatus(CAMStatus status)
        {
            foreach (CAMObject obj in Children)
            {
                obj.Status = status;
                CAMGroup chGrp = obj as CAMGroup;
                if (chGrp != null)
                    chGrp.SetChildrenStatus(status);
            }
        }

        /// <summary>
        /// Append a reference object.
        /// </summary>
        /// <param name="obj">Object to be appended.</param>
        /// <param name="index">Position to insert at; appended at the end if out of range.</param>
        /// <returns>True if appended successfully.</returns>
        public bool AppendChild(CAMObject obj, int index = -1)
        {
            if (obj == null)
                return false;
            if (CanAccept(obj))
            {
                if (!Children.Contains(obj))
                {
                    if (index >= 0 && index <= Children.Count)
                        Children.Insert(index, obj);
                    else
                        Children.Add(obj);
                    return true;
                }
            }
            else
            {
               Logger.AddMessage("Trying to append object which is not allowed!");
            }
            return false;
        }

        /// <summary>
        /// Get all operations in the group and sub-groups.
        /// </summary>
        /// <returns>All operations in the group and sub-groups.</returns>
        public CAMOperation[] GetAllOperations()
        {
            List<CAMOperation> children = new List<CAMOperation>();
            foreach (CAMObject cObj in Children)
            {
                if (cObj is CAMGroup)
                {
                    children.AddRange((cObj as CAMGroup).GetAllOperations());
                }
                else if (cObj is CAMOperation)
                {
                    children.Add(cObj as CAMOperation);
                }
            }

            return children.ToArray();
        }

        /// <summary>
        /// Get all geometry groups in the group and sub-groups.
        /// </summary>
        /// <returns> All geometry groups in the group and sub-groups.</returns>
        public GeometryGroup[] GetAllGeometry()
        {
            List<GeometryGroup> children = new List<GeometryGroup>();
            foreach (CAMObject obj in Children)
            {
                if (obj is GeometryGroup)
                    children.Add(obj as GeometryGroup);
                CAMGroup grp = obj as CAMGroup;
                if (grp != null)
                {
                    children.AddRange(grp.GetAllGeometry());
                }
            }

            return children.ToArray();
        }

        #endregion
    }

    /// <summary>
    /// A group for unsolved parts in the CAM tree 
    /// </summary>
    public class CAMUncategorized : CAMGroup
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CAMUncategorized()
            : base()
        { }

        #region Property

        [XmlIgnore]
        public int TreeViewType
        {
            get
            {
                int treeViewType = 0;
                if (Parent is GeometryRoot)
                    treeViewType = 0;
                else if (Parent is ToolRoot)
                    treeViewType = 1;
                else if (Parent is ProgramRoot)
                    treeViewType = 2;
                return treeViewType;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor with its parent
        /// </summary>
        /// <param name="obj">CAMGroup parent</param>
        internal CAMUncategorized(CAMGroup obj)
            : base(obj)
        {
            Name = Process.App.Resources.UncategorizedItems;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Determine whether or not the CAMObject can accept a specified object.
        /// </summary>
        /// <param name="obj"> Object to be appended.</param>
        /// <returns>True if it can be accepted, otherwise false.</returns>
        /// <seealso cref="DRAVEVIO.Robotics.MachiningApplication.CAMGroup.AppendChild"/>
        public override bool CanAccept(CAMObject obj)
        {
            if (obj is CAMOperation)
                return true;
            else if (obj is GeometryGroup)
                return true;
            else
                return false;
        }

        #endregion
    }

    /// <summary>
    /// CAMWorkobject inherited from CAMGroup and it is the same as the RobotStudio work object.
    /// </summary>
    public class CAMWorkobject : CAMGroup
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CAMWorkobject()
            : base()
        {
            SafePlaneHeight = 0;
            SafePlaneWithdrawDistance = 0;
        }

        /// <summary>
        /// Overloaded constructor with its parent
        /// </summary>
        /// <param name="parent">CAMGroup parent</param>
        public CAMWorkobject(CAMGroup parent)
            : base(parent)
        {
            Name = SyntaxChecker.GetUniqueCAMName("CAMWorkobject");
            TargetConfig = new Process.Machining.TargetConfigSetting();
            // Update the TargetConfigSetting.
            TargetConfig.UpdateExAxis(CAMSetup.Instance.StationSettings.ExAxisList);

            // Update the RobotStudio workobject.
            UpdateRsWorkObject();
        }

        #endregion

        #region Property

        private Process.Machining.TargetConfigSetting tagetConfig;
        public Process.Machining.TargetConfigSetting TargetConfig
        {
            get { return tagetConfig; }
            set { tagetConfig = value; }
        }

        private double safePlaneHeight;
        public double SafePlaneHeight
        {
            get { return safePlaneHeight; }
            set { safePlaneHeight = value; }
        }

        private double safePlaneWithdrawDistance;
        public double SafePlaneWithdrawDistance
        {
            get { return safePlaneWithdrawDistance; }
            set { safePlaneWithdrawDistance = value; }
        }


        private RobotStudio.Stations.RsTask _task = null;
        [XmlIgnore]
        public RobotStudio.Stations.RsTask Task
        {
            get
            {
                if (_task == null)
                    _task = RobotStudio.Stations.Station.ActiveStation.ActiveTask;
                return _task;
            }
            set
            {
                _task = value;
            }
        }

        private RobotStudio.Stations.RsWorkObject _workObj = null;
        [XmlIgnore]
        public RobotStudio.Stations.RsWorkObject WorkObj
        {
            get
            {
                if (_workObj == null)
                    _workObj = Task.ActiveWorkObject;
                return _workObj;
            }
            set
            {
                _workObj = value;
            }
        }

        [XmlIgnore]
        public bool Visible
        {
            get
            {
                return Selection.SelectedObjects.Contains(WorkObj);
            }
            set
            {
                if (value)
                {
                    if(!Selection.SelectedObjects.Contains(WorkObj))
                        Selection.SelectedObjects.Add(WorkObj);
                }
                else
                {
                    if (Selection.SelectedObjects.Contains(WorkObj))
                        Selection.SelectedObjects.Remove(WorkObj);
                }
            }
        }

        public string WobjName
        {
            get
            {
                if (WorkObj != null)
                    return String.Format("{0}#{1}", Task.Name, WorkObj.Name);
                else
                    return String.Empty;
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    if (value.Contains("#"))
                    {
                        string[] seg = value.Split('#');
                        if (seg.Length == 2)
                        {
                            // task name and work object name
                            Task = Process.Machining.StationEntity.GetTask(seg[0]);
                            if (Task == null)
                                Task = RobotStudio.Stations.Station.ActiveStation.ActiveTask;
                            WorkObj = Process.Machining.StationEntity.GetWorkObject(Task, seg[1]);
                        }
                    }
                    else
                    {
                        Task = RobotStudio.Stations.Station.ActiveStation.ActiveTask;
                        WorkObj = Process.Machining.StationEntity.GetWorkObject(Task, value);
                    }
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Determine whether or not the CAMObject can accept a specified object.
        /// </summary>
        /// <param name="obj"> Object to be appended.</param>
        /// <returns>True if it can be accepted, otherwise false.</returns>
        /// <seealso cref="DRAVEVIO.Robotics.MachiningApplication.CAMGroup.AppendChild"/>
        public override bool CanAccept(CAMObject obj)
        {
            if (obj == null)
                return false;

            if (typeof(GeometryGroup).IsAssignableFrom(obj.GetType()))
                return true;

            return false;
        }

        /// <summary>
        /// Get or create a new RobotStudio workobject.
        /// </summary>
        private void UpdateRsWorkObject()
        {
            if (WorkObj == null)
            {
                WorkObj = Process.Machining.StationEntity.GetWorkObject(Task, Name);
            }
        }

        /// <summary>
        /// Copy the relevant properties of CAMWorkobject from specified object.
        /// </summary>
        /// <param name="obj"> CAMWorkobject for reference</param>
        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);

            CAMWorkobject camWobj = obj as CAMWorkobject;
            if (camWobj == null)
                return;

            Task = camWobj.Task;
            WorkObj = camWobj.WorkObj;
            SafePlaneHeight = camWobj.SafePlaneHeight;
            SafePlaneWithdrawDistance = camWobj.SafePlaneWithdrawDistance;
            TargetConfig = camWobj.TargetConfig.Clone();
        }

        /// <summary>
        /// Create a new CAMWorkobject with the same parameter as the current object.
        /// </summary>
        /// <returns> CAMWorkobject</returns>
        public override CAMObject Clone()
        {
            CAMWorkobject wobj = new CAMWorkobject(Parent);
            wobj.CopyParam(this);
            return wobj;
        }

        /// <summary>
        /// Delete the operations held by the geometry groups and detach self from its parent.
        /// </summary>
        public override void Delete()
        {
            foreach (GeometryGroup obj in Children)
            {
                for (int i = obj.Children.Count - 1; i >= 0; i--)
                {
                    if (obj.Children[i] is CAMOperation)
                    {
                        (obj.Children[i] as CAMOperation).Delete();
                    }
                }
            }
            base.Delete();
        }

        #endregion

        #region Public func

        /// <summary>
        /// Generate geometry and update the status of all children
        /// </summary>
        /// <returns>0 if success, otherwise the status of the failing geometry group.</returns>
        public int GenerateGeometries()
        {
            int status = 0;
            foreach (CAMObject child in Children)
            {
                GeometryGroup geoGrp= child as GeometryGroup;
                if (geoGrp != null)
                {
                    status = geoGrp.GenerateGeometry();
                    geoGrp.SetChildrenStatus(CAMStatus.OutOfDate);
                    if (status != 0)
                    {
                        break;
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// Regenerate the paths of all geometry groups.
        /// </summary>
        /// <returns>0 if success, otherwise the status of the failing geometry group.</returns>
        public int RegeneratePath()
        {
            int status = 0;
            foreach (CAMObject child in Children)
            {
                GeometryGroup geoGrp = child as GeometryGroup;
                if (geoGrp != null)
                {
                    status = geoGrp.RegeneratePath();

                    if (status != 0)
                    {
                        break;
                    }
                }
            }
            return status;
        }


        #endregion
    }

}
