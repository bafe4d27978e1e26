// Stand-in for the host's math API (frames and rotations), written from the add-in's callers.
// A Matrix4 is a rigid frame: columns x, y, z are its axes and t its origin, so a point p given in
// the frame is M * p in the parent. EulerZYX (rx, ry, rz) means Rz(rz) * Ry(ry) * Rx(rx).
using System;

namespace DRAVEVIO.Robotics.Math
{
    /// <summary>
    /// A rotation as a unit quaternion; q1 is the scalar part.
    /// </summary>
    [Serializable]
    public struct Quaternion
    {
        public double q1;
        public double q2;
        public double q3;
        public double q4;

        public Quaternion(double q1, double q2, double q3, double q4)
        {
            this.q1 = q1;
            this.q2 = q2;
            this.q3 = q3;
            this.q4 = q4;
        }

        /// <summary>
        /// The rotation of ZYX Euler angles (rx, ry, rz), as Matrix4.EulerZYX.
        /// </summary>
        public Quaternion(double rx, double ry, double rz)
        {
            double cx = System.Math.Cos(rx / 2), sx = System.Math.Sin(rx / 2);
            double cy = System.Math.Cos(ry / 2), sy = System.Math.Sin(ry / 2);
            double cz = System.Math.Cos(rz / 2), sz = System.Math.Sin(rz / 2);
            q1 = cx * cy * cz + sx * sy * sz;
            q2 = sx * cy * cz - cx * sy * sz;
            q3 = cx * sy * cz + sx * cy * sz;
            q4 = cx * cy * sz - sx * sy * cz;
        }

        public static Quaternion Identity
        {
            get { return new Quaternion(1, 0, 0, 0); }
        }

        /// <summary>
        /// Component 0 to 3 (q1 to q4).
        /// </summary>
        public double this[int index]
        {
            get { return index == 0 ? q1 : index == 1 ? q2 : index == 2 ? q3 : q4; }
            set
            {
                if (index == 0) q1 = value;
                else if (index == 1) q2 = value;
                else if (index == 2) q3 = value;
                else q4 = value;
            }
        }

        public override string ToString()
        {
            return string.Format("[{0}, {1}, {2}, {3}]", q1, q2, q3, q4);
        }
    }

    /// <summary>
    /// A 4x4 homogeneous frame (see the file comment).
    /// </summary>
    [Serializable]
    public struct Matrix4
    {
        public Vector4 x;
        public Vector4 y;
        public Vector4 z;
        public Vector4 t;

        public Matrix4(Vector4 x, Vector4 y, Vector4 z, Vector4 t)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.t = t;
        }

        public Matrix4(Vector3 x, Vector3 y, Vector3 z, Vector3 t)
            : this(new Vector4(x, 0), new Vector4(y, 0), new Vector4(z, 0), new Vector4(t, 1))
        {
        }

        /// <summary>
        /// A frame moved to t, not turned.
        /// </summary>
        public Matrix4(Vector3 t)
            : this(Vector3.XVector, Vector3.YVector, Vector3.ZVector, t)
        {
        }

        /// <summary>
        /// A frame at t turned by ZYX Euler angles.
        /// </summary>
        public Matrix4(Vector3 t, Vector3 eulerZYX)
            : this(t)
        {
            EulerZYX = eulerZYX;
        }

        /// <summary>
        /// A frame at t turned by a quaternion.
        /// </summary>
        public Matrix4(Vector3 t, Quaternion q)
            : this(t)
        {
            Quaternion = q;
        }

        public static Matrix4 Identity
        {
            get { return new Matrix4(Vector3.ZeroVector); }
        }

        /// <summary>
        /// Element at row r, column c.
        /// </summary>
        private double Get(int r, int c)
        {
            Vector4 col = c == 0 ? x : c == 1 ? y : c == 2 ? z : t;
            return r == 0 ? col.x : r == 1 ? col.y : r == 2 ? col.z : col.w;
        }

        /// <summary>
        /// The origin.
        /// </summary>
        public Vector3 Translation
        {
            get { return new Vector3(t); }
            set { t = new Vector4(value, 1); }
        }

        /// <summary>
        /// Whether any element is not a number.
        /// </summary>
        public bool IsNaN
        {
            get
            {
                for (int i = 0; i < 16; i++)
                {
                    if (double.IsNaN(Get(i / 4, i % 4)))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Whether this is the identity, within 1e-6.
        /// </summary>
        public bool IsIdentity()
        {
            return AlmostEquals(Identity);
        }

        /// <summary>
        /// Whether each element differs by less than 1e-6.
        /// </summary>
        public bool AlmostEquals(Matrix4 m)
        {
            for (int i = 0; i < 16; i++)
            {
                if (!Globals.AlmostEquals(Get(i / 4, i % 4), m.Get(i / 4, i % 4)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// One axis of the frame.
        /// </summary>
        public Vector3 GetAxisVector(Axis axis)
        {
            switch (axis)
            {
                case Axis.X:
                    return new Vector3(x);
                case Axis.Y:
                    return new Vector3(y);
                case Axis.Z:
                    return new Vector3(z);
                default:
                    return Vector3.ZeroVector;
            }
        }

        /// <summary>
        /// The rotation as ZYX Euler angles (rx, ry, rz).
        /// </summary>
        public Vector3 EulerZYX
        {
            get
            {
                double sy = -Get(2, 0);
                sy = System.Math.Max(-1, System.Math.Min(1, sy));
                double ry = System.Math.Asin(sy);
                if (System.Math.Abs(sy) > 1 - 1e-12)
                {
                    return new Vector3(0, ry, System.Math.Atan2(-Get(0, 1), Get(1, 1)));
                }
                return new Vector3(System.Math.Atan2(Get(2, 1), Get(2, 2)), ry, System.Math.Atan2(Get(1, 0), Get(0, 0)));
            }
            set
            {
                Matrix4 r = RotationZ(value.z).Multiply(RotationY(value.y)).Multiply(RotationX(value.x));
                SetRotation(r);
            }
        }

        /// <summary>
        /// The rotation as XYZ Euler angles (rx, ry, rz): Rx(rx) * Ry(ry) * Rz(rz).
        /// </summary>
        public Vector3 EulerXYZ
        {
            get
            {
                double sy = System.Math.Max(-1, System.Math.Min(1, Get(0, 2)));
                double ry = System.Math.Asin(sy);
                if (System.Math.Abs(sy) > 1 - 1e-12)
                {
                    return new Vector3(System.Math.Atan2(Get(2, 1), Get(1, 1)), ry, 0);
                }
                return new Vector3(System.Math.Atan2(-Get(1, 2), Get(2, 2)), ry, System.Math.Atan2(-Get(0, 1), Get(0, 0)));
            }
            set
            {
                SetRotation(RotationX(value.x).Multiply(RotationY(value.y)).Multiply(RotationZ(value.z)));
            }
        }

        /// <summary>
        /// The rotation as a unit quaternion with q1 >= 0.
        /// </summary>
        public Quaternion Quaternion
        {
            get
            {
                double m00 = Get(0, 0), m11 = Get(1, 1), m22 = Get(2, 2);
                double trace = m00 + m11 + m22;
                Quaternion q;
                if (trace > 0)
                {
                    double s = System.Math.Sqrt(trace + 1) * 2;
                    q = new Quaternion(s / 4, (Get(2, 1) - Get(1, 2)) / s, (Get(0, 2) - Get(2, 0)) / s, (Get(1, 0) - Get(0, 1)) / s);
                }
                else if (m00 > m11 && m00 > m22)
                {
                    double s = System.Math.Sqrt(1 + m00 - m11 - m22) * 2;
                    q = new Quaternion((Get(2, 1) - Get(1, 2)) / s, s / 4, (Get(0, 1) + Get(1, 0)) / s, (Get(0, 2) + Get(2, 0)) / s);
                }
                else if (m11 > m22)
                {
                    double s = System.Math.Sqrt(1 + m11 - m00 - m22) * 2;
                    q = new Quaternion((Get(0, 2) - Get(2, 0)) / s, (Get(0, 1) + Get(1, 0)) / s, s / 4, (Get(1, 2) + Get(2, 1)) / s);
                }
                else
                {
                    double s = System.Math.Sqrt(1 + m22 - m00 - m11) * 2;
                    q = new Quaternion((Get(1, 0) - Get(0, 1)) / s, (Get(0, 2) + Get(2, 0)) / s, (Get(1, 2) + Get(2, 1)) / s, s / 4);
                }
                if (q.q1 < 0)
                {
                    q = new Quaternion(-q.q1, -q.q2, -q.q3, -q.q4);
                }
                return q;
            }
            set
            {
                double n = System.Math.Sqrt(value.q1 * value.q1 + value.q2 * value.q2 + value.q3 * value.q3 + value.q4 * value.q4);
                double w = value.q1 / n, a = value.q2 / n, b = value.q3 / n, c = value.q4 / n;
                x = new Vector4(1 - 2 * (b * b + c * c), 2 * (a * b + w * c), 2 * (a * c - w * b), 0);
                y = new Vector4(2 * (a * b - w * c), 1 - 2 * (a * a + c * c), 2 * (b * c + w * a), 0);
                z = new Vector4(2 * (a * c + w * b), 2 * (b * c - w * a), 1 - 2 * (a * a + b * b), 0);
            }
        }

        private void SetRotation(Matrix4 r)
        {
            x = r.x;
            y = r.y;
            z = r.z;
        }

        private static Matrix4 RotationX(double a)
        {
            double c = System.Math.Cos(a), s = System.Math.Sin(a);
            return new Matrix4(Vector3.XVector, new Vector3(0, c, s), new Vector3(0, -s, c), Vector3.ZeroVector);
        }

        private static Matrix4 RotationY(double a)
        {
            double c = System.Math.Cos(a), s = System.Math.Sin(a);
            return new Matrix4(new Vector3(c, 0, -s), Vector3.YVector, new Vector3(s, 0, c), Vector3.ZeroVector);
        }

        private static Matrix4 RotationZ(double a)
        {
            double c = System.Math.Cos(a), s = System.Math.Sin(a);
            return new Matrix4(new Vector3(c, s, 0), new Vector3(-s, c, 0), Vector3.ZVector, Vector3.ZeroVector);
        }

        /// <summary>
        /// Rotation by an angle about an axis through the origin (Rodrigues).
        /// </summary>
        private static Matrix4 RotationAbout(Vector3 axis, double angle)
        {
            Vector3 k = axis.Normal();
            double c = System.Math.Cos(angle), s = System.Math.Sin(angle), v = 1 - c;
            return new Matrix4(
                new Vector3(k.x * k.x * v + c, k.y * k.x * v + k.z * s, k.z * k.x * v - k.y * s),
                new Vector3(k.x * k.y * v - k.z * s, k.y * k.y * v + c, k.z * k.y * v + k.x * s),
                new Vector3(k.x * k.z * v + k.y * s, k.y * k.z * v - k.x * s, k.z * k.z * v + c),
                Vector3.ZeroVector);
        }

        /// <summary>
        /// Turns the frame by an angle about an axis through a point (both in the parent frame).
        /// </summary>
        public void Rotate(Vector3 center, Vector3 axis, double angle)
        {
            Matrix4 r = RotationAbout(axis, angle);
            r.Translation = center - r.MultiplyVector(center);
            this = r.Multiply(this);
        }

        /// <summary>
        /// Turns the frame by an angle about an axis through its origin.
        /// </summary>
        public void Rotate(Vector3 axis, double angle)
        {
            Rotate(Translation, axis, angle);
        }

        /// <summary>
        /// Moves the frame by a vector of the parent frame.
        /// </summary>
        public void Translate(Vector3 v)
        {
            Translation = Translation + v;
        }

        /// <summary>
        /// Moves the frame by a vector of the parent frame.
        /// </summary>
        public void Translate(double dx, double dy, double dz)
        {
            Translate(new Vector3(dx, dy, dz));
        }

        /// <summary>
        /// Moves the frame along its own axes.
        /// </summary>
        public void TranslateLocal(double dx, double dy, double dz)
        {
            Translation = MultiplyPoint(new Vector3(dx, dy, dz));
        }

        /// <summary>
        /// Moves the frame along its own axes.
        /// </summary>
        public void TranslateLocal(Vector3 v)
        {
            TranslateLocal(v.x, v.y, v.z);
        }

        /// <summary>
        /// Scales the origin (a change of length unit).
        /// </summary>
        public void Scale(double s)
        {
            Translation = Translation * s;
        }

        /// <summary>
        /// This frame times another: m given in this frame, expressed in this frame's parent.
        /// </summary>
        public Matrix4 Multiply(Matrix4 m)
        {
            Matrix4 r = new Matrix4();
            r.x = Column(m.x);
            r.y = Column(m.y);
            r.z = Column(m.z);
            r.t = Column(m.t);
            return r;
        }

        private Vector4 Column(Vector4 v)
        {
            return new Vector4(
                x.x * v.x + y.x * v.y + z.x * v.z + t.x * v.w,
                x.y * v.x + y.y * v.y + z.y * v.z + t.y * v.w,
                x.z * v.x + y.z * v.y + z.z * v.z + t.z * v.w,
                x.w * v.x + y.w * v.y + z.w * v.z + t.w * v.w);
        }

        /// <summary>
        /// A point of this frame, in the parent frame.
        /// </summary>
        public Vector3 MultiplyPoint(Vector3 p)
        {
            return new Vector3(Column(new Vector4(p, 1)));
        }

        /// <summary>
        /// A direction of this frame, in the parent frame.
        /// </summary>
        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(Column(new Vector4(v, 0)));
        }

        /// <summary>
        /// The inverse of this rigid frame.
        /// </summary>
        public Matrix4 Inverse()
        {
            Vector3 ax = new Vector3(x), ay = new Vector3(y), az = new Vector3(z), p = Translation;
            return new Matrix4(new Vector3(ax.x, ay.x, az.x), new Vector3(ax.y, ay.y, az.y), new Vector3(ax.z, ay.z, az.z),
                new Vector3(-ax.Dot(p), -ay.Dot(p), -az.Dot(p)));
        }

        /// <summary>
        /// Inverts this rigid frame in place.
        /// </summary>
        public void InvertRigid()
        {
            this = Inverse();
        }

        /// <summary>
        /// b expressed in frame a: a^-1 * b.
        /// </summary>
        public static Matrix4 RelativeMatrix(Matrix4 a, Matrix4 b)
        {
            return a.Inverse().Multiply(b);
        }

        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            return a.Multiply(b);
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", Translation, EulerZYX);
        }
    }
}
