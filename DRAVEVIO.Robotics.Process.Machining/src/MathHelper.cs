/*
 * Geometry for arc moves, built on Matrix4 and Vector3. GetCenterPoint finds an arc centre from
 * two end points, a radius and a turning direction. GetArcInfo takes such a centre and returns the
 * swept angle plus frames at the start, middle and end of the arc. It builds each frame with
 * GetMatrix, passing the previous frame as the fallback, so a degenerate direction at one point
 * borrows orientation from the point before.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class MathHelper
    {
        /// <summary>
        /// Passes zVec through as the third vector. The first is possibleXVec with its zVec
        /// component removed; the second is zVec × possibleXVec. For zVec (0,0,1) and possibleXVec
        /// (1,0,0), xVec is (0,1,0) and yVec (1,0,0), handed to Matrix4 in the order yVec, xVec.
        /// refMat is only read.
        /// </summary>
        public static Matrix4 GetMatrix(Vector3 zVec, Vector3 possibleXVec, Vector3 position, ref Matrix4 refMat)
        {
            Matrix4 matRet = refMat;
            Vector3 xVec = zVec.Cross(possibleXVec);
            // A zero cross product means zVec is parallel to the suggested axis; refMat's X axis
            // is then tried, and if zVec lies along that too, its Y axis.
            if (xVec.AlmostEquals(Vector3.ZeroVector))//不合理的情况
            {
                //选择当前矩阵X方向
                Vector3 tempXVec = refMat.GetAxisVector(Axis.X);
                xVec = zVec.Cross(tempXVec);
                if (xVec.AlmostEquals(Vector3.ZeroVector))//不合理的情况
                {
                    Vector3 tempYVec = refMat.GetAxisVector(Axis.Y);
                    xVec = zVec.Cross(tempYVec);
                }
            }

            xVec.Normalize();
            Vector3 yVec = xVec.Cross(zVec);
            yVec.Normalize();

            matRet = new Matrix4(yVec, xVec, zVec, position);
            return matRet;
        }

        /// <summary>
        /// Finds the centre of an arc of the given radius through stPt and endPt, lying in the
        /// plane normal to refNormal. Returns false for coincident points, for a radius not greater
        /// than half the chord, or for a chord parallel to refNormal.
        /// </summary>
        public static bool GetCenterPoint(Vector3 stPt, Vector3 endPt, Vector3 refNormal, double radius, bool isCW, out Vector3 cenPt)
        {
            cenPt = Vector3.ZeroVector;
            Vector3 vecUnit = endPt - stPt;
            if (vecUnit.AlmostEquals(Vector3.ZeroVector))
            {
                return false;
            }

            // chordLength holds half the distance between the points; for points 8 apart it is 4.
            double chordLength = vecUnit.Length() / 2;

            // The radius magnitude must exceed that half by at least 0.0001. With half-chord 4 a
            // radius of 4.00005 is rejected, as is exactly 4.
            if (System.Math.Abs(radius) - chordLength < 0.0001)
            {
                return false;
            }
            

            vecUnit.Normalize();
            Vector3 vecTemp = vecUnit.Cross(refNormal);
            if (vecTemp.AlmostEquals(Vector3.ZeroVector))
            {
                return false;
            }
            vecTemp.Normalize();

            Vector3 vecTemp1 = vecTemp.Cross(vecUnit);
            vecTemp1.Normalize();

            // With stPt (0,0,0), endPt (8,0,0), refNormal (0,0,1) and radius 5: half-chord is 4,
            // dis 3, vecTemp (0,-1,0) and midpoint (4,0,0). CW gives (4,-3,0) and CCW (4,3,0); -5
            // gives the same result.
            double dis = System.Math.Sqrt(System.Math.Abs(radius * radius - chordLength * chordLength));
            Vector3 midPt = (stPt + endPt) * 0.5;
            cenPt = isCW ? midPt + dis * vecTemp : midPt - dis * vecTemp;
            return true;	
        }

        /// <summary>
        /// The normal is aligned with refNormal so that isCW alone decides the sweep. With centre
        /// at the origin, start (1,0,0), end (0,1,0) and refNormal (0,0,1), angle is π/2 for CCW
        /// and 3π/2 for CW.
        /// </summary>
        public static List<Matrix4> GetArcInfo(Vector3 stPt, Vector3 stDir, Vector3 endPt, Vector3 endDir, Vector3 cenPt, bool isCW, ref Vector3 refNormal,  ref Matrix4 refMat, out double angle)
        {
            Vector3 stVec = stPt-cenPt;
            Vector3 endVec = endPt-cenPt;
            double radius = stVec.Length();
            stVec.Normalize();
            endVec.Normalize();
            double angleAll = stVec.Angle(endVec);

            // A zero cross product, as for equal or opposite points, falls back to refNormal. CW
            // then takes 2π minus the angle, so equal points give 0 for CCW and 2π for CW.
            Vector3 normal = stVec.Cross(endVec);
            if(!normal.AlmostEquals(refNormal) && !normal.AlmostEquals(new Vector3(0.0,0.0,0.0)))
                normal.Normalize();
            else
                normal = refNormal;

            double dotRes = normal.Dot(refNormal);
            if (dotRes < 0.0)
            {
                normal = -normal;

                if (!isCW)
                {
                    angleAll = System.Math.PI*2 - angleAll;
                }
            }
            else
            {
                if (isCW)
                {
                    angleAll = System.Math.PI*2 - angleAll;
                }
            }
            angle = angleAll;

            List<Matrix4> listMat = new List<Matrix4>();
            // Y is the counter-clockwise tangent at the start. Rotating by half the sweep
            // (negative for CW) turns it into the middle tangent, and moving radius along the
            // rotated X axis reaches the arc midpoint.
            Vector3 Y = normal.Cross(stVec);
            Y.Normalize();
            Matrix4 startMat = new Matrix4(stVec,Y, normal, cenPt);

            double midRotAn = isCW ? -angleAll/2 : angleAll/2;
            startMat.Rotate(cenPt, normal, midRotAn);
            Vector3 MidScanDir = startMat.GetAxisVector(Axis.Y);
            startMat.TranslateLocal(radius, 0.0,0.0);
            Vector3 midPt = startMat.Translation;

            Vector3 Y1 = normal.Cross(endVec);
            Y1.Normalize();

            // For CW the three tangents are reversed so they point along the direction of travel.
            if (isCW)
            {
                Y = -Y;
                MidScanDir = -MidScanDir;
                Y1 = -Y1;
            }

            // Each frame uses the tool direction as its third axis and the tangent as the
            // suggested axis. Fallbacks run refMat, then the start frame, then the middle frame.
            Matrix4 matStart = MathHelper.GetMatrix(stDir, Y, stPt, ref refMat);

            Vector3 midScanDir = (stDir + endDir)/2;
            midScanDir.Normalize();
            Matrix4 matMid = MathHelper.GetMatrix(midScanDir, MidScanDir, midPt, ref matStart);
            Matrix4 matEnd = MathHelper.GetMatrix(endDir, Y1, endPt, ref matMid);
            listMat.Add(matStart);
            listMat.Add(matMid);
            listMat.Add(matEnd);
            return listMat;
        }
    }
}
