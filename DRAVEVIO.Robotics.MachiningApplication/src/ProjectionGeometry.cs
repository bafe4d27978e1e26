/*
 * Holds the settings for one guide-curve group and turns them into wires: the Type value picks how
 * curves are built (line pattern, line array, polyline or spline through point sets, or wires
 * picked from the model), and GetProjectDriverCurve builds them through static ProjectAlongVector
 * helpers placed by FrameInGlobal. Check validates the settings for the chosen Type and then runs
 * the full curve build, so a passing Check means at least one wire was produced. CopyParam and
 * Clone carry the settings between instances, and generation is handed to a ProjectAlongVector
 * strategy that wraps this object.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using System.Xml.Serialization;
using System.Diagnostics;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.RobotStudio.Environment;


namespace DRAVEVIO.Robotics.MachiningApplication 
{
    /// <summary>
    ///  a group of geometry that can be projected onto error solution path
    /// </summary>
    [XmlRoot("ProjectionGeometry", Namespace = "", IsNullable = false)]
    public class ProjectionGeometry : GeometryGroup {

        /// <summary>
        /// Selects both the branch taken in GetProjectDriverCurve and the rules Check applies; the
        /// parent constructor sets LinearPattern, while the parameterless one leaves the enum's
        /// default value.
        /// </summary>
        private CreateCurveType _type;

        public CreateCurveType Type
        {
            get { return _type; }
            set { _type = value; }
        }
        private List<Vector3> _splinePoints = new List<Vector3>();
        public System.Collections.Generic.List<Vector3> SplinePoints
        {
            get { return _splinePoints; }
            set { _splinePoints = value; }
        }
        private double _planeWidth;  
        public double PlaneWidth
        {
            get { return _planeWidth; }
            set { _planeWidth = value; }
        }
        private List<PointSet> _pointSets = new List<PointSet>();
         public List<PointSet> PointSets
        {
            get { return _pointSets; }
            set { _pointSets = value; }
        }
         /// <summary>
         /// Check requires 0 &lt;= value &lt; 180 for the pattern types and LinearArray, so 180
         /// returns 1012.
         /// </summary>
         private double _angleFromX; // 'degree'
         public double AngleFromX
         {
             get { return _angleFromX; }
             set { _angleFromX = value; }
         }
         /// <summary>
         /// Read only by the LinearArray branch, where Check requires it above zero (1009).
         /// </summary>
         private double _lineLength; // 'm'
         public double LineLength
         {
             get { return _lineLength; }
             set { _lineLength = value; }
         }
         /// <summary>
         /// Check requires it above zero for the pattern types and LinearArray (1008); the default
         /// branch divides the pattern distance by it to get the line count.
         /// </summary>
         private double _interval;
         public double Interval
         {
             get { return _interval; }
             set { _interval = value; }
         }
         /// <summary>
         /// Passed as the line count to CreateProjectLinearArray in the LinearArray branch only;
         /// Check puts no limit on it.
         /// </summary>
         private int _repeat; 
         public int Repeat
         {
             get { return _repeat; }
             set { _repeat = value; }
         }
         private Matrix4 _mtxCreateCurve;

         public Matrix4 MtxCreateCurve
         {
             get { return _mtxCreateCurve; }
             set { _mtxCreateCurve = value; }
         }
         private Vector3 _projectVector;

         public Vector3 ProjectVector
         {
            get { return _projectVector; }
            set { _projectVector = value; }
         }
         private int _vectorPickerSelect;

         public int VectorPickerSelect
         {
             get { return _vectorPickerSelect; }
             set { _vectorPickerSelect = value; }
         }
         /// <summary>
         /// Used only when Type is SelectFromModel; its wires are returned as they are, without
         /// building new bodies.
         /// </summary>
         private List<WireWrapper> _curves = new List<WireWrapper>();
 
         //wires in the model space
         public List<WireWrapper> DriverCurves
         {
             get { return _curves; }
             set { _curves = value; }
         }
        /// <summary>
        /// XmlSerializer creates instances through this parameterless constructor, so a
        /// deserialized object gets no parent and no LinearPattern default.
        /// </summary>
        public ProjectionGeometry()
            : base()
        {
        }

        public ProjectionGeometry(CAMGroup parent)
            : base(parent)
        {
            Type = CreateCurveType.LinearPattern;
        }

        /// <summary>
        /// Base parameters are copied first; when obj is not a ProjectionGeometry the method stops
        /// there. The two lists are cleared and refilled rather than replaced, so this instance
        /// keeps its own list objects while the elements are added as they stand in pg.
        /// </summary>
        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);
            ProjectionGeometry pg = obj as ProjectionGeometry;
            if (pg == null)
                return;

            this.AngleFromX = pg.AngleFromX;
            this.LineLength = pg.LineLength;
            this.Interval = pg.Interval;
            this.Type = pg.Type;
            this.PlaneWidth = pg.PlaneWidth;
            this.Repeat = pg.Repeat;
            this.MtxCreateCurve = pg.MtxCreateCurve;
            this.ProjectVector = pg.ProjectVector;
            this.VectorPickerSelect = pg.VectorPickerSelect;
            PointSets.Clear();
            PointSets.AddRange(pg.PointSets);
            DriverCurves.Clear();
            DriverCurves.AddRange(pg.DriverCurves);
        }

        public override CAMObject Clone()
        {
            // The copy gets the same Parent, and CopyParam then overwrites the LinearPattern
            // default with the source's Type.
            ProjectionGeometry newObj = new ProjectionGeometry(this.Parent);
            newObj.CopyParam(this);
            return newObj;
        }

        protected override GeomGenerateStrategy _getStrategy()
        {
            return new ProjectAlongVector(this);
        }

        /// <summary>
        /// Returns the first failing code, or 0 when everything passes. Example: LinearArray with
        /// AngleFromX 90 and LineLength 0 returns 1009 before Interval is looked at. Spline or
        /// Polyline with no point sets returns 1010.
        /// </summary>
        public override int Check()
        {
            int error = base.Check();
            if (error != 0)
                return error;
            if (((Type == CreateCurveType.LinearPattern)||(Type == CreateCurveType.PolylinePattern)||(Type == CreateCurveType.SplinePattern))&& (AngleFromX < 0 || AngleFromX >= 180))
            {
                return 1012;
            }
            if (((Type == CreateCurveType.LinearPattern) || (Type == CreateCurveType.PolylinePattern) || (Type == CreateCurveType.SplinePattern)) && Interval <= 0)
            {
                return 1008;
            }
            if (Type == CreateCurveType.LinearArray && (AngleFromX < 0 || AngleFromX >= 180))
            {
                return 1012;
            }
            if (Type == CreateCurveType.LinearArray && LineLength <= 0)
            {
                return 1009;
            }
            if (Type == CreateCurveType.LinearArray && Interval <= 0)
            {
                return 1008;
            }
            if ((Type == CreateCurveType.Spline || Type == CreateCurveType.Polyline) && PointSets.Count <= 0)
            {
                return 1010;
            }
            // Builds all the curves just to count them, so any Type that yields no wire, including
            // SelectFromModel with an empty DriverCurves, returns 1001.
            if (GetProjectDriverCurve().Length == 0)
                return 1001;

            return 0;
        }

        /// <summary>
        /// project geometry onto surface
        /// </summary>
        /// <returns>the driver curve wires</returns>
        public Wire[] GetProjectDriverCurve()
        {
            Body[] wBodies = null;
            return GetProjectDriverCurve(out wBodies);
        }

        /// <summary>
        /// Each case gathers the bodies it creates in wireBodys; afterwards their wires are
        /// flattened into one array. wBodies returns only the bodies built here, so it is empty for
        /// SelectFromModel, whose wires come straight from DriverCurves.
        /// </summary>
        public Wire[] GetProjectDriverCurve(out Body[] wBodies)
        {
            List<Wire> wires = new List<Wire>();
            Matrix4 DefaultMatrix = Matrix4.Identity;
            double distance = 0.0;
            // Only distance is used below; it sets the line length and count for LinearPattern and
            // the spacing input for the pattern curves.
            GetDefaultMatrix(out DefaultMatrix, out distance);
            List<Body> wireBodys = new List<Body>();
            switch(Type)
            {
            case CreateCurveType.LinearArray:
                // The array uses the user's LineLength and Repeat, not the distance from
                // GetDefaultMatrix.
                Body[] projectwires = (ProjectAlongVector.CreateProjectLinearArray(FrameInGlobal, LineLength, Interval, AngleFromX, Repeat));
                if (projectwires != null && projectwires.Length > 0)
                    wireBodys.AddRange(projectwires);
                break;
            case CreateCurveType.Polyline:
                {
                    PointSet[] points = PointSets.ToArray();
                    // Point sets are stored in local coordinates and are moved into global space
                    // by FrameInGlobal before the curve is built.
                    PointSet[] sets = PointSet.TransformPointSet(points, FrameInGlobal, Matrix4.Identity);

                    Body projectBody = ProjectAlongVector.CreateNewProjectCurve(sets, false, false);
                    if (projectBody != null)       
                        wireBodys.Add(projectBody);
                }
                break;
            case CreateCurveType.Spline:
                {
                    PointSet[] points = PointSets.ToArray();
                    PointSet[] sets = PointSet.TransformPointSet(points, FrameInGlobal, Matrix4.Identity);                    
                    // The true flag asks for a spline through the points, where the Polyline case
                    // passes false for straight segments.
                    Body projectBody = ProjectAlongVector.CreateNewProjectCurve(sets, true, false);
                    if (projectBody != null)                   
                        wireBodys.Add(projectBody);
                }
                break;
            case CreateCurveType.SelectFromModel:
                foreach (WireWrapper ww in DriverCurves)
                {
                    // Duplicate picks of the same wire are dropped, using Wire's own equality, so
                    // each wire is returned once.
                    if (!wires.Contains(ww.Wire))
                        wires.Add(ww.Wire);
                }
                break;
            case CreateCurveType.PolylinePattern:
                // The last flag picks straight segments here and a spline in the SplinePattern
                // case.
                Body projectCurve = (ProjectAlongVector.CreateProjectCurveForPattern(FrameInGlobal, Interval, AngleFromX, distance, false));
                if (projectCurve != null)
                    wireBodys.Add(projectCurve);
                break;
            case CreateCurveType.SplinePattern:
                Body splineCurve = (ProjectAlongVector.CreateProjectCurveForPattern(FrameInGlobal, Interval, AngleFromX, distance, true));
                if (splineCurve != null)
                    wireBodys.Add(splineCurve);
                break;
            default:
                // LinearPattern has no case of its own and lands here: lines are distance long and
                // their count is (int)(distance / Interval) + 1, so distance 0.35 and Interval 0.1
                // give 3 + 1 = 4 lines.
                Body[] projectwiresDefault = (ProjectAlongVector.CreateProjectLinearArray(FrameInGlobal, distance, Interval, AngleFromX, (int)(distance/ Interval) + 1));
                if (projectwiresDefault != null && projectwiresDefault.Length > 0)
                    wireBodys.AddRange(projectwiresDefault);
                break;
            }
            // For SelectFromModel wireBodys is empty and wires is already filled, so this step is
            // skipped.
            if (Type != CreateCurveType.SelectFromModel)
            {
                
                foreach (Body b in wireBodys)
                {
                    wires.AddRange(b.Wires);
                }
            }

            wBodies = wireBodys.ToArray();
            return wires.ToArray();
        }

    }


}
