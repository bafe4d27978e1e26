// Stand-in for the host's API (geometry: bodies, faces, wires and edges), written from the add-in's
// callers. A plain model: edges are line segments, circular arcs or splines held as polylines
// (Topology.cs), wires are chains of edges,
// faces are planar polygons, and solids are the faces of a profile swept along a wire. Booleans,
// which a plain model cannot do, keep the pieces as they are (see Cut2 and Join).
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// Options of a sweep.
    /// </summary>
    public class SweepOptions
    {
        /// <summary>
        /// Whether the sweep is closed with the start and end faces into a solid.
        /// </summary>
        public bool MakeSolid { get; set; }
    }

    /// <summary>
    /// A curve piece: a line segment from Start to End, or an arc turning Start by Sweep radians
    /// about Normal through Center.
    /// </summary>
    public partial class Edge
    {
        internal Edge(Vector3 start, Vector3 end)
        {
            Start = start;
            End = end;
        }

        internal Edge(Vector3 center, Vector3 normal, Vector3 start, double sweep)
        {
            Center = center;
            Normal = normal.Normal();
            Sweep = sweep;
            Start = start;
            End = PointAt(1);
        }

        internal Vector3 Start { get; private set; }

        internal Vector3 End { get; private set; }

        internal Vector3 Center { get; private set; }

        internal Vector3 Normal { get; private set; }

        /// <summary>
        /// The arc's angle in radians; 0 for a line segment.
        /// </summary>
        internal double Sweep { get; private set; }

        /// <summary>
        /// Pieces the edge is cut into when it is sampled: one for a line, one per 5 degrees of arc.
        /// </summary>
        internal int Segments
        {
            get { return Points != null ? Points.Count - 1 : Sweep == 0 ? 1 : (int)System.Math.Ceiling(System.Math.Abs(Sweep) / (System.Math.PI / 36) - 1e-9); }
        }

        /// <summary>
        /// The point at a fraction (0 to 1) of the edge.
        /// </summary>
        internal Vector3 PointAt(double fraction)
        {
            if (Points != null)
            {
                return PolylineAt(fraction);
            }
            if (Sweep == 0)
            {
                return Start + (End - Start) * fraction;
            }
            return MotionAt(fraction).MultiplyPoint(Start);
        }

        /// <summary>
        /// The rigid motion that carries the start of the edge to the point at a fraction.
        /// </summary>
        internal Matrix4 MotionAt(double fraction)
        {
            Matrix4 m = Matrix4.Identity;
            if (Sweep == 0)
            {
                m.Translation = (End - Start) * fraction;
            }
            else
            {
                m.Rotate(Center, Normal, Sweep * fraction);
            }
            return m;
        }
    }

    /// <summary>
    /// A chain of edges.
    /// </summary>
    public partial class Wire
    {
        private readonly List<Edge> _edges = new List<Edge>();

        internal List<Edge> Edges
        {
            get { return _edges; }
        }

        /// <summary>
        /// The points of the chain, arcs sampled, without repeating shared ends.
        /// </summary>
        internal List<Vector3> Sample()
        {
            List<Vector3> points = new List<Vector3>();
            foreach (Edge edge in _edges)
            {
                int n = edge.Segments;
                for (int i = points.Count == 0 ? 0 : 1; i <= n; i++)
                {
                    points.Add(edge.PointAt((double)i / n));
                }
            }
            return points;
        }
    }

    /// <summary>
    /// A planar face bounded by a polygon.
    /// </summary>
    public partial class Face
    {
        private readonly List<Vector3> _vertices;

        internal Face(IEnumerable<Vector3> vertices)
        {
            _vertices = new List<Vector3>(vertices);
        }

        /// <summary>
        /// The corners of the boundary, in order; the last joins the first.
        /// </summary>
        internal List<Vector3> Vertices
        {
            get { return _vertices; }
        }
    }

    /// <summary>
    /// A body: wires, faces, or the closed set of faces of a solid.
    /// </summary>
    public partial class Body
    {
        private readonly List<Wire> _wires = new List<Wire>();
        private readonly List<Face> _faces = new List<Face>();

        /// <summary>
        /// The name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The wires.
        /// </summary>
        public List<Wire> Wires
        {
            get
            {
                Bind();
                return _wires;
            }
        }

        /// <summary>
        /// The faces.
        /// </summary>
        public List<Face> Faces
        {
            get
            {
                Bind();
                return _faces;
            }
        }

        /// <summary>
        /// A wire body of line segments through the points.
        /// </summary>
        public static Body CreatePolyLine(Vector3[] points)
        {
            Wire wire = new Wire();
            for (int i = 1; i < points.Length; i++)
            {
                wire.Edges.Add(new Edge(points[i - 1], points[i]));
            }
            return WireBody(wire);
        }

        /// <summary>
        /// A full circle about the z axis of a frame, starting on its x axis.
        /// </summary>
        public static Body CreateCircle(Matrix4 frame, double radius)
        {
            Wire wire = new Wire();
            wire.Edges.Add(new Edge(frame.Translation, frame.GetAxisVector(Axis.Z),
                frame.MultiplyPoint(new Vector3(radius, 0, 0)), 2 * System.Math.PI));
            return WireBody(wire);
        }

        /// <summary>
        /// The arc from a start point through a middle point to an end point.
        /// </summary>
        public static Body CreateArc(Vector3 startPoint, Vector3 endPoint, Vector3 middlePoint)
        {
            Vector3 a = middlePoint - startPoint;
            Vector3 b = endPoint - startPoint;
            Vector3 n = a.Cross(b);
            Vector3 center = startPoint + (b * a.Dot(a) - a * b.Dot(b)).Cross(n) / (2 * n.Dot(n));
            Vector3 normal = n.Normal();
            Vector3 fromStart = startPoint - center;
            Vector3 toEnd = endPoint - center;
            double sweep = System.Math.Atan2(fromStart.Cross(toEnd).Dot(normal), fromStart.Dot(toEnd));
            if (sweep < 0)
            {
                sweep += 2 * System.Math.PI;
            }
            Wire wire = new Wire();
            wire.Edges.Add(new Edge(center, normal, startPoint, sweep));
            return WireBody(wire);
        }

        /// <summary>
        /// A planar face bounded by the polygon through the points.
        /// </summary>
        public static Body CreateSurfacePolygon(Vector3[] points)
        {
            Body body = new Body();
            body.Faces.Add(new Face(points));
            return body;
        }

        /// <summary>
        /// A planar face bounded by a closed wire (the wire's ends are joined).
        /// </summary>
        public static Body CreateSurfaceFromCurve(Wire wire)
        {
            List<Vector3> points = wire.Sample();
            if (points.Count > 1 && points[0].AlmostEquals(points[points.Count - 1]))
            {
                points.RemoveAt(points.Count - 1);
            }
            return CreateSurfacePolygon(points.ToArray());
        }

        /// <summary>
        /// Sweeps a face along a path wire, or along a vector when the path is null: the face is
        /// carried along by the path's motion (a turn about an arc's axis, a shift along a line),
        /// leaving a side face for each boundary side and sample step.
        /// </summary>
        public static Body[] Extrude(Face face, Vector3 direction, Wire path, SweepOptions options)
        {
            List<Matrix4> steps = new List<Matrix4> { Matrix4.Identity };
            List<Edge> edges = path != null ? path.Edges : new List<Edge> { new Edge(Vector3.ZeroVector, direction) };
            foreach (Edge edge in edges)
            {
                Matrix4 before = steps[steps.Count - 1];
                int n = edge.Segments;
                for (int i = 1; i <= n; i++)
                {
                    steps.Add(edge.MotionAt((double)i / n).Multiply(before));
                }
            }
            Body body = new Body();
            // The profile is turned to face the way it is swept, so that the faces point out.
            List<Vector3> profile = new List<Vector3>(face.Vertices);
            Vector3 normal = face.LocalNormal;
            if (profile.ConvertAll(p => normal.Dot(steps[1].MultiplyPoint(p) - p)).Sum() < 0)
                profile.Reverse();
            for (int s = 1; s < steps.Count; s++)
            {
                for (int i = 0; i < profile.Count; i++)
                {
                    Vector3 p = profile[i];
                    Vector3 q = profile[(i + 1) % profile.Count];
                    body.Faces.Add(new Face(new[]
                    {
                        steps[s - 1].MultiplyPoint(p), steps[s - 1].MultiplyPoint(q),
                        steps[s].MultiplyPoint(q), steps[s].MultiplyPoint(p)
                    }));
                }
            }
            if (options != null && options.MakeSolid)
            {
                Matrix4 last = steps[steps.Count - 1];
                body.Faces.Add(new Face(profile.AsEnumerable().Reverse()));
                body.Faces.Add(new Face(profile.ConvertAll(last.MultiplyPoint)));
            }
            return new[] { body };
        }

        /// <summary>
        /// Cuts this body with another. The plain model cannot cut: it gives this body's piece as
        /// it is.
        /// </summary>
        public Body[] Cut2(Body tool)
        {
            return new[] { this };
        }

        /// <summary>
        /// Unites this body with another. The plain model cannot merge volumes: the result holds the
        /// faces and wires of both.
        /// </summary>
        public Body[] Join(Body other, bool keepOriginals)
        {
            Body joined = new Body { Name = Name };
            joined.Faces.AddRange(_faces);
            joined.Faces.AddRange(other.Faces);
            joined.Wires.AddRange(_wires);
            joined.Wires.AddRange(other.Wires);
            return new[] { joined };
        }

        /// <summary>
        /// The points that bound the body: face corners and sampled wire points.
        /// </summary>
        internal IEnumerable<Vector3> Points()
        {
            foreach (Face face in _faces)
            {
                foreach (Vector3 p in face.Vertices)
                {
                    yield return p;
                }
            }
            foreach (Wire wire in _wires)
            {
                foreach (Vector3 p in wire.Sample())
                {
                    yield return p;
                }
            }
        }

        private static Body WireBody(Wire wire)
        {
            Body body = new Body();
            body.Wires.Add(wire);
            return body;
        }
    }
}
