/*
 * Turns user-given point pairs into machining curves. Each PointSet is a straight segment whose
 * sample points are projected onto the nearest cut-area face, and the projected points are joined
 * into a spline. GenerateGeometry runs Check, converts the pairs out of FrameInGlobal, then calls
 * CreateSplinesOnArea with GetCutArea's faces. That method calls GetClosestPointOnSurface once per
 * pair, and each resulting spline wire is stored as a FeatureCurve in Entity.GeomCurves before
 * AttachWires runs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using System.Linq;

namespace DRAVEVIO.Robotics.MachiningApplication
{
	[XmlRoot("CustomizedGeometry", Namespace = "", IsNullable = false)]
	public class CustomizedGeometry :GeometryGroup
    {
        /// <summary>
        /// Attribute of save to DB
        /// </summary>
        private List<PointSet> _pointSets = new  List<PointSet>();
        public List<PointSet> PointSets { get { return _pointSets; } }

        public CustomizedGeometry()
            : base()
        {

        }

        public CustomizedGeometry(CAMGroup parent)
            : base(parent)
        {

        }

        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);
            CustomizedGeometry newone = obj as CustomizedGeometry;
            if (newone == null)
                return;
            // AddRange copies references, and PointSet is a class with public fields. After
            // copying, both objects share the same PointSet instances, so editing a point on one
            // shows in the other.
            PointSets.Clear();
            PointSets.AddRange(newone.PointSets);
        }
        
        public override CAMObject Clone()
        {
            CustomizedGeometry cam = new CustomizedGeometry(base.Parent);
            cam.CopyParam(this);
            return cam;
        }

        public static Vector3[] GetClosestPointOnSurface(Vector3 p1InGlobal, Vector3 p2InGlobal, Face[] faces)
        {
            // The line body lives in a temporary Part added to the active task's parts list. The
            // finally block deletes that part whether projection succeeds or throws.
            Part dummyPart = new Part();
            Body b = Body.CreateLine(p1InGlobal, p2InGlobal);
            dummyPart.Bodies.Add(b);
            Station.ActiveStation.ActiveTask.PartsList.Add(dummyPart);
            try
            {
            Edge curve = b.Wires[0].GetEdges()[0];
            Matrix4 m = curve.Body.Transform.GlobalMatrix;
            ParameterRange range = new ParameterRange();
            curve.GetParameterRange(ref range);
            Vector3[] points;
            double[] tValues;
            // Faceting with 0.001 tolerances samples the straight edge. Each sample is mapped
            // through the body's global matrix m before it is compared with the faces.
            curve.Facet(range.Start, range.End, 0.001, 0.001, 0, out points, out tValues);

            List<Vector3> result = new List<Vector3>();

            // Fewer than two samples give an empty result, which CreateSplinesOnArea skips.
            if (points.Length > 1)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    Vector3 tempPoint = Vector3.ZeroVector, tempNormal = Vector3.ZeroVector, resultPoint = Vector3.ZeroVector;
                    // The first face's nearest point is taken unconditionally (j == 0), and later
                    // faces replace it only if strictly closer. For example, distances 5, 3, 3
                    // keep the second face's point.
                    for (int j = 0; j < faces.Length; j++)
                    {
                        Face face = faces[j];
                        face.GetNormalToSurface(m.MultiplyPoint(points[i]), ref tempPoint, ref tempNormal);
                        if (j == 0 || tempPoint.Distance(m.MultiplyPoint(points[i]))
                            < resultPoint.Distance(m.MultiplyPoint(points[i])))
                            resultPoint = tempPoint;
                    }
                    result.Add(resultPoint);
                }
            }
            return result.ToArray();
            }
            finally
            {
                dummyPart.Delete();
            }
        }

        /// <summary>
        /// Null or empty inputs give an empty array. An exception on any pair ends the loop and is
        /// logged, but the splines already built are still returned, so there may be fewer bodies
        /// than pairs.
        /// </summary>
        public static Body[] CreateSplinesOnArea(PointSet[] psList, Face[] faces)
        {
            List<Body> result = new List<Body>();
            if (psList == null || psList.Length <= 0 ||
                faces == null || faces.Length <= 0)
                return result.ToArray();
            try
            {
                foreach (PointSet ps in psList)
                {
                    Vector3 p = ps.Point1;
                    Vector3 q = ps.Point2;
                    Vector3[] points = GetClosestPointOnSurface(p, q, faces);
                    // Pairs that project to fewer than two points, or whose spline is null or has
                    // no wires, add nothing.
                    if (points.Length > 1)
                    {
                        Body b = Body.CreateSpline(points.ToArray(), 0.0);
                        if (b != null && b.Wires.Count > 0)
                        {
                            result.Add(b);
                        }
                    }
                }
            }
            catch
            {
                Logger.AddMessage("Machining PowerPac : Failed to create spline on specified area!");
            }
            return result.ToArray();
        }

        public override int GenerateGeometry()
        {
            int code = Check();
            if (code != 0)
                return code;
            try
            {
                List<FeatureCurve> curves = new List<FeatureCurve>();
                // Generate geomCurves
                Body[] splines = CreateSplinesOnArea(PointSet.TransformPointSet(PointSets.ToArray(), FrameInGlobal, Matrix4.Identity),
                    GetCutArea().ToArray());

                foreach (Body body in splines)
                {
                    if (body != null && body.Wires.Count > 0)
                    {
                        WireFaceCollection wireFaces = new WireFaceCollection();
                        wireFaces.Add(new WireFace(body.Wires[0], null));
                        curves.Add(new FeatureCurve(wireFaces));
                    }
                }

                if (curves != null && curves.Count != 0)
                {
                    // If no curve was built, the existing GeomCurves stay unchanged. AttachWires
                    // runs in either case.
                    Entity.GeomCurves = curves.ToArray();
                }
                AttachWires();
            }
            catch
            {
                Logger.AddMessage("Machining PowerPac : Failed to generate geometry!");
            }
            // This returns the Check result, which is 0 here even when generation threw; such a
            // failure shows only in the log.
            return code;
        }

        #region Overrides inherited methods
        public override int Check()
        {
            int result = base.Check();
            if (result != 0)
                return result;

            // The order is the base result, then 1016 when there are no pairs, then 1006 for the
            // first pair whose points AlmostEquals each other.
            if (!(PointSets.Count > 0))
                return 1016;
            foreach (PointSet ps in PointSets)
            {
                if(ps.Point1.AlmostEquals(ps.Point2))
                    return 1006;
            }
            return 0;
        }

        public override List<Face> GetCutArea()
        {
            return GetInitialCutArea();
        }
        #endregion
    }
}
