/*
 * Builds feature curves from edges the user selected. GenerateGeometries accepts only an
 * EdgeGeometry group, then passes its selected edges and cut-area faces to CreateBodyFromEdges.
 * That method joins each edge into wires and pairs every wire with up to two faces found by
 * FindEdgeOwners. It then merges all of them into a single FeatureCurve. GetBoundary and the
 * one-argument CreateBodyFromEdges are separate static helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// FromEdge Class generates feature curves from selected edges.
    /// </summary>
    public class FromEdge : GeomGenerateStrategy 
    {        
         /// <summary>
         /// Sort the faces to get a list of edges.
         /// </summary>
         /// <param name="faces">Given Array of Face</param>
         /// <returns>A list of edges</returns>
        public static List<Edge> GetBoundary(Face[] faces)
        {
            // A null array throws on the Length check, while an empty array returns an empty list.
            List<Edge> boundary = new List<Edge>();
            if (faces.Length == 0)
                return boundary;
            foreach(Face face in faces)
            {
               Edge[] edges = face.GetEdges();
                foreach(Edge edge in edges)
                {
                    // The flag is true when another face in the array also returns this edge. Only
                    // edges that no other face shares are added. For two faces that meet along one
                    // edge, that shared edge is dropped from both, and all their other edges are
                    // kept.
                    bool isBoundaryEdge = false;
                    foreach(Face nextFace in faces)
                    {
                        if(nextFace == face)
                            continue;
                        Edge[] nextEdge = nextFace.GetEdges();
                        foreach(Edge e in nextEdge)
                        {
                            // Edges are compared with the Edge == operator, which must treat the
                            // same edge reached from two faces as equal for shared edges to be
                            // found.
                            if(edge == e)
                            {
                                isBoundaryEdge = true;
                                break;
                            }
                        }
                        if(isBoundaryEdge)
                        {
                            break;
                        }
                    }
                    if(!isBoundaryEdge)
                        boundary.Add(edge);
                }
            }


            return boundary;
        }

        /// <summary>
        /// Finds surfaces which contains the input edge.
        /// </summary>
        /// <param name="edge">The edge to search with</param>
        /// <param name="faces">A list of surfaces to search from</param>
        public static Face[] FindEdgeOwners(Edge edge, List<Face> faces)
        {
            // Sanity check
            if (edge == null || faces == null || faces.Count == 0)
                return null;

            // Find the owner surfaces
            List<Face> ownerSurfaces = new List<Face>();
            // The result is null for null or empty input, and an empty array when no face has the
            // edge. The Contains check keeps a face from being added twice when the list holds it
            // more than once.
            foreach (Face surface in faces)
            {
                foreach (Edge currEdge in surface.GetEdges())
                {
                    if (currEdge == edge && !ownerSurfaces.Contains(surface))
                    {
                        ownerSurfaces.Add(surface);
                        break; // Found a surface owning edges, continue with search with next surface.
                    }
                }
            }
            return ownerSurfaces.ToArray();
        }
        

        /// <summary>
        /// Create body from input edges.
        /// </summary>
        /// <param name="edges">Array of edges used to create the body</param>
        /// <returns>A list of body</returns>
        public static List<Body> CreateBodyFromEdges(Edge[] edges)
        {
            if (edges == null || edges.Length == 0)
                return null;

            if (edges.Length == 1)
            {
                // A single edge is repeated so that JoinEdges always receives at least two
                // entries.
                edges = new Edge[] { edges[0], edges[0] };
            }

            Body[] bodys = Body.JoinEdges(edges, 0.001);
            // Every joined body takes the global matrix of the Part that owns the first edge's
            // body. When that parent is not a Part, it takes the matrix of the first edge's body
            // instead.
            foreach(Body body in bodys)
            {
                body.Transform.GlobalMatrix = edges[0].Body.Transform.GlobalMatrix;
                Part part = edges[0].Body.Parent as Part;
                if (part != null)
                    body.Transform.GlobalMatrix = part.Transform.GlobalMatrix;
                else
                    body.Transform.GlobalMatrix = edges[0].Body.Transform.GlobalMatrix;
            }
            return bodys.ToList();
        }
        
        /// <summary>
        /// Create body with face from input edges
        /// </summary>
        /// <param name="edges">Edges used to create the wires</param>
        /// <param name="faces">Surfaces searched for the owners of the edges</param>
        /// <param name="mergerTor">Tolerance used when merging the wires</param>
        /// <returns>The created feature curves</returns>
        public static FeatureCurve[] CreateBodyFromEdges(Edge[] edges, List<Face> faces, double mergerTor)
        {
            // Null or empty edges give null. Otherwise the result always holds exactly one
            // FeatureCurve, built from every edge.
            if (edges == null || edges.Length == 0)
                return null;

                List<FeatureCurve> features = new List<FeatureCurve>();
                FeatureCurve geometry = new FeatureCurve();

                foreach (Edge edge in edges)
                {
                    // Each edge is joined on its own by passing it twice, so each wire stays tied
                    // to the one edge whose owner faces are looked up below.
                    Edge[] twoEdges = new Edge[] { edge, edge };
                    var bodies = Body.JoinEdges(twoEdges, 0.001);
                    foreach (Body body in bodies)
                    {
                        // The transform comes from this edge's own part or body.
                        Part part = edge.Body.Parent as Part;
                        if (part != null)
                            body.Transform.GlobalMatrix = part.Transform.GlobalMatrix;
                        else
                            body.Transform.GlobalMatrix = edge.Body.Transform.GlobalMatrix;
                        Face[] faceArray = FindEdgeOwners(edge, faces);
                        foreach (var wire in body.Wires)
                        {
                            // Only the first two owner faces are used. An edge on three or more
                            // faces keeps the first two, and an edge with no owner face gets a
                            // wire without a face.
                            if (faceArray != null && faceArray.Length > 0)
                                geometry.WireFaces.Add(new WireFace(wire, faceArray[0], faceArray.Length > 1 ? faceArray[1] : null));
                            else
                                geometry.WireFaces.Add(new WireFace(wire, null, null));
                        }
                    }
                }
                // All wires from all edges are merged into one feature curve using the caller's
                // tolerance.
                geometry.MergeWires(true, mergerTor);
                features.Add(geometry);
           

            return features.ToArray();
        }
        #region GeomGenerateStrategy Members

        public override FeatureCurve[] GenerateGeometries(GeometryGroup geomGrp)
        {

            // Any group that is not an EdgeGeometry gives null. For an EdgeGeometry, the selected
            // edges are merged with tolerance 0 against the group's cut area.
            EdgeGeometry eGrp = geomGrp as EdgeGeometry;
            if (eGrp == null)
                return null;
            return CreateBodyFromEdges(eGrp.SelectedEdges.Edges, eGrp.GetCutArea(), 0);
        }

        #endregion
    }
}
