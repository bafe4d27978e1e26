// Stand-in for the host's API (bodies of the plain geometry model of Geometry.cs: placement,
// copies, simple solids, and the curves made from and on faces), written from the add-in's callers.
// Solids are faceted: a cylinder or cone has 36 sides, a sphere 12 by 24 facets. Faces are planar,
// so the curves on them (iso-curves, plane intersections, projections) are exact, cut to the face.
// New curves made from world input (intersections, projections, joins) are given in the world.
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class Body
    {
        private const int Sides = 36;
        private readonly Transform _transform = new Transform();
        private Dictionary<string, Edge> _sharedEdges;
        private int _loopsBuiltFor = -1;

        /// <summary>
        /// The body's frame, relative to its part.
        /// </summary>
        public Transform Transform
        {
            get { return _transform; }
        }

        /// <summary>
        /// The part the body belongs to, or null.
        /// </summary>
        public ProjectObject Parent { get; internal set; }

        public Color Color { get; set; }

        /// <summary>
        /// The body as one shell of its faces and wires.
        /// </summary>
        public Shell[] Shells
        {
            get { return new[] { new Shell(this) }; }
        }

        /// <summary>
        /// A copy with its own faces, wires and edges, in the same place.
        /// </summary>
        public Body Copy()
        {
            Body copy = new Body { Name = Name, Color = Color };
            copy.Transform.Matrix = _transform.Matrix;
            foreach (Face face in Faces)
            {
                copy.Faces.Add(new Face(face.Vertices));
            }
            foreach (Wire wire in Wires)
            {
                Wire copied = new Wire();
                foreach (Coedge coedge in wire.Coedges)
                {
                    copied.Add(coedge.Edge.Transformed(Matrix4.Identity), coedge.Reversed);
                }
                copy.Wires.Add(copied);
            }
            return copy;
        }

        /// <summary>
        /// The line from one point to another.
        /// </summary>
        public static Body CreateLine(Vector3 startPoint, Vector3 endPoint)
        {
            Wire wire = new Wire();
            wire.Add(new Edge(startPoint, endPoint), false);
            return WireBody(wire);
        }

        /// <summary>
        /// A spline through the points, held as the polyline through them.
        /// </summary>
        public static Body CreateSpline(Vector3[] points, double tolerance)
        {
            Wire wire = new Wire();
            wire.Add(new Edge(new List<Vector3>(points)), false);
            return WireBody(wire);
        }

        /// <summary>
        /// A rectangle of a width along x and a height along y from the origin of a frame.
        /// </summary>
        public static Body CreateSurfaceRectangle(Matrix4 frame, double width, double height)
        {
            return CreateSurfacePolygon(new[]
            {
                frame.MultiplyPoint(Vector3.ZeroVector), frame.MultiplyPoint(new Vector3(width, 0, 0)),
                frame.MultiplyPoint(new Vector3(width, height, 0)), frame.MultiplyPoint(new Vector3(0, height, 0))
            });
        }

        /// <summary>
        /// A cylinder of a radius standing a height along the z axis of a frame.
        /// </summary>
        public static Body CreateSolidCylinder(Matrix4 frame, double radius, double height)
        {
            return Revolve(frame, new[] { new Vector3(0, 0, 0), new Vector3(radius, 0, 0), new Vector3(radius, 0, height), new Vector3(0, 0, height) }, Sides);
        }

        /// <summary>
        /// A cone on a base of a radius in the xy plane of a frame, its tip a height up its z axis.
        /// </summary>
        public static Body CreateSolidCone(Matrix4 frame, double radius, double height)
        {
            return Revolve(frame, new[] { new Vector3(0, 0, 0), new Vector3(radius, 0, 0), new Vector3(0, 0, height) }, Sides);
        }

        /// <summary>
        /// A sphere of a radius about a point.
        /// </summary>
        public static Body CreateSolidSphere(Vector3 center, double radius)
        {
            List<Vector3> profile = new List<Vector3>();
            for (int i = 0; i <= 12; i++)
            {
                double a = System.Math.PI * i / 12 - System.Math.PI / 2;
                profile.Add(new Vector3(radius * System.Math.Cos(a), 0, radius * System.Math.Sin(a)));
            }
            return Revolve(new Matrix4(center), profile.ToArray(), 24);
        }

        /// <summary>
        /// A body of one face, a copy of a face placed in its part's frame.
        /// </summary>
        public static Body CreateFromFace(Face face)
        {
            Matrix4 m = face.Body == null ? Matrix4.Identity : face.Body.Transform.Matrix;
            return CreateSurfacePolygon(face.Vertices.ConvertAll(m.MultiplyPoint).ToArray());
        }

        /// <summary>
        /// The curve of a face along its first parameter at a value of its second, in the face
        /// body's frame; null when it misses the face.
        /// </summary>
        public static Body CreateParametricCurveU(Face face, double v)
        {
            ParameterRange range = new ParameterRange();
            face.GetURange(ref range);
            return CurveBody(face.Clip(new List<Vector3> { face.FromUV(range.Start - 1, v), face.FromUV(range.End + 1, v) }));
        }

        /// <summary>
        /// The curve of a face along its second parameter at a value of its first, in the face
        /// body's frame; null when it misses the face.
        /// </summary>
        public static Body CreateParametricCurveV(Face face, double u)
        {
            ParameterRange range = new ParameterRange();
            face.GetVRange(ref range);
            return CurveBody(face.Clip(new List<Vector3> { face.FromUV(u, range.Start - 1), face.FromUV(u, range.End + 1) }));
        }

        /// <summary>
        /// Where two faces cross, in the world; null when their planes are parallel or the line
        /// misses a face.
        /// </summary>
        public static Body CreateIntersectionCurve(Face face1, Face face2)
        {
            Vector3 n1 = face1.World.MultiplyVector(face1.LocalNormal), n2 = face2.World.MultiplyVector(face2.LocalNormal);
            Vector3 direction = n1.Cross(n2);
            if (direction.Length() < 1e-9)
                return null;
            direction.Normalize();
            Vector3 p1 = face1.World.MultiplyPoint(face1.Vertices[0]), p2 = face2.World.MultiplyPoint(face2.Vertices[0]);
            double d1 = n1.Dot(p1), d2 = n2.Dot(p2), n12 = n1.Dot(n2);
            double det = 1 - n12 * n12;
            Vector3 onLine = n1 * ((d1 - d2 * n12) / det) + n2 * ((d2 - d1 * n12) / det);
            double min = double.MaxValue, max = double.MinValue;
            foreach (Face face in new[] { face1, face2 })
            {
                foreach (Vector3 p in face.Vertices)
                {
                    double s = (face.World.MultiplyPoint(p) - onLine).Dot(direction);
                    min = System.Math.Min(min, s);
                    max = System.Math.Max(max, s);
                }
            }
            List<Vector3> line = new List<Vector3> { onLine + direction * (min - 1), onLine + direction * (max + 1) };
            List<List<Vector3>> pieces = new List<List<Vector3>>();
            foreach (List<Vector3> piece in ClipWorld(line, face1))
            {
                pieces.AddRange(ClipWorld(piece, face2));
            }
            return CurveBody(pieces);
        }

        /// <summary>
        /// Projects curves along a direction onto the faces of bodies; the pieces that land on a
        /// face, in the world.
        /// </summary>
        public static Body[] ProjectCurve(Wire[] curves, Body[] bodies, Vector3 direction)
        {
            List<List<Vector3>> pieces = new List<List<Vector3>>();
            foreach (Wire wire in curves)
            {
                List<Vector3> points = wire.WorldPoints();
                foreach (Body body in bodies)
                {
                    foreach (Face face in body.Faces)
                    {
                        Vector3 n = face.World.MultiplyVector(face.LocalNormal);
                        Vector3 p0 = face.World.MultiplyPoint(face.Vertices[0]);
                        if (System.Math.Abs(direction.Dot(n)) < 1e-9)
                            continue;
                        List<Vector3> projected = points.ConvertAll(p => p + direction * ((p0 - p).Dot(n) / direction.Dot(n)));
                        pieces.AddRange(ClipWorld(projected, face));
                    }
                }
            }
            Body result = CurveBody(pieces);
            return result == null ? new Body[0] : new[] { result };
        }

        /// <summary>
        /// Sweeps a curve along a vector, or along a path wire when one is given (see the face
        /// form); the curve is taken as closed.
        /// </summary>
        public static Body[] Extrude(Wire profile, Vector3 direction, Wire path, SweepOptions options)
        {
            List<Vector3> points = profile.WorldPoints();
            if (points.Count > 1 && points[0].AlmostEquals(points[points.Count - 1]))
                points.RemoveAt(points.Count - 1);
            return Extrude(new Face(points), direction, path, options);
        }

        /// <summary>
        /// A wire's curve without the edges of a section, in pieces, in the world.
        /// </summary>
        public static Body[] TrimCurve(Wire wire, CurveSection section)
        {
            Matrix4 m = wire.Body == null ? Matrix4.Identity : wire.Body.Transform.GlobalMatrix;
            List<Body> bodies = new List<Body>();
            Wire piece = null;
            foreach (Coedge coedge in wire.Coedges)
            {
                if (System.Array.IndexOf(section.Edges, coedge.Edge) >= 0)
                {
                    piece = null;
                    continue;
                }
                if (piece == null)
                {
                    piece = new Wire();
                    bodies.Add(WireBody(piece));
                }
                piece.Add(coedge.Edge.Transformed(m), coedge.Reversed);
            }
            return bodies.ToArray();
        }

        /// <summary>
        /// Joins curves that meet end to end into as few wires as can be, in the world.
        /// </summary>
        public static Body[] JoinCurves(Wire[] curves)
        {
            return JoinCurves(curves, 1e-6);
        }

        /// <summary>
        /// Joins curves whose ends lie within a tolerance into as few wires as can be, in the world.
        /// </summary>
        public static Body[] JoinCurves(Wire[] curves, double tolerance)
        {
            List<Wire> pieces = new List<Wire>();
            List<Wire> seen = new List<Wire>();
            foreach (Wire wire in curves)
            {
                if (seen.Contains(wire))
                    continue;
                seen.Add(wire);
                Matrix4 m = wire.Body == null ? Matrix4.Identity : wire.Body.Transform.GlobalMatrix;
                Wire piece = new Wire();
                foreach (Coedge coedge in wire.Coedges)
                {
                    piece.Add(coedge.Edge.Transformed(m), coedge.Reversed);
                }
                pieces.Add(piece);
            }
            return Chain(pieces, tolerance);
        }

        /// <summary>
        /// Joins edges whose ends lie within a tolerance into wires, in their part's frame.
        /// </summary>
        public static Body[] JoinEdges(Edge[] edges, double tolerance)
        {
            List<Wire> pieces = new List<Wire>();
            List<Edge> seen = new List<Edge>();
            foreach (Edge edge in edges)
            {
                if (seen.Contains(edge))
                    continue;
                seen.Add(edge);
                Wire piece = new Wire();
                piece.Add(edge.Transformed(edge.Body == null ? Matrix4.Identity : edge.Body.Transform.Matrix), false);
                pieces.Add(piece);
            }
            return Chain(pieces, tolerance);
        }

        /// <summary>
        /// Gives the faces and wires a back link to this body and the faces their shared edges,
        /// once for each set of faces.
        /// </summary>
        internal void BuildLoops()
        {
            int stamp = _faces.Count;
            foreach (Face face in _faces)
            {
                stamp = stamp * 31 + face.Vertices.Count;
            }
            if (stamp == _loopsBuiltFor)
                return;
            _loopsBuiltFor = stamp;
            _sharedEdges = new Dictionary<string, Edge>();
            foreach (Face face in _faces)
            {
                face.Body = this;
                face.LoopOf(_sharedEdges);
            }
        }

        /// <summary>
        /// Sets the back links of the faces and wires to this body.
        /// </summary>
        private void Bind()
        {
            foreach (Face face in _faces)
            {
                face.Body = this;
            }
            foreach (Wire wire in _wires)
            {
                wire.Body = this;
            }
        }

        private static List<List<Vector3>> ClipWorld(List<Vector3> points, Face face)
        {
            Matrix4 world = face.World, back = world.Inverse();
            List<List<Vector3>> pieces = face.Clip(points.ConvertAll(back.MultiplyPoint));
            return pieces.ConvertAll(piece => piece.ConvertAll(world.MultiplyPoint));
        }

        /// <summary>
        /// A body of one wire a piece: a line for two points, else a polyline spline; null for none.
        /// </summary>
        private static Body CurveBody(List<List<Vector3>> pieces)
        {
            if (pieces.Count == 0)
                return null;
            Body body = new Body();
            foreach (List<Vector3> piece in pieces)
            {
                Wire wire = new Wire();
                wire.Add(piece.Count == 2 ? new Edge(piece[0], piece[1]) : new Edge(piece), false);
                body.Wires.Add(wire);
            }
            return body;
        }

        /// <summary>
        /// Chains wires end to end (turning them as needed) into one body a chain.
        /// </summary>
        private static Body[] Chain(List<Wire> pieces, double tolerance)
        {
            List<Body> bodies = new List<Body>();
            while (pieces.Count > 0)
            {
                Wire chain = pieces[0];
                pieces.RemoveAt(0);
                bool grown = true;
                while (grown)
                {
                    grown = false;
                    foreach (Wire piece in pieces)
                    {
                        Vector3 start = chain.StartVertex.Position, end = chain.EndVertex.Position;
                        Vector3 pieceStart = piece.StartVertex.Position, pieceEnd = piece.EndVertex.Position;
                        bool atEnd = end.Distance(pieceStart) <= tolerance || end.Distance(pieceEnd) <= tolerance;
                        bool atStart = start.Distance(pieceEnd) <= tolerance || start.Distance(pieceStart) <= tolerance;
                        if (!atEnd && !atStart)
                            continue;
                        if ((atEnd && end.Distance(pieceStart) > tolerance) || (!atEnd && start.Distance(pieceEnd) > tolerance))
                            piece.ReverseDirection();
                        Wire joined = atEnd ? chain : piece;
                        foreach (Coedge coedge in (atEnd ? piece : chain).Coedges)
                        {
                            joined.Add(coedge.Edge, coedge.Reversed);
                        }
                        chain = joined;
                        pieces.Remove(piece);
                        grown = true;
                        break;
                    }
                }
                bodies.Add(WireBody(chain));
            }
            return bodies.ToArray();
        }

        /// <summary>
        /// Turns a profile in the xz plane of a frame about its z axis into the faces of a solid.
        /// </summary>
        private static Body Revolve(Matrix4 frame, Vector3[] profile, int sides)
        {
            Body body = new Body();
            for (int k = 0; k < sides; k++)
            {
                Matrix4 a = frame, b = frame;
                a.Rotate(frame.Translation, frame.GetAxisVector(Axis.Z), 2 * System.Math.PI * k / sides);
                b.Rotate(frame.Translation, frame.GetAxisVector(Axis.Z), 2 * System.Math.PI * (k + 1) / sides);
                for (int i = 1; i < profile.Length; i++)
                {
                    List<Vector3> corners = new List<Vector3>();
                    foreach (Vector3 p in new[]
                    {
                        a.MultiplyPoint(profile[i - 1]), b.MultiplyPoint(profile[i - 1]),
                        b.MultiplyPoint(profile[i]), a.MultiplyPoint(profile[i])
                    })
                    {
                        if (!corners.Exists(q => q.AlmostEquals(p)))
                            corners.Add(p);
                    }
                    if (corners.Count > 2)
                        body.Faces.Add(new Face(corners));
                }
            }
            return body;
        }
    }
}
