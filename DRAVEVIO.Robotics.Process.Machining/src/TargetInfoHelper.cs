using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    #region TargetInfo helper
    /// <summary>
    /// TargetInfo helper
    /// </summary>
    public static class TargetInfoHelper
    {
        /// <summary>
        /// convert the matrix stored using m to mm and normalized
        /// </summary>
        /// <param name="mat">the matrix to be applied</param>
        public static void MatM2MM(ref Matrix4 mat)
        {
            // Scaling also stretches the rotation columns by 1000, so they are normalized back to
            // unit length; only the translation keeps the scale.
            mat.Scale(1000.0);
            mat.x.Normalize();
            mat.y.Normalize();
            mat.z.Normalize();
        }

        /// <summary>
        /// convert the matrix stored using mm to m and normalized
        /// </summary>
        /// <param name="mat">the matrix to be applied</param>
        public static void MatMM2M(ref Matrix4 mat)
        {
            // Same as MatM2MM with a factor of 0.001; the axes are normalized again afterwards.
            mat.Scale(0.001);
            mat.x.Normalize();
            mat.y.Normalize();
            mat.z.Normalize();
        }

        /// <summary>
        /// Transform Matorigen
        /// </summary>
        /// <param name="Matorigin">the location defined to be processed</param>
        /// <param name="MatFrom"></param>
        /// <param name="MatTo"></param>
        /// <returns></returns>
        public static Matrix4 TransformMatrix(Matrix4 Matorigin, Matrix4 MatFrom, Matrix4 MatTo)
        {
            Matrix4 matrix4 = Matrix4.Identity;
            Vector3 vector = new Vector3(Matorigin.t);
            Vector3 vc3_x = new Vector3(Matorigin.x);
            Vector3 vc3_y = new Vector3(Matorigin.y);
            Vector3 vc3_z = new Vector3(Matorigin.z);
            // The point uses the full from-to transform, and the axes are moved as directions only
            // (w = 0) and normalized again.
            Vector4 tt = new Vector4(vector.TransformPoint(MatFrom, MatTo), 1.0);
            vc3_x = vc3_x.TransformVector(MatFrom, MatTo);
            vc3_x.Normalize();
            Vector4 xx = new Vector4(vc3_x, 0.0);
            vc3_y = vc3_y.TransformVector(MatFrom, MatTo);
            vc3_y.Normalize();
            Vector4 yy = new Vector4(vc3_y, 0.0);
            vc3_z = vc3_z.TransformVector(MatFrom, MatTo);
            vc3_z.Normalize();
            Vector4 zz = new Vector4(vc3_z, 0.0);
            matrix4 = new Matrix4(xx, yy, zz, tt);
            return matrix4;
        }

        #region RTT5.X version
        /// <summary>
        /// Transform a matrix from defined cartesian reference frame to RCS
        /// </summary>
        /// <param name="matOrigin">the location defined to be processed</param>
        /// <param name="activeWobj">a defined reference frame,in which the first target located</param>
        /// <returns>this point searched in RCS</returns>
        public static Matrix4 Transform2World(Matrix4 matOrigin, Matrix4 activeWobj)
        {
            return TransformMatrix(matOrigin, activeWobj, Matrix4.Identity);
        }

        /// <summary>
        /// Transform frame4 in world frame to wobj
        /// </summary>
        /// <param name="matOrigin">the location defined to be processed</param>
        /// <param name="exAxisBaseFrame">the base frame of the external axis equipments or TCP</param>
        /// <param name="activeWobj">a defined reference frame,in which the first target located</param>
        /// <param name="bWobjProgramAble"></param>
        /// <returns>this point searched in RCS</returns>
        public static Matrix4 Transform2World(Matrix4 matOrigin, Matrix4 exAxisBaseFrame, Matrix4 activeWobj, bool bWobjProgramAble)
        {
            if (bWobjProgramAble)
            {
                // Both branches give the same result, and activeWobj is not used.
                return TransformMatrix(matOrigin, exAxisBaseFrame, Matrix4.Identity);
            }
            else
            {
                return TransformMatrix(matOrigin, exAxisBaseFrame, Matrix4.Identity);
            }
        }

        /// <summary>
        /// Transform wobj of the motion positioner
        /// </summary>
        /// <param name="matOrigen">//the target to be processed</param>
        /// <param name="matExAxis">the base frame of the external axis equipments or TCP</param>
        /// <param name="activeWobj">a defined reference frame,in which the first target located</param>
        /// <param name="tableAngle">rotated angle around the z axis</param>
        /// <returns>result</returns>
        public static Matrix4 Transform2Wobj04Positioner(Matrix4 matOrigen, Matrix4 matExAxis, Matrix4 activeWobj, double tableAngle)
        {
            // activeWobj is a copy passed by value; the table rotation is applied to that copy,
            // which is then used as the source frame.
            activeWobj.Rotate(matExAxis.Translation, new Vector3(matExAxis.z), tableAngle);
            return TransformMatrix(matOrigen, activeWobj, Matrix4.Identity);
        }

        /// <summary>
        /// transform matrix from RCS to 
        /// </summary>
        /// <param name="matOrigin">the location defined to be processed</param>
        /// <param name="activeWobj">a defined reference frame,in which the first target located</param>
        /// <returns>transformed matrix </returns>
        public static Matrix4 Transform2ActiveWobj(Matrix4 matOrigin, Matrix4 activeWobj)
        {
            return TransformMatrix(matOrigin, Matrix4.Identity, activeWobj);
        }

        /// <summary>
        /// transform matrix from RCS to
        /// </summary>
        /// <param name="matOrigen">the target to be processed</param>
        /// <param name="matExAxis">the base frame of the external axis equipments or TCP</param>
        /// <param name="activeWobj">a defined reference frame,in which the first target located</param>
        /// <param name="tableAngle">rotated angle around the z axis</param>
        public static Matrix4 Transform2ActiveWobj4Positioner(Matrix4 matOrigen, Matrix4 matExAxis, Matrix4 activeWobj, double tableAngle)
        {
            activeWobj.Rotate(matExAxis.Translation, new Vector3(matExAxis.z), tableAngle);
            return TransformMatrix(matOrigen, Matrix4.Identity, activeWobj);
        }

        #endregion

        #region offset xya to matrix
        /// <summary>
        /// the special method is for user defined frame assignment,modify it later,otherwise the rotation method cannot restore the matrix correctly
        /// </summary>
        /// <param name="translation"></param>
        /// <param name="XYZ"></param>
        /// <returns></returns>
        private static Matrix4 Matrix_from_Trans_XYS(Vector3 translation, Vector3 XYZ)
        {
            // Builds a unit normal from the X and Y tilt angles: its x grows with tan(Y), and y/z
            // follow the X angle.
            Vector3 xyPlane = new Vector3() { x = System.Math.Tan(XYZ.y), y = -System.Math.Sin(XYZ.x), z = System.Math.Cos(XYZ.x) };
            xyPlane.Normalize();//the projected plane in xy

            // Near plus or minus X the normal is almost parallel to the seed X axis, and the cross
            // product would vanish. The small z tilt keeps it well defined.
            Vector3 xAxis = xyPlane.x > 0.999 ? new Vector3(1, 0, -0.001) : (xyPlane.x < -0.999 ? new Vector3(1, 0, 0.001) : new Vector3(1, 0, 0.0));
            xAxis.Normalize();
            Vector3 yAxis = xyPlane.Cross(xAxis);
            yAxis.Normalize();
            // Gram-Schmidt step; X is made exactly orthogonal to the normal and Y.
            xAxis = yAxis.Cross(xyPlane);
            xAxis.Normalize();

            Matrix4 zeroAng_s_Mat = new Matrix4() { x = new Vector4(xAxis, 0.0), y = new Vector4(yAxis, 0.0), z = new Vector4(xyPlane, 0.0) };

            // The third angle is a spin about the local Z, applied after the tilt frame.
            xAxis.x = System.Math.Cos(XYZ.z);
            xAxis.y = System.Math.Sin(XYZ.z);
            xAxis.z = 0.0;
            xAxis.Normalize();
            xyPlane = new Vector3(0.0, 0.0, 1.0);
            yAxis = xyPlane.Cross(xAxis);
            yAxis.Normalize();

            Matrix4 rotatedMat = zeroAng_s_Mat.Multiply(new Matrix4() { x = new Vector4(xAxis, 0.0), y = new Vector4(yAxis, 0.0), z = new Vector4(xyPlane, 0.0) });

            // Y and Z are negated to turn the result into the TCP convention (Z toward the tool).
            // The offset becomes the translation.
            return new Matrix4(translation) { x = rotatedMat.x, y = Reverse(rotatedMat.y), z = Reverse(rotatedMat.z) };

        }

        private static Vector4 Reverse(Vector4 v)
        {
            Vector4 vR = new Vector4(-v.x, -v.y, -v.z, v.w);

            return vR;
        }

        /// <summary>
        /// generate a new matrix from dedicated offset and angle
        /// it's usefull on inter convert the point defined by the optimize system
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="isTCPMat"></param>
        /// <param name="offset"></param>
        /// <param name="angleXYS"></param>
        /// <returns></returns>
        public static Matrix4 ApplyOffsetAngleXYS(Matrix4 mat, bool isTCPMat, Vector3 offset, Vector3 angleXYS)
        {
            Matrix4 matRet = mat;
            if (isTCPMat)
            {
                // A TCP frame is flipped into the internal convention, and the angles are negated
                // to match the flip.
                matRet.y = Reverse(matRet.y);
                matRet.z = Reverse(matRet.z);
                angleXYS = -angleXYS;
            }
            Matrix4 transMul = Matrix_from_Trans_XYS(offset, angleXYS);
            Matrix4 matResult = matRet.Multiply(transMul);
            return matResult;
        }

        #endregion


        /// <summary>
        /// rotate mat to accommodate toVec
        /// </summary>
        /// <param name="mat">Matrix to be rotated (but no modify)</param>
        /// <param name="toVec">Z vector for output</param>
        /// <returns>rotated output</returns>
        public static Matrix4 RotateAround_Z_To_Vector(Matrix4 mat, Vector3 toVec)
        {
            Matrix4 NewMat = mat;
            Vector3 tarPos = toVec;
            tarPos.Normalize();
            Vector3 matZ = new Vector3(NewMat.z);
            // When Z is parallel or opposite to toVec, the matrix is returned unchanged because
            // the cross product gives no direction.
            if (!matZ.AlmostEquals(tarPos) && !matZ.AlmostEquals(-tarPos))
            {
                Vector3 cross1 = matZ.Cross(tarPos);
                cross1.Normalize();
                // X becomes the component of toVec perpendicular to Z, so the frame turns about
                // its own Z until X faces toVec's projection. Z is left unchanged.
                tarPos = cross1.Cross(matZ);
                tarPos.Normalize();
                NewMat.x = new Vector4(tarPos, 0.0);
                NewMat.y = new Vector4(cross1, 0.0);
                NewMat.z = new Vector4(matZ, 0.0);
            }
            return NewMat;
        }
    }
    #endregion
}
