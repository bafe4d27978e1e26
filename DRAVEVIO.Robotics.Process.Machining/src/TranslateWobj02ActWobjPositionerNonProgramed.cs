/*
 * Re-expresses a base-relative pose in an unprogrammed work object carried by a rotary positioner.
 * Translate applies the robot base frame, lets the rotary-table interpolator reverse the table
 * rotation for the given axis value, and relates the result to the object frame. The unit-based
 * constructor scales any matrix that is not NaN. The matrix-based constructor also leaves identity
 * matrices unchanged.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
	/// <summary>
	/// 定位器下未编程用户坐标系时，将工作对象到当前工件坐标系的实现类，继承自翻译接口
	/// </summary>
	public class TranslateWobj02ActWobjPositionerNonProgramed : ITranslateWobj02ActWobj
	{
        private Matrix4 _robBaseFrame = Matrix4.Identity;
        private Matrix4 _baseframe = Matrix4.Identity;
        private Matrix4 _ofMatrix = Matrix4.Identity;
        private RotaryTableInterpolater _interpolater = null;


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rsActWobj"></param>
        /// <param name="rsExAxis"></param>
        /// <param name="interpolater"></param>
        public TranslateWobj02ActWobjPositionerNonProgramed(RsWorkObject rsActWobj, RsMechanicalUnit rsExAxis, RotaryTableInterpolater interpolater)
        {
            // With a null unit, every field keeps its default, so _interpolater stays null.
            if (rsExAxis != null)
            {
                _baseframe = rsExAxis.BaseFrame.GlobalMatrix;
                if (_baseframe.IsNaN == false)
                    TargetInfoHelper.MatM2MM(ref _baseframe);

                // Uses the local object-frame matrix, not the global one used by
                // TranslateWobj02ActWobj.
                _ofMatrix = rsActWobj.ObjectFrame.Matrix;
                // The guard tests _ofMatrix, so a valid object frame is scaled whatever the state
                // of the base frame.
                if (_ofMatrix.IsNaN == false)
                    TargetInfoHelper.MatM2MM(ref _ofMatrix);

                _interpolater = interpolater;
            }
        }
        /// <summary>
        /// Takes the object-frame and base-frame matrices directly instead of reading them from
        /// station objects.
        /// </summary>
        public TranslateWobj02ActWobjPositionerNonProgramed(Matrix4 matWobjOFrame, Matrix4 matExAxisBaseFrame, RotaryTableInterpolater interpolater)
        {
             _baseframe = matExAxisBaseFrame;
             if (_baseframe.IsNaN == false && _baseframe.IsIdentity() == false)
                 TargetInfoHelper.MatM2MM(ref _baseframe);

             _ofMatrix = matWobjOFrame;
             if (_ofMatrix.IsNaN == false && _ofMatrix.IsIdentity() == false)
                TargetInfoHelper.MatM2MM(ref _ofMatrix);

            _interpolater = interpolater;
        }

		/// <summary>
		/// 将工作对象中的矩阵变换到当前工件坐标系中
		/// </summary>
		/// <param name="matInWobj0"></param>
		/// <param name="matInActiveWobj"></param>
		/// <param name="dExAxisValue"></param>
		public void Translate(Matrix4 matInWobj0, ref Matrix4 matInActiveWobj, double dExAxisValue)
		{
            // When ReverseInterpolate returns false, matInActiveWobj keeps whatever the caller
            // passed in. Otherwise the unrotated pose is related to the object frame.
            Matrix4 matInActiveWobj_RotateCoord = Matrix4.Identity;

            //matInActiveWobj_RotateCoord是针对未编程对象坐标系（非旋转情况）下的目标
            if (_interpolater.ReverseInterpolate(_robBaseFrame * matInWobj0, ref matInActiveWobj_RotateCoord, dExAxisValue))
            {
                //变换矩阵为：将matInActiveWobj_RotateCoord变到matInActiveWobj的矩阵
                matInActiveWobj = TargetInfoHelper.Transform2ActiveWobj(matInActiveWobj_RotateCoord, _ofMatrix);
            }
		}

        /// <summary>
        /// 设置机器人基坐标系矩阵
        /// </summary>
        /// <param name="MatRobotBaseFrame"></param>
        public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
        {
            // Stored without inversion, matching TranslateWobj02ActWobj.
            _robBaseFrame = MatRobotBaseFrame;
            TargetInfoHelper.MatM2MM(ref _robBaseFrame);
        }
	}
}
