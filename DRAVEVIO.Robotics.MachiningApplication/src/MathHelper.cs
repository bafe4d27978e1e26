using System;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public static class MathHelper
    {
        /// <summary>
        /// The Min is Medium number for calculate
        /// </summary>
        public static double M_MATH_EPSLON = 1.0e-6;
        
        public static double MM_MATH_EPSLON = 1e-3;
        
        /// <summary>
        /// Get vectorTo is CW or CCW to vectorFrom on plane axis.
        /// </summary>
        /// <param name="vectorFrom"> vector one</param>
        /// <param name="vectorTo"> vector two</param>
        /// <param name="rotationAxis"> axis</param>
        public static bool CaculateSign(Vector3 vectorFrom, Vector3 vectorTo, Vector3 rotationAxis)
        {
            Matrix4 gmc;
            gmc.x = new Vector4(vectorFrom, 0.0);
            gmc.y = new Vector4(rotationAxis.Cross(vectorFrom), 0.0);
            gmc.z = new Vector4(rotationAxis, 0.0);
            gmc.t = new Vector4(0.0, 0.0, 0.0, 1.0);            
            gmc.x.Normalize();
            gmc.y.Normalize();
            gmc.z.Normalize();

            Vector3 vect = gmc.Inverse().MultiplyPoint(vectorTo);
            if (vect.y < 0.0)
            {
                return false;
            }
            else if (vect.y >= 0.0)
            {
                return true;
            }
            else
                throw new Exception("CaculateSign get a exception.");
        }

        /// <summary>
        /// Calculate center point for tree points.s
        /// </summary>
        /// <param name="p0"> point one</param>
        /// <param name="p1"> point tow</param>
        /// <param name="p2"> point three</param>
        /// <param name="ccw"> is CCW</param>
        /// <param name="cenPt"> the result.</param>
        public static bool GetCenterPoint(Vector3 p0, Vector3 p1, Vector3 p2, bool ccw, out Vector3 cenPt)
        {
            cenPt = Vector3.ZeroVector;
            return true;
        }

        /// <summary>
        /// Determine the edge is a circle or not.
        /// </summary>
        public static bool IsCircleEdge(Edge edge)
        {
            int segcount = 5;
            bool bIsCircle = false;
            double distance = 0.0;
            ParameterRange range = new ParameterRange();
            if (edge.EdgeType == EdgeType.Circular)
            {
                bIsCircle = true;
                Matrix4 matrix = edge.Body.Transform.Matrix;
                matrix.InvertRigid();
                Vector3 vector = matrix.MultiplyPoint(edge.CenterPoint);
                distance = edge.StartVertex.Position.Distance(vector);
                edge.GetParameterRange(ref range);
                for (int i = 0; i < segcount; i++)
                {
                    Vector3 point = edge.GetPointAtParameter(range.Start + i * (range.End - range.Start) / segcount);
                    Vector3 vTmp = point - vector;
                    if (System.Math.Abs(edge.GetTangent(point).Dot(vTmp)) > 1.5e-4 || System.Math.Abs(vTmp.Length() - distance) > 2.5e-4)
                    {
                        bIsCircle = false;
                        break;
                    }
                }
            }
            else if (edge.EdgeType == EdgeType.Spline)
            {
                edge.GetParameterRange(ref range);
            }
            return bIsCircle;
        }
    }
}
