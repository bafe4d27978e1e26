// Stand-in for the host's math library (geometry helpers), written from the add-in's callers.
namespace DRAVEVIO.Robotics.Math
{
    /// <summary>
    /// Geometry helpers.
    /// </summary>
    public static class MathFunctions
    {
        /// <summary>
        /// The circle through three points: its radius, centre and the normal of its plane
        /// (p1 to p2 to p3 turn counter-clockwise about it). False when the points lie on a line.
        /// </summary>
        public static bool ThreePointCircle(Vector3 p1, Vector3 p2, Vector3 p3, out double radius, out Vector3 center,
            out Vector3 normal)
        {
            Vector3 a = p1 - p3;
            Vector3 b = p2 - p3;
            normal = a.Cross(b);
            double n2 = normal.Dot(normal);
            if (n2 < 1e-18)
            {
                radius = -1;
                center = new Vector3();
                return false;
            }
            center = p3 + (b * a.Dot(a) - a * b.Dot(b)).Cross(normal) / (2 * n2);
            radius = center.Distance(p1);
            normal.Normalize();
            return true;
        }
    }
}
