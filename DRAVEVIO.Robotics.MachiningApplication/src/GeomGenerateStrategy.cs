/*
 * Turns selected geometry into FeatureCurve objects made of wires paired with the faces they lie
 * on. Subclasses supply GenerateGeometries for their own feature type, and this base class holds
 * shared helpers. GetWiresOnSurface keeps only the intersection pieces whose coedges touch the
 * given faces, using _isCoedgeOnSurface as its endpoint test. GenerateBoundaryOnSurface takes the
 * group's boundary drive curve, projects it onto each initial cut face along a direction taken
 * from the work object frame, and merges the results into one feature curve.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// This class is the abstract class of all feature generators. The detail algorithms of different feature types
    /// are implemented in sub classes.
    /// </summary>
    public abstract class GeomGenerateStrategy
    {
        /// <summary>
        /// Method for creating region
        /// </summary>
        /// <param name="geom">Geometry of object</param>
        public abstract FeatureCurve[] GenerateGeometries(GeometryGroup geom);

        #region common functions
        // Remove the intersection wires outside the stock
        protected List<Body> GetWiresOnSurface(List<Body> intersections, List<Face> faces)
        {
            // Check if intersections contain Body
            List<Body> newIntersections = new List<Body>();

            // Sanity check
            if (intersections == null || intersections.Count == 0 ||
                faces == null || faces.Count == 0)
                return newIntersections;

            // Any exception anywhere in the loops makes the whole method return null, not the
            // partial list, so callers must tell null (failure) apart from an empty list (bad
            // input or nothing on the faces).
            try
            {
                foreach (var body in intersections)
                {
                    if (body == null)
                        continue;
                    foreach (var shell in body.Shells)
                    {
                        foreach (var wire in shell.Wires)
                        {
                            // All edges of the wire are gathered before the coedge loop, because
                            // each coedge that matches a face needs the full edge set to build its
                            // complement.
                            List<Edge> oldWireEdges = new List<Edge>();

                            foreach (var coedge in wire.Coedges)
                            {
                                oldWireEdges.Add(coedge.Edge);
                            }

                            // Each coedge is tested on its own, so a wire with k coedges on the
                            // faces adds up to k separate result sets to the output.
                            foreach (var coedge in wire.Coedges)
                            {
                                bool IsCoedgeOnSurface = false;
                                // Look for at least one face which contains the coedge
                                foreach (Face face in faces)
                                {
                                    if (_isCoedgeOnSurface(coedge, face))
                                    {
                                        IsCoedgeOnSurface = true;
                                        break; // Found one face containing myCoedge
                                    }
                                }

                                // Check if we found one face containing myCoedge
                                if (!IsCoedgeOnSurface)
                                    continue;

                                // Create a new list for storing result of current wire
                                List<Edge> newWireEdges = new List<Edge>();
                                // The section is every edge of the wire except the matching one.
                                // For a wire with edges A, B and C where only A lies on a face,
                                // the section is {B, C}, and TrimCurve receives the wire together
                                // with that section.
                                newWireEdges.AddRange(oldWireEdges);
                                newWireEdges.Remove(coedge.Edge);

                                // Create a new body by TrimCurve
                                Body[] newBodys = null;
                                if (newWireEdges.Count > 0)
                                {
                                    // Both vectors passed to CurveSection are zero vectors.
                                    CurveSection cSection = new CurveSection(newWireEdges.ToArray(), new Vector3(0, 0, 0), new Vector3(0, 0, 0));
                                    newBodys = Body.TrimCurve(wire, cSection);
                                }
                                else
                                {
                                    // When the wire has only the matching edge, there is nothing
                                    // to trim against, so the wire is passed twice to JoinCurves
                                    // and that result is collected instead.
                                    Wire[] wires = new Wire[] { wire, wire };
                                    newBodys = Body.JoinCurves(wires);
                                }
                                // A null result from either geometry call is skipped, so that
                                // coedge adds nothing.
                                if (newBodys != null)
                                {
                                    newIntersections.AddRange(newBodys);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                Logger.AddMessage("Machining PowerPac : Failed to filter the projection!");
                return null;
            }
            return newIntersections;
        }

        /// <summary>
        /// This function is used to check whether the myCoedge is contained by selectedFace
        /// </summary>
        /// <param name="myCoedge">Edge on surface</param>
        /// <param name="selectedFace">Surface source</param>
        /// <returns>Whether edge is on the surface</returns>
        private bool _isCoedgeOnSurface(Coedge myCoedge, Face selectedFace)
        {
            // Checks only the coedge's start and end vertices. Each one must project onto the
            // face, and the projected point must be AlmostEqual to the vertex. If either
            // projection fails or lands away from its vertex, the coedge counts as off the face.
            Vector3 outCustomPosition = new Vector3();            
            Vector3 outNormal = new Vector3();            
            if (!selectedFace.GetNormalToSurface(myCoedge.StartVertex.Position, ref outCustomPosition, ref outNormal) || !myCoedge.StartVertex.Position.AlmostEquals(outCustomPosition))
                return false; // There is a close point on surface, but the projection is too far to be on the surface;

            Vector3 outCustomPosition2 = new Vector3();            
            Vector3 outNormal2 = new Vector3();            
            if (!selectedFace.GetNormalToSurface(myCoedge.EndVertex.Position, ref outCustomPosition2, ref outNormal2) || !myCoedge.EndVertex.Position.AlmostEquals(outCustomPosition2))
                return false; // There is a close point on surface, but the projection is too far to be on the surface;

            return true;
        }
        #endregion
       
        #region Boundary Function
        // Generate boundary features on surface
        public FeatureCurve[] GenerateBoundaryOnSurface(GeometryGroup geomGrp)
        {
            // Project curve on surface
            if (geomGrp == null || geomGrp.Boundary == null || geomGrp.GetInitialCutArea().Count == 0)
                return null;

            // A drive curve of zero length gives null, the same as missing input. A failure later
            // inside the try gives an array instead.
            if (geomGrp.Boundary.GetBoundaryDriveCurve(geomGrp.WorkObj.ObjectFrame.GlobalMatrix).Length == 0.0)
                return null;

            List<FeatureCurve> geoms = new List<FeatureCurve>();

            try
            {           
                // Curve to project
                Wire driveCurve = geomGrp.Boundary.GetBoundaryDriveCurve(geomGrp.WorkObj.ObjectFrame.GlobalMatrix);
                // The single drive curve is wrapped in an array so the loop below can index it.
                // With one entry, only index 0 is visited.
                Wire[] curves2Project = (new List<Wire>() { driveCurve }).ToArray();

                // Surfaces to project on
                List<Face> surfaces2Project = geomGrp.GetInitialCutArea();
                // The projection direction comes from the boundary, given the work object's global
                // matrix and the current cut area. It is then transformed by that same matrix
                // before use.
                Vector3 pVector = geomGrp.Boundary.GetBoundaryProjectVector(geomGrp.WorkObj.ObjectFrame.GlobalMatrix, geomGrp.GetCutArea().ToArray()).TransformVector(geomGrp.WorkObj.ObjectFrame.GlobalMatrix);
                                                            
                // Generate projected curves
                Body[] projections = GeometryHelper.CreatePartFromFaces(surfaces2Project.ToArray()).Bodies.ToArray();

                // Project and filter the created curves
                for (int i = 0; i < curves2Project.Length; i += 3)
                {
                    FeatureCurve geom = new FeatureCurve();
                    Wire[] currentEdge = new Wire[] { curves2Project[i] };
                    foreach (Face surface in surfaces2Project)
                    {                        
                        // Projecting onto one face at a time lets each resulting wire be paired
                        // with the exact face it landed on, which a projection onto all faces at
                        // once would not show.
                        Body[] currProjection = GeometryHelper.CreatePartFromFaces(new Face[] { surface }).Bodies.ToArray();
                        Body[] body4Project = Body.ProjectCurve(currentEdge, currProjection, pVector); // Project 

                        if (body4Project != null && body4Project.Length > 0)
                        {
                            // Collect the projected wires
                            foreach (Body projBody in body4Project)
                            {                                
                                foreach (Shell shell in projBody.Shells)
                                    foreach (Wire wire in shell.Wires)
                                        geom.WireFaces.Add(new WireFace(wire, surface)); 
                            }
                        }
                    }//End of foreach (Face surface in surfaces2Project)

                    if (geom.WireFaces.Count > 0)
                    {
                        // The wire-face pairs from all faces are merged into this one feature
                        // curve with a second argument of 0. A curve whose projection hit no face
                        // is left out entirely.
                        geom.MergeWires(true, 0);
                        geoms.Add(geom);
                    }
                }//End of for (int i = 0; i < curves2Project.Length; i += 3)
            }
            catch
            {
                // The exception is only logged. The features already added to geoms are still
                // returned, so a failure can yield a partial or empty array rather than null.
                RALogger.Warning("Machining PowerPac : Projection failed!");
            }
            return geoms.ToArray();
        }
        #endregion
    }
}
