using DRAVEVIO.Robotics.Math;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// the helper class to interpolate matrix spherically based on the interpolation configuration(the.pkg file as the switch solid in Roblink)
    /// </summary>
    public class SphericalInterpolationHelper
    {
        #region define the constant
        /// <summary>
        /// the interpolation method to be used
        /// </summary>
        public enum eSphericalInterpType
        {
            /// <summary>
            /// Z axis rotation enabled
            /// </summary>
            WithZRotation = 0,

            /// <summary>
            /// Z axis rotation disabled
            /// </summary>
            NoZRotation,
        }

        /// <summary>
        /// the value representation of the matrix, it's the RCS when creating with offline server, it's the TCP when creating in roblink
        /// </summary>
        private enum eUserValueType
        {
            RCS = 0,

            TCP,
        }

        /// <summary>
        /// the quadrant info, it saves the index from (0~3), and retore the angle from it's previous quadrant
        /// </summary>
        private struct QuadrantInfo
        {
            /// <summary>
            /// quadrant Index in XY plane
            /// </summary>
            public int Index;

            /// <summary>
            /// angle
            /// </summary>
            public double Angle;
        }
        #endregion

        #region internal member
        /// <summary>
        /// specify the key to be used
        /// </summary>
        private eSphericalInterpType _type;

        /// <summary>
        /// record the interpolation type changes
        /// </summary>
        private eSphericalInterpType _preType;

        /// <summary>
        /// define how to interpret the data, as the RCS or TCP
        /// </summary>
        private eUserValueType _userValueType;

        /// <summary>
        /// boolean variable to indicate whether there is previous target or not
        /// </summary>
        private bool _bSetPreviousTarget = false;

        /// <summary>
        /// the previous target, use to keep the reach ability
        /// </summary>
        private Matrix4 _matPreviousTarget = Matrix4.Identity;

        /// <summary>
        /// the base data, it represents the reference point of the single short arc in terms of space spherical interpolation
        /// each shot arc saves 1.5Pi data considering the output from the offline server
        /// </summary>
        private List<Matrix4> _listBaseMatrix = new List<Matrix4>();
        #endregion

        #region constructor
        /// <summary>
        /// initialize a new instance
        /// specify with default interpolation configuration
        /// </summary>
        public SphericalInterpolationHelper()
        {
            // Defaults to Z rotation and TCP-style input; the forced build fills the base list so
            // index 0 is always available to the adjust methods.
            this._type = SphericalInterpolationHelper.eSphericalInterpType.WithZRotation;
            this._preType = this._type;
            this._userValueType = SphericalInterpolationHelper.eUserValueType.TCP;
            this.BuildBaseMatrixList(true);
        }
        #endregion

        #region interpolation related
        /// <summary>
        /// specify which key to be used
        /// </summary>
        /// <param name="type"></param>
        public void SetInterpConfiguration(eSphericalInterpType type)
        {
            this._type = type;
        }

        /// <summary>
        /// do interpolation for a specific target 
        /// </summary>
        /// <param name="mat">the target to be interpolated</param>
        public void ApplyInterpolation(ref Matrix4 mat, double rotatedAng, bool bAdjustFirstPoint)
        {
            // Rebuilds the base list only if the interpolation type changed since the last call,
            // so a call to SetInterpConfiguration takes effect here.
            this.BuildBaseMatrixList(false);
            // The y/z flip is undone right after adjusting, so the caller's matrix keeps its own
            // convention and only the orientation changes.
            this.ConvertUserTypeToInternalType(ref mat);
            mat = this.GetAdjustedMatrix(mat);
            this.ConvertInternalTypeToUserType(ref mat);
            // The extra spin turns about the result's own Z axis at its own position, so the tool
            // direction is kept and only X/Y turn.
            if (rotatedAng != 0d)
            {
                mat.Rotate(mat.Translation, new Vector3(mat.z), rotatedAng);
            }
            // The first point can only be aligned once a previous target is stored; the helper
            // does nothing when none exists.
            if (bAdjustFirstPoint && !_bSetPreviousTarget)
            {
                pvAdjustFirstPoint(ref mat, rotatedAng);
            }
            return;
        }

        /// <summary>
        /// batch processing
        /// </summary>
        /// <param name="listMat">the list saves the data to be processed</param>
        public void ApplyInterpolation(ref List<Matrix4> listMat, double rotatedAng)
        {
            bool bAdjustFirstPoint = false;
            this.BuildBaseMatrixList(false);
            for (int i = 0; i < listMat.Count; i++)
            {
                bAdjustFirstPoint = false;
                // The check runs at index 1, after point 0 has been adjusted, so a previous target
                // recorded while processing point 0 can be used to realign point 0 in the list.
                if ((i == 1) && (!_bSetPreviousTarget))
                {
                    bAdjustFirstPoint = true;
                }
                Matrix4 mat = listMat[i];
                this.ConvertUserTypeToInternalType(ref mat);
                mat = this.GetAdjustedMatrix(mat);
                this.ConvertInternalTypeToUserType(ref mat);
                if (rotatedAng != 0d)
                {
                    mat.Rotate(mat.Translation, new Vector3(mat.z), rotatedAng);
                }
                listMat[i] = mat;
                if (bAdjustFirstPoint)
                {
                    pvAdjustFirstPoint(ref listMat, rotatedAng);
                }
            }
            return;
        }
        #endregion

        #region internal methods
        /// <summary>
        /// this method is built the base data, which could be changed to adjust by differents.
        /// </summary>
        /// <param name="force"></param>
        private void BuildBaseMatrixList(bool force)
        {
            // The list is rebuilt on demand, when forced, when empty, or when the type differs
            // from the one it was last built for.
            if (force || this._listBaseMatrix.Count <= 0 || this._preType != this._type)
            {
                this._listBaseMatrix.Clear();
                this._preType = this._type;
                if (this._type == eSphericalInterpType.WithZRotation)
                {
                    // Index 0 is the identity frame whose Z is world Z; both adjust methods start
                    // from it.
                    Matrix4 mat = new Matrix4(Vector3.XVector, Vector3.YVector, Vector3.ZVector, Vector3.ZVector);
                    this._listBaseMatrix.Add(mat);

                    Matrix4 mat1 = new Matrix4(-Vector3.ZVector, Vector3.YVector, Vector3.XVector, Vector3.XVector);
                    this._listBaseMatrix.Add(mat1);

                    Matrix4 mat2 = new Matrix4(Vector3.XVector, -Vector3.ZVector, Vector3.YVector, Vector3.YVector);
                    this._listBaseMatrix.Add(mat2);

                    Matrix4 mat3 = new Matrix4(Vector3.ZVector, Vector3.YVector, -Vector3.XVector, -Vector3.XVector);
                    this._listBaseMatrix.Add(mat3);

                    Matrix4 mat4 = new Matrix4(Vector3.XVector, Vector3.ZVector, -Vector3.YVector, -Vector3.YVector);
                    this._listBaseMatrix.Add(mat4);
                }
                else
                {
                    // The two modes share only the first two frames; the others differ in their X
                    // axis.
                    Matrix4 mat = new Matrix4(Vector3.XVector, Vector3.YVector, Vector3.ZVector, Vector3.ZVector);
                    this._listBaseMatrix.Add(mat);

                    Matrix4 mat1 = new Matrix4(-Vector3.ZVector, Vector3.YVector, Vector3.XVector, Vector3.XVector);
                    this._listBaseMatrix.Add(mat1);

                    Matrix4 mat2 = new Matrix4(-Vector3.ZVector, -Vector3.XVector, Vector3.YVector, Vector3.YVector);
                    this._listBaseMatrix.Add(mat2);

                    Matrix4 mat3 = new Matrix4(-Vector3.ZVector, -Vector3.YVector, -Vector3.XVector, -Vector3.XVector);
                    this._listBaseMatrix.Add(mat3);

                    Matrix4 mat4 = new Matrix4(-Vector3.ZVector, Vector3.XVector, -Vector3.YVector, -Vector3.YVector);
                    this._listBaseMatrix.Add(mat4);
                }
            }
        }

        /// <summary>
        /// some change needed when the input data is generated from TCP of roblink instead of output from offline server
        /// </summary>
        /// <param name="mat"></param>
        private void ConvertUserTypeToInternalType(ref Matrix4 mat)
        {
            if (_userValueType == eUserValueType.TCP)
            {
                // Flipping Y and Z turns the frame 180 degrees about X, so a TCP frame whose Z
                // points down becomes one whose Z points up. Applying it twice restores the input.
                mat.y = -mat.y;
                mat.z = -mat.z;
            }
        }

        /// <summary>
        /// restore the change for the internal type
        /// </summary>
        /// <param name="mat"></param>
        private void ConvertInternalTypeToUserType(ref Matrix4 mat)
        {
            if (_userValueType == eUserValueType.TCP)
            {
                mat.y = -mat.y;
                mat.z = -mat.z;
            }
        }

        /// <summary>
        /// do interpolation
        /// </summary>
        /// <param name="targetMat">the data queried from offline server</param>
        /// <returns></returns>
        private Matrix4 GetAdjustedMatrix(Matrix4 targetMat)
        {
            Matrix4 ret;
            if (this._type == eSphericalInterpType.WithZRotation)
            {
                ret = AdjustMatrixWithZRotation(targetMat);
                return ret;
            }
            else
            {
                ret = AdjustMatrixNoZRotation(targetMat);
                return ret;
            }
        }

        /// <summary>
        /// the interpolation for dedicated machine tool(more CNC like), do the linear interpolation in edges and do the cycle in faces, and the Z axis is forced to be rotated
        /// very LIMIT area for every(!) single short arc
        /// but more abrupt to cycle in dangeous zone
        /// </summary>
        /// <param name="targetMat"></param>
        /// <returns></returns>
        private Matrix4 AdjustMatrixWithZRotation(Matrix4 targetMat)
        {
            Vector3 ZDir = targetMat.GetAxisVector(Axis.Z);
            ZDir.Normalize();
            Vector3 basicAxis = Vector3.ZVector;
            // With Z straight up, the identity base gives the result directly. The previous target
            // is cleared, so the next straight-down point has nothing to reuse.
            if (ZDir.AlmostEquals(basicAxis))
            {
                _bSetPreviousTarget = false;
                Matrix4 ResultMat = this._listBaseMatrix[0];
                ResultMat.Translation = targetMat.Translation;//without any change the behavior, therefore the target should be set to the original one(output from server)
                return ResultMat;
            }
            else
            {
                Matrix4 ResultMat = this._listBaseMatrix[0];
                if (ZDir.AlmostEquals(-basicAxis))
                {
                    // Straight down is a degenerate case for the rotation axis. It reuses the last
                    // stored frame, and when there is none it returns the input unchanged.
                    if (!_bSetPreviousTarget)// the first single target
                    {
                        return targetMat;
                    }
                    // After a reuse the stored frame is dropped, so a run of straight-down points
                    // reuses it only once and later ones pass through unchanged.
                    _bSetPreviousTarget = false;
                    ResultMat = _matPreviousTarget;
                }
                else
                {
                    _bSetPreviousTarget = true;
                }
                ResultMat = RotateMatrix(ResultMat, ZDir);
                ResultMat.Translation = targetMat.Translation;
                if (_bSetPreviousTarget)
                {
                    // Only tilted (non-vertical) results are stored, so vertical points never
                    // become the reference for later ones.
                    _matPreviousTarget = ResultMat;
                }
                return ResultMat;
            }
        }

        /// <summary>
        /// the interpolation for cnc machine tool, do the linear interpolation in edges and do the cycle in faces, and the Z axis is forced to be rotated
        /// </summary>
        /// <param name="targetMat"></param>
        /// <returns></returns>
        private Matrix4 AdjustMatrixNoZRotation(Matrix4 targetMat)
        {
            Vector3 ZDir = targetMat.GetAxisVector(Axis.Z);// the z axis to be rotated into
            ZDir.Normalize();
            Matrix4 ResultMat = this._listBaseMatrix[0];// the matrix to be rotated
            QuadrantInfo quadrantInfo;
            // Fails when Z has no component in the XY plane (vertical up or down). It then falls
            // back to the previous target, or to the input when there is none.
            if (!GetQuadrantInfoInXYPlane(ZDir, out quadrantInfo))
            {
                if (!_bSetPreviousTarget)
                {
                    return targetMat;
                }
                _bSetPreviousTarget = false;
                ResultMat = _matPreviousTarget;
            }
            else
            {
                _bSetPreviousTarget = true; 
                // get the rotating angle over the Z axis on base matrix
                double angle06 = quadrantInfo.Angle + quadrantInfo.Index * System.Math.PI / 2d;
                ResultMat.Rotate(ResultMat.Translation, ResultMat.GetAxisVector(Axis.Z), angle06);
            }
            // After the spin about Z, the frame is tilted straight toward the target Z, so X keeps
            // a direction tied to the XY heading of Z.
            ResultMat = RotateMatrix(ResultMat, ZDir);
            ResultMat.Translation = targetMat.Translation;
            if (_bSetPreviousTarget)
            {
                _matPreviousTarget = ResultMat;
            }
            return ResultMat;
        }

        /// <summary>
        /// Rotate mat to accommodate destZVec
        /// </summary>
        /// <param name="mat">Matrix to be rotated (and output)</param>
        /// <param name="destZVec">Z vector for output</param>
        /// <returns>rotated output</returns>
        private Matrix4 RotateMatrix(Matrix4 mat, Vector3 destZVec)
        {
            Vector3 ZDir = mat.GetAxisVector(Axis.Z);
            ZDir.Normalize();
            // When both Z vectors are parallel or opposite, the cross product is near zero and the
            // rotation axis it gives is not well defined.
            Vector3 ZCrossedAxis = ZDir.Cross(destZVec);
            ZCrossedAxis.Normalize();
            // Acos needs a dot product within [-1, 1]; destZVec is normalized by the callers
            // before it gets here.
            double rotateAngle = System.Math.Acos(ZDir.Dot(destZVec));
            Vector3 tarNormalized = destZVec;
            tarNormalized.Normalize();
            mat.Rotate(Vector3.ZeroVector, ZCrossedAxis, rotateAngle);
            return mat;
        }
        
        /// <summary>
        /// polar the orientation in xy plane, find the located axes and offset along the axes
        /// </summary>
        /// <param name="vec"></param>
        /// <param name="quadInfo"></param>
        /// <returns></returns>
        private bool GetQuadrantInfoInXYPlane(Vector3 vec, out QuadrantInfo quadInfo)
        {
            quadInfo = new QuadrantInfo();
                // Only the XY projection counts; dropping z makes the vector's heading in the
                // plane the quadrant key.
                vec.z = 0d;
                if (vec.AlmostEquals(Vector3.ZeroVector))
                {
                    return false;//Vector3.Normalize will raise an exception if vec is nearly zero
                }
                vec.Normalize();
                if (vec.AlmostEquals(Vector3.ZeroVector))
                {
                    return false;//for very small value, Normalize will still raise an exception
                }

                // A vector on an axis gets angle 0, with index 0 to 3 for +X, +Y, -X, -Y.
                if (Globals.AlmostEquals(vec.x, 0d))
                {
                    quadInfo.Index = ((vec.y > 0d) ? 1 : 3);
                    quadInfo.Angle = 0d;
                }
                else
                {
                    if (Globals.AlmostEquals(vec.y, 0d))
                    {
                        quadInfo.Index = ((vec.x > 0d) ? 0 : 2);
                        quadInfo.Angle = 0d;
                    }
                    else
                    {
                        Vector3 axis;
                        // In each open quadrant, the angle is measured from the axis that starts
                        // that quadrant counterclockwise. For example, (1,1) gives index 0 and
                        // pi/4 from +X.
                        if (vec.x * vec.y > 0d)
                        {
                            if (vec.x > 0d)
                            {
                                quadInfo.Index = 0;
                                axis = Vector3.XVector;
                            }
                            else
                            {
                                quadInfo.Index = 2;
                                axis = -Vector3.XVector;
                            }
                        }
                        else
                        {
                            if (vec.x > 0d)
                            {
                                quadInfo.Index = 3;
                                axis = -Vector3.YVector;
                            }
                            else
                            {
                                quadInfo.Index = 1;
                                axis = Vector3.YVector;
                            }
                        }
                        // vec and axis are both unit length, so the result lies in [0, pi/2]
                        // inside a quadrant.
                        quadInfo.Angle = System.Math.Acos(axis.Dot(vec));
                    }
                }
            return true;
        }

        
        /// <summary>
        /// Recomputes the given matrix by tilting the stored previous frame to its Z, so its X/Y
        /// match the points after it.
        /// </summary>
        private void pvAdjustFirstPoint(ref Matrix4 Mat, double rotatedAng)
        {
            if (!_bSetPreviousTarget)
                return;
            Matrix4 resultMat = Mat;
            ConvertUserTypeToInternalType(ref resultMat);
            Vector3 ZDir = resultMat.GetAxisVector(Axis.Z);
            ZDir.Normalize();
            // The previous frame already has the internal convention, so only the target Z is
            // converted before rotating.
            resultMat = RotateMatrix(_matPreviousTarget, ZDir);
            resultMat.Translation = Mat.Translation;
            ConvertInternalTypeToUserType(ref resultMat);
            if (rotatedAng != 0.0)
            {
                resultMat.Rotate(resultMat.Translation, new Vector3(resultMat.z), rotatedAng);
            }
            Mat = resultMat;
        }

        private void pvAdjustFirstPoint(ref List<Matrix4> listMat, double rotatedAng)
        {
            if (!_bSetPreviousTarget)
                return;
            Matrix4 resultMat = listMat[0];
            ConvertUserTypeToInternalType(ref resultMat);
            Vector3 ZDir = resultMat.GetAxisVector(Axis.Z);
            ZDir.Normalize();
            resultMat = RotateMatrix(_matPreviousTarget, ZDir);
            resultMat.Translation = listMat[0].Translation;
            ConvertInternalTypeToUserType(ref resultMat);
            if (rotatedAng != 0.0)
            {
                resultMat.Rotate(resultMat.Translation, new Vector3(resultMat.z), rotatedAng);
            }
            listMat[0] = resultMat;
        }
        #endregion
    }
}
