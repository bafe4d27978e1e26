/*
 * Converts active-work-object targets to wobj0 when a rotary positioner carries an unprogrammed
 * user frame. The target is first mapped through the object frame. The rotary-table interpolator
 * then finds a pose and a table angle for it, starting from the given angle. The angle passes
 * through one continuity helper instance shared by all calls, and the pose is premultiplied by the
 * inverse robot base frame.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 将当前工件坐标系中的点变换到工作对象的实现类，继承自翻译接口
    /// </summary>
    public class TranslateOriginMat2Wobj0PositionerNonProgramed : ITranslateOriginMat2Wobj0
    {
        /// <summary>
        /// Despite its name, this field holds the inverse of the matrix passed to
        /// SetRobotBaseFrame.
        /// </summary>
        private Matrix4 _robBaseFrame = Matrix4.Identity;
        private Matrix4 _oframe = Matrix4.Identity;
        private Matrix4 _baseframe = Matrix4.Identity;
        private RotaryTableInterpolater _interpolater = null;
        private double _interplatedAngle = 0;
        private AngleContinuityInOperation _angleHelper = null;
        /// <summary>
        /// Index into TargetInfo.ExAxisValues; only the unit-based constructor sets it, and the
        /// matrix constructor leaves it at 0.
        /// </summary>
        private int _rotaryIndex = 0;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rsActWobj"></param>
        /// <param name="rsExAxis"></param>
        /// <param name="interplationAngle"></param>
        /// <param name="interpolater"></param>
        public TranslateOriginMat2Wobj0PositionerNonProgramed(RsWorkObject rsActWobj, RsMechanicalUnit rsExAxis, double interplationAngle, ExAxisInterpolater interpolater)
        {
            // With a null unit, every field keeps its default, including a null interpolater.
            if (rsExAxis != null)
            {
                // Uses the object frame's local Matrix, unlike the global base frame read below.
                _oframe = rsActWobj.ObjectFrame.Matrix;
                if (_oframe.IsNaN == false)
                    TargetInfoHelper.MatM2MM(ref _oframe);

                _baseframe = rsExAxis.BaseFrame.GlobalMatrix;
                if (_baseframe.IsNaN == false)
                    TargetInfoHelper.MatM2MM(ref _baseframe);

                // An interpolator that is not a RotaryTableInterpolater becomes null here.
                _interpolater = interpolater as RotaryTableInterpolater;
                _interplatedAngle = interplationAngle;
                _angleHelper = new AngleContinuityInOperation(0);
                _rotaryIndex = rsExAxis.GetLogicalAxis()[0] - 7;
            }
        }
        public TranslateOriginMat2Wobj0PositionerNonProgramed(Matrix4 matWobjOFrame, Matrix4 matExAxisBaseFrame, double interplationAngle, RotaryTableInterpolater interpolater)
        {
            _oframe = matWobjOFrame;
            // Identity and NaN matrices are stored unchanged; any other matrix passes through
            // MatM2MM.
            if (_oframe.IsNaN == false && _oframe.IsIdentity() == false)
                TargetInfoHelper.MatM2MM(ref _oframe);

            _baseframe = matExAxisBaseFrame;
            if (_baseframe.IsNaN == false && _baseframe.IsIdentity() == false)
                TargetInfoHelper.MatM2MM(ref _baseframe);

            _interpolater = interpolater;
            _interplatedAngle = interplationAngle;
            _angleHelper = new AngleContinuityInOperation(0);
        }

        public void Prepare(List<TargetInfo> targets)
        { }

        /// <summary>
        /// 将当前工件坐标下的矩阵变换到工作对象中
        /// </summary>
        /// <param name="originMat"></param>
        /// <param name="matInWobj0"></param>
        /// <param name="dExAxisValue"></param>
        public void Translate(Matrix4 originMat, ref Matrix4 matInWobj0, ref double dExAxisValue)
        {
            Matrix4 matInActiveWobj = Matrix4.Identity;
            double angle = 0;

            // If Interpolate returns false, both outputs keep the values the caller passed in.
            if (_interpolater.Interpolate(_interplatedAngle, _oframe * originMat, ref matInActiveWobj, ref angle))
            {
                // The raw interpolated angle goes through the shared continuity helper before it
                // is returned.
                dExAxisValue = _angleHelper.AdjustAngle(angle);
                matInWobj0 = matInActiveWobj;
                matInWobj0 = _robBaseFrame* matInWobj0;
            }
        }

        public void Translate(TargetInfo target, int targetIndex)
        {
            double exAxisValue = target.ExAxisValues[_rotaryIndex];
            Translate(target.Mat, ref target.MatInWobj0, ref exAxisValue);
            // When interpolation fails, the axis value keeps its previous value.
            target.ExAxisValues[_rotaryIndex] = exAxisValue;
        }
        

        /// <summary>
        /// 设置机器人基坐标系矩阵
        /// </summary>
        /// <param name="MatRobotBaseFrame"></param>
        public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
        {
            // The matrix is inverted before scaling, so later Translate calls map from world
            // coordinates into the robot base.
            _robBaseFrame = MatRobotBaseFrame.Inverse();
            TargetInfoHelper.MatM2MM(ref _robBaseFrame);

        }
    }
}
