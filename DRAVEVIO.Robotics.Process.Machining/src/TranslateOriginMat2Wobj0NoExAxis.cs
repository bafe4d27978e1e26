/*
 * Converts a target pose given in the active work object into the wobj0 frame with no external
 * axis involved. The pose is first taken to world coordinates through the object frame, then
 * through the inverse robot base frame.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
	/// <summary>
	/// 将当前工件坐标系中的点变换到工作对象的实现类，继承自翻译接口
	/// </summary>
	public class TranslateOriginMat2Wobj0NoExAxis : ITranslateOriginMat2Wobj0
	{
        /// <summary>
        /// Stores the inverse of the base frame. Until SetRobotBaseFrame is called it is identity,
        /// and Translate returns world coordinates.
        /// </summary>
        private Matrix4 _robBaseFrameInverse = Matrix4.Identity;
        private Matrix4 _actWobjFrameInWorld = Matrix4.Identity;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rsActWobj"></param>
        public TranslateOriginMat2Wobj0NoExAxis(RsWorkObject rsActWobj)
        {
            if (rsActWobj != null)
            {
                _actWobjFrameInWorld = rsActWobj.ObjectFrame.GlobalMatrix;
                // A NaN frame is kept as it is rather than passed through MatM2MM.
                if (_actWobjFrameInWorld.IsNaN == false)
                    TargetInfoHelper.MatM2MM(ref _actWobjFrameInWorld);
            }
        }

        /// <summary>
        /// This variant has nothing to precompute.
        /// </summary>
        public void Prepare(List<TargetInfo> targets)
        { }

		/// <summary>
        /// 将当前工件坐标下的矩阵变换到工作对象中
		/// </summary>
		/// <param name="target"></param>
		/// <param name="targetIndex"></param>
        public void Translate(TargetInfo target, int targetIndex)
		{
            target.MatInWobj0 = _robBaseFrameInverse * TargetInfoHelper.Transform2World(target.Mat, _actWobjFrameInWorld); 
		}

        /// <summary>
        /// 设置机器人基坐标系矩阵
        /// </summary>
        /// <param name="MatRobotBaseFrame"></param>
        public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
        {
            _robBaseFrameInverse = MatRobotBaseFrame.Inverse();
            TargetInfoHelper.MatM2MM(ref _robBaseFrameInverse);
        }
	}
}
