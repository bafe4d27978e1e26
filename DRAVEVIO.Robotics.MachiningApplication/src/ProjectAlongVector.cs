/*
 * Generates machining curves by projecting driver curves onto a cut area along a fixed direction.
 * GenerateGeometries reads the driver wires, cut faces, projection vector and creation type from
 * the ProjectionGeometry captured by the constructor, but takes the work object frame from the
 * group passed to it. Each driver wire is first lengthened at both ends by CoverAllArea, then
 * projected onto every cut face one at a time, and the pieces, tagged with their face, are merged
 * into one FeatureCurve per driver wire. The static helpers build driver curves in local
 * coordinates (parallel line arrays, zigzag patterns, polylines or splines through point sets) and
 * suggest a projection direction.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public class ProjectAlongVector : GeomGenerateStrategy
    {
        /// <summary>
        /// Null when the constructor received a group that is not a ProjectionGeometry, in which
        /// case GenerateGeometries returns null.
        /// </summary>
        private ProjectionGeometry _geom;

        public ProjectAlongVector(GeometryGroup geomGrp)
        {
            _geom = geomGrp as ProjectionGeometry;
        }

        #region private methods

        /// <summary>
        /// Wires' start or end point is ON the boundary of face! It can not cover all area.
        /// </summary>
        /// <param name="wires">projected wires!</param>
        /// <returns>extended wires to completly cover cutted faces.</returns>
        private Wire[] CoverAllArea(Wire[] wires)
        {
            // Output order per wire is start extension, the wire itself, then end extension; an
            // empty input gives an empty array.
            List<Wire> wiresNew = new List<Wire>();
            if (wires.Length == 0)
                return wiresNew.ToArray();

            try
            {
                foreach (Wire wir in wires)
                {
                    Vertex vtxStart = wir.StartVertex;
                    Vertex vtxEnd = wir.EndVertex;

                    // If no edge is found at a vertex, that end is left unextended and only the
                    // other end and the wire are kept.
                    Edge eg = GeometryHelper.FindEdgeByPoint(wir, vtxStart.Position);
                    if (eg != null)
                    {
                        // The start tangent is negated so the extension runs away from the wire;
                        // tangent and vertex position are mapped through the body's global matrix,
                        // giving a 100-unit straight line that continues beyond the start.
                        Vector3 tangent = -eg.GetTangent(vtxStart.Position).TransformVector(wir.Body.Transform.GlobalMatrix, Matrix4.Identity);
                        tangent.Normalize();
                        Vector3 originStart = vtxStart.Position.TransformPoint(wir.Body.Transform.GlobalMatrix, Matrix4.Identity);
                        Body bodyBid = Body.CreateLine(originStart, originStart + tangent * 100);
                        foreach (Wire wir_a in bodyBid.Wires)
                        {
                            wiresNew.Add(wir_a);
                        }
                    }

                    wiresNew.Add(wir);

                    eg = GeometryHelper.FindEdgeByPoint(wir, vtxEnd.Position);
                    if (eg != null)
                    {
                        // At the end the tangent is used unnegated, so this line continues past
                        // the end in the wire's own direction.
                        Vector3 tangent = eg.GetTangent(vtxEnd.Position).TransformVector(wir.Body.Transform.GlobalMatrix, Matrix4.Identity);
                        tangent.Normalize();
                        Vector3 originEnd = vtxEnd.Position.TransformPoint(wir.Body.Transform.GlobalMatrix, Matrix4.Identity);
                        Body bodyBid = Body.CreateLine(originEnd, originEnd + tangent * 100);
                        foreach (Wire wir_a in bodyBid.Wires)
                        {
                            wiresNew.Add(wir_a);
                        }
                    }
                }
            }
            catch
            {
                Logger.AddMessage("Machining PowerPac : Extend curve failed!");
                // Errors are logged and rethrown, so in GenerateGeometries they reach its catch
                // and give null.
                throw;
            }

            return wiresNew.ToArray();
        }

        #endregion

        #region public static methods

        /// <summary>
        /// Builds repeat lines of the given length along local X, centred on the origin and spaced
        /// interval apart in Y at y = interval*(2i+1-repeat)/2, so repeat 3 with interval 10 gives
        /// y = -10, 0 and 10. Zero or negative repeat gives an empty array.
        /// </summary>
        public static Body[] CreateProjectLinearArray(Matrix4 mtx, double length, double interval, double angle, int repeat)
        {
            //create line with matrix.
            List<Body> bodies = new List<Body>();

            int i = 0;
            while (i < repeat)
            {
                Vector3 p0 = new Vector3(-0.5 * length, 0.5 * interval * (2 * i + 1 - repeat), 0);
                Vector3 p1 = new Vector3(0.5 * length, 0.5 * interval * (2 * i + 1 - repeat), 0);
                // Every line has the same length, so a near-zero length skips them all and the
                // array comes back empty.
                if (p0.AlmostEquals(p1))
                {
                    i++;
                    continue;
                }

                Body body = Body.CreateLine(p0, p1);
                Matrix4 rotmtx = Matrix4.Identity;
                rotmtx.Rotate(Vector3.ZeroVector, Vector3.ZVector, Globals.DegToRad(angle));

                //Before Create Dirver Curve must set final location.
                body.Transform.GlobalMatrix = mtx.Multiply(rotmtx);
                bodies.Add(body);
                i++;
            }
            return bodies.ToArray();
        }

        /// <summary>
        /// create a curve drawed by point set.
        /// </summary>
        /// <param name="mtx">curve at which reference matrix. like face or something. by default, it locate the Global.</param>
        /// <param name="intv">The interval between two points</param>
        /// <param name="angle">Angle around it z axis by default, in degrees.</param>
        /// <param name="width">Width</param>
        /// <param name="isSpline">Is spline.</param>
        public static Body CreateProjectCurveForPattern(Matrix4 mtx, double intv, double angle, double width, bool isSpline)
        {
            List<PointSet> lstPtSet = new List<PointSet>();
            // A non-positive interval returns null before any points are made, which also guards
            // the division below.
            if (intv <= 0)
                return null;
            // Points alternate between the lower edge y = -width/2 at x = -width/2 + intv*i and
            // the upper edge half a step further on, forming a zigzag; width 10 and intv 5 give
            // repeat 4, lower x -5, 0, 5, 10 and upper x -2.5, 2.5, 7.5, 12.5, so the last teeth
            // run past the width.
            int repeat = (int)System.Math.Round(width / intv) + 2;
            for (int i = 0; i < repeat; i++)
            {
                lstPtSet.Add(new PointSet(new Vector3(-width / 2 + intv * i, -width / 2, 0), Vector3.ZeroVector));
                lstPtSet.Add(new PointSet(new Vector3(-width / 2 + intv * (2 * i + 1) / 2, width / 2, 0), Vector3.ZeroVector));
            }

            // The pattern is built open; a null from the builder is passed on as null.
            Body bodyVector = CreateNewProjectCurve(lstPtSet.ToArray(), isSpline, false);
            if (bodyVector == null)
                return null;
            Matrix4 zRotation = Matrix4.Identity;
            zRotation.Rotate(Vector3.ZeroVector, Vector3.ZVector, Globals.DegToRad(angle));
            // The curve is turned angle degrees about its local Z, then placed by mtx.
            bodyVector.Transform.GlobalMatrix = mtx.Multiply(zRotation);

            return bodyVector;
        }

        public static Body CreateNewProjectCurve(PointSet[] pointSets, bool isSpline, bool isClosed)
        {
            // At least two point sets are needed, else null; only Point1 of each set is used.
            if (pointSets.Length <= 1)
                return null;

            try
            {
                List<Vector3> pointSetsTrans = new List<Vector3>();

                foreach (PointSet pts in pointSets)
                {
                    pointSetsTrans.Add(pts.Point1);
                }

                if (isClosed)
                {
                    // A closed curve gets its first point appended unless the last already almost
                    // equals it, so no duplicate end point is added.
                    if (!pointSetsTrans[0].AlmostEquals(pointSetsTrans[pointSetsTrans.Count - 1]))
                    {
                        pointSetsTrans.Add(pointSetsTrans[0]);
                    }
                }

                Body poBody = null;
                if (isSpline)
                    poBody = Body.CreateSpline(pointSetsTrans.ToArray(), 0); //must be 2 points at least.
                else
                    poBody = Body.CreatePolyLine(pointSetsTrans.ToArray());
                return poBody;
            }
            catch
            {
                // Any failure from the curve builders is logged and gives null rather than an
                // exception.
                Logger.AddMessage("Machining PowerPac : Create project curve failed!"); //SplineSolveFailed
                return null;
            }
        }
        #endregion

        #region Overrides

        public override FeatureCurve[] GenerateGeometries(GeometryGroup geomGrp)
        {
            // Missing geometry, no driver wires or an empty cut area all give null.
            if (_geom == null || _geom.GetProjectDriverCurve().Length == 0 || _geom.GetCutArea().Count == 0)
                return null;

            List<Face> cutArea = _geom.GetCutArea();
            if (cutArea.Count == 0)
                return null;

            List<FeatureCurve> feaCurve = new List<FeatureCurve>();
            try
            {
                Wire[] wireDvCurve = _geom.GetProjectDriverCurve();

                // ProjectVector is mapped through the work object's frame into global coordinates
                // before projecting.
                Vector3 projectDir = _geom.ProjectVector.TransformVector(geomGrp.WorkObj.ObjectFrame.GlobalMatrix, Matrix4.Identity);
                if (_geom.Type == CreateCurveType.SelectFromModel)
                {
                    // Wires picked from the model are joined at 0.001 tolerance so touching pieces
                    // become one driver wire, and so one FeatureCurve; a single wire is used as it
                    // is.
                    if (wireDvCurve.Length > 1)
                    {
                        Body[] bodys = Body.JoinCurves(wireDvCurve, 0.001);
                        List<Wire> wires = new List<Wire>();
                        foreach (Body bd in bodys)
                        {
                            wires.AddRange(bd.Wires);
                        }
                        wireDvCurve = wires.ToArray();
                    }
                }

                Body[] bodyCuttedArea = GeometryHelper.CreatePartFromFaces(cutArea.ToArray()).Bodies.ToArray();

                //select wires on different faces.
                for (int i = 0; i < wireDvCurve.Length; i++)
                {
                    FeatureCurve fCurve = new FeatureCurve(); //Well, how many faces are cut, how many wires should go in.
                    // Extending the driver first lets the projection reach across the whole face
                    // instead of stopping where the original wire ends.
                    Wire[] wirePiece = CoverAllArea(new Wire[] { wireDvCurve[i] });

                    foreach (Face fa in cutArea)
                    {
                        // Get cutted surface's boundary.
                        Body[] bodyFace = GeometryHelper.CreatePartFromFaces(new Face[] { fa }).Bodies.ToArray();

                        // Projecting onto one face at a time ties every resulting wire to its face
                        // in WireFace.
                        Body[] bdyTmp = Body.ProjectCurve(wirePiece, bodyFace, projectDir);
                        if (bdyTmp != null && bdyTmp.Length > 0)
                        {
                            foreach (Body tem in bdyTmp)
                            {
                                foreach (Shell s in tem.Shells)
                                {
                                    foreach (Wire wire in s.Wires)
                                    {
                                        fCurve.WireFaces.Add(new WireFace(wire, fa));
                                    }
                                }
                            }
                        }
                    }

                    // Driver wires that project onto nothing add no FeatureCurve, so the result
                    // can be shorter than the driver list.
                    if (fCurve.WireFaces.Count > 0)
                    {
                        fCurve.MergeWires(true,0);
                        feaCurve.Add(fCurve);
                    }
                }
            }
            catch
            {
                // Any failure drops the curves already built and returns null.
                RALogger.Warning("Machining PowerPac : Projection failed!");
                return null;
            }
            return feaCurve.ToArray();
        }

        /// <summary>
        /// Returns the faces' average normal negated, so projection runs toward the surface from
        /// its front; null or empty input gives the zero vector.
        /// </summary>
        public static Vector3 RecommendProjectionVector(List<Face> faces)
        {
            if (faces == null || faces.Count == 0)
                return Vector3.ZeroVector;

            Vector3 fnNrm = -GeometryHelper.GetAverageNormal(faces);
            return fnNrm;
        }
        #endregion
    }
}
