/*
 * Re-expresses a pose given relative to the robot base in the active work object, without external
 * axes. The pose is carried through the robot base frame and then related to the object frame's
 * global matrix.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
	/// <summary>
	/// 将工作对象到当前工件坐标系的实现类，继承自翻译接口
	/// </summary>
	public class TranslateWobj02ActWobj : ITranslateWobj02ActWobj
	{
        private Matrix4 _robBaseFrame = Matrix4.Identity;
        private Matrix4 _oframe = Matrix4.Identity;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rsActWobj"></param>
        public TranslateWobj02ActWobj(RsWorkObject rsActWobj)
        {
            // A null work object leaves the object frame as identity.
            if (rsActWobj != null)
            {
                _oframe = rsActWobj.ObjectFrame.GlobalMatrix;
                if (_oframe.IsNaN == false)
                    TargetInfoHelper.MatM2MM(ref _oframe);
            }
        }

		/// <summary>
        /// 将工作对象中的矩阵变换到当前工件坐标系中
		/// </summary>
		/// <param name="matInWobj0"></param>
		/// <param name="matInActWobj"></param>
		/// <param name="dExAxisValue"></param>
		public void Translate(Matrix4 matInWobj0, ref Matrix4 matInActWobj, double dExAxisValue)
		{
            // dExAxisValue is ignored. The base frame is applied as stored, not inverted, which is
            // the opposite direction to TranslateOriginMat2Wobj0NoExAxis.
            matInActWobj = TargetInfoHelper.Transform2ActiveWobj(_robBaseFrame * matInWobj0, _oframe);
		}

        /// <summary>
        /// 设置机器人基坐标系矩阵
        /// </summary>
        /// <param name="MatRobotBaseFrame"></param>
        public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
        {
            _robBaseFrame = MatRobotBaseFrame;
            TargetInfoHelper.MatM2MM(ref _robBaseFrame);
        }
	}
}
