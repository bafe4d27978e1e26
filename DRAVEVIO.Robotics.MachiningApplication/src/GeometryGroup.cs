/*
 * Keeps the data for one machining geometry: the picked faces (Area), the boundary with the cut
 * area and holes (Boundary), the generated curves (Entity), and a frame stored relative to the
 * work object. GenerateGeometry runs Check, gets curves from the strategy a subclass returns,
 * stores them in Entity, and then calls AttachWires. AttachWires fills a hidden station Part,
 * found by WirePartName, with Entity's bodies and attaches it to the part that owns the first
 * picked face. Face bodies and wire bodies share that Part and are told apart by whether their
 * name contains "Face". Child CAMOperations supply the robot path and targets, and they inherit
 * target settings from the parent work object.
 */
using System;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.Machining;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// XmlInclude lists these derived types so that XmlSerializer can write and read a
    /// GeometryGroup slot that holds any of them.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CustomizedGeometry))]
    [XmlInclude(typeof(ProjectionGeometry))]
    [XmlInclude(typeof(EdgeGeometry))]
    [XmlInclude(typeof(UVCurveGeometry))]
    [XmlInclude(typeof(DummyGeometry))]
    [XmlInclude(typeof(IntersectionGeometry))]
    [XmlInclude(typeof(PointGeometry))]
    public class GeometryGroup: CAMGroup
    {
        /// <summary>
        /// The bool value indicates whether surface cuvre created by user
        /// Attribute of save to DB
        /// </summary>
        private bool _customized;
        public bool Customized
        {
            get { return _customized; }
            set { _customized = value; }
        }

        /// <summary>
        /// The area on which the geometry is generated
        /// Attribute of save to DB
        /// </summary>
        private CutArea _area = new CutArea(null);
        public CutArea Area
        {
            get { return _area; }
            // Area, Boundary and Entity ignore null assignments, so they are never null;
            // GetCutArea and GetInitialCutArea read them without checks.
            set { if (value != null) _area = value; }
        }

        /// <summary>
        /// The bpundry of curves, including cut area and holes
        /// Attribute of save to DB
        /// </summary>
        private Boundary _boundary = new Boundary();
        public Boundary Boundary
        {
            get { return _boundary; }
            set { if (value != null) _boundary = value; }
        }

        /// <summary>
        /// The geometry entity object
        /// Attribute of save to DB
        /// </summary>
        private GeometryEntity _entity = new GeometryEntity(null);
        public GeometryEntity Entity
        {
            get { return _entity; }
            set { if (value != null) _entity = value; }
        }

        /// <summary>
        /// Stored in work-object coordinates. Only FrameInWobj is serialized; FrameInGlobal is
        /// computed from it each time.
        /// </summary>
        protected Matrix4 _frame = Matrix4.Identity;

        [XmlIgnore]
        public Matrix4 FrameInGlobal
        {
            // The global frame is the work object's global matrix times the local frame. The
            // setter turns a global frame back into work-object coordinates.
            get { return WorkObj.ObjectFrame.GlobalMatrix.Multiply(_frame); }
            set { _frame = Matrix4.RelativeMatrix(WorkObj.ObjectFrame.GlobalMatrix, value); }
        }
        public Matrix4 FrameInWobj
        {
            get { return _frame; }
            set { _frame = value; }
        }

        [XmlIgnore]
        public CAMWorkobject CAMWorkObj
        {
            get
            {
                // Null when there is no parent or the parent is some other CAMGroup.
                return (Parent != null && Parent is CAMWorkobject) ? Parent as CAMWorkobject : null;
            }
        }

        [XmlIgnore]
        public RsWorkObject WorkObj
        {
            get
            {
                // Outside a CAMWorkobject this falls back to the active task's active work object,
                // so FrameInGlobal then depends on what is active in the station.
                return (CAMWorkObj != null) ? CAMWorkObj.WorkObj : Station.ActiveStation.ActiveTask.ActiveWorkObject;
            }
        }


        /// <summary>
        /// The name of wire part.
        /// Attribute of save to DB
        /// </summary>
        private string _wirePartName = string.Empty;
        public string WirePartName
        {
            get
            {
                // The default name is fixed on first read, for example
                // "RobotHoldPartForGeometry1". Renaming the group afterwards does not change it.
                if (_wirePartName == string.Empty)
                {
                    _wirePartName = "RobotHoldPartFor" + this.Name;
                }
                return _wirePartName;
            }
            set
            {
                _wirePartName = value;
            }
        }

        /// <summary>
        /// Default TargetConfig
        /// </summary>
        private TargetConfigSetting _targetConfig;
        public TargetConfigSetting TargetConfig
        {
            get { return _targetConfig; }
            set { _targetConfig = value; }
        }

        /// <summary>
        /// This constructor sets no name and creates no container. AttachWires creates the
        /// container later if it is missing.
        /// </summary>
        public GeometryGroup()
        {
            // TargetConfig
            TargetConfig = new TargetConfigSetting();
            TargetConfig.UpdateExAxis(CAMSetup.Instance.StationSettings.ExAxisList);
        }
        public GeometryGroup(CAMGroup parent):base(parent)
        {
            Customized = false;
            // The name must be set before CreateGeomContainer, because the first read of
            // WirePartName builds the part name from Name.
            Name = SyntaxChecker.GetUniqueCAMName("Geometry");

            // TargetConfig
            if (parent != null && parent is CAMWorkobject)
            {
                // The copy is marked Inherit so that UpdateInheritedAttributes can refresh it from
                // the work object later.
                TargetConfig = new TargetConfigSetting((parent as CAMWorkobject).TargetConfig);
                TargetConfig.Inherit = true;
            }
            else
            {
                TargetConfig = new TargetConfigSetting();
                TargetConfig.UpdateExAxis(CAMSetup.Instance.StationSettings.ExAxisList);
            }
            CreateGeomContainer();
        }

        protected virtual GeomGenerateStrategy _getStrategy()
        {
            return null;
        }

        /// <summary>
        /// Generate Geometry.
        /// If it is dirty, regenerate.
        /// Otherwise just return.
        /// </summary>
        public virtual int GenerateGeometry()
        {
            // A nonzero code from Check is returned unchanged and marks the group Wrong. Such
            // codes are 1002 or 1007 from this class, or a code from base.Check.
            int code = Check();
            if (code != 0)
            {
                Status = CAMStatus.Wrong;
                return code;
            }

            FeatureCurve[] curves = _getStrategy().GenerateGeometries(this);

            // Copying through a list turns a null result into an empty array, so Entity.GeomCurves
            // is never set to null here.
            List<FeatureCurve> list = new List<FeatureCurve>();
            if (curves != null)
                list.AddRange(curves);
            curves = list.ToArray();

            //Update Entity
            Entity.GeomCurves = curves;

            // Build wires
            AttachWires();

            // With zero curves the status is Wrong, but the method still returns 0.
            if (curves != null && curves.Length > 0)
            {
                Status = CAMStatus.Right;
            }
            else
            {
                Status = CAMStatus.Wrong;
            }
            return code;
        }

        public int RegeneratePath()
        {
            int result = 0;
            // Stops at the first nonzero result. Operations before it stay regenerated. With no
            // children the result is 0.
            foreach (CAMOperation operation in this.Children)
            {
                result = operation.GenerateOperation();
                if (result != 0)
                {
                    break;
                }
            }
            return result;
        }

        public static List<string> DeletedWireParts = new List<string>();
        /// <summary>
        /// Returns null rather than an empty array when there is no container or no bodies. Wires
        /// on face bodies are included too.
        /// </summary>
        public virtual Wire[]GetWires()
        {
            Part part = GetGeomContainer();
            if (part == null || part.Bodies.Count <= 0)
                return null;

            List<Wire> wires = new List<Wire>();
            foreach (Body b in part.Bodies)
            {
                wires.AddRange(b.Wires);
            }
            return wires.ToArray();
        }

        public Part CreateGeomContainer()
        {
            // If a part with this name already exists, the smallest free numeric suffix is used.
            // Example: "RobotHoldPartForG" is taken and "RobotHoldPartForG0" is free, so the part
            // is named "RobotHoldPartForG0". The new name is stored in the field, so later lookups
            // find this part.
            Part wirePart = Station.ActiveStation.GraphicComponents[WirePartName] as Part;
            if (wirePart != null)
            {
                int i = 0;
                while (Station.ActiveStation.GraphicComponents[WirePartName + i.ToString()] != null)
                {
                    i = i + 1;
                }
                _wirePartName = WirePartName + i.ToString();
            }
            wirePart = new Part();
            wirePart.Name = WirePartName;
            wirePart.UIVisible = false;
            wirePart.Visible = false;
            RSHelper.AttachGraphicComponent(wirePart);
            return wirePart;
        }

        public virtual Part GetGeomContainer()
        {
            return Station.ActiveStation.GraphicComponents[WirePartName] as Part;
        }

        private void RemoveCutAreaBody()
        {
            Part part = GetGeomContainer();
            if (part != null)
            {
                // Walking backwards keeps the not-yet-visited indexes valid while bodies are
                // removed.
                for (int i = part.Bodies.Count - 1; i >= 0; i--)
                {
                    Body b = part.Bodies[i];
                    // This removes exactly the bodies that RemoveWires keeps, so the two methods
                    // split the container by the same name test.
                    if (b.Name.Contains("Face"))
                        part.Bodies.Remove(b);
                }
            }
        }

        public void UpdateCutAreaBody()
        {
            // The container is detached from its holder before any of its bodies change.
            DetachHolder();
            RemoveCutAreaBody();
            Part part = GetGeomContainer();
            if (part != null)
            {
                foreach (Face face in Boundary.CutArea.Faces)
                {
                    Body b = face.Body;
                    GeometryHelper.AddBodyToPart(b, part);
                }
            }
        }

        /// <summary>
        /// Find the wire part, remove all wires inside
        /// </summary>
        public void RemoveWires()
        {
            Part part = GetGeomContainer();
            if (part != null)
            {
                for (int i = part.Bodies.Count - 1; i >= 0; i--)
                {
                    Body b = part.Bodies[i];
                    if(!b.Name.Contains("Face"))
                        part.Bodies.Remove(b);
                }
            }
        }

        private void DetachHolder()
        {
            Part part = GetGeomContainer();
            if (part != null)
            {
                Part machiningPart = GetMachiningPart();
                // The machining part is tried first. Otherwise every other station part is tried,
                // stopping at the first one that detaches the container.
                if (machiningPart != null && machiningPart.Detach(part))
                    return;
                foreach (GraphicComponent component in Station.ActiveStation.GraphicComponents)
                {
                    if (component is Part && component != part)
                    {
                        Part p = component as Part;
                        if (p.Detach(part))
                            break;
                    }
                }
            }
        }

        public void AttachWires()
        {
            Part part = GetGeomContainer();
            if (part == null)
            {
                // The container may be missing, for example after the parameterless constructor,
                // so it is created here.
                part =  CreateGeomContainer();
            }
            DetachHolder();
            RemoveWires();

            // Old wire bodies have already been removed, while face bodies from UpdateCutAreaBody
            // stay in the part.
            foreach (Body b in Entity.Bodies)
            {
                part.Bodies.Add(b);
            }

            Part machiningPart = GetMachiningPart();
            if (machiningPart != null)
            {
                // Attached with the identity matrix. With no picked faces the container stays
                // unattached.
                machiningPart.Attach(part, false, Matrix4.Identity);
            }
        }

        public Part GetMachiningPart()
        {
            // Uses the first face of Area, not of Boundary, and returns its body's parent if that
            // parent is a Part.
            Face[] cutArea = this.GetInitialCutArea().ToArray();
            if (cutArea != null && cutArea.Length > 0)
                return cutArea[0].Body.Parent as Part;
            return null;
        }

        public override void Delete()
        {
            // Children are deleted from last to first, so indexes stay valid if a child removes
            // itself from Children.
            for (int i =Children.Count - 1; i >= 0; i--)
            {
                Children[i].Delete();
            }
            base.Delete();
        }

        public override int Check()
        {
            int result = base.Check();
            if (result != 0)
                return result;

            // base.Check runs first. Then both Boundary's cut area and Area need faces (1002), and
            // the parent must be a CAMWorkobject (1007).
            if (GetCutArea() == null || GetCutArea().Count == 0)
                return 1002;

            if (GetInitialCutArea() == null || GetInitialCutArea().Count == 0)
                return 1002;

            if (!(Parent is CAMWorkobject))
                return 1007;

            return 0;
        }

        public virtual List<Face> GetCutArea()
        {
            return Boundary.CutArea.Faces;
        }

        public List<Face> GetInitialCutArea()
        {
            return Area.Faces;
        }

        public List<Face> GetCutAreaConsiderBoundary()
        {
            // Returns a new list, so callers can change it without changing Boundary.
            List<Face> faces = new List<Face>();
            faces.AddRange(GetCutArea());
            return faces;
        }

        public Vector3 GetDefaultProjectVector()
        {
            // With no faces this returns the zero vector; otherwise it returns the negated average
            // normal of the cut-area faces.
            if (GetCutArea().Count == 0)
                return Vector3.ZeroVector;
            return -GeometryHelper.GetAverageNormal(GetCutArea());
        }

        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);
            GeometryGroup newone = obj as GeometryGroup;
            if (newone == null)
                return;
            // Face wrappers are replaced in the existing list. The GeomCurves array is shared with
            // the source, TargetConfig is cloned, and children are not copied.
            Area.FaceWrappers.Clear();
            Area.FaceWrappers.AddRange(newone.Area.FaceWrappers);
            Entity.GeomCurves = newone.Entity.GeomCurves;
            Customized = newone.Customized;
            FrameInWobj = newone.FrameInWobj;
            TargetConfig = newone.TargetConfig.Clone();
            Boundary.CopyParam(newone.Boundary);
        }

        public override bool CanAccept(CAMObject obj)
        {
            // Only operations can be placed under a geometry group.
            if (obj == null)
                return false;
            else if (obj is CAMOperation)
                return true;
            else
                return false;
        }

        [XmlIgnore]
        public List<RobotInstructionNode> RobotPath
        {
            get
            {
                // Each read builds a new list, with the operations' paths joined in child order.
                List<RobotInstructionNode> robotPath = new List<RobotInstructionNode>();
                foreach (CAMOperation op in this.Children)
                {
                    robotPath.AddRange(op.CAMPath);
                }
                return robotPath;
            }
        }

        [XmlIgnore]
        public List<RobotTarget> RobotTargets
        {
            get
            {
                List<RobotTarget> targets = new List<RobotTarget>();
                foreach (CAMOperation op in this.Children)
                {
                    targets.AddRange(op.RobotTargets);
                }
                return targets;
            }
        }

        public void UpdateInheritedAttributes()
        {
            // Only an inheriting setting is replaced; a setting of the group's own is kept. Child
            // operations are updated in every case.
            if (TargetConfig != null && TargetConfig.Inherit)
            {
                if (CAMWorkObj != null)
                {
                    TargetConfig = new TargetConfigSetting(CAMWorkObj.TargetConfig);
                    TargetConfig.Inherit = true;
                }
            }
            foreach (CAMOperation operation in this.Children)
            {
                operation.UpdateInheritedAttributes();
            }
        }

        public void GetDefaultMatrix(out Matrix4 mtx, out double width)
        {
            // Uses Boundary's cut area and the work object from WorkObj, including its fallback to
            // the active work object.
            GeometryHelper.GetDefaultMatrix(GetCutArea(), WorkObj, out mtx, out width);
        }
    }
}
