// Stand-in for the host's math API (vectors, axes and constants), written from the add-in's
// callers. Lengths are metres, angles radians.
using System;

namespace DRAVEVIO.Robotics.Math
{
    /// <summary>
    /// An axis of a frame.
    /// </summary>
    public enum Axis
    {
        None,
        X,
        Y,
        Z
    }

    /// <summary>
    /// Constants and comparisons.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Pi.
        /// </summary>
        public const double PI = System.Math.PI;

        /// <summary>
        /// An angle in degrees, in radians.
        /// </summary>
        public static double DegToRad(double degrees)
        {
            return degrees * System.Math.PI / 180.0;
        }

        /// <summary>
        /// An angle in radians, in degrees.
        /// </summary>
        public static double RadToDeg(double radians)
        {
            return radians * 180.0 / System.Math.PI;
        }

        /// <summary>
        /// Whether two numbers differ by less than 1e-6.
        /// </summary>
        public static bool AlmostEquals(double a, double b)
        {
            return System.Math.Abs(a - b) < 1e-6;
        }
    }

    /// <summary>
    /// A point or direction in space.
    /// </summary>
    [Serializable]
    public struct Vector3
    {
        public double x;
        public double y;
        public double z;

        public Vector3(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(Vector4 v)
            : this(v.x, v.y, v.z)
        {
        }

        public Vector3(double[] values)
            : this(values[0], values[1], values[2])
        {
        }

        public static Vector3 ZeroVector
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 XVector
        {
            get { return new Vector3(1, 0, 0); }
        }

        public static Vector3 YVector
        {
            get { return new Vector3(0, 1, 0); }
        }

        public static Vector3 ZVector
        {
            get { return new Vector3(0, 0, 1); }
        }

        /// <summary>
        /// Component 0, 1 or 2.
        /// </summary>
        public double this[int index]
        {
            get { return index == 0 ? x : index == 1 ? y : z; }
            set
            {
                if (index == 0) x = value;
                else if (index == 1) y = value;
                else z = value;
            }
        }

        /// <summary>
        /// The length.
        /// </summary>
        public double Length()
        {
            return System.Math.Sqrt(x * x + y * y + z * z);
        }

        /// <summary>
        /// The distance to another point.
        /// </summary>
        public double Distance(Vector3 v)
        {
            return (this - v).Length();
        }

        /// <summary>
        /// Scales this vector to length 1 (a zero vector stays zero).
        /// </summary>
        public void Normalize()
        {
            double l = Length();
            if (l > 0)
            {
                x /= l;
                y /= l;
                z /= l;
            }
        }

        /// <summary>
        /// This vector scaled to length 1.
        /// </summary>
        public Vector3 Normal()
        {
            Vector3 v = this;
            v.Normalize();
            return v;
        }

        public double Dot(Vector3 v)
        {
            return x * v.x + y * v.y + z * v.z;
        }

        public Vector3 Cross(Vector3 v)
        {
            return new Vector3(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x);
        }

        /// <summary>
        /// This vector minus another.
        /// </summary>
        public Vector3 Subtract(Vector3 v)
        {
            return this - v;
        }

        /// <summary>
        /// The angle to another vector, 0 to pi.
        /// </summary>
        public double Angle(Vector3 v)
        {
            return System.Math.Atan2(Cross(v).Length(), Dot(v));
        }

        public Vector3 Multiply(double s)
        {
            return this * s;
        }

        /// <summary>
        /// Whether each component differs by less than 1e-6.
        /// </summary>
        public bool AlmostEquals(Vector3 v)
        {
            return Globals.AlmostEquals(x, v.x) && Globals.AlmostEquals(y, v.y) && Globals.AlmostEquals(z, v.z);
        }

        /// <summary>
        /// This point, given in frame from, expressed in frame to.
        /// </summary>
        public Vector3 TransformPoint(Matrix4 from, Matrix4 to)
        {
            return to.Inverse().MultiplyPoint(from.MultiplyPoint(this));
        }

        /// <summary>
        /// This direction, given in frame from, expressed in frame to.
        /// </summary>
        public Vector3 TransformVector(Matrix4 from, Matrix4 to)
        {
            return to.Inverse().MultiplyVector(from.MultiplyVector(this));
        }

        /// <summary>
        /// This direction turned by a frame's rotation.
        /// </summary>
        public Vector3 TransformVector(Matrix4 m)
        {
            return m.MultiplyVector(this);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, double s)
        {
            return new Vector3(a.x * s, a.y * s, a.z * s);
        }

        public static Vector3 operator *(double s, Vector3 a)
        {
            return a * s;
        }

        public static Vector3 operator /(Vector3 a, double s)
        {
            return new Vector3(a.x / s, a.y / s, a.z / s);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return a.x == b.x && a.y == b.y && a.z == b.z;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3 && this == (Vector3)obj;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 7) ^ (z.GetHashCode() << 14);
        }

        public override string ToString()
        {
            return string.Format("[{0}, {1}, {2}]", x, y, z);
        }
    }

    /// <summary>
    /// A homogeneous vector; the columns of a Matrix4.
    /// </summary>
    [Serializable]
    public struct Vector4
    {
        public double x;
        public double y;
        public double z;
        public double w;

        public Vector4(double x, double y, double z, double w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public Vector4(Vector3 v, double w)
            : this(v.x, v.y, v.z, w)
        {
        }

        /// <summary>
        /// Component 0 to 3 (x, y, z, w).
        /// </summary>
        public double this[int index]
        {
            get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : w; }
        }

        /// <summary>
        /// Scales x, y, z to length 1.
        /// </summary>
        public void Normalize()
        {
            double l = System.Math.Sqrt(x * x + y * y + z * z);
            if (l > 0)
            {
                x /= l;
                y /= l;
                z /= l;
            }
        }

        public static Vector4 operator -(Vector4 a)
        {
            return new Vector4(-a.x, -a.y, -a.z, -a.w);
        }
    }

    /// <summary>
    /// A box aligned with the world axes.
    /// </summary>
    public struct BoundingBox
    {
        public Vector3 min;
        public Vector3 max;

        public BoundingBox(Vector3 min, Vector3 max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// The length of the diagonal.
        /// </summary>
        public double Diameter()
        {
            return (max - min).Length();
        }

        /// <summary>
        /// The centre.
        /// </summary>
        public Vector3 Center()
        {
            return (min + max) * 0.5;
        }
    }
}
