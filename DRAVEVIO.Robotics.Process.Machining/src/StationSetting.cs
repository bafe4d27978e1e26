/*
 * Holds a robot's machining setup: the robot mechanism, base tool data, work object, wobj0, and up
 * to two external axes in a rotary-table slot and a track slot. Live station objects sit in
 * NonSerialized fields behind XmlIgnore properties, while the property setters keep their names
 * and the external-axis indices in step for serialization. The constructor binds to the active
 * task through Init. Restore rebinds the objects from the stored names and falls back to Init when
 * no task's mechanism carries the robot name. Clean drops the live references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class StationSetting
    {
        [NonSerialized]
        private RsMechanicalUnit[] _exAxisList;
        [NonSerialized]
        private Mechanism _robot = null;
        [NonSerialized]
        private RsWorkObject _wobj0 = null;
        [NonSerialized]
        private RsToolData _baseTooling = null;
        [NonSerialized]
        private RsWorkObject _workObject = null;

        private string _robotName;
        private string _workObjectName;
        private string _baseToolingName;
        private string[] _exAxisNameList;
        private int[] _exAxisIndexList;
        private List<ExternalAxis> _externalAxis;

        /// <summary>
        /// Slot indices into ExAxisList and its name and index arrays: slot 0 is the rotary table,
        /// slot 1 the track. kExAxisCount sizes the arrays built by Init and Restore.
        /// </summary>
        public const int kRotaryTable = 0;
        public const int kTrack = 1;
        public const int kExAxisCount = 2;

        /// <summary>
        /// Built on first read from the units in ExAxisList, skipping any for which
        /// ExternalAxisFactory.Create returns null. Later assignments to ExAxisList leave this
        /// cached list as it is.
        /// </summary>
        public List<ExternalAxis> ExternalAxis
        {
            get
            {
                if (_externalAxis == null)
                {
                    _externalAxis = new List<ExternalAxis>();
                    if (_exAxisList != null)
                    {
                        foreach (RsMechanicalUnit unit in _exAxisList)
                        {
                            ExternalAxis axis = ExternalAxisFactory.Create(unit);
                            if (axis != null)
                                _externalAxis.Add(axis);
                        }
                    }
                }
                return _externalAxis;
            }
        }

        public StationSetting()
        {
            Init();
        }



        /// <summary>
        /// Takes the work object declared with the exact name "wobj0" in the current task; when
        /// there is none, _wobj0 keeps its previous value.
        /// </summary>
        private void InitWobj0()
        {
            foreach (RsDataDeclaration dataDecl in StationEntity.GetCurrentTask().FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                RsWorkObject wobj = (RsWorkObject)dataDecl;
                if (string.Equals(wobj.Name, "wobj0"))
                {
                    _wobj0 = wobj;
                    return;
                }
            }
        }
        /// <summary>
        /// When called from the constructor the stored names are still null, so the tool and work
        /// object lookups normally find nothing. The BaseTooling and WorkObject getters then fall
        /// back to the active tool and work object. When called from Restore, the stored names are
        /// tried first.
        /// </summary>
        void Init()
        {
            Station station = Station.ActiveStation;
            RsTask task = station.ActiveTask;
            Robot = task.Mechanism;
            InitWobj0();
            this.BaseTooling = StationEntity.GetToolData(task, _baseToolingName);
            this.WorkObject = StationEntity.GetWorkObject(task, _workObjectName);

            RsMechanicalUnit[] exAxisList = new RsMechanicalUnit[kExAxisCount];
            for (int i = 0; i < exAxisList.Length; i++)
            {
                exAxisList[i] = null;
            }
            // Reading WorkObject here resolves to the active work object if the lookup failed. If
            // that work object is not user-frame programmed but names a user-frame mechanical
            // unit, the matching external axis goes into the rotary-table slot, and the track slot
            // stays empty.
            if (!WorkObject.UserFrameProgrammed && WorkObject.UserFrameMechanicalUnit != string.Empty)
            {
                RsMechanicalUnit extUnit = GetExAxisAttachedWithWorkobj();
                if (extUnit != null)
                    exAxisList[0] = extUnit;
            }

            this.ExAxisList = exAxisList;
        }

        /// <summary>
        /// deserialize check whether robot name changed
        /// </summary>
        public void Restore()
        {
            Station station = Project.ActiveProject as Station;
            RsTask task = StationEntity.GetTaskByMechanism(_robotName);

            if (task != null)
            {
                this.Robot = task.Mechanism;
                // These assignments write the fields, not the setters, so _baseToolingName and
                // _workObjectName keep their stored values even when a lookup returns null.
                _baseTooling = StationEntity.GetToolData(task, _baseToolingName);
                _workObject = StationEntity.GetWorkObject(task, _workObjectName);

                RsMechanicalUnit[] exAxisList = new RsMechanicalUnit[kExAxisCount];
                // Each stored name is resolved by mechanism name. A missing name array leaves both
                // slots null, and a unit not found in the task becomes null, which the ExAxisList
                // setter records as a null name and index -1.
                if (_exAxisNameList != null)
                {
                    for (int i = 0; i < exAxisList.Length; i++)
                    {
                        if (_exAxisNameList[i] == null)
                            exAxisList[i] = null;
                        else
                            exAxisList[i] = StationEntity.GetExternalAxisUnit(task, _exAxisNameList[i]);
                    }
                }
                this.ExAxisList = exAxisList;

                // The task must be made active before InitWobj0, since InitWobj0 searches the
                // current task.
                station.ActiveTask = task;
                InitWobj0();
                if (_baseTooling != null)  //check whether active task has this tooldata
                    task.ActiveTool = _baseTooling;
                if (_workObject != null)
                    task.ActiveWorkObject = _workObject;

                //check whether robot changed
                //_baseTooling would be null if tooldata changed 
                if (!string.IsNullOrEmpty(_baseToolingName))
                {
                    _baseTooling = StationEntity.GetToolData(task, _baseToolingName);
                }

            }
            else  //robot had been deleted
            {
                Init();
            }

        }

        #region properties
        [XmlIgnore]
        public Mechanism Robot
        {
            get { return _robot; }
            // Keeps _robotName in step with the mechanism; a null mechanism stores an empty
            // string.
            set
            {
                _robot = value;
                if (_robot != null)
                    _robotName = _robot.Name;
                else
                    _robotName = String.Empty;
            }
        }


        [XmlIgnore]
        public RsWorkObject Wobj0
        {
            get { return _wobj0; }

        }

        [XmlIgnore]
        public RsToolData BaseTooling
        {
            // When no tool is bound, returns the current task's active tool and caches it without
            // touching _baseToolingName, so the name kept for serialization stays as it was.
            get
            {
                if (_baseTooling == null)
                    _baseTooling = StationEntity.GetCurrentTask().ActiveTool;

                return _baseTooling;
            }
            set
            {
                _baseTooling = value;
                _baseToolingName = (_baseTooling != null) ? _baseTooling.Name : null;
            }
        }


        [XmlIgnore]
        public RsWorkObject WorkObject
        {
            get
            {
                // Same fallback as BaseTooling, using the current task's active work object;
                // _workObjectName is left unchanged.
                if (_workObject == null)
                {
                    _workObject = StationEntity.GetCurrentTask().ActiveWorkObject;
                }
                return _workObject;
            }
            set
            {
                _workObject = value;
                _workObjectName = (_workObject != null) ? _workObject.Name : null;
            }
        }

        [XmlIgnore]
        public RsMechanicalUnit[] ExAxisList
        {
            get { return _exAxisList; }
            // Each non-null unit is switched to Active mode, and its index is its first logical
            // axis minus 7, or -1 when it has no logical axis; for example, logical axis 8 gives
            // 1. Empty slots store a null name and -1. Assigning null replaces only the unit array
            // and keeps the previous name and index arrays.
            set
            {
                _exAxisList = value;
                if (_exAxisList != null)
                {
                    _exAxisNameList = new string[_exAxisList.Length];
                    _exAxisIndexList = new int[_exAxisList.Length];
                    for (int i = 0; i < _exAxisList.Length; i++)
                    {
                        RsMechanicalUnit item = _exAxisList[i];
                        if (item != null)
                        {
                            item.ActivationMode = MechanicalUnitActivationMode.Active;

                            int exAxisIndex = -1;
                            if (item.GetLogicalAxis().Length > 0)
                            {
                                exAxisIndex = (item.GetLogicalAxis())[0] - 7;
                            }
                            _exAxisIndexList[i] = exAxisIndex;
                            _exAxisNameList[i] = item.Mechanism.Name;
                        }
                        else
                        {
                            _exAxisIndexList[i] = -1;
                            _exAxisNameList[i] = null;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// RotaryTable and Track read fixed slots, so ExAxisList must be set and hold at least
        /// kExAxisCount entries.
        /// </summary>
        [XmlIgnore]
        public RsMechanicalUnit RotaryTable
        {
            get { return ExAxisList[kRotaryTable]; }
        }
        [XmlIgnore]
        public RsMechanicalUnit Track
        {
            get { return ExAxisList[kTrack]; }
        }
        [XmlIgnore]
        public bool HasExAxis
        {
            get { return (_exAxisList != null && _exAxisList.Count(item => (item != null)) > 0); }
        }

        public string RobotName
        {
            get { return _robotName; }
            set { _robotName = value; }
        }

        public string WorkObjectName
        {
            get { return _workObjectName; }
            set { _workObjectName = value; }
        }

        public string BaseToolingName
        {
            get { return _baseToolingName; }
            set { _baseToolingName = value; }
        }

        public string[] ExAxisNameList
        {
            get
            {
                return _exAxisNameList;
            }
            set
            {
                _exAxisNameList = value;
            }
        }

        public int[] ExAxisIndexList
        {
            get
            {
                return _exAxisIndexList;
            }
            set
            {
                _exAxisIndexList = value;
            }
        }

        #endregion
        /// <summary>
        /// Compares the own Name of each external-axis unit in the current task with the work
        /// object's UserFrameMechanicalUnit, and returns the first match or null.
        /// </summary>
        private RsMechanicalUnit GetExAxisAttachedWithWorkobj()
        {
            RsTask task = StationEntity.GetCurrentTask();
            RsMechanicalUnit targetUnit = null;

            foreach (RsMechanicalUnit mu in RsIrc5Controller.FindMechanicalUnitsByTask(task))
            {
                if (mu.Mechanism.MechanismType
                    == MechanismType.ExternalAxis
                    && mu.Name == WorkObject.UserFrameMechanicalUnit)
                {
                    targetUnit = mu;
                    break;
                }
            }
            return targetUnit;
        }
        /// <summary>
        /// Robot then stores an empty name and WorkObject a null name. _baseTooling is cleared
        /// through the field, so _baseToolingName survives, as do the external-axis name and index
        /// arrays.
        /// </summary>
        public void Clean()
        {
            ExAxisList = null;
            Robot = null;
            _baseTooling = null;
            WorkObject = null;
        }


    }

}
