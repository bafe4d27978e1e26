/*
 * Holds a pair of points and converts arrays of such pairs from one frame to another.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public class PointSet
    {
        public Vector3 Point1 = Vector3.ZeroVector;
        public Vector3 Point2 = Vector3.ZeroVector;

        public PointSet()
        {
        }

        public PointSet(Vector3 v1,Vector3 v2)
        {
            Point1 = v1;
            Point2 = v2;
        }

        /// <summary>
        /// Builds new PointSet objects, with each point converted by TransformPoint(src, des). The
        /// input array and its entries stay unchanged, and an empty input gives an empty array.
        /// </summary>
        public static PointSet[] TransformPointSet(PointSet[] psArray, Matrix4 src,Matrix4 des)
        {
            List<PointSet> result = new List<PointSet>();
            if (psArray.Length == 0)
                return result.ToArray();

            foreach (PointSet ps in psArray)
            {
                Vector3 p = ps.Point1;
                Vector3 q = ps.Point2;
                result.Add(new PointSet(p.TransformPoint(src,des), q.TransformPoint(src, des)));
            }
            return result.ToArray();
        }

        public override string ToString()
        {
            return "PointSet ( " + Point1.ToString() + " ) ( " + Point2.ToString() + " )";
        }
    }
}
