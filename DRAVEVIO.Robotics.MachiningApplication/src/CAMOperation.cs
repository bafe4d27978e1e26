/*
 * Holds one machining operation's settings and turns its geometry into a robot instruction path.
 * The operation sits in three parent groups (geometry, tool, program), which _hookOperation keeps
 * in sync; the geometry and tool parents supply the workobject, the tool data and an inherited
 * target configuration. GenerateOperation runs the pipeline in order: it lifts safe nodes out of
 * CAMPath, runs Check, and interpolates the geometry into PosInfoList (mm, workobject frame). It
 * then adds approach, departing and transfer points, applies contact angles and the tool axis,
 * converts to robot nodes, rebuilds CAMPath, retunes the Z angle and re-wraps with safe paths.
 * Most steps rewrite PosInfoList or CAMPath, so their order matters.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

using ProtoBuf;

using DRAVEVIO.Robotics.Math;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// contains all motion information for an operation
    /// this class hooks between geom, program and tool parent
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(FixedContactPointOperation)), 
    XmlInclude(typeof(FlexibleContactPointOperation)), 
    XmlInclude(typeof(FCOperation)),
    XmlInclude(typeof(SoftOperation))]
    public class CAMOperation : CAMObject
    {
        /// <summary>
        /// Upper bound on the numbers tried when naming a new safe path target; if the free-number
        /// search in _GetValidStartTargetName or _GetValidEndTargetName runs past it without a
        /// match, those methods return null.
        /// </summary>
        const int MAX_VALUE = 100;
        /// <summary>
        /// Cached result of GetOperationData. It is created on the first call and then reused, with
        /// its fields overwritten by each later call, so every caller holds the same instance. It
        /// is not written to XML.
        /// </summary>
        [XmlIgnore]
        DRAVEVIO.Robotics.Process.Machining.OperationData _operationData;
        /// <summary>
        /// Parent links. Change them only through GeomParent, ToolParent and ProgramParent, so that
        /// _hookOperation also updates the parents' Children lists; setting the geometry parent
        /// also re-inherits the target configuration.
        /// </summary>
        CAMGroup _geomParent;
        CAMGroup _toolParent;
        CAMGroup _programParent;
        /// <summary>
        /// Public backing field for InsiteName. Null means the name has not been set, and the next
        /// read of InsiteName fills it from Name.
        /// </summary>
        public string _insiteName;

        /// <summary>
        /// Name prefixes for generated safe start and end targets. InitSafePath rebuilds them at
        /// the start of each _applySafePlane call, and _GetValidStartTargetName and
        /// _GetValidEndTargetName append a free number to them.
        /// </summary>
        private string _prefixStartName;
        private string _prefixEndName;
        private string _templatePath;

        #region operation parameter
        /// <summary>
        /// Intermediate path points in millimetres relative to the workobject. Interpolation
        /// produces them, and the non-process and tool axis steps then extend and reorient them;
        /// ResetCAMPath pairs these entries with the converted nodes. They are persisted through
        /// PointInfoListInByte.
        /// </summary>
        private PosInfoCollection _PosInfoList = new PosInfoCollection();
        /// <summary>
        /// Key and value pairs that the end of GenerateOperation adds as UDE attributes to each
        /// CAMPath node, including the inserted safe nodes.
        /// </summary>
        private List<UserField> _userFields = new List<UserField>();
        /// <summary>
        /// Final instruction nodes. ResetCAMPath builds them and GenerateOperation wraps them with
        /// safe nodes; they are persisted through CAMPathInByte.
        /// </summary>
        private List<DRAVEVIO.Robotics.Process.Machining.CAMInstructionNode> _camPath =
            new List<DRAVEVIO.Robotics.Process.Machining.CAMInstructionNode>();
        /// <summary>
        /// Safe nodes placed before the process path. ExtractSafeStartPath fills the list by moving
        /// SafePosition nodes out of CAMPath, and _applySafePlane regenerates it when
        /// StartSafePathType is Auto. GenerateOperation then inserts it back into CAMPath after any
        /// leading home node. It is not written to XML.
        /// </summary>
        [XmlIgnore] 
        public List<RobotInstructionNode> SafeStartPathList = new List<RobotInstructionNode>();

        /// <summary>
        /// Safe nodes placed after the process path. They are filled and re-appended the same way
        /// as SafeStartPathList, but using the last point and EndSafePathType.
        /// </summary>
        [XmlIgnore] 
        public List<RobotInstructionNode> SafeEndPathList = new List<RobotInstructionNode>();

        /// <summary>
        /// Chord tolerance handed to GetFacetPoints; Check rejects values at or below 0.
        /// </summary>
        private double _interTolerance = default(double);

        /// <summary>
        /// Angle step for facet interpolation, in radians; Check accepts 0 to pi/2 inclusive.
        /// </summary>
        private double _interAngle = default(double);

        /// <summary>
        /// Distance step for facet interpolation; Check rejects negative values.
        /// </summary>
        private double _interDistance = default(double);

        /// <summary>
        /// Event names that GetOperationData copies into OperationData.
        /// </summary>
        private string _startEventName = default(string);

        private string _endEventName = default(string);

        /// <summary>
        /// None clears the safe start list in GenerateOperation, and Auto makes _applySafePlane
        /// rebuild it from the workobject's safe plane. Manual tags the target prepended by
        /// AddLastPointOfStartSafePath with an its attribute.
        /// </summary>
        private SafePathType _startSafePathType = default(SafePathType);

        /// <summary>
        /// None clears the safe end list in GenerateOperation, and Auto makes _applySafePlane
        /// rebuild it behind the last point.
        /// </summary>
        private SafePathType _endSafePathType = default(SafePathType);

        /// <summary>
        /// When set, _applyToolAxisSetting sweeps the contact height over a band of
        /// ContactAreaHeight around the tool's contact height instead of using one height. Check
        /// validates the band only when the tool does side machining.
        /// </summary>
        private bool _useContactArea = default(bool);

        /// <summary>
        /// When false, _checkInterpolationResult joins a ProcEnd followed by a nearly identical
        /// ProcStart into one via point, so no approach or departing motion is inserted at that
        /// break.
        /// </summary>
        private bool _addNonProcessAtBreakpoint = default(bool);

        /// <summary>
        /// Number of points in each half cycle of the contact height sweep in
        /// _applyToolAxisSetting. A value of 0 or less falls back to 15 there, while Check requires
        /// it to be above 0 when the contact area is in use.
        /// </summary>
        private int _contactAreaCycleTargetNumber = default(int);

        /// <summary>
        /// Full height of the contact band, centred on the tool's contact height; Check keeps the
        /// band between 0 and the tool tip length.
        /// </summary>
        private double _contactAreaHeight = default(double);

        /// <summary>
        /// Passed into each interpolated PosInfo. For side machining it also chooses whether the
        /// tool include angle is subtracted from or added to the work angle.
        /// </summary>
        private bool _ccwDirection = default(bool);

        /// <summary>
        /// When not empty, ResetCAMPath names nodes as this prefix followed by Inst and a
        /// three-digit index, ignoring the naming components from the preferences.
        /// </summary>
        private string _instructionNodePrefix = default(string);

        /// <summary>
        /// When set, the whole interpolated PosInfoList is reversed after all curves are collected.
        /// </summary>
        private bool _geometryReverse = default(bool);

        /// <summary>
        /// Zigzag reverses the points of every second curve in _interpolateFeatureCurve.
        /// </summary>
        private PathPattern _pattern = default(PathPattern);

        /// <summary>
        /// Part_Normal keeps the surface-derived frames and applies the contact angles. Fixed_Axis
        /// turns each frame toward ToolAxisVector and skips _applyContactAngle.
        /// </summary>
        private ToolAxisType _toolAxis = default(ToolAxisType);

        /// <summary>
        /// Work and travel angles in radians. Check accepts values from -pi up to, but not
        /// including, pi.
        /// </summary>
        private double _workAngle = default(double);

        private double _travelAngle = default(double);

        /// <summary>
        /// Tool axis direction for Fixed_Axis. It is normalized before use, and Check rejects a
        /// zero vector.
        /// </summary>
        private DRAVEVIO.Robotics.Math.Vector3 _toolAxisVector = default(DRAVEVIO.Robotics.Math.Vector3);

        /// <summary>
        /// Robot configuration settings used for conversion. They may be inherited from the
        /// geometry group (see UpdateInheritedAttributes), and OptimizeReachability tunes them.
        /// </summary>
        private Process.Machining.TargetConfigSetting _targetConfig = default(Process.Machining.TargetConfigSetting);

        /// <summary>
        /// Number taken from the setup-wide counter in AcceptAdd; it appears in instruction and
        /// safe path names.
        /// </summary>
        private int _operationID;

        /// <summary>
        /// When set, ResetCAMPath switches non-process nodes to joint motion.
        /// </summary>
        private bool _useMoveJForNonProcess = default(bool);

        /// <summary>
        /// Template names looked up in the setup's approach and departing template libraries when
        /// those motions use a template.
        /// </summary>
        private string _approachTemplate = default(string);

        private string _departingTemplate = default(string);

        /// <summary>
        /// Approach and departing shape parameters. Lengths and radii are in the path's millimetre
        /// frame and angles are in radians. Check validates them only for the Linear and Arc types,
        /// and the arc branches of _getApproach and _getDeparting read the radius and arc angle
        /// fields directly.
        /// </summary>
        private ApproachType _approach = default(ApproachType);

        private double _approachLength = default(double);

        private double _approachAngle = default(double);

        private double _approachAngle2 = default(double);

        private double _approachRadius = default(double);

        private double _approachArcAngle = default(double);

        private DepartingType _departing = default(DepartingType);

        private double _departingLength = default(double);

        private double _departingAngle = default(double);

        private double _departingAngle2 = default(double);

        private double _departingRadius = default(double);

        private double _departingArcAngle = default(double);

        /// <summary>
        /// Selects how breaks inside the path are bridged in _applyTransfer: approach and departing
        /// moves, or a lift by SafeZ.
        /// </summary>
        private TransferType _transfer = default(TransferType);

        /// <summary>
        /// Lift distance along the point's negative Z axis for the Lift_Safe_Height transfer; Check
        /// requires it to be above both 0 and BufferDistance.
        /// </summary>
        private double _safeZ = default(double);

        /// <summary>
        /// Distance of the extra process start and end points placed ahead of and behind each
        /// block, along the approach and departing direction; 0 disables them. Check requires
        /// approach and departing lengths, arc lengths and SafeZ to reach at least this value.
        /// </summary>
        private double _bufferDistance = default(double);

        public string TemplatePath
        {
            get { return _templatePath; }
            set { _templatePath = value; }
        }

        /// <summary>
        /// if operation is FlexibleContactPoint
        /// </summary>
        [XmlIgnore]
        public virtual bool FlexibleContactPoint { get { return false; } }

        /// <summary>
        /// Setting the geometry parent moves the operation between the parents' Children lists. It
        /// then re-copies an inherited target configuration from the new geometry group.
        /// </summary>
        [XmlIgnore]
        public CAMGroup GeomParent
        {
            get { return _geomParent; }
            set
            {
                _hookOperation(ref _geomParent, value);
                UpdateInheritedAttributes();
            }
        }

        /// <summary>
        /// Setting null only detaches the operation from the old tool parent's Children.
        /// </summary>
        [XmlIgnore]
        public CAMGroup ToolParent
        {
            get { return _toolParent; }
            set { _hookOperation(ref _toolParent, value); }
        }

        [XmlIgnore]
        public CAMGroup ProgramParent
        {
            get { return _programParent; }
            set { _hookOperation(ref _programParent, value); }
        }

        /// <summary>
        /// False when the tool parent is missing or is not a CAMTool.
        /// </summary>
        [XmlIgnore]
        public bool SideMachining
        {
            get
            {
                if (ToolParent is CAMTool)
                    return (ToolParent as CAMTool).SideMachining;
                return false;
            }
        }

        /// <summary>
        /// Global frame of the geometry group's workobject. It is Identity when the geometry parent
        /// is not a GeometryGroup, in which case the relative matrices computed from it stay
        /// global.
        /// </summary>
        [XmlIgnore]
        public Matrix4 WorkobjectMtx
        {
            get
            {
                if (GeomParent is GeometryGroup)
                    return (GeomParent as GeometryGroup).WorkObj.ObjectFrame.GlobalMatrix;
                return Matrix4.Identity;
            }
        }

        public double InterTorlerance
        {
            get { return _interTolerance; }
            set { _interTolerance = value; }
        }

        public double InterAngle
        {
            get { return _interAngle; }
            set { _interAngle = value; }
        }

        public double InterDistance
        {
            get { return _interDistance; }
            set { _interDistance = value; }
        }

        public string StartEventName
        {
            get { return _startEventName; }
            set { _startEventName = value; }
        }

        public string EndEventName
        {
            get { return _endEventName; }
            set { _endEventName = value; }
        }

        public SafePathType StartSafePathType
        {
            get { return _startSafePathType; }
            set { _startSafePathType = value; }
        }

        public SafePathType EndSafePathType
        {
            get { return _endSafePathType; }
            set { _endSafePathType = value; }
        }

        public bool UseContactArea
        {
            get { return _useContactArea; }
            set { _useContactArea = value; }
        }

        /// <summary>
        /// Add none process point to the beginning and end of a continuous curve block
        /// </summary>
        public bool AddNonProcessAtBreakpoint
        {
            get { return _addNonProcessAtBreakpoint; }
            set { _addNonProcessAtBreakpoint = value; }
        }

        public int ContactAreaCycleTargetNumber
        {
            get { return _contactAreaCycleTargetNumber; }
            set { _contactAreaCycleTargetNumber = value; }
        }

        public double ContactAreaHeight
        {
            get { return _contactAreaHeight; }
            set { _contactAreaHeight = value; }
        }

        public bool CCWDirection
        {
            get { return _ccwDirection; }
            set { _ccwDirection = value; }
        }

        /// <summary>
        /// Falls back to Name the first time it is read while unset, and keeps that value
        /// afterwards even if Name changes.
        /// </summary>
        [XmlIgnore]
        public string InsiteName
        {
            get
            {
                if (null == _insiteName)
                    _insiteName = Name;
                return _insiteName;
            }
            set
            {
                _insiteName = value;
            }
        }

        /// <summary>
        /// Replaces each character outside 0-9, a-z, A-Z and underscore with an underscore.
        /// String.Replace swaps every occurrence of that character at once and keeps the length, so
        /// the index loop stays valid; for example, Op-1.a becomes Op_1_a. Letters outside ASCII
        /// are replaced too.
        /// </summary>
        [XmlIgnore]
        public string ExportName
        {
            get
            {
                string s = InsiteName;
                for (int i = 0; i < s.Length; i++)
                {
                    if ((s[i] >= '0' && s[i] <= '9')
                        || (s[i] >= 'a' && s[i] <= 'z')
                        || (s[i] >= 'A' && s[i] <= 'Z')
                        || s[i] == '_')
                    {
                        continue;
                    }
                    s = s.Replace(s[i], '_');
                }
                return s;
            }
        }

        [XmlIgnore]
        public string InstructionNodePrefix
        {
            get { return _instructionNodePrefix; }
            set { _instructionNodePrefix = value; }
        }

        /// <summary>
        /// Not written to XML directly; PointInfoListInByte carries it.
        /// </summary>
        [XmlIgnore]
        public PosInfoCollection PosInfoList
        {
            get { return _PosInfoList; }
            set { _PosInfoList = value; }
        }

        /// <summary>
        /// solve serialization problem of object of PosInfoCollection
        /// </summary>
        public byte[] PointInfoListInByte
        {
            get
            {
                // Serializes the list with protobuf-net into a memory stream and copies the bytes
                // out; a null list gives null.
                if (_PosInfoList != null)
                {
                    System.IO.Stream stream = new System.IO.MemoryStream();
                    Serializer.Serialize<PosInfoCollection>(stream, PosInfoList);
                    // Rewinds the stream so the read starts at the first byte written.
                    stream.Position = 0;
                    byte[] value = new byte[stream.Length];
                    stream.Read(value, 0, (int)stream.Length);
                    stream.Position = 0;
                    return value;
                }
                return null;
            }
            set
            {
                // A null array sets the list to null; otherwise a new collection is read from the
                // bytes.
                if (value != null)
                    _PosInfoList = Serializer.Deserialize<PosInfoCollection>(
                    new System.IO.MemoryStream(value));
                else
                    _PosInfoList = null;
            }
        }

        /// <summary>
        /// if to set the geometry reverse
        /// </summary>
        public bool GeometryReverse
        {
            get { return _geometryReverse; }
            set { _geometryReverse = value; }
        }

        /// <summary>
        /// Operation pattern about direction and sequence
        /// </summary>
        public PathPattern Pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }

        /// <summary>
        /// The setter ignores null, so a null assignment leaves the current list in place.
        /// </summary>
        public List<UserField> UserFields
        {
            get { return _userFields; }
            set
            {
                if (value != null)
                    _userFields = value;
            }
        }

        /// <summary>
        /// define the tool axis type with path and contact part
        /// </summary>
        public ToolAxisType ToolAxis
        {
            get { return _toolAxis; }
            set { _toolAxis = value; }
        }

        public double WorkAngle
        {
            get { return _workAngle; }
            set { _workAngle = value; }
        }

        public double TravelAngle
        {
            get { return _travelAngle; }
            set { _travelAngle = value; }
        }

        public DRAVEVIO.Robotics.Math.Vector3 ToolAxisVector
        {
            get { return _toolAxisVector; }
            set { _toolAxisVector = value; }
        }

        /// <summary>
        /// a config setting structure of triple axis robot
        /// </summary>
        public TargetConfigSetting TargetConfig
        {
            get { return _targetConfig; }
            set { _targetConfig = value; }
        }

        /// <summary>
        /// Gets get tool data related with current operation
        /// </summary>
        [XmlIgnore]
        public RsToolData ToolData
        {
            // Null when the tool parent is not a CAMTool.
            get
            {
                if (ToolParent is CAMTool)
                    return (ToolParent as CAMTool).ToolData;
                return null;
            }
        }

        /// <summary>
        /// Contains CAM path. It's the result of geometry calculation before robot IK solutions
        /// </summary>
        [XmlIgnore]
        public List<CAMInstructionNode> CAMPath
        {
            // The setter accepts null, but CopyParam, ResetCAMPath and GenerateOperation call
            // methods on this list, so they expect it to be set.
            get { return _camPath; }
            set
            {
                _camPath = value;
            }
        }

        /// <summary>
        /// solve serialization problem of object of List<CAMInstructionNode>
        /// </summary>
        public byte[] CAMPathInByte
        {
            // Same protobuf round trip as PointInfoListInByte, applied to the instruction nodes.
            get
            {
                if (CAMPath != null)
                {
                    System.IO.Stream stream = new System.IO.MemoryStream();
                    Serializer.Serialize<List<CAMInstructionNode>>(stream, CAMPath);
                    stream.Position = 0;
                    byte[] value = new byte[stream.Length];
                    stream.Read(value, 0, (int)stream.Length);
                    stream.Position = 0;
                    return value;
                }
                return null;
            }
            set 
            {
                if (value != null)
                {
                    CAMPath = Serializer.Deserialize<List<CAMInstructionNode>>(new System.IO.MemoryStream(value));
                }
                else
                    CAMPath = null;
            }
        }

        /// <summary>
        /// Gets all robot targets from cam path
        /// </summary>
        [XmlIgnore]
        public List<RobotTarget> RobotTargets
        {
            // Each CAMPath node contributes Target1 and then Target2, skipping null targets, so a
            // circular move gives two targets in path order.
            get
            {
                List<RobotTarget> list = new List<RobotTarget>();
                if (CAMPath != null)
                {
                    foreach (RobotInstructionNode node in CAMPath)
                    {
                        if (node.Target1 != null)
                            list.Add(node.Target1);
                        if (node.Target2 != null)
                            list.Add(node.Target2);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Gets geometry group as workobject, if geometry group doesn't belong to work object
        /// null is returned
        /// </summary>
        [XmlIgnore]
        public CAMWorkobject CAMWorkobj
        {
            get
            {
                // Null when the geometry parent is missing or is not a GeometryGroup.
                GeometryGroup group = GeomParent as GeometryGroup;
                return group != null ? group.CAMWorkObj : null;
            }
        }

        public int OperationID
        {
            get { return _operationID; }
            set { _operationID = value; }
        }

        #endregion

        #region nonprocess


        /// <summary>
        /// if use movej to the non process movement
        /// </summary>
        public bool UseMoveJForNonProcess
        {
            get { return _useMoveJForNonProcess; }
            set { _useMoveJForNonProcess = value; }
        }

        public string ApproachTemplate
        {
            get { return _approachTemplate; }
            set { _approachTemplate = value; }
        }

        public string DepartingTemplate
        {
            get { return _departingTemplate; }
            set { _departingTemplate = value; }
        }

        public ApproachType Approach
        {
            get { return _approach; }
            set { _approach = value; }
        }

        public double ApproachLength
        {
            get { return _approachLength; }
            set { _approachLength = value; }
        }

        public double ApproachAngle
        {
            get { return _approachAngle; }
            set { _approachAngle = value; }
        }

        public double ApproachAngle2
        {
            get { return _approachAngle2; }
            set { _approachAngle2 = value; }
        }

        public double ApproachRadius
        {
            get { return _approachRadius; }
            set { _approachRadius = value; }
        }

        public double ApproachArcAngle
        {
            get { return _approachArcAngle; }
            set { _approachArcAngle = value; }
        }

        public DepartingType Departing
        {
            get { return _departing; }
            set { _departing = value; }
        }

        public double DepartingLength
        {
            get { return _departingLength; }
            set { _departingLength = value; }
        }

        public double DepartingAngle
        {
            get { return _departingAngle; }
            set { _departingAngle = value; }
        }

        public double DepartingAngle2
        {
            get { return _departingAngle2; }
            set { _departingAngle2 = value; }
        }

        public double DepartingRadius
        {
            get { return _departingRadius; }
            set { _departingRadius = value; }
        }

        public double DepartingArcAngle
        {
            get { return _departingArcAngle; }
            set { _departingArcAngle = value; }
        }

        public TransferType Transfer
        {
            get { return _transfer; }
            set { _transfer = value; }
        }

        public double SafeZ
        {
            get { return _safeZ; }
            set { _safeZ = value; }
        }

        public double BufferDistance
        {
            get { return _bufferDistance; }
            set { _bufferDistance = value; }
        }

        #endregion

        #region constructor and destructor

        /// <summary>
        /// Parameterless constructor used by Clone and by XML deserialization. It sets the target
        /// configuration from the station's external axes, turns both safe paths off, and sets the
        /// arc radii to 30 and the arc angles to pi/2, leaving the other fields at their defaults.
        /// It does not give the operation a name.
        /// </summary>
        public CAMOperation()
        {
            TargetConfig = new TargetConfigSetting();
            TargetConfig.UpdateExAxis(CAMSetup.Instance.StationSettings.ExAxisList);
            StartSafePathType = SafePathType.None;
            EndSafePathType = SafePathType.None;

            // for nonprocess motion
            ApproachRadius = 30;
            ApproachArcAngle = System.Math.PI / 2;
            DepartingRadius = 30;
            DepartingArcAngle = System.Math.PI / 2;
        }

        /// <summary>
        /// Creates a named operation with default settings and hooks it into the given parents.
        /// With a GeometryGroup parent, the target configuration is copied from that group and
        /// marked Inherit, so later geometry changes refresh it; otherwise it starts from the
        /// station's external axes.
        /// </summary>
        public CAMOperation(CAMGroup geomParent, CAMGroup toolParent, CAMGroup pgParent)
        {
            Name = SyntaxChecker.GetUniqueCAMName("Operation");
            if (geomParent != null && geomParent is GeometryGroup)
            {
                TargetConfig = new TargetConfigSetting((geomParent as GeometryGroup).TargetConfig);
                TargetConfig.Inherit = true;
            }
            else
            {
                TargetConfig = new TargetConfigSetting();
                TargetConfig.UpdateExAxis(CAMSetup.Instance.StationSettings.ExAxisList);
            }
            // Parents are hooked after TargetConfig exists, because the GeomParent setter calls
            // UpdateInheritedAttributes, which reads it.
            GeomParent = geomParent;
            ToolParent = toolParent;
            ProgramParent = pgParent;

            //default is without curving interpolate
            InterTorlerance = 0.001;
            InterAngle = System.Math.PI / 6;
            InterDistance = 0.005;

            // nonprocess motion default value
            SafeZ = 5.0;
            // With these defaults Check passes: the linear approach and departing lengths of 30
            // and the SafeZ of 5 all exceed the buffer of 3.
            BufferDistance = 3;
            Transfer = TransferType.Use_Approach_Departing;

            Approach = ApproachType.Linear;
            // Same_as_Approach makes _getDeparting mirror the approach offsets.
            Departing = DepartingType.Same_as_Approach;

            ApproachLength = 30;
            ApproachAngle = System.Math.PI / 4;

            ApproachRadius = 30;
            ApproachArcAngle = System.Math.PI / 2;

            DepartingLength = 30;
            DepartingAngle = System.Math.PI / 4;

            DepartingRadius = 30;
            DepartingArcAngle = System.Math.PI / 2;

            UseContactArea = false;
            UseMoveJForNonProcess = false;
            ContactAreaCycleTargetNumber = 10;
            AddNonProcessAtBreakpoint = false;

            ToolAxisVector = DRAVEVIO.Robotics.Math.Vector3.ZVector;
            GeometryReverse = false;
        }

        /// <summary>
        /// gets path convert parameters
        /// </summary>
        /// <returns></returns>
        public PathConvertSettings GetPathConvertSetting()
        {
            // Returns null without a geometry parent, and otherwise expects that parent to be a
            // GeometryGroup. Before building the result it writes the workobject and base tooling
            // into the shared station settings, so each call changes global state that conversion
            // reads.
            if (GeomParent == null)
                return null;

            CAMSetup.Instance.StationSettings.WorkObject = (GeomParent as GeometryGroup).WorkObj;
            if (ToolParent is CAMTool)
                CAMSetup.Instance.StationSettings.BaseTooling
                    = (ToolParent as CAMTool).ToolData;
            else
                CAMSetup.Instance.StationSettings.BaseTooling = null;
            // On each call, the workobject's first three configuration values overwrite this
            // operation's own.
            if (CAMWorkobj != null)
            {
                Array.Copy(CAMWorkobj.TargetConfig.Config.config, TargetConfig.Config.config, 3);
            }

            PathConvertSettings s = new PathConvertSettings(TargetConfig, CAMSetup.Instance.StationSettings,
                            CAMSetup.Instance.StationSettings.BaseTooling);
            return s;
        }

        /// <summary>
        /// Takes the next operation number from the setup counter; calling it twice for one
        /// operation consumes two numbers.
        /// </summary>
        public void AcceptAdd()
        {
            OperationID = CAMSetup.Instance.OperationNum;
            CAMSetup.Instance.OperationNum++;
        }

        public override CAMObject Clone()
        {
            // The clone starts from the parameterless constructor, and CopyParam then hooks it
            // into the same parents as the source.
            CAMOperation op = new CAMOperation();
            op.CopyParam(this);
            return op;
        }

        /// <summary>
        /// Copies the settings of another operation into this one; a source that is not a
        /// CAMOperation stops after the base copy.
        /// </summary>
        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);
            CAMOperation copy = obj as CAMOperation;
            if (copy == null)
                return;
            //Geometry Setting
            OperationID = copy.OperationID;
            // The GeomParent setter may replace TargetConfig through UpdateInheritedAttributes.
            // The clone assigned further down replaces it again, so the source's configuration is
            // the one kept.
            GeomParent = copy.GeomParent;
            ToolParent = copy.ToolParent;
            ProgramParent = copy.ProgramParent;
            InterAngle = copy.InterAngle;
            InterDistance = copy.InterDistance;
            InterTorlerance = copy.InterTorlerance;
            GeometryReverse = copy.GeometryReverse;
            Pattern = copy.Pattern;

            //Nonprocess Setting
            Transfer = copy.Transfer;
            Approach = copy.Approach;
            Departing = copy.Departing;
            ApproachTemplate = copy.ApproachTemplate;
            DepartingTemplate = copy.DepartingTemplate;
            SafeZ = copy.SafeZ;
            BufferDistance = copy.BufferDistance;
            ApproachLength = copy.ApproachLength;
            ApproachAngle = copy.ApproachAngle;
            ApproachAngle2 = copy.ApproachAngle2;
            ApproachRadius = copy.ApproachRadius;
            DepartingLength = copy.DepartingLength;
            DepartingAngle = copy.DepartingAngle;
            DepartingAngle2 = copy.DepartingAngle2;
            DepartingRadius = copy.DepartingRadius;
            ApproachArcAngle = copy.ApproachArcAngle;
            DepartingArcAngle = copy.DepartingArcAngle;

            //Tool Axis and Machining angle setting
            ToolAxis = copy.ToolAxis;
            WorkAngle = copy.WorkAngle;
            TravelAngle = copy.TravelAngle;
            ToolAxisVector = copy.ToolAxisVector;

            //Parameter
            TemplatePath = copy.TemplatePath;
            // PosInfoList and CAMPath are refilled in place with AddRange, while TargetConfig and
            // the UserFields entries are cloned.
            PosInfoList.Clear();
            PosInfoList.AddRange(copy.PosInfoList);
            TargetConfig = copy.TargetConfig.Clone();
            CAMPath.Clear();
            CAMPath.AddRange(copy.CAMPath);
            StartEventName = copy.StartEventName;
            EndEventName = copy.EndEventName;
            UserFields.Clear();
            UserFields.AddRange(copy.UserFields.ConvertAll(field => field.Clone()));

            UseContactArea = copy.UseContactArea;
            UseMoveJForNonProcess = copy.UseMoveJForNonProcess;
            ContactAreaCycleTargetNumber = copy.ContactAreaCycleTargetNumber;
            ContactAreaHeight = copy.ContactAreaHeight;
            AddNonProcessAtBreakpoint = copy.AddNonProcessAtBreakpoint;
            CCWDirection = copy.CCWDirection;
            InstructionNodePrefix = copy.InstructionNodePrefix;

            // Both safe path lists are replaced by new lists holding the source's nodes; the cast
            // requires each node to be a CAMInstructionNode.
            SafeStartPathList = new List<RobotInstructionNode>();
            foreach (RobotInstructionNode node in copy.SafeStartPathList)
            {
                Process.Machining.CAMInstructionNode temp = (Process.Machining.CAMInstructionNode)node;
                SafeStartPathList.Add(temp);
            }
            SafeEndPathList = new List<RobotInstructionNode>();
            foreach (RobotInstructionNode node in copy.SafeEndPathList)
            {
                Process.Machining.CAMInstructionNode temp = (Process.Machining.CAMInstructionNode)node;
                SafeEndPathList.Add(temp);
            }
            StartSafePathType = copy.StartSafePathType;
            EndSafePathType = copy.EndSafePathType;
        }

        /// <summary>
        /// Detaches the operation from all three parents' Children lists through the property
        /// setters.
        /// </summary>
        public override void Delete()
        {
            GeomParent = null;
            ToolParent = null;
            ProgramParent = null;
        }

        #endregion

        #region undo

        /// <summary>
        /// The operation's status and places in its parents, kept from UndoCache to UndoEnd.
        /// </summary>
        private CAMOperationUndoInfo _undoInfo;

        /// <summary>
        /// Keeps the operation's status and places in its parents, before it is taken out.
        /// </summary>
        public void UndoCache()
        {
            _undoInfo = new CAMOperationUndoInfo(this);
        }

        /// <summary>
        /// These indices read the cached undo information, so they need UndoCache to have run and
        /// UndoEnd not yet.
        /// </summary>
        [XmlIgnore]
        public int IndexInGeo
        {
            get { return _undoInfo.IndexInGeo; }
        }

        [XmlIgnore]
        public int IndexInTool
        {
            get { return _undoInfo.IndexInTool; }
        }

        [XmlIgnore]
        public int IndexInProgram
        {
            get { return _undoInfo.IndexInProgram; }
        }

        /// <summary>
        /// Restoring the status and re-adding to each parent are separate calls, each delegating to
        /// the cached undo information.
        /// </summary>
        public void UndoStatus()
        {
            _undoInfo.ResumeStatus();
        }

        public void UndoForGeo()
        {
            _undoInfo.AddToGeo();
        }

        public void UndoForTool()
        {
            _undoInfo.AddToTool();
        }

        public void UndoForProgram()
        {
            _undoInfo.AddToProgram();
        }

        /// <summary>
        /// Drops what UndoCache kept, once the operation is back.
        /// </summary>
        public void UndoEnd()
        {
            _undoInfo = null;
        }

        #endregion

        #region Check

        /// <summary>
        /// checks the parameters of the machining operation
        /// </summary>
        /// <returns></returns>
        public override int Check()
        {
            // Returns the first failing warning code as an int, or 0 when everything passes. The
            // checks run in a fixed order, so only the earliest problem is reported.
            int retVal = 0;

            //check geometry
            GeometryGroup geomGroup = GeomParent as GeometryGroup;
            if (geomGroup == null)
                return (int)UIWarningCode.NotSelectGeometryGroup;

            //check tool
            CAMTool toolData = ToolParent as CAMTool;
            // Exactly one of the tool and the workobject must be held by the robot; both held, or
            // neither held, is rejected.
            if (toolData == null)
                return (int)UIWarningCode.NotSelectToolGroup;
            else if (toolData.RobotHold && geomGroup.WorkObj.RobotHold)
                return (int)UIWarningCode.ToolandWorkobjectSameHold;
            else if (!toolData.RobotHold && !geomGroup.WorkObj.RobotHold)
                return (int)UIWarningCode.ToolandWorkobjectDifferentHold;
            // Point geometry is exempt from the empty entity check because its points come from
            // PointList.
            if (!(geomGroup is PointGeometry) && geomGroup.Entity.Empty)
                return (int)UIWarningCode.NotSelectGeometry;
            if (!(toolData.Task == geomGroup.CAMWorkObj.Task))
                return (int)UIWarningCode.TaskIsNotMatch;

            //interpolate setting
            if (InterTorlerance <= 0)
                return (int)UIWarningCode.InterolateToleranceLessThanZero;
            // The interpolation angle must lie in 0 to pi/2 inclusive.
            if (InterAngle > System.Math.PI / 2 || InterAngle < 0)
                return (int)UIWarningCode.InterpolateAngleOutOfRange;
            if (InterDistance < 0)
                return (int)UIWarningCode.InterpolateDistanceLessThanZero;
            //process setting
            if (WorkAngle >= System.Math.PI || WorkAngle < -System.Math.PI)
                return (int)UIWarningCode.WorkAngleOutOfRange;
            if (TravelAngle >= System.Math.PI || TravelAngle < -System.Math.PI)
                return (int)UIWarningCode.TravelAngleOutOfRange;
            // A fixed axis needs a direction to turn the frames toward.
            if (ToolAxis == ToolAxisType.Fixed_Axis && ToolAxisVector.AlmostEquals(DRAVEVIO.Robotics.Math.Vector3.ZeroVector))
            {
                return (int) UIWarningCode.ToolAxisCanNotBeZeroVector;
            }

            //side machining settings
            if (UseContactArea && toolData.SideMachining)
            {
                if (!(ContactAreaCycleTargetNumber > 0))
                    return (int)UIWarningCode.ContactAreaCycleTargetLessThanZero;
                if (ContactAreaHeight < 0)
                    return (int)UIWarningCode.ContactAreaOutOfRange;
                // The contact band must fit on the tool. For example, a contact height of 10 with
                // ContactAreaHeight 4 gives a band from 8 to 12, which needs a tip length of at
                // least 12.
                if (toolData.ContactHValue - ContactAreaHeight / 2 < 0
                    || toolData.ContactHValue + ContactAreaHeight / 2 > toolData.Tiplength)
                    return (int)UIWarningCode.ContactAreaOutOfRange;
            }

            if (BufferDistance < 0)
                return (int)UIWarningCode.BufferLessThanZero;

            //non process settings
            if (Approach == ApproachType.Linear)
            {
                // Linear approach: the length must be positive and at least the buffer, and both
                // angles must lie in -pi up to pi.
                if (ApproachLength <= 0)
                    return (int)UIWarningCode.ApeedLengthLessThanZero;
                if (ApproachLength < BufferDistance)
                    return (int)UIWarningCode.ApeedLengthLessThanBuffer;
                if(ApproachAngle >= System.Math.PI || ApproachAngle < -System.Math.PI)
                    return (int)UIWarningCode.ApproachAngleOutOfRange;
                if (ApproachAngle2 >= System.Math.PI || ApproachAngle2 < -System.Math.PI)
                    return (int)UIWarningCode.ApproachAngle2OutOfRange;
            }
            else if (Approach == ApproachType.Arc)
            {
                // Arc approach: the arc length, ApproachArcAngle times ApproachRadius, must cover
                // the buffer. With the defaults, pi/2 times 30 is about 47.1, which exceeds 3.
                if (ApproachArcAngle*ApproachRadius < BufferDistance)
                    return (int)UIWarningCode.ApeedLengthLessThanBuffer;
                if(ApproachArcAngle >= System.Math.PI || ApproachArcAngle < -System.Math.PI)
                    return (int)UIWarningCode.ApproachArcOutOfRange;
            }
            // Departing is checked only for Linear and Arc; the Same_as_Approach and template
            // choices pass here unchecked.
            if (Departing == DepartingType.Linear)
            {
                if (DepartingLength <= 0)
                    return (int)UIWarningCode.DepartSpeedLengthLessThanZero;
                if (DepartingLength < BufferDistance)
                    return (int)UIWarningCode.ApeedLengthLessThanBuffer;
                if (DepartingAngle >= System.Math.PI || DepartingAngle < -System.Math.PI)
                    return (int)UIWarningCode.DepartingAngleOutOfRange;
                if (DepartingAngle2 >= System.Math.PI || DepartingAngle2 < -System.Math.PI)
                    return (int)UIWarningCode.DepartingAngle2OutOfRange;
            }
            else if (Departing == DepartingType.Arc)
            {
                if(DepartingArcAngle*DepartingRadius < BufferDistance)
                    return (int)UIWarningCode.ApeedLengthLessThanBuffer;
                if (DepartingArcAngle >= System.Math.PI || DepartingArcAngle < -System.Math.PI)
                    return (int)UIWarningCode.DepartingArcOutOfRange;
            }

            // A lift must clear the buffer point, so SafeZ has to exceed BufferDistance; with the
            // defaults, 5 exceeds 3.
            if (Transfer == TransferType.Lift_Safe_Height)
            {
                if (SafeZ <= 0)
                    return (int)UIWarningCode.SafeZLessThanZero;
                if(SafeZ <= BufferDistance)
                    return (int)UIWarningCode.SafeZLessThanBuffer;
            }
            return retVal;
        }

        /// <summary>
        /// Trims names longer than 7 characters to their first 7 and appends the id; for example,
        /// Operation with id 12 becomes Operati12. Shorter names are kept as they are.
        /// </summary>
        private string GetValidName(string name, int id)
        {
            if (name.Length > 7)
                name = name.Substring(0, 7) + id;
            return name;
        }

        /// <summary>
        /// Rebuilds CAMPath from the converted robot nodes while walking PosInfoList in step. A
        /// circular node consumes two PosInfo entries (via and end), and any other node consumes
        /// one, so riList must come from the current PosInfoList in the same order. info is the
        /// first entry a node consumes and supplies its contact height.
        /// </summary>
        private void ResetCAMPath(List<RobotInstructionNode> riList)
        {
            List<string> nameParts = new List<string>();
            CAMProgramGroup prog = ProgramParent as CAMProgramGroup;
            int opId = OperationID;

            int index = 0;
            CAMPath.Clear();
            for (int i = 0; i < riList.Count; i++)
            {
                CAMInstructionNode cin = null;
                RobotInstructionNode rin = riList[i];
                PosInfo info = PosInfoList[index];
                if (rin.MotionType == MoveType.Circular)
                {
                    cin = new CAMInstructionNode(rin, PosInfoList[index], PosInfoList[index + 1]);
                    index += 2;
                }
                else
                {
                    cin = new CAMInstructionNode(rin, PosInfoList[index]);
                    index++;
                }
                // A set InstructionNodePrefix overrides the preference components; for example,
                // prefix A at index 7 gives AInst007, which also becomes the target name.
                if (!String.IsNullOrEmpty(InstructionNodePrefix))
                {
                    cin.CustomizedName = true;
                    cin.NumberName = string.Format("{0}Inst{1:000}", InstructionNodePrefix, i);
                    cin.Target1.TargetName = cin.NumberName;
                }
                else if (CAMSetup.Instance.Preferences.InstructionNameComponents != null)
                {
                    nameParts.Clear();
                    // Components are joined with underscores in preference order. For example,
                    // ProgramId, OperationId and InstructionIndex with program 2, operation 5 and
                    // index 7 give Prog2_Opr5_7. When no component produces text, the node keeps
                    // its converted name.
                    foreach (NameComponent comp in CAMSetup.Instance.Preferences.InstructionNameComponents)
                    {
                        switch (comp)
                        {
                            case NameComponent.ProgramId:
                                if (prog != null)
                                    nameParts.Add("Prog" + prog.ProgramID);
                                break;
                            case NameComponent.ProgramName:
                                if (prog != null)
                                    nameParts.Add(GetValidName(prog.Name, prog.ProgramID));
                                break;
                            case NameComponent.OperationId:
                                nameParts.Add("Opr" + opId);
                                break;
                            case NameComponent.OperationName:
                                nameParts.Add(GetValidName(Name, opId));
                                break;
                            case NameComponent.ProcessType:
                                nameParts.Add(cin.ProcessType.ToString());
                                break;
                            case NameComponent.InstructionIndex:
                                nameParts.Add((i).ToString());
                                break;
                        }
                    }
                    if (nameParts.Count > 0)
                    {
                        cin.CustomizedName = true;
                        cin.NumberName = String.Join("_", nameParts);
                        cin.Target1.TargetName = cin.NumberName;
                    }
                }
                // Motion type overrides run in sequence, so a safe node becomes joint and a home
                // node becomes absolute joint regardless of UseMoveJForNonProcess.
                cin.ToolContactAngle = WorkAngle;
                cin.ToolContactHeight = (float)info.HValue;
                if (!IsProcessMotion(cin) && UseMoveJForNonProcess)
                {
                    cin.MotionType = MoveType.Joint;
                }
                if(cin.ProcessType==ProcessType.SafePosition)
                {
                    cin.MotionType = MoveType.Joint;
                }
                if(cin.ProcessType==ProcessType.HomePosition)
                {
                    cin.MotionType = MoveType.AbsJoint;
                }


                // IsProcessMotion counts only ProcVia and ProcEnd, so ProcStart nodes and all
                // approach, departing and safe nodes receive the non-process speed.
                if (IsProcessMotion(cin))
                    cin.SpeedInfo = CAMSetup.Instance.Preferences.MotionSpeed;
                else
                    cin.SpeedInfo = CAMSetup.Instance.Preferences.NonProcessMotionSpeed;
                CAMPath.Add(cin);
            }
        }

        /// <summary>
        /// When the current reachability is below 1, runs TargetConfigOptimizer on a one-operation
        /// data set whose tool path starts with the last safe start point. The best-scoring index
        /// is mapped to a Z angle. If it beats the current score, the operation is reconverted with
        /// the new settings, CAMPath is rebuilt and Status is reset.
        /// </summary>
        private void OptimizeReachability(CAMOperation operation, ConfigurationResult current)
        {
            OperationData opData = new OperationData();
            opData.ToolPath.AddRange(operation.GetOperationData().ToolPath);
            // The tool path entries go into a new OperationData, so the prepended safe start point
            // is added to that list and not to the cached one.
            AddLastPointOfStartSafePath(opData.ToolPath);
            double max = current.Reachability(false);
            if (max < 1)
            {
                // A clone with Inherit off, so the tuned configuration stays on the operation
                // instead of being refreshed from the geometry group.
                TargetConfigSetting configSetting = operation.TargetConfig.Clone();
                configSetting.Inherit = false;
                double[] values;
                int[] indices;
                List<ProgramGroupData> progs = new List<ProgramGroupData>();
                List<PathConvertSettings> pcsList = new List<PathConvertSettings>();
                //create data for optimizing
                ProgramGroupData prog = new ProgramGroupData();
                prog.OperationDataList.Add(opData);
                progs.Add(prog);
                PathConvertSettings pcs = new PathConvertSettings();
                pcs._childs.Add(operation.GetPathConvertSetting());
                pcsList.Add(pcs);
                double _initAngle = configSetting.AxisSettings.AngleZ;

                TargetConfigOptimizer optimize = new TargetConfigOptimizer(progs, pcsList,
                    PathGroupType.Operation, 0);
                optimize.CalculateData(configSetting, out values, out indices);
                double max0 = 0;
                int index=0;
                // Keeps the first index with the highest value. Values not above 0 are never
                // picked, which leaves index 0 and max0 at 0.
                for (int i = 0; i < values.Length; i++)
                {
                    if (max0 < values[i])
                    {
                        max0 = values[i];
                        index = i;
                    }
                }
                if (max0 > max)
                {
                    //correct the result with sigular situation
                    double best;
                    // Index to angle: below 36 the angle is index times 5, otherwise it is (index
                    // - 72) times 5. Examples: index 10 gives 50, index 80 gives 40, and index 50
                    // gives -110.
                    int cycleCount = 36;
                    if (index < cycleCount)
                    {
                        best = index * 5;
                    }
                    else 
                    {
                        best = (index - cycleCount * 2) * 5;
                    }
                    // The optimized angle is used only when it equals the current one or the
                    // current angle is 0; otherwise the existing non-zero angle is kept, though
                    // the configuration still has Inherit off.
                    if (best.Equals(_initAngle) | _initAngle.Equals(0))
                    {                        
                        configSetting.AxisSettings.AngleZ = best;
                    }
                    else
                    {
                        configSetting.AxisSettings.AngleZ = _initAngle;
                    }
                    operation.TargetConfig = configSetting;
                    ConfigurationResult result = new ConfigurationResult();
                    // Reconversion replaces CAMPath, so the status reflects the tuned
                    // configuration.
                    List<RobotInstructionNode> nodeList = operation.Convert(ref result);
                    ResetCAMPath(nodeList);
                    if (result.HasConfig == result.Count)
                        Status = CAMStatus.Right;
                    else
                        Status = CAMStatus.Wrong;
                }
            }
        }

        #endregion

        #region generate operation

        /// <summary>
        /// Runs the whole generation and returns 0 or the first warning code, setting Status to
        /// Right or Wrong along the way.
        /// </summary>
        public int GenerateOperation()
        {
            // Safe nodes are lifted out of CAMPath before it is cleared, so an earlier generated
            // or manual safe path survives regeneration; each extraction runs only while its list
            // is empty.
            ExtractSafeStartPath();
            ExtractSafeEndPath();

            PosInfoList.Clear();
            CAMPath.Clear();
            // 1. check
            int retVal = Check();
            // A non-zero Check code skips generation and marks the operation Wrong.
            if (retVal == 0)
            {
                // 2. interpolate and convert cut area to RCS matrix
                if (GeomParent is PointGeometry)
                    retVal = InterpolatePointCloudToPosInfo();
                else
                    retVal = InterpolateFeatureCurveToPosInfo();
                // An interpolation error stops generation and may leave PosInfoList partly filled.
                if (retVal != 0)
                {
                    Status = CAMStatus.Wrong;
                    return retVal;
                }

                // 3. adjust algorithm
                _checkInterpolationResult();
                // The orientation override acts on the raw first and last points, before approach
                // and departing points are inserted around them.
                _applyStartEndPointOrientation();

                // _applyNonProcessMove creates points whose RCS, CCS and TCS frames are equal.
                // Running _applyContactAngle and _applyToolAxisSetting afterwards gives those
                // points the same angle and contact treatment as the process points.
                _applyNonProcessMove();
                _applyContactAngle();
                _applyToolAxisSetting(); // should be behind applyNonprocessMove
                ConfigurationResult result = new ConfigurationResult();
                // The conversion result decides the status: Right only when every target found a
                // configuration.
                List<RobotInstructionNode> nodeList = Convert(ref result);
                if (result.HasConfig == result.Count)
                    Status = CAMStatus.Right;
                else
                    Status = CAMStatus.Wrong;
                ResetCAMPath(nodeList);
                OptimizeReachability(this, result);
                // Safe start nodes go after a leading home node, if there is one.
                int index = 0;
                if (CAMPath.Count != 0 && CAMPath[0].ProcessType == ProcessType.HomePosition)
                {
                    index = 1;
                }
                // _applySafePlane reads the final PosInfoList and may rebuild the safe lists, so
                // it runs after reachability tuning.
                _applySafePlane();                
                CAMInstructionNode firstNodeOfCamPathWithSpeed = FindFirstNodeWithSpeedSettings();
                // When no node carries a speed name, the method returns here, before the safe
                // nodes are re-inserted and before the user fields are added.
                if (firstNodeOfCamPathWithSpeed == null)
                {
                    return retVal;
                }
                // Lists whose type is None are emptied here, after _applySafePlane, so extracted
                // safe nodes are dropped for that type.
                if (StartSafePathType == SafePathType.None)
                    SafeStartPathList.Clear();
                if (EndSafePathType == SafePathType.None)
                    SafeEndPathList.Clear();
                // Both safe lists are recomputed with the current conversion settings and report
                // into the same result.
                ConvertCalculator.RecalculateRobotPath(SafeStartPathList, GetPathConvertSetting(), ref result);
                ConvertCalculator.RecalculateRobotPath(SafeEndPathList, GetPathConvertSetting(), ref result);
                // Each safe start node takes its speed, speed name and UDE attributes from the
                // first node with speed data, and is inserted at a rising index so the list keeps
                // its order.
                foreach (RobotInstructionNode node in SafeStartPathList)
                {
                    CAMInstructionNode cinode = (CAMInstructionNode)node;
                    cinode.Speed = firstNodeOfCamPathWithSpeed.Speed;
                    cinode.SpeedInfo = firstNodeOfCamPathWithSpeed.SpeedInfo;
                    cinode.SpeedName = firstNodeOfCamPathWithSpeed.SpeedName;
                    foreach (UDEAtt att in firstNodeOfCamPathWithSpeed.UDEAttList)
                    {
                        cinode.UDEAttList.Add(att);
                    }
                    CAMPath.Insert(index, cinode);
                    index++;
                }
                CAMInstructionNode firstNodeOfCamPathWithSpeedEnd = FindLastNodeWithSpeedSettings();
                if (firstNodeOfCamPathWithSpeedEnd == null)
                {
                    return retVal;
                }
                else
                {
                    // Safe end nodes copy from the last node with speed data and are appended in
                    // order.
                    for (int i = 0; i < SafeEndPathList.Count; i++)
                    {
                        CAMInstructionNode cinode = SafeEndPathList[i] as CAMInstructionNode;
                        cinode.Speed = firstNodeOfCamPathWithSpeedEnd.Speed;
                        cinode.SpeedInfo = firstNodeOfCamPathWithSpeedEnd.SpeedInfo;
                        cinode.SpeedName = firstNodeOfCamPathWithSpeedEnd.SpeedName;
                        cinode.UDEAttList.AddRange(firstNodeOfCamPathWithSpeedEnd.UDEAttList);
                        CAMPath.Add(cinode);
                    }
                }
                // Any unsolved Target1, including one in a safe node, marks the operation Wrong.
                if (CAMPath.Find(item => !item.Target1.IsSolved) != null)
                {
                    Status = CAMStatus.Wrong;
                }
            }
            else
            {
                Status = CAMStatus.Wrong;
            }
            // User fields are added to each node; on the failure path CAMPath is already empty.
            foreach (var item in CAMPath)
            {
                if (UserFields != null)
                {
                    foreach (var uf in UserFields)
                    {
                        item.AddUDEAtt(new UDEAtt(uf.key, uf.value));
                    }
                }
            }
            return retVal;


        }

        
        /// <summary>
        /// Gets the index of the first node after the first block of nodes matching the condition.
        /// </summary>
        /// <param name="f">predicate for checking</param>
        /// <returns>returns the index of the node</returns>
        int FindLastIndexOf(Func<CAMInstructionNode, bool> f)
        {
            // Examples with f true (T) or false (F) per node: F T T F T gives 3; T T gives 1,
            // which is Count - 1; an empty path gives -1.
            bool started = false;
            for (int i = 0; i < CAMPath.Count; i++)
            {
                if (f(CAMPath[i]) && !started)
                {
                    started = true;
                }
                else if (!f(CAMPath[i]) && started)
                    return i;
            }
            return CAMPath.Count - 1;
        }

        /// <summary>
        /// Finds the first node of the end path according to process type in CAMInstructionNode.
        /// </summary>
        /// <param name="start">start index</param>
        /// <param name="len">length</param>
        /// <returns>returns true if it has the end path</returns>
        bool FindFirstNodeOfEndPath(ref int start, ref int len)
        {
            // Scans from the last node down to index 1, so index 0 is not visited, skipping home
            // nodes. start records the highest safe node and len counts safe nodes until a node
            // that is neither stops the scan. Example: Home Proc Proc Safe Safe Home gives start 4
            // and len 2. Returns false when that stopping node comes before any safe node, and
            // true when the scan runs out.
            if (CAMPath.Count == 0)
                return false;
            for (int i = CAMPath.Count - 1; i > 0; i--)
            {
                CAMInstructionNode node = CAMPath[i];
                if (!isHomeNode(node) && !isSafeNode(node))
                {
                    if (len == 0)
                        return false;
                    return true;
                }
                else if (isSafeNode(node))
                {
                    if (len == 0)
                        start = i;
                    len++;
                }
            }
            return true;
        }

        /// <summary>
        /// Extracts the safe end path according to process type in CAMInstructionNode.
        /// </summary>
        public void ExtractSafeEndPath()
        {
            // Existing end safe nodes take priority, because extraction runs only when the list is
            // empty. Nodes start - len + 1 through start are synced and moved out of CAMPath; for
            // start 4 and len 2, that is nodes 3 and 4.
            if (SafeEndPathList.Count == 0)
            {
                int start = -1, len = 0;
                if (!FindFirstNodeOfEndPath(ref start, ref len))
                    return;
                for (int i = start - len + 1; i < start + 1; i++)
                {
                    CAMInstructionNode node = CAMPath[i];
                    UpdateSimJointsOfTarget(node);
                    SafeEndPathList.Add(node);
                }
                CAMPath.RemoveRange(start - len + 1, len);
            }
        }

        /// <summary>
        /// Determines whether the specified Node is a safe node.
        /// </summary>
        /// <param name="Node">start node</param>
        /// <returns>returns true if it's safe node</returns>
        bool isSafeNode(CAMInstructionNode Node)
        {
            if (Node.ProcessType == ProcessType.SafePosition)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified Node is a home node.
        /// </summary>
        /// <param name="Node">start node</param>
        /// <returns>returns true if it's a home node</returns>
        bool isHomeNode(CAMInstructionNode Node)
        {
            if (Node.ProcessType == ProcessType.HomePosition)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Extracts the safe start path according to process type in CAMInstructionNode.
        /// </summary>
        public void ExtractSafeStartPath()
        {
            // Moves the leading safe nodes from CAMPath into SafeStartPathList, syncing their
            // joints first; this is skipped when the list already has entries.
            if (SafeStartPathList.Count == 0)
            {
                int start = -1, len = 0;
                if (!FindFirstNodeOfStartPath(ref start, ref len))
                    return;
                for (int i = start; i < start + len; i++)
                {
                    CAMInstructionNode node = CAMPath[i];
                    UpdateSimJointsOfTarget(node);
                    SafeStartPathList.Add(node);
                }
                CAMPath.RemoveRange(start, len);
            }
        }

        /// <summary>
        /// Finds the first node of the start path according to process type in CAMInstructionNode.
        /// </summary>
        /// <param name="start">start index</param>
        /// <param name="len">length</param>
        /// <returns>returns true if it has the start path</returns>
        bool FindFirstNodeOfStartPath(ref int start, ref int len)
        {
            // Forward counterpart of FindFirstNodeOfEndPath, starting at index 0. Leading home
            // nodes are skipped and start is the first safe node; for example, Home Safe Safe Proc
            // gives start 1 and len 2.
            if (CAMPath.Count == 0)
                return false;
            for (int i = 0; i < CAMPath.Count; i++)
            {
                CAMInstructionNode node = CAMPath[i];
                if (!isHomeNode(node) && !isSafeNode(node))
                {
                    if (len == 0)
                        return false;
                    return true;
                }
                else if (isSafeNode(node))
                {
                    if (len == 0)
                        start = i;
                    len++;
                }
            }
            return true;
        }

        /// <summary>
        /// Fills SimJoints from Joints. A target whose joints are all zero first gets joints solved
        /// from its matrix, and GetJointValueFromMat must then return at least as many values as
        /// Joints holds.
        /// </summary>
        private void UpdateSimJointsOfTarget(CAMInstructionNode curNode)
        {
            if (curNode.Target1.Joints.All(items => items.Equals(0)))//exist manual run instruction node
            {
                double[] doubleValue = GetJointValueFromMat(curNode.Target1.Mat);
                for (int i = 0; i < curNode.Target1.Joints.Length; i++)
                {
                    curNode.Target1.SimJoints[i] = curNode.Target1.Joints[i] = (float)doubleValue[i];
                }
            }
            else
            {
                for (int i = 0; i < curNode.Target1.Joints.Length; i++)
                {
                    curNode.Target1.SimJoints[i] = curNode.Target1.Joints[i];
                }
            }
        }

        /// <summary>
        /// Gets all joint value from matrix, include external joint.
        /// </summary>
        /// <param name="mat">matrix</param>
        /// <returns>returns double array of values</returns>
        private double[] GetJointValueFromMat(Matrix4 mat)
        {
            // For a serial robot in the active task, solves inverse kinematics for the matrix with
            // tool0 and wobj0 and returns the first solution row; any other mechanism type gives
            // ten zeros.
            if (DRAVEVIO.Robotics.RobotStudio.Stations.Station.ActiveStation.ActiveTask.Mechanism.MechanismType == MechanismType.SerialDevice)
            {
                RsTask task = Station.ActiveStation.ActiveTask;
                Mechanism mechanism = task.Mechanism;
                RsToolData tool = RAHelper.GetToolData(task, "tool0");
                Matrix4 guntoolMat = tool.Frame.GlobalMatrix;
                RsWorkObject wobj = Station.ActiveStation.ActiveTask.ActiveWorkObject;
                wobj = RAHelper.GetWorkObject(task, "wobj0");
                // Ten rows are reserved for the solutions, and row 0 is the one returned.
                double[][] jointValues = new double[10][];
                string status = string.Empty;
                Kin kin = new Kin();
                kin.DefineRobotDH(mechanism);
                kin.SetTool(tool, mechanism);
                kin.SetWorkObject(wobj,mechanism);
                kin.PrepareIKCalculation();
                mat.Translation *= 0.001; // the target is in mm, Kin takes metres
                kin.GetAllIKSolutions(mat, ref jointValues, ref status, false);
                return jointValues.ToArray()[0];
            }
            return new double[10];
        }

        private void _convertUnitToMM()
        {
            // Scales the RCS and CCS translations by 1000, leaving TCS untouched; a null or empty
            // list is left as it is.
            if (PosInfoList == null || PosInfoList.Count == 0)
                return;
            for (int i = 0; i < PosInfoList.Count; i++)
            {
                PosInfoList[i].RCSMat.Translation *= 1E3;
                PosInfoList[i].CCSMat.Translation *= 1E3;
            }
        }

        /// <summary>
        /// With Zigzag, reverses the curves at odd indices (1, 3, 5 and so on) on the geometry
        /// entity itself, so the change stays on those curves.
        /// </summary>
        void _applyPatternToCurves()
        {
            GeometryGroup geomGroup = GeomParent as GeometryGroup;
            FeatureCurve[] curves = geomGroup.Entity.GeomCurves;
            if (Pattern == PathPattern.Zigzag)
            {
                for (int i = 0; i < curves.Length; i++)
                {
                    int num = i % 2;
                    if (num > 0)
                    {
                        curves[i].ReverseDirection();
                    }
                }
            }
        }

        bool _isDuplicatedPoints(PosInfo p1, PosInfo p2)
        {
            // Two points count as duplicates when they lie within 0.1 of each other and their X
            // axes differ by less than pi/60, which is 3 degrees.
            if((p1.RCSMat.Translation.Distance(p2.RCSMat.Translation)) < 0.1
                && (p1.RCSMat.GetAxisVector(Axis.X).Angle(p2.RCSMat.GetAxisVector(Axis.X))) < System.Math.PI/60)
            return true;

            return false;
        }

        void _checkInterpolationResult()
        {
            // Walks backwards so that removing the entry at i + 1 does not shift indices still to
            // be visited, and needs at least three points. Example: S V E S V E, where that E and
            // S match, becomes S V V V E.
            if (!(PosInfoList.Count > 2))
                return;
            for (int i = PosInfoList.Count - 2; i > 0; i--)
            {
                if (PosInfoList[i].Type == ProcessType.ProcEnd &&
                    PosInfoList[i + 1].Type == ProcessType.ProcStart)
                {
                    if (!AddNonProcessAtBreakpoint && _isDuplicatedPoints(PosInfoList[i],PosInfoList[i+1]))
                    {
                        PosInfoList[i].Type = ProcessType.ProcVia;
                        PosInfoList.RemoveAt(i + 1);
                    }
                }
            }
        }

        int _interpolateFeatureCurve(FeatureCurve[] curves, Face[] faceList, Matrix4 activeWobj)
        {
            /*
             * Function: This function interpolate the curve in 3D.
             * Parameters: curves - FeatureCurve[] type array, stands for the curves need to be interpolated
             *             faceList - Face[] type array, the faces the curves belong to
             *             activeWobj - Matrix4 type, the current workobject, normally it should be the faceList's workobject
             * Note: the interpolated points are converted to mm and appended to PosInfoList
             */
            int retVal = 0;
            // No curves, or no faces, returns 0 and adds nothing.
            if (curves == null || faceList == null || curves.Length <= 0)
                return retVal;
            try
            {
                // this totalCount is answerable for the situation of delaing with more than one curve of different origin curve
                int totalCount = 0;
                // For each curve, all wire faces are faceted into one collection, caf. Each point
                // is moved to global coordinates, given a surface frame, made relative to the
                // workobject and typed per wire: the first is ProcStart, the last ProcEnd, the
                // others ProcVia.
                foreach (FeatureCurve fc in curves)
                {
                    totalCount++;
                    PosInfoCollection caf = new PosInfoCollection();
                    foreach (WireFace wf in fc.WireFaces)
                    {
                        Wire wire = wf.Wire;
                        // make sure the wire can have a face specified, or else the Body.Transform can't be retrieved
                        Face mainface = wf.Face;
                        Face sface = wf.SecondaryFace;
                        List<Vector3> tcsCoords;
                        List<e_MotionType> tcsTypeList;
                        List<double> tcsParams;
                        List<Coedge> coedgeList;
                        // get the needed TCSCoordMat, plz specify the InterTorlerance, InterDistance and InterAngle
                        wf.GetFacetPoints(InterTorlerance, InterDistance, InterAngle, out tcsCoords, out tcsTypeList,
                                              out tcsParams, out coedgeList);

                        if (tcsCoords != null)
                        {
                            for (int i = 0; i < tcsCoords.Count; i++)
                            {
                                //here is the points on the edge
                                Vector3 transcord = tcsCoords[i];
                                e_MotionType mType = tcsTypeList[i];
                                double edgeParam = tcsParams[i];
                                Coedge edgeCoedge = coedgeList[i];

                                // Facet points come in body coordinates, and the body's global
                                // transform brings them to world coordinates.
                                transcord = transcord.TransformPoint(edgeCoedge.Body.Transform.GlobalMatrix, DRAVEVIO.Robotics.Math.Matrix4.Identity);
                                Vector3 xVector = new Vector3(),
                                        zVector = new Vector3();
                                Face matchingFace = mainface;
                                Face matchingFace2 = sface;
                                // if matchingFace doesn't exist, then have to get the meeting face
                                if (matchingFace == null)
                                {
                                    // Without a face on the wire, the nearest face in faceList is
                                    // chosen by the distance from the xVector that
                                    // GetNormalToSurface fills to the point. A minimum below 0
                                    // marks the first face tried.
                                    double minimum = -1;
                                    foreach (Face faceUnit in faceList)
                                    {
                                        // get the distance and matchedZVector
                                        bool value = faceUnit.GetNormalToSurface(transcord, ref xVector, ref zVector);
                                        if (minimum < 0)
                                        {
                                            // initialize the minimumMatchingFace  and minimumDistance
                                            minimum = xVector.Distance(transcord);
                                            matchingFace = faceUnit;
                                        }
                                        else
                                        {
                                            // compair the minimumDistance with the currDistance, if the currDistance is 
                                            // smaller than the minimumDistance, then update the value
                                            double currDistance = xVector.Distance(transcord);
                                            if (currDistance < minimum)
                                            {
                                                minimum = currDistance;
                                                matchingFace = faceUnit;
                                            }
                                        }
                                    }
                                    // take the matchingface2 always equal to mainface after this loop
                                    matchingFace2 = matchingFace;
                                }
                                // points adjusted here to a matchedface based on its original highhest matched face and TCS's Z value
                                ParameterRange paraRange = new ParameterRange();
                                // The edge parameter is clamped to the edge range before curvature
                                // is read; for example, a range of 0 to 1 turns 1.02 into 1.
                                edgeCoedge.Edge.GetParameterRange(ref paraRange);
                                if (edgeParam < paraRange.Start)
                                {
                                    edgeParam = paraRange.Start;
                                }
                                else if (edgeParam > paraRange.End)
                                {
                                    edgeParam = paraRange.End;
                                }

                                Vector3 lastCoordIfMoft = edgeCoedge.Edge.GetCurvature(edgeParam);
                                Matrix4 TCSRCSGlobatMat = GeometryHelper.CaculateTargetRCSGlobalFrame(matchingFace, matchingFace2, edgeCoedge.Edge, edgeCoedge.Reversed, transcord);
                                
                                // The frame is made relative to the workobject before the unit
                                // change.
                                Matrix4 TCSRCSWobjMat = Matrix4.RelativeMatrix(activeWobj, TCSRCSGlobatMat);
                                TCSRCSWobjMat.Translation *= 1000; // m->mm

                                PosInfo pi = new PosInfo(mType, ProcessType.ProcVia, TCSRCSWobjMat, TCSRCSWobjMat, TCSRCSWobjMat,
                                                         CCWDirection);
                                // A wire with a single point gives just one ProcStart.
                                if (i <= 0)
                                {
                                    pi.Type = ProcessType.ProcStart;
                                }
                                else if (i >= tcsCoords.Count - 1)
                                {
                                    pi.Type = ProcessType.ProcEnd;

                                }
                                else
                                {
                                    pi.Type = ProcessType.ProcVia;
                                }
                                // add to the collection
                                caf.Add(pi);
                            }
                        }
                    }
                    // reverse the cutarea
                    if (Pattern == PathPattern.Zigzag)
                    {
                        // totalCount is 1 for the first curve, so the second, fourth and later
                        // even-numbered curves are reversed.
                        if (totalCount % 2 == 0 && totalCount > 0)
                        {
                            caf.Reverse();
                        }
                    }
                    PosInfoList.AddRange(caf);
                }
                if (GeometryReverse)
                    PosInfoList.Reverse();

            }
            catch (Exception e)
            {
                // An exception is logged and returns the no-geometry code; points appended for
                // earlier curves stay in PosInfoList.
                RALogger.Error("Machining PowerPac : Interpolation error! {0}", e.ToString());
                retVal = (int)UIWarningCode.NotSelectGeometry;
            }

            return retVal;
        }

        protected virtual int InterpolateFeatureCurveToPosInfo()
        {
            // Overridable entry for curve geometry. It passes all entity curves, the cut-area
            // faces and the workobject frame to _interpolateFeatureCurve.
            int retVal = 0;
            GeometryGroup geomGroup = GeomParent as GeometryGroup;
            List<FeatureCurve> list = new List<FeatureCurve>();
            list.AddRange(geomGroup.Entity.GeomCurves);
            retVal = _interpolateFeatureCurve(list.ToArray(), geomGroup.GetCutArea().ToArray(),
                    geomGroup.WorkObj.ObjectFrame.GlobalMatrix);
            // For dummy geometry with two or more points, the end points are named from the box
            // and seam ids; for example, BoxId 3 and SeamId 7 give BG3_S7_Sta and BG3_S7_End.
            if (GeomParent is DummyGeometry)
            {
                DummyGeometry dg = GeomParent as DummyGeometry;
                if (PosInfoList.Count >= 2)
                {
                    PosInfoList[0].Name = string.Format("BG{0}_S{1}_Sta", dg.BoxId, dg.SeamId);
                    PosInfoList[PosInfoList.Count - 1].Name = string.Format("BG{0}_S{1}_End", dg.BoxId, dg.SeamId);
                }
            }
            return retVal;
        }

        /// <summary>
        /// interpolate the PointCloudGeometry and convert it to PosInfoList
        /// </summary>
        /// <returns></returns>
        private int InterpolatePointCloudToPosInfo()
        {
            // Turns each point of a point geometry into a linear ProcVia (or Virtual) PosInfo
            // relative to the workobject, scaled by 1000, and returns 0. No ProcStart or ProcEnd
            // is set, so _applyApproach and _applyDeparting add nothing for point geometry.
            int retVal = 0;
            PointGeometry pg = GeomParent as PointGeometry;

            for (int i = 0; i < pg.PointList.Count; i++)
            {
                CAMPoint point = pg.PointList[i];
                Matrix4 mat = point.Mat;
                Matrix4 mat2 = Matrix4.RelativeMatrix(WorkobjectMtx, mat);
                mat2.Translation *= 1000;
                PosInfo pi = new PosInfo(e_MotionType.Linear, ProcessType.ProcVia,
                                            mat2, mat2, mat2, CCWDirection);
                pi.Name = point.Name;
                if (point.Virtual)
                {
                    pi.Type = ProcessType.Virtual;
                }
                PosInfoList.Add(pi);
            }

            return retVal;
        }

        #endregion

        #region apply tool axis setting

        void _applyContactAngle()
        {
            // Skipped for Fixed_Axis, whose frames are set in _applyToolAxisSetting.
            if (PosInfoList == null || PosInfoList.Count <= 0
                || ToolAxis == ToolAxisType.Fixed_Axis)
                return;

            double workAngle = WorkAngle;
            double travelAngle = TravelAngle;
            CAMTool tool = ToolParent as CAMTool;
            //apply contact angle to work angle if it is side machining
            if (SideMachining && ToolAxis == ToolAxisType.Part_Normal)
            {
                // For side machining with part normal, the tool's include angle at its contact
                // height is subtracted from the work angle for counter-clockwise paths and added
                // otherwise.
                if (CCWDirection)
                    workAngle = WorkAngle - tool.GetIncludeAngle(tool.ContactHValue);
                else
                    workAngle = WorkAngle + tool.GetIncludeAngle(tool.ContactHValue);
            }
            // When both angles are zero, the frames are left unchanged.
            if(workAngle == 0 && travelAngle == 0)
                return;
            for (int i = 0; i < PosInfoList.Count; i++)
            {
                PosInfo pi = PosInfoList[i];
                Matrix4 matworkangle = pi.CCSMat;
                //apply work angle
                Matrix4 matworkangle1 = Matrix4.Identity;
                matworkangle1.Rotate(Robotics.Math.Vector3.XVector,
                                           workAngle);
                //apply travel angle
                Matrix4 matworkangle2 = Matrix4.Identity;
                matworkangle2.Rotate(Robotics.Math.Vector3.YVector,
                                           travelAngle);
                // Each CCS frame is multiplied by the rotation about X by the work angle, and then
                // by the rotation about Y by the travel angle.
                pi.CCSMat = pi.CCSMat.Multiply(matworkangle1).Multiply(matworkangle2);
            }
        }

        /// <summary>
        /// Sets TCSMat and the contact height HValue for each point, and for Fixed_Axis also turns
        /// CCSMat toward ToolAxisVector.
        /// </summary>
        protected virtual void _applyToolAxisSetting()
        {
            if (PosInfoList == null || PosInfoList.Count <= 0)
                return;
            CAMTool camtool = ToolParent as CAMTool;
            if (camtool == null)
                return;
            // The height band is ContactHValue plus or minus ContactAreaHeight / 2. It collapses
            // to ContactHValue when the contact area is off, which makes step 0.
            double minHeight = camtool.ContactHValue - ContactAreaHeight / 2;
            double maxHeight = camtool.ContactHValue + ContactAreaHeight / 2;
            if (!UseContactArea)
                maxHeight = minHeight = camtool.ContactHValue;
            int sliceNum = ContactAreaCycleTargetNumber;
            if (sliceNum <= 0)
                sliceNum = 15;
            double step = (maxHeight - minHeight) / sliceNum;
            switch (ToolAxis)
            {
                case ToolAxisType.Part_Normal:
                default:
                    for (int i = 0; i < PosInfoList.Count; i++)
                    {
                        // Heights sweep back and forth. For sliceNum 4, min 0 and max 4 (step 1),
                        // points 0 to 3 get 0, 1, 2, 3, points 4 to 7 get 4, 3, 2, 1, and point 8
                        // starts again at 0; odd is true on even half cycles.
                        int div = i / sliceNum;
                        bool odd = div % 2 == 0;
                        int mod = i % sliceNum;
                        double value = 0;
                        if (odd)
                            value = minHeight + step * mod;
                        else
                            value = maxHeight - step * mod;

                        PosInfo pi = PosInfoList[i];
                        Matrix4 mat = CAMTool.GetContactConvertMarix(camtool,
                                value, SideMachining ? pi.IsCCW : CCWDirection, false);
                        pi.TCSMat = pi.CCSMat.Multiply(mat);
                        // HValue stores the height scaled by 1000.
                        pi.HValue = value * 1000;
                    }
                    break;
                case ToolAxisType.Fixed_Axis:
                    Vector3 toolAxisVec = ToolAxisVector;
                    toolAxisVec.Normalize();
                    for (int i = 0; i < PosInfoList.Count; i++)
                    {
                        int div = i / sliceNum;
                        bool odd = div % 2 == 0;
                        int mod = i % sliceNum;
                        double value = 0;
                        if (odd)
                            value = minHeight + step * mod;
                        else
                            value = maxHeight - step * mod;

                        PosInfo pi = PosInfoList[i];
                        Matrix4 mat = CAMTool.GetContactConvertMarix(camtool,
                                value, SideMachining ? pi.IsCCW : CCWDirection, true);
                        Matrix4 cs = pi.CCSMat;
                        Matrix4 result = pi.CCSMat;
                        if (SideMachining)
                        {
                            // Side machining turns the frame in two steps: a rotation about the
                            // path X axis brings Z onto X cross the tool axis, then a rotation
                            // about the new Z brings X onto Z cross the tool axis.
                            Vector3 axisX = pi.CCSMat.GetAxisVector(Axis.X);
                            Vector3 axisZ = pi.CCSMat.GetAxisVector(Axis.Z);
                            // A tool axis parallel to the path direction stops the method here
                            // with a message. Points before this one keep their new frames, and
                            // later points are left as they were.
                            if (axisX.Angle(toolAxisVec) == 0 || axisX.Angle(toolAxisVec) == System.Math.PI)
                            {
                                Logger.AddMessage("The tool axis should not follow the path direction.");
                                return;
                            }
                            Vector3 xAxisResult = axisX.Cross(toolAxisVec);
                            double angle = xAxisResult.Angle(axisZ);
                            if (axisZ.Dot(toolAxisVec) != 0)
                            {
                                // Angles above pi/2 are folded by flipping the target vector, so
                                // the rotation stays at most pi/2.
                                if (angle > System.Math.PI / 2)
                                {
                                    xAxisResult = -xAxisResult;
                                    angle = System.Math.PI - angle;
                                }
                                // The sign of the rotation is not known in advance. The positive
                                // angle is tried first, and if Z misses the target by 0.0001 rad
                                // or more, the original frame is rotated by the negative angle
                                // instead.
                                cs.Rotate(cs.Translation, axisX, angle);
                                if (cs.GetAxisVector(Axis.Z).Angle(xAxisResult) >= .0001)
                                {
                                    cs = pi.CCSMat;
                                    cs.Rotate(cs.Translation, axisX, -angle);
                                }
                            }
                            result = cs;
                            Vector3 zAxisResult = cs.GetAxisVector(Axis.Z).Cross(toolAxisVec);
                            double angle2 = zAxisResult.Angle(axisX);
                            if (axisX.Dot(toolAxisVec) != 0)
                            {
                                if (angle2 > System.Math.PI / 2)
                                {
                                    zAxisResult = -zAxisResult;
                                    angle2 = System.Math.PI - angle2;
                                }
                                result.Rotate(result.Translation, result.GetAxisVector(Axis.Z), angle2);
                                if (result.GetAxisVector(Axis.X).Angle(zAxisResult) >= .0001)
                                {
                                    result = cs;
                                    result.Rotate(result.Translation, result.GetAxisVector(Axis.Z), -angle2);
                                }
                            }
                        }
                        else
                        {
                            Vector3 toolAxisDirection = pi.CCSMat.GetAxisVector(Axis.Z);
                            // A frame whose Z is already parallel or antiparallel to the tool axis
                            // is kept. Others are rotated about Z cross the tool axis by the angle
                            // between them, with the same sign retry.
                            if (toolAxisDirection.Angle(toolAxisVec) % System.Math.PI != 0)
                            {
                                Vector3 axis = toolAxisDirection.Cross(toolAxisVec);
                                double angle = toolAxisVec.Angle(toolAxisDirection);
                                cs.Rotate(cs.Translation, axis, angle);
                                if (cs.GetAxisVector(Axis.Z).Angle(toolAxisVec) >= .0001)
                                {
                                    cs = pi.CCSMat;
                                    cs.Rotate(cs.Translation, axis, -angle);
                                }
                            }
                            result = cs;
                        }
                        // The turned frame becomes CCSMat and is combined with the contact matrix
                        // into TCSMat.
                        pi.CCSMat = result;
                        pi.TCSMat = result.Multiply(mat);
                        pi.HValue = value * 1000;
                    }
                    break;
            }
        }

        #endregion

        #region coordinate transformation

        /// <summary>
        /// Moves the operation from the current parent to value, removing it from the old parent's
        /// Children and appending it to the new one unless it is already there. The same parent
        /// does nothing, and null only detaches.
        /// </summary>
        void _hookOperation(ref CAMGroup parent, CAMGroup value)
        {
            if (value != null && value != parent)
            {
                if (parent != null)
                {
                    if (parent.Children.Contains(this))
                        parent.Children.Remove(this);
                }
                parent = value;
                if (!parent.Children.Contains(this))
                    parent.AppendChild(this);
            }
            else if (value == null)
            {
                if (parent != null)
                {
                    if (parent.Children.Contains(this))
                        parent.Children.Remove(this);
                    parent = null;
                }
            }
        }

        #endregion

        #region points which are to be used to generate code

        /// <summary>
        /// Builds the conversion input. Each PosInfo's TCSMat becomes a TargetInfo tagged with a pt
        /// attribute holding the integer ProcessType, which Convert reads back to restore node
        /// types.
        /// </summary>
        public DRAVEVIO.Robotics.Process.Machining.OperationData GetOperationData()
        {
            if (null == _operationData)
                _operationData = new DRAVEVIO.Robotics.Process.Machining.OperationData();

            List<TargetInfo> tiList = new List<TargetInfo>();

            foreach (PosInfo info in PosInfoList)
            {
                TargetInfo tinfo = new TargetInfo(info.TCSMat, false, info.MotionType, 0);
                tinfo.AddUDEAtt(new UDEAtt("pt", ((int)info.Type).ToString()));
                tiList.Add(tinfo);
            }

            _operationData.ExportName = ExportName;
            _operationData.ToolPath = tiList;
            // RobotPath gets a new list holding the current CAMPath nodes.
            _operationData.RobotPath = CAMPath.ToList<RobotInstructionNode>();
            _operationData.StartEventName = StartEventName;
            _operationData.EndEventName = EndEventName;
            if(GeomParent is GeometryGroup)
                _operationData.WorkObject = (GeomParent as GeometryGroup).WorkObj;
            else
                _operationData.WorkObject = null;
            if (ToolParent is CAMTool)
                _operationData.ToolData = (ToolParent as CAMTool).ToolData;
            else
                _operationData.ToolData = null;
            
            return _operationData;
            
        }

        #endregion

        #region preview cutting

        /// <summary>
        /// Places each target into the given workobject frame by premultiplying, taking Target1
        /// before Target2.
        /// </summary>
        public List<Matrix4> GetPreviewMatrixList(Matrix4 matWobj)
        {
            List<Matrix4> matCoord = new List<Matrix4>();
            foreach (var node in CAMPath)
            {
                if (node.Target1 != null)
                    matCoord.Add(matWobj * node.Target1.MatInActiveWobj);
                if (node.Target2 != null)
                    matCoord.Add(matWobj * node.Target2.MatInActiveWobj);
            }
            return matCoord;
        }
        #endregion

        /// <summary>
        /// True only for ProcVia and ProcEnd; ProcStart and the non-process types give false.
        /// </summary>
        public static bool IsProcessMotion(RobotInstructionNode node)
        {
            if (node.ProcessType == ProcessType.ProcVia || node.ProcessType == ProcessType.ProcEnd)
                return true;
            return false;
        }

        /// <summary>
        /// Prepends the last target of the safe start path as a joint TargetInfo with the same
        /// external axis values, so conversion starts from where the safe path ends. For a Manual
        /// safe path it is tagged its = 1.
        /// </summary>
        private void AddLastPointOfStartSafePath(List<TargetInfo> toolPath)
        {
            if (SafeStartPathList.Count > 0)
            {
                RobotInstructionNode lastNode = SafeStartPathList.Last();
                RobotTarget lastTarget = lastNode.Targets.Last();
                TargetInfo temp = new TargetInfo(lastTarget.Mat, false, e_MotionType.Joint, 0);
                for (int i = 0; i < temp.ExAxisValues.Length; i++)
                    temp.ExAxisValues[i] = lastTarget.ExAxisValues[i];
                if (StartSafePathType == SafePathType.Manual)
                    temp.AddUDEAtt(new UDEAtt("its", "1"));
                toolPath.Insert(0, temp);
            }
        }

        /// <summary>
        /// Converts the current tool path to robot nodes and merges the configuration result into
        /// result. On success, the extra first node from AddLastPointOfStartSafePath is dropped,
        /// types are restored from the pt attribute, and nodes are numbered from 1 and renamed.
        /// </summary>
        public List<RobotInstructionNode> Convert(ref ConfigurationResult result)
        {
            List<RobotInstructionNode> nodeList;
            ConfigurationResult convertResult = new ConfigurationResult();
            OperationData od = GetOperationData();
            List<TargetInfo> tis = od.ToolPath;
            AddLastPointOfStartSafePath(tis);
            if (ConvertCalculator.ConvertTargetInfo2RobotPathNode(tis, GetPathConvertSetting(), out nodeList, ref convertResult) == 0)
            {
                MotionOptimize.CorrectCircleUncertain(nodeList);
                if (SafeStartPathList.Count > 0)
                {
                    nodeList.RemoveAt(0);
                }
                int index = 1;
                foreach (RobotInstructionNode node in nodeList)
                {
                    foreach (UDEAtt att in node.UDEAttList)
                    {
                        if (att._UDEbehavior == "pt")
                        {
                            // The pt attribute holds the integer written by GetOperationData.
                            node.ProcessType = (ProcessType)int.Parse(att._value);
                            break;
                        }
                    }
                    node.NumberName = "" + (index);
                    index++;
                    // update name
                    node.UpdataInsiteName();
                    node.UpdataTargetName();
                }
                // The merge happens only on success, so a failed conversion leaves result as it
                // was passed in.
                result.Merge(convertResult);
            }
            // Removes the extra first TargetInfo from the cached ToolPath whether or not
            // conversion succeeded.
            if (SafeStartPathList.Count > 0)
                tis.RemoveAt(0);
            od.RobotPath = nodeList;

            //angle continuity optimize
            if (od.ToolPath.Count > 0)
            {
                // Angle continuity runs on a program group holding just this operation's data.
                ProgramGroupData prog = new ProgramGroupData();
                prog.Add(od);
                AngleContinuityInProgramGroup.AngleContinuity(prog,
                                GetPathConvertSetting()._robotConfigSettings);
            }
            return nodeList;
        }

        public CAMInstructionNode FindFirstNodeWithSpeedSettings()
        {
            // Returns the first node whose SpeedName is set, or null when no node has one or
            // CAMPath is null; Speed is read first for each node visited.
            if (CAMPath != null)
            {
                CAMInstructionNode firstNodeOfCamPathWithSpeed = null;
                foreach (CAMInstructionNode node in CAMPath)
                {
                    double si = node.Speed;// for ensure having speeddata
                    if (node.SpeedName != null)
                    {
                        firstNodeOfCamPathWithSpeed = node;
                        break;
                    }
                }
                return firstNodeOfCamPathWithSpeed;
            }
            return null;
        }

        public CAMInstructionNode FindLastNodeWithSpeedSettings()
        {
            // Backward counterpart: returns the last node with a SpeedName.
            if (CAMPath != null)
            {
                CAMInstructionNode firstNodeOfCamPathWithSpeed = null;
                for (int i = CAMPath.Count - 1; i >= 0; i--)
                {
                    CAMInstructionNode node = CAMPath[i];
                    double si = node.Speed;// for ensure having speeddata
                    if (node.SpeedName != null)
                    {
                        firstNodeOfCamPathWithSpeed = node;
                        break;
                    }
                }
                return firstNodeOfCamPathWithSpeed;
            }
            return null;
        }

        /// <summary>
        /// With Inherit on, a GeometryGroup parent replaces the configuration with a fresh copy of
        /// its own, discarding local edits. Without such a parent, Inherit is switched off and the
        /// current settings are kept as the operation's own.
        /// </summary>
        public void UpdateInheritedAttributes()
        {
            // Update configuration
            if (TargetConfig != null && TargetConfig.Inherit)
            {
                if (_geomParent != null && _geomParent is GeometryGroup)
                {
                    TargetConfig = new TargetConfigSetting((_geomParent as GeometryGroup).TargetConfig);
                    TargetConfig.Inherit = true;
                }
                else
                {
                    TargetConfig.Inherit = false;
                }
            }
        }

        /// <summary>
        /// Builds the safe target prefixes from the program and operation naming components only,
        /// ignoring the others. For example, ProgramId and OperationName with ProgramID 2, Name
        /// Operation and OperationID 5 give Prog2_Operati5_SSP_ and Prog2_Operati5_ESP_.
        /// </summary>
        private void InitSafePath()
        {
            string prefix = string.Empty;
            if (CAMSetup.Instance.Preferences.InstructionNameComponents != null)
            {
                CAMProgramGroup prog = ProgramParent as CAMProgramGroup;
                List<string> nameParts = new List<string>();
                foreach (NameComponent comp in CAMSetup.Instance.Preferences.InstructionNameComponents)
                {
                    switch (comp)
                    {
                        case NameComponent.ProgramId:
                            if (prog != null)
                                nameParts.Add("Prog" + prog.ProgramID);
                            break;
                        case NameComponent.ProgramName:
                            if (prog != null)
                                nameParts.Add(GetValidName(prog.Name, prog.ProgramID));
                            break;
                        case NameComponent.OperationId:
                            nameParts.Add("Opr" + OperationID);
                            break;
                        case NameComponent.OperationName:
                            nameParts.Add(GetValidName(Name, OperationID));
                            break;
                    }
                }
                prefix = string.Join("_", nameParts);
            }
            // With no components configured, the prefix is empty and the names start with _SSP_ or
            // _ESP_.
            _prefixStartName = prefix + "_SSP_";
            _prefixEndName = prefix + "_ESP_";
        }

        /// <summary>
        /// Returns the prefix with the smallest number not used by existing start targets, each
        /// number read from the text after the name's last underscore. Examples: used 0, 1, 3 gives
        /// 2; used 0, 1, 2 gives 3; used 1, 2 gives 0. If the search passes MAX_VALUE, the result
        /// is null.
        /// </summary>
        private string _GetValidStartTargetName()
        {
            if (SafeStartPathList.Count == 0)
            {
                return _prefixStartName + "0";
            }
            else
            {
                List<int> temp = new List<int>();
                foreach (RobotInstructionNode node in SafeStartPathList)
                {
                    temp.Add(_ConvertLastNumInStringToInt(node.Target1.TargetName));
                }
                temp.Sort();

                int i = 0, j = 0;
                for (; i < MAX_VALUE && j < temp.Count; i++, j++)
                {
                    if (j == temp.Count - 1 && i == temp[j])
                    {
                        return _prefixStartName + (i + 1);
                    }
                    if (i != temp[j])
                    {
                        return _prefixStartName + i;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Same search as _GetValidStartTargetName, over the end targets and with the end prefix.
        /// </summary>
        private string _GetValidEndTargetName()
        {
            if (SafeEndPathList.Count == 0)
            {
                return _prefixEndName + "0";
            }
            else
            {
                List<int> temp = new List<int>();
                foreach (RobotInstructionNode node in SafeEndPathList)
                {
                    temp.Add(_ConvertLastNumInStringToInt(node.Target1.TargetName));
                }
                temp.Sort();

                int i = 0, j = 0;
                for (; i < MAX_VALUE && j < temp.Count; i++, j++)
                {
                    if (j == temp.Count - 1 && i == temp[j])
                    {
                        return _prefixEndName + (i + 1);
                    }
                    if (i != temp[j])
                    {
                        return _prefixEndName + i;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Parses the text after the last underscore, or the whole name when there is none; for
        /// example, Prog2_SSP_12 gives 12. Text that is not a number, or a name ending in an
        /// underscore, gives 0.
        /// </summary>
        private int _ConvertLastNumInStringToInt(string name)
        {
            int k = name.LastIndexOf('_');
            string temp = null;
            for (int i = k; i < name.Count() - 1; i++)
            {
                temp += name[i + 1];
            }
            int n = 0;
            int.TryParse(temp, out n);
            return n;
        }

        /// <summary>
        /// Applies the safe plane on previous generated cam path.
        /// </summary>
        private void _applySafePlane()
        {
            InitSafePath();
            // Auto safe paths need a point list and a CAMWorkobj, whose safe plane height and
            // withdraw distance shape them.
            if (PosInfoList.Count > 0 && CAMWorkobj != null)
            {
                double distanceLimit = CAMSetup.Instance.Preferences.SafePathInterpolationDistance;
                if (StartSafePathType == SafePathType.Auto)
                {
                    SafeStartPathList.Clear();
                    bool exceedLimit = false;
                    // Start side: from the first point's TCSMat, the tool withdraws along its
                    // local -Z by SafePlaneWithdrawDistance. If the withdrawn point lies above the
                    // safe plane, it is clamped down to the plane height and no vertical column is
                    // added.
                    Matrix4 mat = PosInfoList[0].TCSMat;
                    List<Matrix4> oepratingList, safePlaneList;
                    Matrix4 var = mat;
                    if (CAMWorkobj.SafePlaneWithdrawDistance > 0)
                    {
                        Matrix4 oepration = mat;
                        oepration.TranslateLocal(0, 0, -CAMWorkobj.SafePlaneWithdrawDistance);
                        if (oepration.Translation.z > CAMWorkobj.SafePlaneHeight)
                        {
                            exceedLimit = true;
                            oepration.Translation = new Vector3(oepration.Translation.x,
                                    oepration.Translation.y, CAMWorkobj.SafePlaneHeight);
                        }
                        // Linear segment from the withdrawn point to the first point, without the
                        // first point itself, since the process path already contains it.
                        oepratingList = Interpolate(oepration, mat, distanceLimit);
                        if (oepratingList.Count > 0)
                            oepratingList.RemoveAt(oepratingList.Count - 1);
                        var = oepration;
                    }
                    else
                    {
                        var = mat;
                        oepratingList = new List<Matrix4>();
                    }
                    if (!exceedLimit)
                    {
                        // Vertical column from the safe plane height down to the withdrawn point,
                        // dropping its last entry, which already starts the linear segment.
                        // Example: plane 100, withdrawn z 30 and limit 25 give joint targets at
                        // 100, 76.7 and 53.3.
                        Matrix4 sp = new Matrix4(new Vector3(var.Translation.x, var.Translation.y, CAMWorkobj.SafePlaneHeight),
                                var.Quaternion);
                        safePlaneList = Interpolate(sp, var, distanceLimit);
                        if (safePlaneList.Count > 0)
                            safePlaneList.RemoveAt(safePlaneList.Count - 1);
                    }
                    else
                    {
                        safePlaneList = new List<Matrix4>();
                    }
                    // Joint targets on the column come first, then the linear targets toward the
                    // path.
                    List<TargetInfo> tiList = new List<TargetInfo>();
                    for (int i = 0; i < safePlaneList.Count; i++)
                    {
                        TargetInfo info = new TargetInfo(safePlaneList[i], false, e_MotionType.Joint, 0);
                        tiList.Add(info);
                    }
                    for (int i = 0; i < oepratingList.Count; i++)
                    {
                        TargetInfo info = new TargetInfo(oepratingList[i], false, e_MotionType.Linear, 0);
                        tiList.Add(info);
                    }
                    ConfigurationResult result = new ConfigurationResult();
                    List<RobotInstructionNode> nodeList;
                    if (ConvertCalculator.ConvertTargetInfo2RobotPathNode(tiList, GetPathConvertSetting(),
                                            out nodeList, ref result) == 0)
                    {
                        for (int i = 0; i < nodeList.Count; i++)
                        {
                            // Names are drawn as nodes are added, so the cleared list yields
                            // numbers 0, 1, 2 and so on, in order.
                            string targetName = _GetValidStartTargetName();
                            nodeList[i].Target1.TargetName = targetName;
                            CAMInstructionNode inode = new CAMInstructionNode(nodeList[i].Target1, ProcessType.SafePosition, nodeList[i].MotionType);
                            inode.CustomizedName = true;
                            inode.NumberName = targetName;
                            inode.ToolContactAngle = WorkAngle;
                            inode.ToolContactHeight = (float)PosInfoList[0].HValue;
                            inode.SpeedInfo = CAMSetup.Instance.Preferences.NonProcessMotionSpeed;
                            SafeStartPathList.Add(inode);
                        }
                    }
                }
                if (EndSafePathType == SafePathType.Auto)
                {
                    SafeEndPathList.Clear();
                    bool exceedLimit = false;
                    // The end side mirrors the start: a linear segment from the last point out to
                    // the withdrawn point, then the column up to the safe plane. When both exist,
                    // the duplicated withdrawn point is removed from the column.
                    Matrix4 mat = PosInfoList[PosInfoList.Count - 1].TCSMat;
                    List<Matrix4> oepratingList, safePlaneList;
                    Matrix4 var = mat;
                    if (CAMWorkobj.SafePlaneWithdrawDistance > 0)
                    {
                        Matrix4 oepration = mat;
                        oepration.TranslateLocal(0, 0, -CAMWorkobj.SafePlaneWithdrawDistance);
                        if (oepration.Translation.z > CAMWorkobj.SafePlaneHeight)
                        {
                            exceedLimit = true;
                            oepration.Translation = new Vector3(oepration.Translation.x,
                                    oepration.Translation.y, CAMWorkobj.SafePlaneHeight);
                        }
                        oepratingList = Interpolate(mat, oepration, distanceLimit);
                        var = oepration;
                    }
                    else
                    {
                        var = mat;
                        oepratingList = new List<Matrix4>();
                    }
                    if (!exceedLimit)
                    {

                        Matrix4 sp = new Matrix4(new Vector3(var.Translation.x, var.Translation.y, CAMWorkobj.SafePlaneHeight),
                                var.Quaternion);
                        safePlaneList = Interpolate(var, sp, distanceLimit);
                        if (oepratingList.Count > 0 && safePlaneList.Count > 0)
                            safePlaneList.RemoveAt(0);
                    }
                    else
                    {
                        safePlaneList = new List<Matrix4>();
                    }


                    List<TargetInfo> tiList = new List<TargetInfo>();
                    for (int i = 0; i < oepratingList.Count; i++)
                    {
                        TargetInfo info = new TargetInfo(oepratingList[i], false, e_MotionType.Linear, 0);
                        tiList.Add(info);
                    }
                    for (int i = 0; i < safePlaneList.Count; i++)
                    {
                        TargetInfo info = new TargetInfo(safePlaneList[i], false, e_MotionType.Joint, 0);
                        tiList.Add(info);
                    }
                    ConfigurationResult result = new ConfigurationResult();
                    List<RobotInstructionNode> nodeList;

                    if (ConvertCalculator.ConvertTargetInfo2RobotPathNode(tiList, GetPathConvertSetting(),
                                            out nodeList, ref result) == 0)
                    {
                        // The first converted node is the last process point itself, so it is
                        // dropped.
                        nodeList.RemoveAt(0);
                        for (int i = 0; i < nodeList.Count; i++)
                        {
                            string targetName = _GetValidEndTargetName();
                            nodeList[i].Target1.TargetName = targetName;
                            CAMInstructionNode inode = new CAMInstructionNode(nodeList[i].Target1, ProcessType.SafePosition, nodeList[i].MotionType);
                            inode.CustomizedName = true;
                            inode.NumberName = targetName;
                            inode.ToolContactAngle = WorkAngle;
                            inode.ToolContactHeight = (float)PosInfoList[PosInfoList.Count - 1].HValue;
                            inode.SpeedInfo = CAMSetup.Instance.Preferences.NonProcessMotionSpeed;
                            SafeEndPathList.Add(inode);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Interpolates the specified start.
        /// </summary>
        /// <param name="start">start matrix</param>
        /// <param name="end">end matrix</param>
        /// <param name="distanceLimit">distance limit</param>
        /// <returns>returns list of interpolated matrices</returns>
        private List<Matrix4> Interpolate(Matrix4 start, Matrix4 end, double distanceLimit)
        {
            // Interpolates positions only; each result keeps the start orientation.
            List<Matrix4> targetList = new List<Matrix4>();
            Vector3 vector1 = start.Translation;
            Vector3 vector2 = end.Translation;
            List<Vector3> intrapoloateResult = Interpolate(vector1, vector2, distanceLimit);
            foreach (Vector3 mat in intrapoloateResult)
            {
                targetList.Add(new Matrix4(mat, start.Quaternion));
            }
            return targetList;
        }

        /// <summary>
        /// Interpolates the specified start position.
        /// </summary>
        /// <param name="startPos">start position</param>
        /// <param name="endPos">end position</param>
        /// <param name="distanceLimit">distance limit</param>
        /// <returns>returns list of interpolated positions</returns>
        public static List<Vector3> Interpolate(Vector3 startPos, Vector3 endPos, double distanceLimit)
        {
            // Returns start, equally spaced points and end, with steps = ceil(length / limit); for
            // example, length 10 and limit 4 give steps 3 and points at 0, 3.33, 6.67 and 10. A
            // limit of 0 or less, or a distance of one step or less, gives just start and end.
            List<Vector3> result = new List<Vector3>();
            result.Add(startPos);
            if (distanceLimit > 0)
            {
                Vector3 delta = endPos - startPos;
                int steps = (int)System.Math.Ceiling(delta.Length() / distanceLimit);
                Vector3 stepDistance = delta / (double)steps;
                for (int i = 1; i < steps; i++)
                {
                    result.Add(startPos + stepDistance * (double)i);
                }
            }
            result.Add(endPos);
            return result;
        }

        private void _applyStartEndPointOrientation()
        {
            // For dummy geometry with customized orientation, replaces the rotation of the first
            // point, and of the last when there are two or more, with the configured orientation
            // made relative to the workobject. The end orientation negates the x and y components.
            // Positions are kept, and the RCS, CCS and TCS frames are set equal.
            if (GeomParent is DummyGeometry)
            {
                DummyGeometry dg = GeomParent as DummyGeometry;
                if (dg.CustomizedOrientation)
                {
                    PosInfo info;
                    if (PosInfoList.Count > 0)
                    {
                        info = PosInfoList[0];
                        Matrix4 mat = new Matrix4(dg.StartPointOrientation.x, dg.StartPointOrientation.y,
                            dg.StartPointOrientation.z, info.RCSMat.Translation);
                        Matrix4 relative = Matrix4.RelativeMatrix(WorkobjectMtx, mat);
                        info.RCSMat = new Matrix4(relative.GetAxisVector(Axis.X), relative.GetAxisVector(Axis.Y),
                            relative.GetAxisVector(Axis.Z), info.RCSMat.Translation);
                        info.CCSMat = info.RCSMat;
                        info.TCSMat = info.RCSMat;
                    }
                    if (PosInfoList.Count > 1)
                    {
                        info = PosInfoList[PosInfoList.Count - 1];
                        Matrix4 mat = new Matrix4(-dg.EndPointOrientation.x, -dg.EndPointOrientation.y,
                            dg.EndPointOrientation.z, info.RCSMat.Translation);
                        Matrix4 relative = Matrix4.RelativeMatrix(WorkobjectMtx, mat);
                        info.RCSMat = new Matrix4(relative.GetAxisVector(Axis.X), relative.GetAxisVector(Axis.Y),
                            relative.GetAxisVector(Axis.Z), info.RCSMat.Translation);
                        info.CCSMat = info.RCSMat;
                        info.TCSMat = info.RCSMat;
                    }
                }
            }
        }

        #region non process path generation

        /// <summary>
        /// Approach is added in front of the first block and departing behind the last;
        /// _applyTransfer then bridges the breaks inside, checking neighbours with IsApproach and
        /// IsDeparting.
        /// </summary>
        void _applyNonProcessMove()
        {
            if (PosInfoList == null || PosInfoList.Count <= 0)
                return;

            _applyApproach();
            _applyDeparting();
            _applyTransfer();
        }

        /// <summary>
        /// depending on the direction of the approach point to adjust the 
        /// input angle so that make a 0-360 degree work
        /// and should be invoked before you do some work about non-process
        /// </summary>
        void _AdjustAnglesPerDirection(PosInfo pi1, PosInfo pi2, 
            ref double angle, ref double angle2)
        {
            // When the direction from pi1 to pi2 is more than pi/2 from pi2's X axis, mirrors the
            // angles: angle becomes pi - angle and angle2 becomes 2pi - angle2. For example, pi/4
            // becomes 3pi/4 and 0 becomes 2pi. A null point leaves them unchanged, and the changes
            // stay within the caller's parameters.
            if (pi1 == null || pi2 == null)
                return;
            if ((pi2.RCSMat.Translation - pi1.RCSMat.Translation).Angle(pi2.RCSMat.GetAxisVector(Axis.X))
                > (System.Math.PI / 2))
            {
                angle = System.Math.PI -angle;
                angle2 = 2*System.Math.PI - angle2;
            }          
        }

        /// <summary>
        /// Returns approach offsets in the local frame of the first process point, ordered from the
        /// farthest point toward the path; callers multiply them onto that point's RCSMat.
        /// </summary>
        protected NonProcessPosOffset[] _getApproach(PosInfo pi1, PosInfo pi2, ApproachType type,
                                                    double length = 0, double angle = 0, double angle2 = 0)
        {
            List<NonProcessPosOffset> offsets = new List<NonProcessPosOffset>();
            _AdjustAnglesPerDirection(pi1, pi2, ref angle, ref angle2);
            switch (type)
            {
                case ApproachType.Linear:
                    {
                        Matrix4 odst = Matrix4.Identity;
                        // The far point lies length back along -X, tilted toward -Z by angle, and
                        // is then turned about Z by angle2; resetting EulerZYX keeps the position
                        // but drops the rotation. Example: length 30 and angle pi/4 give (-21.2,
                        // 0, -21.2).
                        odst.Translation = new Vector3(-length * System.Math.Cos(angle), 0, -length * System.Math.Sin(angle));
                        odst.Rotate(Vector3.ZVector, angle2);
                        odst.EulerZYX = Matrix4.Identity.EulerZYX;
                        offsets.Add(new NonProcessPosOffset(odst, ProcessType.ApproachEnd, e_MotionType.Linear));
                        // With a buffer, an extra point at BufferDistance on the same line becomes
                        // the new ProcStart; for example, 3 gives (-2.12, 0, -2.12).
                        if (BufferDistance > 0)
                        {
                            odst = Matrix4.Identity;
                            odst.Translation = new Vector3(-BufferDistance * System.Math.Cos(angle), 0, -BufferDistance * System.Math.Sin(angle));
                            odst.Rotate(Vector3.ZVector, angle2);
                            odst.EulerZYX = Matrix4.Identity.EulerZYX;
                            offsets.Add(new NonProcessPosOffset(odst, ProcessType.ProcStart, e_MotionType.Linear));
                        }
                    }
                    break;
                case ApproachType.None:
                    break;
                case ApproachType.Arc:
                    {
                        // The arc approach rotates about the Y axis through (0, 0,
                        // -ApproachRadius), using the radius and arc angle fields rather than the
                        // length and angle parameters.
                        Vector3 center = new Vector3(0, 0, -ApproachRadius);
                        Vector3 axis = Matrix4.Identity.GetAxisVector(Axis.Y);

                        Matrix4 odst = Matrix4.Identity;
                        odst.Rotate(center, axis, -ApproachArcAngle);
                        odst.EulerZYX = Matrix4.Identity.EulerZYX;
                        offsets.Add(new NonProcessPosOffset(odst, ProcessType.ApproachStart, e_MotionType.Linear));

                        if (BufferDistance > 0)
                        {
                            // angle3 reduces to BufferDistance / ApproachRadius, for example 3 /
                            // 30 = 0.1 rad. The arc splits into a circular move to -angle3 through
                            // the midpoint of that stretch, and a final circular move to the first
                            // point through -angle3 / 2.
                            double angle3 = ApproachArcAngle*BufferDistance/(ApproachArcAngle*ApproachRadius);
                            Matrix4 buf = Matrix4.Identity;
                            buf.Rotate(center, axis, -(ApproachArcAngle + angle3) / 2);
                            buf.EulerZYX = Matrix4.Identity.EulerZYX;
                            offsets.Add(new NonProcessPosOffset(buf, ProcessType.ApproachVia, e_MotionType.CircularVia));

                            Matrix4 start = Matrix4.Identity;
                            start.Rotate(center, axis, -angle3);
                            start.EulerZYX = Matrix4.Identity.EulerZYX;
                            offsets.Add(new NonProcessPosOffset(start, ProcessType.ApproachEnd, e_MotionType.Circular));

                            Matrix4 procStartVia = Matrix4.Identity;
                            procStartVia.Rotate(center, axis, -angle3 / 2);
                            procStartVia.EulerZYX = Matrix4.Identity.EulerZYX;
                            offsets.Add(new NonProcessPosOffset(procStartVia, ProcessType.ProcStart, e_MotionType.CircularVia));
                        }
                        else
                        {
                            // Without a buffer, a single via at half the arc angle pairs with the
                            // first point, which _applyApproach turns into a circular end.
                            Matrix4 odst2 = Matrix4.Identity;
                            odst2.Rotate(center, axis, -ApproachArcAngle / 2);
                            odst2.EulerZYX = Matrix4.Identity.EulerZYX;
                            offsets.Add(new NonProcessPosOffset(odst2, ProcessType.ApproachEnd, e_MotionType.CircularVia));
                        }
                    }
                    break;
                default:
                    {
                        // Any other approach type uses the named template; a missing template
                        // gives no offsets.
                        List<Matrix4> pos = new List<Matrix4>();
                        NonProcessTemplate appTemp = CAMSetup.Instance.TempLib.ApproachCol.FindTemplate(ApproachTemplate);
                        if (appTemp != null)
                        {
                            pos.AddRange(appTemp.posList);
                            if (BufferDistance > 0)
                            {
                                // The buffer point lies on the line to the last template position,
                                // scaled to BufferDistance; a last position of (0, 0, -20) and a
                                // buffer of 3 give (0, 0, -3).
                                Matrix4 last = appTemp.posList[appTemp.posList.Count - 1];
                                double ratio = BufferDistance / last.Translation.Length();
                                Vector3 dst = last.Translation * ratio;
                                Matrix4 ots = new Matrix4(dst, Vector3.ZeroVector);
                                pos.Add(ots);
                            }
                            // Types are assigned from the end. The last point is ProcStart with a
                            // buffer, or ApproachEnd without one; with a buffer, the point before
                            // it is ApproachEnd; the first is ApproachStart and the others
                            // ApproachVia. Inserting at index 0 keeps the template order.
                            for (int i = pos.Count - 1; i >= 0; i--)
                            {
                                ProcessType val = 0;
                                if (i == (pos.Count - 1))
                                {
                                    if (BufferDistance > 0)
                                    {
                                        val = ProcessType.ProcStart;
                                    }
                                    else
                                    {
                                        val = ProcessType.ApproachEnd;
                                    }
                                }
                                else if (i == pos.Count - 2 && BufferDistance > 0)
                                    val = ProcessType.ApproachEnd;
                                else if (i == 0)
                                    val = ProcessType.ApproachStart;
                                else
                                    val = ProcessType.ApproachVia;
                                offsets.Insert(0, new NonProcessPosOffset(pos[i], val, e_MotionType.Linear));
                            }
                        }
                        break;
                    }
            }
            return offsets.ToArray();
        }

        /// <summary>
        /// Returns departing offsets in the local frame of the last process point, ordered from the
        /// path outward, and then relabels their process types in a final pass.
        /// </summary>
        protected NonProcessPosOffset[] _getDeparting(PosInfo pi1, PosInfo pi2, DepartingType type, 
                                                    double length = 0, double angle = 0, double angle2 = 0)
        {
            List<NonProcessPosOffset> offsets = new List<NonProcessPosOffset>();
            _AdjustAnglesPerDirection(pi1, pi2, ref angle, ref angle2);
            switch (type)
            {
                case DepartingType.Linear:
                    {
                        Matrix4 start = Matrix4.Identity;
                        if (BufferDistance > 0)
                        {
                            // Linear departing mirrors the approach along +X, with the buffer
                            // point on the same line first; length 30 and angle pi/4 give a far
                            // point of (21.2, 0, -21.2).
                            start.Translation = new Vector3(BufferDistance *
                                                            System.Math.Cos(angle), 0,
                                                            -BufferDistance * System.Math.Sin(angle));
                            start.Rotate(Vector3.ZVector, angle2);
                            start.EulerZYX = Matrix4.Identity.EulerZYX;
                            offsets.Add(new NonProcessPosOffset(start, ProcessType.ProcEnd, e_MotionType.Linear));
                        }
                        Matrix4 dst = Matrix4.Identity;
                        dst.Translation = new Vector3(length * System.Math.Cos(angle), 0, -length * System.Math.Sin(angle));
                        dst.Rotate(Vector3.ZVector, angle2);
                        dst.EulerZYX = Matrix4.Identity.EulerZYX;
                        offsets.Add(new NonProcessPosOffset(dst, ProcessType.DepartStart, e_MotionType.Linear));
                    }
                    break;
                case DepartingType.None:
                    break;
                case DepartingType.Arc:
                    {
                        Vector3 center = new Vector3(0, 0, -DepartingRadius);
                        Vector3 axis = Matrix4.Identity.GetAxisVector(Axis.Y);

                        // The arc departs with positive rotation angles: a via at angle3 / 2 and
                        // the buffer end at angle3, then a via at the mid angle and the end at
                        // DepartingArcAngle.
                        if (BufferDistance > 0)
                        {
                            double angle3 = DepartingArcAngle*BufferDistance/(DepartingArcAngle*DepartingRadius);
                            Matrix4 procVia = Matrix4.Identity;
                            procVia.Rotate(center, axis, angle3/2);
                            procVia.EulerZYX = Matrix4.Identity.EulerZYX;
                            offsets.Add(new NonProcessPosOffset(procVia, ProcessType.ProcVia, e_MotionType.CircularVia));

                            Matrix4 procEnd = Matrix4.Identity;
                            procEnd.Rotate(center, axis, angle3);
                            procEnd.EulerZYX = Matrix4.Identity.EulerZYX;
                            offsets.Add(new NonProcessPosOffset(procEnd, ProcessType.ProcEnd, e_MotionType.Circular));

                            Matrix4 buf =  Matrix4.Identity;
                            buf.Rotate(center, axis, (DepartingArcAngle + angle3)/2);
                            buf.EulerZYX = Matrix4.Identity.EulerZYX;
                            offsets.Add(new NonProcessPosOffset(buf, ProcessType.DepartStart, e_MotionType.CircularVia));
                        }
                        else
                        {
                            Matrix4 odst = Matrix4.Identity;
                            odst.Rotate(center, axis, DepartingArcAngle/2);
                            odst.EulerZYX = Matrix4.Identity.EulerZYX;
                            offsets.Add(new NonProcessPosOffset(odst, ProcessType.DepartStart, e_MotionType.CircularVia));
                        }

                        Matrix4 odst2 = Matrix4.Identity;
                        odst2.Rotate(center, axis, DepartingArcAngle);
                        odst2.EulerZYX = Matrix4.Identity.EulerZYX;
                        offsets.Add(new NonProcessPosOffset(odst2, ProcessType.DepartEnd, e_MotionType.Circular));
                    }
                    break;
                case DepartingType.Select_Template:
                    {
                        List<Matrix4> pos = new List<Matrix4>();
                        NonProcessTemplate deptmp = CAMSetup.Instance.TempLib.DepartCol.FindTemplate(DepartingTemplate);
                        if (deptmp != null)
                        {
                            // The buffer point is scaled along the first template position and
                            // placed before the template points, whose types the relabel pass
                            // sets.
                            if (BufferDistance > 0)
                            {
                                Matrix4 first = deptmp.posList[0];
                                double ratio = BufferDistance / first.Translation.Length();
                                Vector3 dst = first.Translation * ratio;
                                Matrix4 offset = new Matrix4(dst, Vector3.ZeroVector);
                                pos.Add(offset);
                            }
                            pos.AddRange(deptmp.posList);
                            for (int i = 0; i < pos.Count; i++)
                            {
                                offsets.Add(new NonProcessPosOffset(pos[i], default(ProcessType), e_MotionType.Linear));
                            }
                        }
                    }
                    break;
                default:
                    {
                        // Other types reuse the approach: its offsets are taken in reverse order
                        // with x negated. When an entry is a CircularVia, the entry before it
                        // becomes Circular, so the reversed arc sequence CircularVia, Circular,
                        // CircularVia, Circular still pairs each via with an end.
                        NonProcessPosOffset[] aproach = _getApproach(pi1, pi2, Approach, ApproachLength,
                                                                     ApproachAngle, ApproachAngle2);
                        for (int i = aproach.Length - 1; i >= 0; i--)
                        {
                            Matrix4 matApp = aproach[i].Mat;
                            matApp.Translation = new Vector3(-matApp.Translation.x, matApp.Translation.y, 
                                                                matApp.Translation.z);
                            offsets.Add(new NonProcessPosOffset(matApp, default(ProcessType), aproach[i].MotionType));
                            if (i >= 1 && aproach[i].MotionType==e_MotionType.CircularVia )
                            {
                                aproach[i-1].MotionType = e_MotionType.Circular;
                            }
                        }
                        break;
                    }
            }

            // Relabel pass. With a buffer, the first entry is ProcVia for a circular via and
            // ProcEnd otherwise; the second is ProcEnd when circular and DepartStart otherwise; a
            // third after a circular second is DepartStart; the last is DepartEnd. Linear gives
            // ProcEnd, DepartStart; arc gives ProcVia, ProcEnd, DepartStart, DepartEnd.
            for (int i = offsets.Count - 1; i >= 0; i--)
            {
                if (i == (offsets.Count - 1))
                {
                    if (BufferDistance > 0)
                    {
                        if (offsets.Count > 2)
                        {
                            offsets[i].ProcessType = ProcessType.DepartEnd;
                            continue;
                        }
                        if (offsets.Count == 2)
                        {
                            offsets[i].ProcessType = ProcessType.DepartStart;
                            continue;
                        }
                    }
                    else
                    {
                        if (offsets.Count > 1)
                        {
                            offsets[i].ProcessType = ProcessType.DepartEnd;
                            continue;
                        }
                        if (offsets.Count == 1)
                        {
                            offsets[i].ProcessType = ProcessType.DepartStart;
                            continue;
                        }
                    }
                }
                else if (i == 0)
                {
                    if (BufferDistance > 0)
                    {
                        if (offsets[i].MotionType == e_MotionType.CircularVia)
                            offsets[i].ProcessType = ProcessType.ProcVia;
                        else
                            offsets[i].ProcessType = ProcessType.ProcEnd;
                    }
                    else
                        offsets[i].ProcessType = ProcessType.DepartStart;
                }
                else
                {
                    if (i == 1 && BufferDistance > 0)
                    {
                        if (offsets[i].MotionType == e_MotionType.Circular)
                            offsets[i].ProcessType = ProcessType.ProcEnd;
                        else
                            offsets[i].ProcessType = ProcessType.DepartStart;
                        continue;
                    }
                    if (i == 2 && BufferDistance > 0 && offsets[1].MotionType == e_MotionType.Circular)
                    {
                        offsets[i].ProcessType = ProcessType.DepartStart;
                        continue;
                    }
                    offsets[i].ProcessType = ProcessType.DepartVia;
                    continue;
                }
            }
            return offsets.ToArray();
        }

        /// <summary>
        /// Needs a first point of type ProcStart and uses the second point for direction. Offsets
        /// are multiplied onto the first point's RCSMat and inserted at index 0 in reverse, which
        /// keeps their order, and each new point has equal RCS, CCS and TCS frames.
        /// </summary>
        void _applyApproach()
        {
            if (PosInfoList == null || PosInfoList.Count <= 0 ||
                PosInfoList[0].Type != ProcessType.ProcStart)
                return;

            PosInfo pi1 = PosInfoList[0];
            NonProcessPosOffset[] npos = _getApproach(PosInfoList[0], PosInfoList[1], Approach, ApproachLength,
                                                            ApproachAngle, ApproachAngle2);
            // With an arc approach, the original first point becomes the circular end; with a
            // buffer, it becomes a via because the buffer point now carries ProcStart.
            if (Approach == ApproachType.Arc)
                pi1.MotionType = e_MotionType.Circular;
            if (BufferDistance > 0)
                pi1.Type = ProcessType.ProcVia;
            for (int i = npos.Length - 1; i >= 0; i--)
            {
                NonProcessPosOffset pos1 = npos[i];
                Matrix4 mat1 = pi1.RCSMat.Multiply(pos1.Mat);
                PosInfo item1 = new PosInfo(pos1.MotionType, pos1.ProcessType,
                                                mat1, mat1, mat1, pi1.IsCCW);

                PosInfoList.Insert(0, item1);
            }
        }

        void _applyDeparting()
        {
            if (PosInfoList == null || PosInfoList.Count <= 0 ||
                PosInfoList[PosInfoList.Count - 1].Type != ProcessType.ProcEnd)
                return;
            // count is taken before inserting, so each offset lands right behind the original last
            // point, in order.
            int count = PosInfoList.Count;
            PosInfo pi1 = PosInfoList[PosInfoList.Count - 1];
            // Direction comes from the second-to-last and last points, so the path needs at least
            // two points here.
            NonProcessPosOffset[] npos = _getDeparting(PosInfoList[PosInfoList.Count-2],
                PosInfoList[PosInfoList.Count-1], Departing, DepartingLength, DepartingAngle, DepartingAngle2);

            if(BufferDistance > 0)
            {
                pi1.Type = ProcessType.ProcVia;
            }
            for (int i = npos.Length - 1; i >= 0; i--)
            {
                NonProcessPosOffset pos = npos[i];
                Matrix4 mat = pi1.RCSMat.Multiply(pos.Mat);
                PosInfo item = new PosInfo(pos.MotionType, pos.ProcessType,
                                                mat, mat, mat,
                                                PosInfoList[count -1].IsCCW);
                PosInfoList.Insert(count, item);
            }
        }

        /// <summary>
        /// Bridges breaks inside the path, walking backwards from the second-to-last point to index
        /// 1 so insertions do not shift entries still to be visited. A ProcEnd not followed by a
        /// departing point gets departing offsets or a lift; a ProcStart not preceded by an
        /// approach point gets approach offsets or a descent.
        /// </summary>
        protected virtual void _applyTransfer()
        {
            if (PosInfoList == null || PosInfoList.Count <= 0)
                return;

            for (int i = PosInfoList.Count - 2; i > 0; i--)
            {
                PosInfo curr = PosInfoList[i];
                if (curr.Type == ProcessType.ProcEnd
                    && !PosInfoList[i + 1].IsDeparting())
                {
                    if (Transfer == TransferType.Use_Approach_Departing)
                    {
                        if (BufferDistance > 0)
                        {
                            PosInfoList[i].Type = ProcessType.ProcVia;
                        }
                        NonProcessPosOffset[] departing = _getDeparting(PosInfoList[i-1], PosInfoList[i], Departing,
                            DepartingLength, DepartingAngle, DepartingAngle2);
                        for (int j = departing.Length - 1; j >= 0; j--)
                        {
                            Matrix4 mat = curr.RCSMat.Multiply(departing[j].Mat);
                            PosInfo tempInfo = new PosInfo(departing[j].MotionType, departing[j].ProcessType,
                                                mat, mat, mat, PosInfoList[i].IsCCW);
                            PosInfoList.Insert(i + 1, tempInfo);
                        }
                    }
                    else if (Transfer == TransferType.Lift_Safe_Height)
                    {
                        // Lift example with SafeZ 5 and a buffer of 3: E becomes a via, followed
                        // by ProcEnd at -3 and DepartStart at -5 along the point's Z. The buffer
                        // point is inserted second at i + 1, which puts it first.
                        Matrix4 offsetPoint = Matrix4.Identity;
                        offsetPoint.Translate(0, 0, -SafeZ);
                        Matrix4 dst = curr.RCSMat.Multiply(offsetPoint);
                        PosInfoList.Insert(i + 1,
                            new PosInfo(e_MotionType.Linear, ProcessType.DepartStart, dst, dst, dst, PosInfoList[i].IsCCW));
                        if (BufferDistance > 0)
                        {
                            Matrix4 offsetPoint2 = Matrix4.Identity;
                            offsetPoint2.Translate(0, 0, -BufferDistance);
                            Matrix4 dst2 = curr.RCSMat.Multiply(offsetPoint2);
                            PosInfoList.Insert(i+1,
                                new PosInfo(e_MotionType.Linear, ProcessType.ProcEnd, dst2, dst2, dst2, PosInfoList[i].IsCCW));
                            PosInfoList[i].Type = ProcessType.ProcVia;
                        }
                    }
                }
                else if (curr.Type == ProcessType.ProcStart
                    && !PosInfoList[i - 1].IsApproach())
                {
                    double distance = curr.RCSMat.Translation.Distance(PosInfoList[i - 1].RCSMat.Translation);
                    if (Transfer == TransferType.Use_Approach_Departing)
                    {
                        NonProcessPosOffset[] approach = _getApproach(PosInfoList[i], PosInfoList[i+1], Approach,
                            ApproachLength, ApproachAngle, ApproachAngle2);
                        if (Approach == ApproachType.Arc)
                        {
                            curr.MotionType = e_MotionType.Circular;
                        }
                        if (BufferDistance > 0)
                        {
                            PosInfoList[i].Type = ProcessType.ProcVia;
                        }
                        for (int j = approach.Length - 1; j >= 0; j--)
                        {
                            Matrix4 mat = curr.RCSMat.Multiply(approach[j].Mat);
                            PosInfo tempInfo = new PosInfo(approach[j].MotionType, approach[j].ProcessType,
                                                mat, mat, mat, PosInfoList[i + 1].IsCCW);
                            PosInfoList.Insert(i, tempInfo);
                        }
                    }
                    else if (Transfer == TransferType.Lift_Safe_Height)
                    {
                        // Descent example with SafeZ 5 and a buffer of 3: ApproachEnd at -5, then
                        // ProcStart at -3, then the original point as a via. The safe point is
                        // inserted last at i, so it ends up first.
                        if(BufferDistance > 0)
                        {
                            Matrix4 start = Matrix4.Identity;
                            start.Translate(0, 0, -BufferDistance);
                            Matrix4 dst0 = curr.RCSMat.Multiply(start);
                            PosInfoList[i].Type = ProcessType.ProcVia;
                            PosInfoList.Insert(i, 
                                new PosInfo(e_MotionType.Linear, ProcessType.ProcStart, dst0, dst0, dst0, PosInfoList[i + 1].IsCCW));
                        }
                       
                        Matrix4 offsetPoint = Matrix4.Identity;
                        offsetPoint.Translate(0, 0, -SafeZ);
                        Matrix4 dst = curr.RCSMat.Multiply(offsetPoint);
                        PosInfoList.Insert(i,
                            new PosInfo(e_MotionType.Linear, ProcessType.ApproachEnd, dst, dst, dst, PosInfoList[i + 1].IsCCW));
                    }
                }
            }

        }
        #endregion
    }
}
