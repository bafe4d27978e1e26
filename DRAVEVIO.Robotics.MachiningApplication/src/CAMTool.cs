/*
 * Base cutter type: it holds the shared geometry (holder and tip lengths and diameters, contact
 * height) and binds a cutter to a robot task, its tool data and a 3D Part in the active station.
 * Subclasses supply the shape by overriding GetContactCircleRadius, GetIncludeAngle,
 * GetBottomDiameter and CreatePart, whose base versions return 0 or null. Create builds a concrete
 * cutter from a ToolTemplate, resolves its tool data and only then calls GetPartModel, which calls
 * CreatePart, so geometry and tool data must be set before the model is built.
 * GetContactConvertMarix turns a contact height into an offset matrix from the subclass geometry,
 * and Check validates the contact height against that same geometry.
 */
using System;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Abstract class for cutters
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(None))]
    [XmlInclude(typeof(TCutter))]
    [XmlInclude(typeof(SwallowCutter))]
    [XmlInclude(typeof(BallCutter))]
    [XmlInclude(typeof(FlameCutter))]
    [XmlInclude(typeof(ChamferCutter))]
    public class CAMTool : CAMGroup
    {
        #region Members

        #region Private Members

        /// <summary>
        /// The cutter's 3D model. It is set by GetPartModel, PartModelName or CopyParam, and
        /// CleanPart releases it and sets it back to null.
        /// </summary>
        private Part _part = null;
        private double holderLength;
        private double holderDiameter;
        private double tipLength;
        private double tipDiameter;
        private double contactHValue;
        private bool ccwDirection;
        private bool sideMachining;
        #endregion

        #region Public Properties
        // Machining Parameters
        public virtual double HolderLength
        {
            get { return holderLength; }
            set { holderLength = value; }
        }
        public virtual double HolderDiameter
        {
            get { return holderDiameter; }
            set { holderDiameter = value; }
        }
        public virtual double Tiplength
        {
            get { return tipLength; }
            set { tipLength = value; }
        }
        public virtual double TipDiameter
        {
            get { return tipDiameter; }
            set { tipDiameter = value; }
        }
        // ToolData and PartModel
        [XmlIgnore()]
        public Part PartModel
        {
            get
            {
                return _part;
            }
            set
            {
                _part = value;
            }
        }
        /// <summary>
        /// The getter gives an empty string when no part is set. The setter looks the name up among
        /// the active station's graphic components and leaves _part unchanged when no such
        /// component exists; a found component that is not a Part sets _part to null.
        /// </summary>
        public string PartModelName
        {
            get
            {
                if (null != PartModel)
                    return PartModel.Name;
                return string.Empty;
            }
            set
            {
                Station station = Station.ActiveStation;
                if (station.GraphicComponents.Contains(value))
                    _part = station.GraphicComponents[value] as Part;
            }
        }
        /// <summary>
        /// With SideMachining this is a height along the tip, which Check keeps within [0,
        /// Tiplength]. Otherwise Check bounds it by GetBottomDiameter, and the end-machining
        /// branches of GetContactConvertMarix and CreatePart use half of it as a radius.
        /// </summary>
        public double ContactHValue
        {
            get { return contactHValue; }
            set { contactHValue = value; }
        }
        /// <summary>
        /// Returns ContactHValue, so the subclasses' CreatePart draws its drill circle and its
        /// contact circle at the same height.
        /// </summary>
        [XmlIgnore()]
        public double MaxContactHValue
        {
            get
            {
                return ContactHValue;
            }
        }
        /// <summary>
        /// False when no tool data resolves; otherwise the value comes from the tool data.
        /// GetPartModel uses it to decide whether to attach the model to the robot flange.
        /// </summary>
        [XmlIgnore()]
        public bool RobotHold
        {
            get
            {
                return null != ToolData ? ToolData.RobotHold : false;
            }
        }
        public bool CCWDirection
        {
            get { return ccwDirection; }
            set { ccwDirection = value; }
        }
        public bool SideMachining
        {
            get { return sideMachining; }
            set { sideMachining = value; }
        }
        /// <summary>
        /// Global matrix of the tool data frame. Each subclass places a new Part here, so tool data
        /// must be resolvable when CreatePart runs.
        /// </summary>
        [XmlIgnore()]
        public Matrix4 BaseMatrix
        {
            get
            {
                return ToolData.Frame.GlobalMatrix;
            }
        }
        /// <summary>
        /// When the task is unset, the first read falls back to the active station's active task
        /// and caches it in _task. A later change of the active task is not picked up until Task is
        /// set again; setting it to null re-enables the fallback.
        /// </summary>
        [XmlIgnore()]
        public RsTask Task
        {
            get
            {
                if (null == _task)
                    _task = Station.ActiveStation.ActiveTask;
                return _task;
            }
            set
            {
                _task = value;
            }
        }
        /// <summary>
        /// When unset, the first read takes the active tool of Task (which may itself be resolved
        /// lazily) and caches it in _toolData.
        /// </summary>
        [XmlIgnore()]
        public RsToolData ToolData
        {
            get
            {
                if(null == _toolData)
                    _toolData = Task.ActiveTool;
                return _toolData;
            }
            set
            {
                _toolData = value;
            }
        }
        /// <summary>
        /// Serialized as "task#tool", from Task's string form and the tool data name. It is empty
        /// when no tool data resolves.
        /// </summary>
        public string ToolDataName
        {
            get
            {
                if (null != ToolData)
                    return string.Format("{0}#{1}", Task, ToolData.Name);
                return string.Empty;
            }
            // Null or empty input is ignored. For "A#B", task A is looked up, falling back to the
            // active task, and tool B is looked up in that task. A name without '#' is looked up
            // in the active task. A value with more than one '#' splits into more than two parts
            // and changes nothing.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Contains("#"))
                    {
                        string[] taskAndTool = value.Split('#');
                        if (taskAndTool.Length == 2)
                        {
                            Task = StationEntity.GetTask(taskAndTool[0]);
                            if (null == Task)
                                Task = Station.ActiveStation.ActiveTask;
                            ToolData = StationEntity.GetToolData(Task, taskAndTool[1]);
                        }
                    }
                    else//local task
                    {
                        Task = Station.ActiveStation.ActiveTask;
                        ToolData = StationEntity.GetToolData(Task, value);
                    }
                }
            }
        }
        #endregion end Public Properties
        #region Private Methods
        /// <summary>
        /// Backing fields of Task and ToolData. Null means not yet resolved, which makes the
        /// getters fall back to the active task and tool.
        /// </summary>
        private RsTask _task;
        private RsToolData _toolData;
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Default construction function.
        /// </summary>
        public CAMTool()
        {
        }

        /// <summary>
        /// Parented construction defaults to end machining in the counterclockwise direction. The
        /// parameterless constructor, used by Create and by the subclasses' Clone, leaves both
        /// flags false.
        /// </summary>
        public CAMTool(CAMGroup parent) : base(parent)
        {
            this.SideMachining = false;
            this.CCWDirection = true;
        }
        #endregion Constructor
        #region IClone Members

        /// <summary>
        /// Copies parameters held from the CAMObject parameter.
        /// </summary>
        /// <param name="obj">
        /// The CAMObject to copy parameters from.
        /// </param>
        public override void CopyParam(CAMObject obj)
        {
            // Copies only the binding and direction settings; each subclass's CopyParam copies the
            // geometry. The part reference is shared rather than duplicated, so CleanPart on
            // either object removes that same model from the station.
            base.CopyParam(obj);
            CAMTool tool = obj as CAMTool;
            if (null != tool)
            {
                Task = tool.Task;
                ToolData = tool.ToolData;
                SideMachining = tool.SideMachining;
                _part = tool.PartModel;
                CCWDirection = tool.CCWDirection;
            }

        }

        #endregion
        #region IMachiningContainer

        /// <summary>
        /// A cutter accepts only CAMOperation children; it refuses null and every other CAMObject
        /// type.
        /// </summary>
        public override bool CanAccept(CAMObject obj)
        {
            if (null == obj)
                return false;
            if (obj is CAMOperation)
                return true;
            return false;
        }
        /// <summary>
        /// Returns null here. ChamferCutter, FlameCutter and SwallowCutter override it to build
        /// their models.
        /// </summary>
        public virtual Part CreatePart()
        {
            return null;
        }
        #endregion
        #region ITool
        /// <summary>
        /// Returns 0 when valid, otherwise the first error code found. With SideMachining the
        /// contact height must lie in [0, Tiplength]; otherwise it must lie in [0,
        /// GetBottomDiameter()], which is 0 in the base class, so any positive height fails there.
        /// Example: side machining with Tiplength 0.02 and ContactHValue 0.03 gives 1307.
        /// </summary>
        public override int Check()
        {
            int num = 0;
            if (SideMachining)
            {
                if (ContactHValue < 0)
                    num = 1305;
                else if (ContactHValue > Tiplength)
                    num = 1307;
            }
            else
            {
                if (ContactHValue < 0)
                    num = 1309;
                else if (ContactHValue > GetBottomDiameter())
                    num = 1308;
            }
            return num;
        }
        /// <summary>
        /// These geometry hooks return 0 by default and subclasses override them with their profile
        /// math. GetContactConvertMarix depends on GetContactCircleRadius and GetIncludeAngle.
        /// </summary>
        public virtual double GetToolContactHeightRange()
        {
            return 0;
        }
        public virtual double GetContactCircleRadius(double contactH)
        {
            return 0;
        }
        public virtual double GetIncludeAngle(double contactH)
        {
            return 0;
        }

        /// <summary>
        /// Takes the first flange of the active task's mechanism, which is not necessarily the task
        /// held in Task.
        /// </summary>
        protected Flange GetFlange()
        {
            Flange[] flangeList = Station.ActiveStation.ActiveTask.Mechanism.GetFlanges();
            return flangeList[0];
        }
        /// <summary>
        /// Removes the model from the station, detaches it from the flange and hides it. Any
        /// exception is only logged, and _part is cleared in every case, including when the part
        /// was no longer in the station.
        /// </summary>
        public void CleanPart()
        {
            if (null == _part)
                return;
            Station station = Station.ActiveStation;
            if (null != station && station.GraphicComponents.Contains(_part))
            {
                try
                {
                    station.GraphicComponents.Remove(_part);
                    GetFlange().Detach(_part);
                    _part.Visible = false;
                }
                catch (Exception ex)
                {
                    DRAVEVIO.Robotics.Process.App.RALogger.Info(ex.Message);
                }
            }
            _part = null;
        }
        /// <summary>
        /// Get the transform matrix from contact point to base
        /// </summary>
        public static Matrix4 GetContactConvertMarix(CAMTool tool, double contactH, bool CCW, bool fixedAxis=false)
        {
            // Builds the offset from the tool frame to the contact point. In side machining, a
            // rotation about X by the include angle (negated for CCW) is combined with a sideways
            // shift of the contact radius, then moved contactH along z. In end machining the
            // offset is a shift of contactH/2 along x, negative when not CCW; contactH ≤ 0 keeps
            // the identity.
            Matrix4 resultMatrix = Matrix4.Identity;
            if (tool.SideMachining)
            {
                double radius = tool.GetContactCircleRadius(contactH);
                double includeA = tool.GetIncludeAngle(contactH);
                // fixedAxis forces a right angle, so the cosine is about 0 and the shift reduces
                // to (0, ~0, -radius) before the contactH move.
                if (fixedAxis)
                    includeA = System.Math.PI/2;
                Matrix4 matrix = Matrix4.Identity;
                Matrix4 tempMatrix = Matrix4.Identity;

                if (CCW)
                {
                    tempMatrix.Rotate(Vector3.XVector, -includeA);
                    matrix.TranslateLocal(0, radius * System.Math.Cos(includeA),
                                          -radius * System.Math.Sin(includeA));
                }
                else
                {
                    tempMatrix.Rotate(Vector3.XVector, includeA);
                    matrix.TranslateLocal(0, -radius * System.Math.Cos(includeA),
                                          -radius * System.Math.Sin(includeA));
                }
                // Combining the shift with the rotation before the final TranslateLocal makes that
                // last move follow the rotated frame's z axis.
                matrix = matrix.Multiply(tempMatrix);
                matrix.TranslateLocal(0, 0, contactH);

                // Only the translation part is scaled by 1000; the rotation is left untouched.
                matrix.Translation = matrix.Translation*1000;
                resultMatrix = matrix;
            }
            else
            {
                // Example: end machining with contactH 0.02 and CCW gives radius 0.01 and shift
                // (0.01, 0, 0), which is then scaled to (10, 0, 0).
                if (contactH > 0)
                {
                    double radius = contactH/2;
                    Matrix4 matrix = Matrix4.Identity;

                    if (!CCW)
                        matrix.TranslateLocal(-radius, 0, 0);
                    else
                        matrix.TranslateLocal(radius, 0, 0);
                    matrix.Translation = matrix.Translation*1000;
                    resultMatrix = matrix;
                }
            }

            return resultMatrix;
        }
        /// <summary>
        /// Check uses this as the upper bound of ContactHValue in end machining. It is 0 in the
        /// base class.
        /// </summary>
        public virtual double GetBottomDiameter()
        {
            return 0;
        }
        #endregion
        #region ITreeNode

        /// <summary>
        /// Removes this CAMObject from its parent, deleting it from the SMC in RobotStudio.
        /// </summary>
        public override void Delete()
        {
            // Walks the children from the end so that indices stay valid if a child's Delete
            // removes it from Children. Only CAMOperation children are deleted. Then the tool data
            // is deselected, the model is removed, and finally the base class deletes this node.
            for (int i = Children.Count - 1; i>=0; i--)
            {
                if (Children[i] is CAMOperation)
                {
                     Children[i].Delete();
                }
            }
            // Remove from ClickableSelection if selected
            if (Selection.SelectedObjects.Contains(ToolData))
                Selection.SelectedObjects.Remove(ToolData);

            // clean cutter shape.
            CleanPart();

            base.Delete();
        }
        #endregion

        /// <summary>
        /// Returns the cached model while it is still in the active station. Otherwise, and only
        /// with forceCreate, it builds a new model via CreatePart and adds it to the station. The
        /// new model is 70% opaque, hidden in both view and UI, and named Name plus the current
        /// time text. A robot-held tool is also attached to the flange at the tool frame's matrix.
        /// Without forceCreate, a stale or null _part is returned as is.
        /// </summary>
        public Part GetPartModel(bool forceCreate)
        {
            if (null == _part || !Station.ActiveStation.GraphicComponents.Contains(_part))
                if (forceCreate)
                {
                    _part = CreatePart();
                    RSHelper.AttachGraphicComponent(_part);
                    _part.Opacity = 0.7;
                    _part.Name = Name + DateTime.Now.ToString();
                    _part.Visible = false;
                    _part.UIVisible = false;
                    if (RobotHold)
                    {
                        Flange flange = GetFlange();
                        flange.Attach(_part, true, ToolData.Frame.Matrix);
                    }
                }
            return _part;
        }

        public static CAMTool Create(ToolTemplate template)
        {
            // Maps the template type to a concrete cutter through the parameterless constructors,
            // so the parented-constructor defaults and unique names are not applied and every
            // value comes from the template.
            CAMTool _cutter = null;
            if (template.Type == CAMToolTypes.Chamfer_Cutter)//chamfer cutter
            {
                _cutter = new ChamferCutter();
            }
            else if (template.Type == CAMToolTypes.Flame_Cutter)//flame cutter
            {
                _cutter = new FlameCutter();
            }
            else if (template.Type == CAMToolTypes.T_Cutter)//t-cutter
            {
                _cutter = new TCutter();
            }
            else if (template.Type == CAMToolTypes.None)
            {
                _cutter = new None();
            }
            else if (template.Type == CAMToolTypes.Swallow_Cutter)
            {
                _cutter = new SwallowCutter();
            }
            else if (template.Type == CAMToolTypes.Ball_Cutter)
            {
                _cutter = new BallCutter();
            }
            _cutter.SideMachining = template.SideMachining;
            string toolDataName = null;
            // An empty tool data name falls back to "tool0", which is looked up in the active
            // station's active task.
            if (String.IsNullOrEmpty(template.RsToolDataName))
                toolDataName = "tool0";
            else
                toolDataName = template.RsToolDataName;
            _cutter.ToolData = StationEntity.GetToolData(Station.ActiveStation.ActiveTask, toolDataName);


            _cutter.CCWDirection = template.CCW;
            _cutter.Name = template.Name;
            _cutter.HolderLength = template.HL;
            _cutter.HolderDiameter = template.HD;
            _cutter.Tiplength = template.TL;
            _cutter.TipDiameter = template.TD;
            _cutter.ContactHValue = template.CH;
            // This call comes last because CreatePart reads the geometry, BaseMatrix and RobotHold
            // that are set above.
            _cutter.GetPartModel(true);

            return _cutter;
        }
    }
}
