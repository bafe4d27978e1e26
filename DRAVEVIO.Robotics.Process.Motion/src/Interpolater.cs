using System;
using System.Collections;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Motion
{
    /// <summary>
    /// The poses of a linear or circular move, start and end included, in even steps no longer
    /// than maxPos (the frames' length unit) and turning no more than maxOri (radians).
    /// </summary>
    public class Interpolater : IEnumerable<Matrix4>
    {
        private readonly List<Matrix4> _poses = new List<Matrix4>();

        /// <summary>
        /// A linear move: position along the line, orientation turned evenly.
        /// </summary>
        public Interpolater(Matrix4 from, Matrix4 to, double maxPos, double maxOri)
        {
            int n = Steps((to.Translation - from.Translation).Length(), maxPos, Angle(from, to), maxOri);
            for (int k = 0; k <= n; k++)
            {
                double s = (double)k / n;
                _poses.Add(new Matrix4(from.Translation + (to.Translation - from.Translation) * s, Slerp(from, to, s)));
            }
        }

        /// <summary>
        /// A circular move through via's position; the orientation turns from from to via and on
        /// to to. Three points on one line give the linear move from from to to.
        /// </summary>
        public Interpolater(Matrix4 from, Matrix4 via, Matrix4 to, double maxPos, double maxOri)
        {
            Vector3 a = from.Translation, b = via.Translation, c = to.Translation;
            Vector3 ab = b - a, ac = c - a;
            Vector3 normal = ab.Cross(ac);
            if (normal.Length() <= 1e-9 * ab.Length() * ac.Length() || ab.Length() < 1e-12 || ac.Length() < 1e-12)
            {
                _poses.AddRange(new Interpolater(from, to, maxPos, maxOri)._poses);
                return;
            }
            // Centre of the circle through a, b, c.
            double n2 = normal.Dot(normal);
            Vector3 center = a + (normal.Cross(ab) * ac.Dot(ac) + ac.Cross(normal) * ab.Dot(ab)) / (2 * n2);
            normal.Normalize();
            Vector3 r0 = a - center;
            double radius = r0.Length();
            double viaAngle = ArcAngle(r0, b - center, normal);
            double endAngle = ArcAngle(r0, c - center, normal);
            double rate = System.Math.Max(Angle(from, via) / viaAngle, Angle(via, to) / (endAngle - viaAngle));
            int n = Steps(radius * endAngle, maxPos, rate * endAngle, maxOri);
            for (int k = 0; k <= n; k++)
            {
                double t = endAngle * k / n;
                Matrix4 turn = Matrix4.Identity;
                turn.Rotate(normal, t);
                Vector3 position = center + turn.MultiplyVector(r0);
                Quaternion q = t <= viaAngle ? Slerp(from, via, t / viaAngle) : Slerp(via, to, (t - viaAngle) / (endAngle - viaAngle));
                _poses.Add(new Matrix4(position, q));
            }
        }

        /// <summary>
        /// The number of poses.
        /// </summary>
        public int Count
        {
            get { return _poses.Count; }
        }

        /// <summary>
        /// Pose i.
        /// </summary>
        public Matrix4 this[int index]
        {
            get { return _poses[index]; }
        }

        public IEnumerator<Matrix4> GetEnumerator()
        {
            return _poses.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static int Steps(double length, double maxPos, double angle, double maxOri)
        {
            int n = 1;
            if (maxPos > 0)
            {
                n = System.Math.Max(n, (int)System.Math.Ceiling(length / maxPos - 1e-9));
            }
            if (maxOri > 0)
            {
                n = System.Math.Max(n, (int)System.Math.Ceiling(angle / maxOri - 1e-9));
            }
            return n;
        }

        /// <summary>
        /// The angle from r0 to r about normal, in (0, 2 pi].
        /// </summary>
        private static double ArcAngle(Vector3 r0, Vector3 r, Vector3 normal)
        {
            double angle = System.Math.Atan2(r0.Cross(r).Dot(normal), r0.Dot(r));
            return angle <= 1e-12 ? angle + 2 * System.Math.PI : angle;
        }

        /// <summary>
        /// The angle of the rotation between two frames.
        /// </summary>
        private static double Angle(Matrix4 from, Matrix4 to)
        {
            Quaternion p = from.Quaternion, q = to.Quaternion;
            double dot = System.Math.Abs(p.q1 * q.q1 + p.q2 * q.q2 + p.q3 * q.q3 + p.q4 * q.q4);
            return 2 * System.Math.Acos(System.Math.Min(1, dot));
        }

        private static Quaternion Slerp(Matrix4 from, Matrix4 to, double s)
        {
            Quaternion p = from.Quaternion, q = to.Quaternion;
            double dot = p.q1 * q.q1 + p.q2 * q.q2 + p.q3 * q.q3 + p.q4 * q.q4;
            double sign = dot < 0 ? -1 : 1;
            dot = System.Math.Min(1, System.Math.Abs(dot));
            double theta = System.Math.Acos(dot);
            double wp = 1 - s, wq = s;
            if (theta > 1e-9)
            {
                wp = System.Math.Sin((1 - s) * theta) / System.Math.Sin(theta);
                wq = System.Math.Sin(s * theta) / System.Math.Sin(theta);
            }
            wq *= sign;
            return new Quaternion(wp * p.q1 + wq * q.q1, wp * p.q2 + wq * q.q2, wp * p.q3 + wq * q.q3, wp * p.q4 + wq * q.q4);
        }
    }
}
