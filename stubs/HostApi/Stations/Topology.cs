// Stand-in for the host's API (the topology of the plain geometry model of Geometry.cs: vertices,
// coedges, loops and shells, and the curve and face queries), written from the add-in's callers.
// Edges are lines, circular arcs or splines held as polylines. A line's and a spline's parameter
// is the length from its start, an arc's the angle turned from its start. Edge and wire queries
// use the body's own frame; face queries take and give points in the world.
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// Kind of edge.
    /// </summary>
    public enum EdgeType
    {
        Line,
        Circular,
        Spline
    }

    /// <summary>
    /// The parameter range of a curve or surface.
    /// </summary>
    public class ParameterRange
    {
        public double Start { get; set; }

        public double End { get; set; }
    }

    /// <summary>
    /// A section of a curve: the edges it is made of.
    /// </summary>
    public class CurveSection
    {
        public CurveSection(Edge[] edges, Vector3 startPoint, Vector3 endPoint)
        {
            Edges = edges;
        }

        internal Edge[] Edges { get; private set; }
    }

    /// <summary>
    /// An end point of an edge.
    /// </summary>
    public class Vertex
    {
        internal Vertex(Vector3 position)
        {
            Position = position;
        }

        /// <summary>
        /// The point, in the body's frame.
        /// </summary>
        public Vector3 Position { get; private set; }
    }

    /// <summary>
    /// An edge as used by a wire or a face loop, in the direction of the wire or loop.
    /// </summary>
    public class Coedge
    {
        internal Coedge(Edge edge, bool reversed)
        {
            Edge = edge;
            Reversed = reversed;
        }

        public Edge Edge { get; private set; }

        /// <summary>
        /// Whether the coedge runs against its edge.
        /// </summary>
        public bool Reversed { get; internal set; }

        public Body Body
        {
            get { return Edge.Body; }
        }

        public Vertex StartVertex
        {
            get { return Reversed ? Edge.EndVertex : Edge.StartVertex; }
        }

        public Vertex EndVertex
        {
            get { return Reversed ? Edge.StartVertex : Edge.EndVertex; }
        }
    }

    /// <summary>
    /// A closed chain of coedges that bounds a face.
    /// </summary>
    public class Loop
    {
        private readonly List<Coedge> _coedges = new List<Coedge>();

        public List<Coedge> Coedges
        {
            get { return _coedges; }
        }
    }

    /// <summary>
    /// The faces and wires of a body.
    /// </summary>
    public class Shell
    {
        private readonly Body _body;

        internal Shell(Body body)
        {
            _body = body;
        }

        public List<Face> Faces
        {
            get { return _body.Faces; }
        }

        public List<Wire> Wires
        {
            get { return _body.Wires; }
        }
    }

    public partial class Edge
    {
        private Vertex _startVertex;
        private Vertex _endVertex;

        /// <summary>
        /// A spline through the points, held as the polyline through them.
        /// </summary>
        internal Edge(List<Vector3> points)
        {
            Points = points;
            Start = points[0];
            End = points[points.Count - 1];
        }

        /// <summary>
        /// The points of a spline; null for a line or an arc.
        /// </summary>
        internal List<Vector3> Points { get; private set; }

        /// <summary>
        /// The body the edge belongs to.
        /// </summary>
        public Body Body { get; internal set; }

        public EdgeType EdgeType
        {
            get { return Points != null ? EdgeType.Spline : Sweep != 0 ? EdgeType.Circular : EdgeType.Line; }
        }

        public Vertex StartVertex
        {
            get { return _startVertex ?? (_startVertex = new Vertex(Start)); }
        }

        public Vertex EndVertex
        {
            get { return _endVertex ?? (_endVertex = new Vertex(End)); }
        }

        /// <summary>
        /// An arc's centre, in the frame the body is placed in.
        /// </summary>
        public Vector3 CenterPoint
        {
            get { return Body == null ? Center : Body.Transform.Matrix.MultiplyPoint(Center); }
        }

        public double Length
        {
            get { return GetLengthAtParameter(ParameterEnd); }
        }

        private double Radius
        {
            get { return Start.Distance(Center); }
        }

        /// <summary>
        /// The parameter at the end of the edge: its length, or an arc's angle.
        /// </summary>
        private double ParameterEnd
        {
            get
            {
                if (EdgeType == EdgeType.Circular)
                    return System.Math.Abs(Sweep);
                if (Points == null)
                    return Start.Distance(End);
                double length = 0;
                for (int i = 1; i < Points.Count; i++)
                {
                    length += Points[i - 1].Distance(Points[i]);
                }
                return length;
            }
        }

        public bool GetParameterRange(ref ParameterRange range)
        {
            range = new ParameterRange { Start = 0, End = ParameterEnd };
            return true;
        }

        public Vector3 GetPointAtParameter(double parameter)
        {
            double end = ParameterEnd;
            return PointAt(end == 0 ? 0 : parameter / end);
        }

        public double GetLengthAtParameter(double parameter)
        {
            return EdgeType == EdgeType.Circular ? Radius * parameter : parameter;
        }

        /// <summary>
        /// The parameter of the point of the curve nearest to a point; for an arc the angle from
        /// its start, from -pi to pi.
        /// </summary>
        public double GetParameterAtPoint(Vector3 point)
        {
            if (EdgeType == EdgeType.Circular)
            {
                Vector3 axis = Sweep < 0 ? -Normal : Normal;
                Vector3 a = Start - Center;
                Vector3 b = point - Center;
                return System.Math.Atan2(a.Cross(b).Dot(axis), a.Dot(b));
            }
            List<Vector3> points = Points ?? new List<Vector3> { Start, End };
            double best = double.MaxValue, result = 0, length = 0;
            for (int i = 1; i < points.Count; i++)
            {
                Vector3 d = points[i] - points[i - 1];
                double segment = d.Length();
                double s = segment == 0 ? 0 : (point - points[i - 1]).Dot(d) / segment;
                s = System.Math.Max(0, System.Math.Min(segment, s));
                double distance = (points[i - 1] + d * (segment == 0 ? 0 : s / segment)).Distance(point);
                if (distance < best)
                {
                    best = distance;
                    result = length + s;
                }
                length += segment;
            }
            return result;
        }

        /// <summary>
        /// The unit direction of the edge at a parameter.
        /// </summary>
        public Vector3 GetTangent(double parameter)
        {
            if (EdgeType == EdgeType.Circular)
            {
                Vector3 axis = Sweep < 0 ? -Normal : Normal;
                return axis.Cross(GetPointAtParameter(parameter) - Center).Normal();
            }
            double end = ParameterEnd;
            double h = System.Math.Max(end * 1e-6, 1e-9);
            double a = System.Math.Max(0, System.Math.Min(end - h, parameter - h / 2));
            return (GetPointAtParameter(a + h) - GetPointAtParameter(a)).Normal();
        }

        /// <summary>
        /// The unit direction of the edge at the point of it nearest to a point.
        /// </summary>
        public Vector3 GetTangent(Vector3 point)
        {
            return GetTangent(GetParameterAtPoint(point));
        }

        /// <summary>
        /// The curvature vector at a parameter: towards an arc's centre, of length 1/radius; zero
        /// for lines and polylines.
        /// </summary>
        public Vector3 GetCurvature(double parameter)
        {
            if (EdgeType != EdgeType.Circular)
                return Vector3.ZeroVector;
            Vector3 toCenter = Center - GetPointAtParameter(parameter);
            return toCenter / toCenter.Dot(toCenter);
        }

        /// <summary>
        /// Points of the edge between two parameters, in rising parameter order, so that no piece
        /// is longer than maxLength, turns more than maxAngle or strays more than tolerance from
        /// the curve (a limit of 0 or less is no limit).
        /// </summary>
        public void Facet(double startParameter, double endParameter, double tolerance, double maxLength,
            double maxAngle, out Vector3[] points, out double[] parameters)
        {
            double from = System.Math.Min(startParameter, endParameter);
            double to = System.Math.Max(startParameter, endParameter);
            List<double> breaks = new List<double> { from };
            if (Points != null)
            {
                double length = 0;
                for (int i = 1; i < Points.Count; i++)
                {
                    length += Points[i - 1].Distance(Points[i]);
                    if (length > from && length < to)
                        breaks.Add(length);
                }
            }
            breaks.Add(to);
            double step = double.MaxValue;
            if (maxLength > 0)
                step = maxLength / GetLengthAtParameter(1);
            if (EdgeType == EdgeType.Circular)
            {
                if (tolerance > 0 && tolerance < Radius)
                    step = System.Math.Min(step, 2 * System.Math.Acos(1 - tolerance / Radius));
                if (maxAngle > 0)
                    step = System.Math.Min(step, maxAngle);
            }
            List<double> result = new List<double> { from };
            for (int i = 1; i < breaks.Count; i++)
            {
                double span = breaks[i] - breaks[i - 1];
                int n = System.Math.Max(1, (int)System.Math.Ceiling(span / step - 1e-9));
                for (int k = 1; k <= n; k++)
                {
                    result.Add(breaks[i - 1] + span * k / n);
                }
            }
            parameters = result.ToArray();
            points = result.ConvertAll(GetPointAtParameter).ToArray();
        }

        /// <summary>
        /// A copy of the edge moved by a frame.
        /// </summary>
        internal Edge Transformed(Matrix4 m)
        {
            if (Points != null)
                return new Edge(Points.ConvertAll(m.MultiplyPoint));
            if (Sweep != 0)
                return new Edge(m.MultiplyPoint(Center), m.MultiplyVector(Normal), m.MultiplyPoint(Start), Sweep);
            return new Edge(m.MultiplyPoint(Start), m.MultiplyPoint(End));
        }

        /// <summary>
        /// The point at a fraction of a spline's length.
        /// </summary>
        private Vector3 PolylineAt(double fraction)
        {
            double rest = fraction * ParameterEnd;
            for (int i = 1; i < Points.Count; i++)
            {
                double segment = Points[i - 1].Distance(Points[i]);
                if (rest <= segment || i == Points.Count - 1)
                    return Points[i - 1] + (Points[i] - Points[i - 1]) * (segment == 0 ? 0 : rest / segment);
                rest -= segment;
            }
            return Start;
        }
    }

    public partial class Wire
    {
        private List<Coedge> _coedges;

        /// <summary>
        /// The body the wire belongs to.
        /// </summary>
        public Body Body { get; internal set; }

        /// <summary>
        /// The coedges, in the wire's direction.
        /// </summary>
        public List<Coedge> Coedges
        {
            get
            {
                if (_coedges == null || _coedges.Count != _edges.Count)
                    _coedges = _edges.ConvertAll(edge => new Coedge(edge, false));
                foreach (Edge edge in _edges)
                {
                    edge.Body = Body;
                }
                return _coedges;
            }
        }

        public Edge[] GetEdges()
        {
            return Coedges.ConvertAll(coedge => coedge.Edge).ToArray();
        }

        public Vertex StartVertex
        {
            get { return Coedges[0].StartVertex; }
        }

        public Vertex EndVertex
        {
            get { return Coedges[Coedges.Count - 1].EndVertex; }
        }

        /// <summary>
        /// Whether the wire ends where it starts.
        /// </summary>
        public bool Closed
        {
            get { return StartVertex.Position.AlmostEquals(EndVertex.Position); }
        }

        public double Length
        {
            get
            {
                double length = 0;
                foreach (Edge edge in _edges)
                {
                    length += edge.Length;
                }
                return length;
            }
        }

        /// <summary>
        /// Turns the wire to run the other way.
        /// </summary>
        public void ReverseDirection()
        {
            List<Coedge> coedges = Coedges;
            coedges.Reverse();
            _edges.Reverse();
            foreach (Coedge coedge in coedges)
            {
                coedge.Reversed = !coedge.Reversed;
            }
        }

        /// <summary>
        /// Adds an edge at the end, run forwards or backwards.
        /// </summary>
        internal void Add(Edge edge, bool reversed)
        {
            List<Coedge> coedges = Coedges;
            _edges.Add(edge);
            coedges.Add(new Coedge(edge, reversed));
        }

        /// <summary>
        /// The points of the wire in its direction, arcs sampled, in the world.
        /// </summary>
        internal List<Vector3> WorldPoints()
        {
            Matrix4 m = Body == null ? Matrix4.Identity : Body.Transform.GlobalMatrix;
            List<Vector3> points = new List<Vector3>();
            foreach (Coedge coedge in Coedges)
            {
                Edge edge = coedge.Edge;
                int n = edge.Points != null ? edge.Points.Count - 1 : edge.Segments;
                for (int i = points.Count == 0 ? 0 : 1; i <= n; i++)
                {
                    double f = (double)i / n;
                    Vector3 p = edge.Points != null ? edge.Points[coedge.Reversed ? n - i : i] : edge.PointAt(coedge.Reversed ? 1 - f : f);
                    points.Add(m.MultiplyPoint(p));
                }
            }
            return points;
        }
    }

    public partial class Face
    {
        private Loop[] _loops;

        /// <summary>
        /// The body the face belongs to.
        /// </summary>
        public Body Body { get; internal set; }

        /// <summary>
        /// The boundary loop; its edges are shared with the faces next to it.
        /// </summary>
        public Loop[] Loops
        {
            get
            {
                if (Body != null)
                    Body.BuildLoops();
                if (_loops == null)
                    _loops = new[] { LoopOf(null) };
                return _loops;
            }
        }

        public Edge[] GetEdges()
        {
            List<Edge> edges = new List<Edge>();
            foreach (Coedge coedge in Loops[0].Coedges)
            {
                edges.Add(coedge.Edge);
            }
            return edges.ToArray();
        }

        /// <summary>
        /// The range of the first surface parameter: along the face's first side, from its first
        /// corner.
        /// </summary>
        public bool GetURange(ref ParameterRange range)
        {
            return GetRange(0, ref range);
        }

        /// <summary>
        /// The range of the second surface parameter: across the face's first side.
        /// </summary>
        public bool GetVRange(ref ParameterRange range)
        {
            return GetRange(1, ref range);
        }

        /// <summary>
        /// The mean of the corners, in the world.
        /// </summary>
        public bool GetCenterPoint(ref Vector3 point)
        {
            Vector3 sum = Vector3.ZeroVector;
            foreach (Vector3 p in _vertices)
            {
                sum += p;
            }
            point = World.MultiplyPoint(sum / _vertices.Count);
            return true;
        }

        /// <summary>
        /// The point of the face nearest to a world point, and the face's normal, in the world.
        /// </summary>
        public bool GetNormalToSurface(Vector3 point, ref Vector3 closestPoint, ref Vector3 normal)
        {
            Matrix4 world = World;
            Vector3 local = world.Inverse().MultiplyPoint(point);
            Vector3 n = LocalNormal;
            Vector3 onPlane = local - n * (local - _vertices[0]).Dot(n);
            Vector3 closest = onPlane;
            if (!Inside(To2D(onPlane)))
            {
                double best = double.MaxValue;
                for (int i = 0; i < _vertices.Count; i++)
                {
                    Vector3 a = _vertices[i], d = _vertices[(i + 1) % _vertices.Count] - a;
                    double s = d.Dot(d) == 0 ? 0 : System.Math.Max(0, System.Math.Min(1, (onPlane - a).Dot(d) / d.Dot(d)));
                    Vector3 q = a + d * s;
                    if (q.Distance(onPlane) < best)
                    {
                        best = q.Distance(onPlane);
                        closest = q;
                    }
                }
            }
            closestPoint = world.MultiplyPoint(closest);
            normal = world.MultiplyVector(n);
            return true;
        }

        /// <summary>
        /// The frame the face's corners are given in, in the world.
        /// </summary>
        internal Matrix4 World
        {
            get { return Body == null ? Matrix4.Identity : Body.Transform.GlobalMatrix; }
        }

        /// <summary>
        /// The unit normal in the body's frame (right hand round the corners).
        /// </summary>
        internal Vector3 LocalNormal
        {
            get
            {
                Vector3 n = Vector3.ZeroVector;
                for (int i = 0; i < _vertices.Count; i++)
                {
                    n += _vertices[i].Cross(_vertices[(i + 1) % _vertices.Count]);
                }
                return n.Normal();
            }
        }

        /// <summary>
        /// Builds the loop over the corners, taking shared edges from a table of the body's edges.
        /// </summary>
        internal Loop LoopOf(Dictionary<string, Edge> shared)
        {
            Loop loop = new Loop();
            for (int i = 0; i < _vertices.Count; i++)
            {
                Vector3 a = _vertices[i], b = _vertices[(i + 1) % _vertices.Count];
                if (a.AlmostEquals(b))
                    continue;
                string ka = Key(a), kb = Key(b);
                string key = string.CompareOrdinal(ka, kb) < 0 ? ka + kb : kb + ka;
                Edge edge;
                if (shared == null || !shared.TryGetValue(key, out edge))
                {
                    edge = new Edge(a, b) { Body = Body };
                    if (shared != null)
                        shared[key] = edge;
                }
                loop.Coedges.Add(new Coedge(edge, !edge.Start.AlmostEquals(a)));
            }
            _loops = new[] { loop };
            return loop;
        }

        /// <summary>
        /// The pieces of a polyline lying in the face's plane (body frame) that are inside the face.
        /// </summary>
        internal List<List<Vector3>> Clip(List<Vector3> polyline)
        {
            List<List<Vector3>> pieces = new List<List<Vector3>>();
            List<Vector3> piece = null;
            for (int i = 1; i < polyline.Count; i++)
            {
                Vector3 p = polyline[i - 1], q = polyline[i];
                Vector3 p2 = To2D(p), q2 = To2D(q);
                List<double> cuts = new List<double> { 0, 1 };
                for (int k = 0; k < _vertices.Count; k++)
                {
                    Vector3 a = To2D(_vertices[k]), b = To2D(_vertices[(k + 1) % _vertices.Count]);
                    Vector3 r = q2 - p2, s = b - a;
                    double denominator = r.x * s.y - r.y * s.x;
                    if (System.Math.Abs(denominator) < 1e-15)
                        continue;
                    double t = ((a.x - p2.x) * s.y - (a.y - p2.y) * s.x) / denominator;
                    double u = ((a.x - p2.x) * r.y - (a.y - p2.y) * r.x) / denominator;
                    if (t > 0 && t < 1 && u >= 0 && u <= 1)
                        cuts.Add(t);
                }
                cuts.Sort();
                for (int k = 1; k < cuts.Count; k++)
                {
                    if (cuts[k] - cuts[k - 1] < 1e-12)
                        continue;
                    Vector3 mid = p2 + (q2 - p2) * ((cuts[k - 1] + cuts[k]) / 2);
                    if (Inside(mid))
                    {
                        if (piece == null)
                        {
                            piece = new List<Vector3> { p + (q - p) * cuts[k - 1] };
                            pieces.Add(piece);
                        }
                        piece.Add(p + (q - p) * cuts[k]);
                    }
                    else
                    {
                        piece = null;
                    }
                }
            }
            return pieces;
        }

        /// <summary>
        /// A point of the face's plane (body frame) from its surface parameters.
        /// </summary>
        internal Vector3 FromUV(double u, double v)
        {
            Vector3 ax, ay;
            Axes(out ax, out ay);
            return _vertices[0] + ax * u + ay * v;
        }

        private bool GetRange(int index, ref ParameterRange range)
        {
            double min = double.MaxValue, max = double.MinValue;
            foreach (Vector3 p in _vertices)
            {
                double value = To2D(p)[index];
                min = System.Math.Min(min, value);
                max = System.Math.Max(max, value);
            }
            range = new ParameterRange { Start = min, End = max };
            return _vertices.Count > 2;
        }

        private void Axes(out Vector3 ax, out Vector3 ay)
        {
            ax = (_vertices[1] - _vertices[0]).Normal();
            ay = LocalNormal.Cross(ax);
        }

        private Vector3 To2D(Vector3 p)
        {
            Vector3 ax, ay;
            Axes(out ax, out ay);
            return new Vector3((p - _vertices[0]).Dot(ax), (p - _vertices[0]).Dot(ay), 0);
        }

        private bool Inside(Vector3 p2)
        {
            bool inside = false;
            for (int i = 0, j = _vertices.Count - 1; i < _vertices.Count; j = i++)
            {
                Vector3 a = To2D(_vertices[i]), b = To2D(_vertices[j]);
                if ((a.y > p2.y) != (b.y > p2.y) && p2.x < (b.x - a.x) * (p2.y - a.y) / (b.y - a.y) + a.x)
                    inside = !inside;
            }
            return inside;
        }

        private static string Key(Vector3 p)
        {
            return string.Format("{0:F7};{1:F7};{2:F7}|", p.x, p.y, p.z);
        }
    }
}
