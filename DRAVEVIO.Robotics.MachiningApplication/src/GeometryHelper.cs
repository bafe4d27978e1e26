/*
 * Static geometry utilities for a machining application built on RobotStudio station objects. They
 * find the edge that passes through a point, build frames from positions, normals and edge
 * tangents, and sample and average face normals. They also assemble parts from faces or bodies,
 * chain wires end to end, and intersect 2D segments. Normals are sampled by cutting each face into
 * temporary parametric-curve bodies in GetAverageNormal, which GetNormals walks edge by edge;
 * GetDefaultMatrix combines that average with the bounding box of a part made by
 * CreatePartFromFaces. ArrangeWires repeatedly asks FindClosestWire which remaining wire joins
 * either end of the growing chain. Local vertex positions are moved into world coordinates through
 * each body's GlobalMatrix before being compared.
 */
#region using declarations
using System;
using System.Collections.Generic;
using System.Linq;

using DRAVEVIO.Robotics.Math;

using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;

#endregion

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Has no fields, so no method keeps state between calls; each works only on its arguments and
    /// the station objects they reach.
    /// </summary>
    public static class GeometryHelper
    {
        /// <summary>
        /// Get the edge of the wire that contains the point
        /// </summary>
        /// <param name="wire"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Edge FindEdgeByPoint(Wire wire, Vector3 point)
        {
            // A null wire gives the same result as a wire with no matching edge.
            if (wire == null)
                return null;

            foreach (Coedge coedge in wire.Coedges)
            {
                Edge edge = coedge.Edge;
                double Parameter;
                try
                {
                    // Edges on which the point cannot be projected throw here; they are skipped so
                    // the search continues with the next coedge.
                    Parameter = edge.GetParameterAtPoint(point);
                }
                catch
                {
                    continue;
                }
                ParameterRange range = new ParameterRange();
                // If the range cannot be read, the parameter is used without any range check.
                if (edge.GetParameterRange(ref range))
                {
                    if(Parameter < range.Start || Parameter > range.End)
                    {
                        // A circular edge may report an angle below zero; adding 2π moves it into
                        // the positive turn, e.g. -π/2 becomes 3π/2, which then lies inside an arc
                        // range of [π, 2π].
                        if (Parameter < 0 && edge.EdgeType == EdgeType.Circular)
                            Parameter += 2 * Math.Globals.PI;
                        if (Parameter < range.Start || Parameter > range.End)
                            continue;
                    }
                }
                // The parameter is evaluated back to a point, so an edge matches only if the input
                // point really lies on it, not merely near its projection.
                Vector3 p = edge.GetPointAtParameter(Parameter);
                // Accepts either the library's AlmostEquals or a gap below 0.001 model units; the
                // first matching edge in coedge order is returned.
                if (p.AlmostEquals(point) || p.Distance(point) < 0.001)
                {
                    return edge;
                }
            }
            // No edge within tolerance of the point.
            return null;
        }

        /// <summary>
        /// Get the edge of the face that contains the point
        /// </summary>
        /// <param name="face"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Edge FindEdgeByPoint(Face face, Vector3 point)
        {
            if (face == null)
                return null;
            // Walks every loop of the face, so edges of inner loops (holes) are searched as well
            // as the outer boundary.
            foreach (Loop loop in face.Loops)
            {
                foreach (Coedge coedge in loop.Coedges)
                {
                    Edge edge = coedge.Edge;
                    double Parameter;
                    try
                    {
                        Parameter = edge.GetParameterAtPoint(point);
                    }
                    catch
                    {
                        continue;
                    }
                    ParameterRange range = new ParameterRange();
                    if (edge.GetParameterRange(ref range))
                    {
                        if (Parameter < range.Start || Parameter > range.End)
                        {
                            if (Parameter < 0 && edge.EdgeType == EdgeType.Circular)
                                Parameter += 2 * Math.Globals.PI;
                            if (Parameter < range.Start || Parameter > range.End)
                                continue;
                        }
                    }
                    Vector3 p = edge.GetPointAtParameter(Parameter);
                    // Unlike the wire overload there is no 0.001 distance fallback, so only
                    // AlmostEquals decides a match.
                    if (p.AlmostEquals(point))
                    {
                        return edge;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Get the right hand Frame with the pos and ori
        /// </summary>
        /// <param name="pos">the position of the frame</param>
        /// <param name="ori">the orientation of the z axis</param>
        /// <returns>the matrix4 of the new frame in world coordinates</returns>
        public static Matrix4 GetFrameMatrix(Vector3 pos, Vector3 ori)
        {
            // Builds a rotation that carries the world Z axis onto ori, then applies the
            // translation to pos.
            Matrix4 mtx = Matrix4.Identity;

            Vector3 zAxis = Vector3.ZVector;
            Vector3 normal = ori;
            // The angle between Z and ori selects one of three cases: no rotation, a half turn, or
            // a rotation about their cross product.
            double angle = zAxis.Angle(normal);
            Vector3 rotationAxis = zAxis.Cross(normal);

            // ori already points along Z, so the rotation part stays identity.
            if (Math.Globals.AlmostEquals(angle, 0.0))
            { }
            else if (Math.Globals.AlmostEquals(angle, Globals.PI))
            {
                // Z and ori are opposite, so their cross product is zero and gives no axis; the
                // identity's Y axis is used instead, and a half turn about Y maps Z onto -Z.
                rotationAxis = new Vector3(mtx.y);
                rotationAxis.Normalize();
                mtx.Rotate(new Vector3(0, 0, 0), rotationAxis, Globals.PI);
            }
            else
            {
                rotationAxis.Normalize();

                // determine the sign of the rotation
                if (!MathHelper.CaculateSign(zAxis, normal, rotationAxis))
                { angle *= -1; }

                mtx.Rotate(new Vector3(0, 0, 0), rotationAxis, angle);
            }
            // Translation is applied once the rotation is set.
            mtx.Translate(pos);

            return mtx;
        }

        /// <summary>
        /// Get the normals of the face at sample points along the wires of the body
        /// </summary>
        /// <param name="face"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public static List<Vector3> GetNormals(Face face, Body body)
        {
            // For each edge of each wire, 11 normals are collected in this order: start vertex,
            // end vertex, then 9 interior parameters at tenths of the range.
            List<Vector3> normals = new List<Vector3>();
            foreach (Wire wire in body.Wires)
            {
                foreach (Coedge coedge in wire.Coedges)
                {
                    Edge edge = coedge.Edge;
                    ParameterRange range = new ParameterRange();
                    bool res = edge.GetParameterRange(ref range);

                    // An edge without a parameter range contributes nothing, not even its
                    // vertices.
                    if (!res)
                    { continue; }

                    // Vertex positions are local to the body; the body's global matrix turns them
                    // into world points before they are projected onto the face.
                    Vector3 startPoint = edge.StartVertex.Position.TransformPoint(body.Transform.GlobalMatrix, Matrix4.Identity);
                    
                    // c1 receives the point found on the surface and is not used further; only the
                    // normal is kept.
                    Vector3 c1 = new Vector3(), normal = new Vector3();
                    face.GetNormalToSurface(startPoint, ref c1, ref normal);
                    normals.Add(normal);

                    Vector3 endPoint = edge.EndVertex.Position.TransformPoint(body.Transform.GlobalMatrix, Matrix4.Identity);
                    
                    face.GetNormalToSurface(endPoint, ref c1, ref normal);
                    normals.Add(normal);

                    // Example: range [0, 5] gives deltaPara 0.5 and interior samples at 0.5, 1.0,
                    // …, 4.5; the endpoints are covered by the vertex samples above.
                    double deltaPara = System.Math.Abs(range.End - range.Start) / 10.0;
                    for (int i = 1; i <= 9; i++)
                    {
                        Vector3 accessPoint = edge.GetPointAtParameter(range.Start + i * deltaPara).TransformPoint(body.Transform.GlobalMatrix, Matrix4.Identity);
                        face.GetNormalToSurface(accessPoint, ref c1, ref normal);
                        normals.Add(normal);
                    }
                }
            }
            return normals;
        }

        /// <summary>
        /// Averages face normals sampled along curves laid across each face in both parameter
        /// directions; returns ZeroVector for null or empty input but ZVector when no sample could
        /// be taken.
        /// </summary>
        public static Vector3 GetAverageNormal(List<Face> faces)
        {
            if (faces == null || faces.Count == 0)
                return Vector3.ZeroVector;

            // With more than 100 faces only the middle parameter (i = 5) is used per direction
            // instead of i = 0..10. For example, 10 faces give up to 22 curve bodies each, while
            // 200 faces give up to 2 each.
            bool debugging = (faces.Count > 100);
            List<Vector3> normals = new List<Vector3>();
            List<Body> tempbodies = new List<Body>();
  
            // One range object is reused; each GetURange or GetVRange call refills it before it is
            // read.
            ParameterRange range = new ParameterRange();

            try
            {

                foreach (Face face in faces)
                {
                    
                    if (face.GetURange(ref range))
                    {
                        double step = System.Math.Abs(range.End - range.Start) / 10.0;
                        int start = (debugging ? 5 : 0);
                        int end = (debugging ? 5 : 10);
                        for (int i = start; i <= end; i++)
                        {
                            // Builds a curve body on the face at this U value; a null result, such
                            // as for a parameter that yields no curve, is skipped.
                            Body b = Body.CreateParametricCurveV(face, range.Start + i * step);
                            if (b == null)
                                continue;
                            // The curve body takes the face body's global matrix so that
                            // GetNormals, which transforms by the curve body's matrix, lands on
                            // the face in world space.
                            b.Transform.GlobalMatrix = face.Body.Transform.GlobalMatrix;

                            tempbodies.Add(b);
                            normals.AddRange(GetNormals(face, b));
                        }
                    }

                    // Same sampling in the other parameter direction, building curves at fixed V
                    // values.
                    if (face.GetVRange(ref range))
                    {
                        double step = System.Math.Abs(range.End - range.Start) / 10.0;
                        int start = (debugging ? 5 : 0);
                        int end = (debugging ? 5 : 10);
                        for (int i = start; i <= end; i++)
                        {
                            Body b = Body.CreateParametricCurveU(face, range.Start + i * step);
                            if (b == null)
                                continue;
                            b.Transform.GlobalMatrix = face.Body.Transform.GlobalMatrix;

                            tempbodies.Add(b);
                            normals.AddRange(GetNormals(face, b));
                        }
                    }
                }
            }
            catch
            {
                // Any exception ends the sampling of all remaining faces, but the normals gathered
                // so far are still averaged below.
                Logger.AddMessage("Failed to get general normal");
            }

            if (normals.Count == 0)
                return Vector3.ZVector;

            // The normals are summed rather than divided by their count; normalizing afterwards
            // gives the same direction as the mean.
            Vector3 normal = Vector3.ZeroVector;
            foreach (Vector3 p in normals)
            {
                normal += p;
            }
            // Opposing normals can cancel, e.g. the two sides of a thin plate; a zero sum falls
            // back to Z so Normalize gets a non-zero vector.
            if (normal.AlmostEquals(Vector3.ZeroVector))
                normal = Vector3.ZVector;
            normal.Normalize();
            return normal;
             
        }

        /// <summary>
        /// Add a new part to the station with the bodies
        /// </summary>
        /// <param name="partname"></param>
        /// <param name="bodies"></param>
        /// <param name="forceCreate">not override the same named part</param>
        public static void AddBodiesToStation(String partname, Body[] bodies, bool forceCreate)
        {
            // Null or empty input does nothing, and no part is created.
            if (bodies != null && bodies.Length > 0)
            {
                // Looks for an existing component of that name in the active station; a component
                // that is not a Part counts as missing.
                Part part = Station.ActiveStation.GraphicComponents[partname] as Part;
                // With forceCreate a new part is made and attached even when one with the same
                // name exists.
                if (part == null || forceCreate)
                {
                    part = new Part();
                    part.Name = partname;
                    RSHelper.AttachGraphicComponent(part);
                }
                
                foreach (Body b in bodies)
                {
                    if (!part.Bodies.Contains(b))
                    {
                        // With forceCreate copies are added, so the source bodies stay in their
                        // parts; otherwise the bodies themselves are moved in.
                        if (forceCreate)
                            part.Bodies.Add((Body)b.Copy());
                        else part.Bodies.Add(b);
                    }     
                }
            }
        }

        /// <summary>
        /// Create a part from given non-empty faces
        /// </summary>
        /// <param name="faces"></param>
        public static Part CreatePartFromFaces(Face[] faces)
        {
            // The part is not attached to the station here; callers decide whether to add it.
            Part part = new Part();

            // Null or empty input yields an empty part with default transform.
            if (faces == null || faces.Length == 0)
                return part;

            foreach (Face face in faces)
            {
                Body body = Body.CreateFromFace(face);
                part.Bodies.Add(body);
                AddBodyToPart(body,part);
            }
            
            // The first face's body must belong to a Part; the new part takes that part's global
            // matrix, so all faces are taken to come from parts placed the same way.
            part.Transform.GlobalMatrix = (faces[0].Body.Parent as Part).Transform.GlobalMatrix;

            return part;
        }

        /// <summary>
        /// Create a part from a given face
        /// </summary>
        /// <param name="face"></param>
        public static Part CreatePartFromFace(Face face)
        {
            // Returns an unattached part; a null face yields it empty.
            Part part = new Part();
            if (face == null)
                return part;

            Body body = Body.CreateFromFace(face);
            // AddBodyToPart keeps the new body's world placement while moving it into the part.
            AddBodyToPart(body, part);
            // The face's body must belong to a Part, whose global matrix the new part adopts.
            part.Transform.GlobalMatrix = (face.Body.Parent as Part).Transform.GlobalMatrix;
            return part;
        }

        /// <summary>
        /// Arrange the given wires and make them connected adjacently in order
        /// </summary>
        /// <param name="wires"></param>
        public static void ArrangeWires(ref Wire[] wires)
        {
            // The array must not be null; zero or one wire is left unchanged.
            if (wires.Length > 1)
            {
                List<Wire> results = new List<Wire>();
                List<Wire> candidates = new List<Wire>();

                candidates.AddRange(wires);

                // The first input wire seeds the chain and is never reversed; the others are
                // attached to whichever end they fit.
                results.Add(wires[0]);
                candidates.Remove(wires[0]);
                while (candidates.Count > 0)
                {
                    // The chain's open ends are the head of its first wire and the tail of its
                    // last, moved into world coordinates below.
                    Vector3 start = results[0].StartVertex.Position;
                    Vector3 end = results[results.Count - 1].EndVertex.Position;

                    start = start.TransformPoint(results[0].Body.Transform.GlobalMatrix, Matrix4.Identity);
                    end = end.TransformPoint(results[results.Count - 1].Body.Transform.GlobalMatrix, Matrix4.Identity);

                    Wire item;
                    bool reverse, fromhead;

                    FindClosestWire(start, end, candidates.ToArray(), out item, out reverse, out fromhead);
                    // ReverseDirection changes the wire object itself, so the caller's wires keep
                    // the new direction after the call.
                    if(reverse)
                        item.ReverseDirection();

                    // A wire that fits the chain's head is prepended, otherwise it is appended;
                    // one candidate is consumed per pass, so the loop runs Length - 1 times.
                    if (fromhead)
                    { results.Insert(0, item); }
                    else
                    { results.Add(item); }

                    candidates.Remove(item);
                }

                // When the chain closes on itself (first head within 0.001 of last tail), it is
                // rotated so the seed wire comes first again; these positions are compared without
                // the world transform used above.
                if (results[0].StartVertex.Position.Distance(results[results.Count - 1].EndVertex.Position) < 0.001)
                {
                    Wire[] tempArray = results.ToArray();
                    foreach (Wire w in tempArray)
                    {
                        // Example: a closed chain [C, A, B] with seed A moves C to the tail,
                        // giving [A, B, C].
                        if (w.Equals(wires[0]))
                        { break; }
                        else
                        {
                            //Move it to the tail
                            results.Remove(w);
                            results.Add(w);
                        }
                    }
                }

                // The caller's array reference is replaced by the new ordering.
                wires = results.ToArray();
            }
        }

        /// <summary>
        /// Helper for ArrangeWires
        /// </summary>
        /// <param name="currentWire"></param>
        /// <param name="searchListofWires"></param>
        /// <param name="findWire"></param>
        /// <param name="needReverseFindWireDirection"></param>
        /// <param name="findWireIsInfrontOfCurrentWire"></param>
        public static void FindClosestWire(Wire currentWire, Wire[] searchListofWires, out Wire findWire, out bool needReverseFindWireDirection, out bool findWireIsInfrontOfCurrentWire)
        {
            // Moves the current wire's endpoints into world coordinates and passes them to the
            // overload that takes positions.
            Vector3 currentWire_StartVertex = currentWire.StartVertex.Position;
            Vector3 currentWire_EndVertex = currentWire.EndVertex.Position;

            currentWire_StartVertex = currentWire_StartVertex.TransformPoint(currentWire.Body.Transform.GlobalMatrix, Matrix4.Identity);
            currentWire_EndVertex = currentWire_EndVertex.TransformPoint(currentWire.Body.Transform.GlobalMatrix, Matrix4.Identity);

            FindClosestWire(currentWire_StartVertex, currentWire_EndVertex, searchListofWires, out findWire, out needReverseFindWireDirection, out findWireIsInfrontOfCurrentWire);
        }

        /// <summary>
        /// Helper for ArrangeWires
        /// </summary>
        /// <param name="currentWire_StartVertex"></param>
        /// <param name="currentWire_EndVertex"></param>
        /// <param name="searchListofWires"></param>
        /// <param name="findWire"></param>
        /// <param name="needReverseFindWireDirection"></param>
        /// <param name="findWireIsInfrontOfCurrentWire"></param>
        public static void FindClosestWire(Vector3 currentWire_StartVertex, Vector3 currentWire_EndVertex, Wire[] searchListofWires, out Wire findWire, out bool needReverseFindWireDirection, out bool findWireIsInfrontOfCurrentWire)
        {
            // For each candidate, measures its head and tail against the chain's head and tail,
            // keeps that candidate's smallest gap, and returns the candidate with the smallest gap
            // overall; on an equal gap the earlier candidate is kept.
            double minDis = -1;
            // An empty search list leaves findWire null and both flags false.
            findWire = null;
            needReverseFindWireDirection = false;
            findWireIsInfrontOfCurrentWire = false;
            Vector3 wire1Head = currentWire_StartVertex;
            Vector3 wire1Tail = currentWire_EndVertex;

            foreach (Wire w in searchListofWires)
            {
                Vector3 wire2Head = w.StartVertex.Position;
                Vector3 wire2Tail = w.EndVertex.Position;
                wire2Head = wire2Head.TransformPoint(w.Body.Transform.GlobalMatrix, Matrix4.Identity);
                wire2Tail = wire2Tail.TransformPoint(w.Body.Transform.GlobalMatrix, Matrix4.Identity);


                // dis1 is head–head, dis2 head–tail, dis3 tail–head and dis4 tail–tail, with the
                // chain's end first and the candidate's second.
                double dis1 = wire1Head.Distance(wire2Head);
                double dis2 = wire1Head.Distance(wire2Tail);
                double dis3 = wire1Tail.Distance(wire2Head);
                double dis4 = wire1Tail.Distance(wire2Tail);

                // Chain tail meets candidate head: append as is. Example: tail at (10,0,0) and
                // candidate running (10,0,0)→(20,0,0) gives dis3 = 0, no reverse, not in front. On
                // equal gaps dis3 is tested first, then dis4, dis1 and dis2.
                if (dis3 <= dis1 && dis3 <= dis2 && dis3 <= dis4)
                {
                    if (findWire == null)
                    {
                        minDis = dis3;
                        findWire = w;
                        needReverseFindWireDirection = false;
                        findWireIsInfrontOfCurrentWire = false;
                    }
                    else
                    {
                        if (dis3 < minDis)
                        {
                            minDis = dis3;
                            findWire = w;
                            needReverseFindWireDirection = false;
                            findWireIsInfrontOfCurrentWire = false;
                        }
                    }
                }
                else if (dis4 <= dis1 && dis4 <= dis2 && dis4 <= dis3)
                {
                    if (findWire == null)
                    {
                        minDis = dis4;
                        findWire = w;
                        needReverseFindWireDirection = true;
                        findWireIsInfrontOfCurrentWire = false;
                    }
                    else
                    {
                        if (dis4 < minDis)
                        {
                            minDis = dis4;
                            findWire = w;
                            needReverseFindWireDirection = true;
                            findWireIsInfrontOfCurrentWire = false;
                        }
                    }
                }
                else if (dis1 <= dis2 && dis1 <= dis3 && dis1 <= dis4)
                {
                    if (findWire == null)
                    {
                        minDis = dis1;
                        findWire = w;
                        needReverseFindWireDirection = true;
                        findWireIsInfrontOfCurrentWire = true;
                    }
                    else
                    {
                        if (dis1 < minDis)
                        {
                            minDis = dis1;
                            findWire = w;
                            needReverseFindWireDirection = true;
                            findWireIsInfrontOfCurrentWire = true;
                        }
                    }
                }
                else
                {
                    if (findWire == null)
                    {
                        minDis = dis2;
                        findWire = w;
                        needReverseFindWireDirection = false;
                        findWireIsInfrontOfCurrentWire = true;
                    }
                    else
                    {
                        if (dis2 < minDis)
                        {
                            minDis = dis2;
                            findWire = w;
                            needReverseFindWireDirection = false;
                            findWireIsInfrontOfCurrentWire = true;
                        }
                    }
                }
            }
            // A closed wire is never flagged for reversal.
            if (findWire != null && findWire.Closed == true)
                needReverseFindWireDirection = false;
        }

        /// <summary>
        /// Caculate the group frame based on a selected face, edge and target position
        /// </summary>
        /// <param name="selectedFace"></param>
        /// <param name="selectedFace2"></param>
        /// <param name="edge"></param>
        /// <param name="edgeDirectionReversed"></param>
        /// <param name="TargetPosition"></param>
        /// <returns></returns>
        public static Matrix4 CaculateTargetRCSGlobalFrame(Face selectedFace, Face selectedFace2, Edge edge, bool edgeDirectionReversed, Vector3 TargetPosition)
        {
            // Builds a frame at TargetPosition whose Z points into the selected face or faces and
            // whose X follows the edge direction.
            Edge curve = edge;

            Vector3 normal = new Vector3(), c = new Vector3(), normal2 = new Vector3();
            selectedFace.GetNormalToSurface(TargetPosition, ref c, ref normal);
            // The surface normal is negated so Z points into the material; a second face turns Z
            // into the bisector of both inward normals.
            normal = normal.Multiply(-1);
            normal.Normalize();

            if (selectedFace2 != null)
            {
                selectedFace2.GetNormalToSurface(TargetPosition, ref c, ref normal2);
                normal2 = normal2.Multiply(-1);
                normal2.Normalize();
                normal = normal + normal2;
                normal.Normalize();
            }

            // The target is moved into the edge body's local frame for GetTangent, and the tangent
            // is moved back to world by TransformVector below.
            Vector3 tan = curve.GetTangent(TargetPosition.TransformPoint(Matrix4.Identity, curve.Body.Transform.GlobalMatrix));
            // Reversal flips the tangent, so X runs against the edge's own direction.
            if (edgeDirectionReversed)
            {
                tan = tan.Multiply(-1);
            }
            tan = tan.TransformVector(curve.Body.Transform.GlobalMatrix, Matrix4.Identity);
            tan.Normalize();


            Vector3 x = tan;
            Vector3 y;
            Vector3 z = normal;

            // Rebuild x from y so that x stays perpendicular to z
            y = z.Cross(x);
            // Z is kept exactly and X becomes the tangent projected onto the plane perpendicular
            // to Z. Example: tan (1,0,1)/√2 with z (0,0,1) gives y = (0,1,0) and x = (1,0,0).
            x = y.Cross(z);
            x.Normalize(); y.Normalize(); z.Normalize();

            // The frame uses the three unit axes with TargetPosition as its origin.
            Matrix4 mtx = new Matrix4(x, y, z, TargetPosition);
            return mtx;
        }

        /// <summary>
        /// Caculate the initial position of the frame group according to the selected faces
        /// Only call when the faces count larger than 0
        /// </summary>
        public static void GetDefaultMatrix(List<Face> faces, RsWorkObject WorkObj, out Matrix4 mtx, out double width)
        {
            // With no faces the outputs stay identity and width 1.
            mtx = Matrix4.Identity;
            width = 1.0;

            if (faces.Count == 0)
                return;

            Part part = null;
            // The part is built only to measure the faces' bounding box and is not attached to the
            // station.
            part = CreatePartFromFaces(faces.ToArray());

            BoundingBox bbox = part.GetBoundingBox(true);
            // Negated so Z points against the faces' average normal, toward the surface.
            Vector3 zAxis = -GetAverageNormal(faces);

            width = bbox.Diameter();
            zAxis.Normalize();

            // Origin backs off one bounding-box diameter from the centre along -Z. Example: centre
            // (0,0,0), diameter 100, zAxis (0,0,-1) gives origin (0,0,100).
            Vector3 origin = bbox.Center() - bbox.Diameter() * zAxis;

            // X is taken from zAxis.Normal(), and Y completes the frame as Z × X.
            Vector3 x = zAxis.Normal();
            Vector3 y = zAxis.Cross(x);

            // Each value goes from world coordinates into the work object's object frame, so mtx
            // is relative to that work object.
            origin = origin.TransformPoint(Matrix4.Identity, WorkObj.ObjectFrame.GlobalMatrix);
            x = x.TransformVector(Matrix4.Identity, WorkObj.ObjectFrame.GlobalMatrix);
            y = y.TransformVector(Matrix4.Identity, WorkObj.ObjectFrame.GlobalMatrix);
            zAxis = zAxis.TransformVector(Matrix4.Identity, WorkObj.ObjectFrame.GlobalMatrix);
            mtx = new Matrix4(x, y, zAxis, origin);
        }

        /// <summary>
        /// Jump to the home position
        /// </summary>
        /// <param name="updateController"> For the physical controller</param>
        public static void JumpHome(RsTask task, bool updateController)
        {
            // A null task does nothing.
            if(task == null)
                return;

            Mechanism mec = task.Mechanism;
                
            // The mechanism's joints are set to its home position; updateController is forwarded
            // to SetJointValues.
            mec.SetJointValues(mec.GetHomePosition(), updateController);
        }

        /// <summary>
        /// Add a body to a part 
        /// If the body already belongs to another part , it would be removed to the current part
        /// </summary>
        /// <param name="body"></param>
        /// <param name="part"></param>
        public static void AddBodyToPart(Body body, Part part)
        {
            // Null arguments and a body already in this part leave everything untouched.
            if (body == null || part == null)
                return;
            if (part.Bodies.Contains(body))
                return;

            // The world matrix is read before the body joins the part and written back after, so
            // the body keeps its place in world space despite the new parent's transform.
            Matrix4 mtx = body.Transform.GlobalMatrix;
            part.Bodies.Add(body);
            body.Transform.GlobalMatrix = mtx;
        }

        /// <summary>
        /// Add bodies to a part 
        /// If a body already belongs to another part , it would be removed to the current part
        /// </summary>
        /// <param name="bodies"></param>
        /// <param name="part"></param>
        public static void AddBodiesToPart(IEnumerable<Body> bodies, Part part)
        {
            // Each body goes through AddBodyToPart, so world placement is kept and bodies already
            // in the part are skipped.
            if (part == null || bodies == null)
                return;
            foreach (Body b in bodies)
            {
                AddBodyToPart(b, part);
            }
        }

        /// <summary>
        /// Intersects segment p→p2 with segment q→q2, with Cross as the 2D cross product and *
        /// between vectors as the dot product.
        /// </summary>
        public static bool LineSegementsIntersect(MPPVector2 p, MPPVector2 p2, MPPVector2 q, MPPVector2 q2,
                                                  out MPPVector2 intersection, bool considerCollinearOverlapAsIntersect = false)
        {
            // intersection stays at the zero vector whenever the result is false, and also for a
            // collinear overlap.
            intersection = new MPPVector2();


            MPPVector2 r = p2 - p;
            MPPVector2 s = q2 - q;
            // The zero tests below are exact, with no tolerance; nearly parallel segments go on to
            // the division with a tiny denominator.
            double rxs = r.Cross(s);
            // Without considerCollinearOverlapAsIntersect, collinear segments always return false,
            // even when they overlap.
            double qpxr = (q - p).Cross(r);

            // If r x s = 0 and (q - p) x r = 0, then the two lines are collinear.
            if (rxs.Equals(0) && qpxr.Equals(0))
            {
                // 1. If either  0 ≤ (q - p) * r ≤ r * r or 0 ≤ (p - q) * s ≤ * s
                // then the two lines are overlapping,
                if(considerCollinearOverlapAsIntersect)
                if ((0 <= (q - p) * r && (q - p) * r <= r * r) || (0 <= (p - q) * s && (p - q) * s <= s * s))
                    return true;

                // 2. If neither 0 ≤ (q - p) * r = r * r nor 0 ≤ (p - q) * s ≤ s * s
                // then the two lines are collinear but disjoint.
                // No need to implement this expression, as it follows from the expression above.
                return false;
            }
            // 3. If r x s = 0 and (q - p) x r ≠ 0, then the two lines are parallel and non-intersecting.
            if (rxs.Equals(0) && !qpxr.Equals(0))
                return false;

            // t = (q - p) x s / (r x s)
            double t = (q - p).Cross(s) / rxs;

            // u = (q - p) x r / (r x s)
            double u = (q - p).Cross(r) / rxs;

            // 4. If r x s ≠ 0 and 0 ≤ t ≤ 1 and 0 ≤ u ≤ 1
            // the two line segments meet at the point p + t r = q + u s.
            if (!(rxs.Equals(0) ) && (0 <= t && t <= 1) && (0 <= u && u <= 1))
            {
                // Example: p (0,0), p2 (2,0), q (1,-1), q2 (1,1) gives r (2,0), s (0,2), rxs 4, t
                // 0.5 and u 0.5, so intersection is (1,0).
                intersection = p + t * r;
                return true;
            }

            // 5. Otherwise, the two line segments are not parallel but do not intersect.
            return false;
        }
    }
}
