/*
 * Stores settings for a geometry entry without producing geometry itself. The rule name, owning
 * program, box and seam ids, six external axis values, start and end orientations, safe-plane
 * flags and search points are plain stored fields. GenerateGeometry does nothing and returns 0,
 * and Check adds nothing to the base check. GetWires and GetGeomContainer read whatever curves
 * Entity.GeomCurves currently holds, and generation uses the FromEdge strategy.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [XmlRoot("DummyGeometry", Namespace = "", IsNullable = false)]
    public class DummyGeometry : GeometryGroup
    {
        /// <summary>
        /// The name of rule.
        /// Attribute of save to DB
        /// </summary>
        private string _ruleName;
        public string RuleName
        {
            get { return _ruleName; }
            set { _ruleName = value; }
        }

        private CAMProgramGroup _program = null;

        /// <summary>
        /// The program which this kind of geometry belongs to
        /// </summary>
        public CAMProgramGroup Program
        {
            get { return _program; }
            set { _program = value; }
        }

        /// <summary>
        /// The id of box which generate this kind of geometry
        /// </summary>
        private int _boxId;
        public int BoxId
        {
            get { return _boxId; }
            set { _boxId = value; }
        }

        /// <summary>
        /// The id of seam which generate this kind of geometry
        /// </summary>
        private int _seamId;
        public int SeamId
        {
            get { return _seamId; }
            set { _seamId = value; }
        }

        /// <summary>
        /// External axis values
        /// </summary>
        private double[] _externalAxisValues; 
        public double[] ExAxisValues
        {
            get { return _externalAxisValues; }
            set { _externalAxisValues = value; }
        }

        /// <summary>
        /// Is specific orientation at start of end ref point?
        /// </summary>
        private bool _customizedOrientation;
        public bool CustomizedOrientation
        {
            get { return _customizedOrientation; }
            set { _customizedOrientation = value; }
        }

        /// <summary>
        /// Start point orientation
        /// </summary>
        private Matrix3 _startPointOrientation;
        public Matrix3 StartPointOrientation
        {
            get { return _startPointOrientation; }
            set { _startPointOrientation = value; }
        }

        /// <summary>
        /// End point orientation
        /// </summary>
        private Matrix3 _endPointOrientation;
        public Matrix3 EndPointOrientation
        {
            get { return _endPointOrientation; }
            set { _endPointOrientation = value; }
        }

        /// <summary>
        /// Do start point need safe plane
        /// </summary>
        private bool _startPointNeedSafePlane;
        public bool StartPointNeedSafePlane
        {
            get { return _startPointNeedSafePlane; }
            set { _startPointNeedSafePlane = value; }
        }

        /// <summary>
        /// Do end point need safe plane
        /// </summary>
        private bool _endPointNeedSafePlane;
        public bool EndPointNeedSafePlane
        {
            get { return _endPointNeedSafePlane; }
            set { _endPointNeedSafePlane = value; }
        }

        /// <summary>
        /// Points for singularity search
        /// </summary>
        private List<CAMPoint> _searchPoints;
        public List<CAMPoint> SearchPoints
        {
            get { return _searchPoints; }
            set { _searchPoints = value; }
        }

        /// <summary>
        /// The parameterless constructor runs the parent constructor with null and then creates an
        /// empty SearchPoints list. The parent constructor on its own leaves SearchPoints null.
        /// </summary>
        public DummyGeometry() : this(null)
        {
            SearchPoints = new List<CAMPoint>();
        }

        public DummyGeometry(CAMGroup parent)
            : base(parent)
        {
            // All six external axis slots start as DummyGeometryCollection.kInvalidValue, and
            // CustomizedOrientation starts false.
            ExAxisValues = new double[6];
            for (int i = 0; i < ExAxisValues.Length; i++)
                ExAxisValues[i] = DummyGeometryCollection.kInvalidValue;
            CustomizedOrientation = false;
        }

        public override void CopyParam(CAMObject obj)
        {
            // Only base parameters are copied; none of this class's own fields are.
            base.CopyParam(obj);
            DummyGeometry newone = obj as DummyGeometry;
            if (newone == null)
                return;
        }

        public override CAMObject Clone()
        {
            // Since CopyParam copies none of this class's fields and this constructor creates no
            // SearchPoints, a clone has null SearchPoints and default ids, flags and orientations.
            // Its axis values are all back at kInvalidValue, and its rule name and program are
            // unset.
            DummyGeometry cam = new DummyGeometry(base.Parent);
            cam.CopyParam(this);
            return cam;
        }

        protected override GeomGenerateStrategy _getStrategy()
        {
            return new FromEdge();
        }

        public override int GenerateGeometry()
        {
           // No geometry is produced; the result is always 0.
           return 0;
        }

        public override int Check()
        {
            int result = 0;
            result = base.Check();
            if (result != 0)
                return result;
            return result;
        }

        public override Wire[] GetWires()
        {
            // Wires are gathered in curve order, and within each curve in WireFace order.
            List<Wire> wires = new List<Wire>();
            foreach (FeatureCurve fc in Entity.GeomCurves)
            {
                foreach (WireFace wf in fc.WireFaces)
                {
                    wires.Add(wf.Wire);
                }
            }
            return wires.ToArray();
        }

        public override Part  GetGeomContainer()
        {
            // Only the first WireFace found counts: its wire's body parent is returned as a Part,
            // or null if that parent is not a Part. Null is also returned when no curve has any
            // WireFace.
            foreach (FeatureCurve fc in Entity.GeomCurves)
            {
                foreach (WireFace wf in fc.WireFaces)
                {
                    return wf.Wire.Body.Parent as Part;
                }
            }
            return null;
        }
    }
}
