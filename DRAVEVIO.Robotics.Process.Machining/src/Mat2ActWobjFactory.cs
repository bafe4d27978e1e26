/*
 * Picks the translator that re-expresses base-relative targets in the active work object. It uses
 * the positioner variant when there is a positioner and an interpolator and the user frame is
 * unprogrammed, and the plain variant otherwise.
 */
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
	/// <summary>
	/// 将wobj0中的矩阵变换到actWobj中的工厂类
	/// </summary>
	public class Mat2ActWobjFactory
	{
		/// <summary>
		/// 工厂最终返回
		/// </summary>
		/// <param name="wobj"></param>
		/// <param name="exAxisList">定位变位中的第一个元素是定位器</param>
		/// <param name="interpolater"></param>
        /// <returns></returns>
		public static ITranslateWobj02ActWobj Create(RsWorkObject wobj, RsMechanicalUnit[] exAxisList, RotaryTableInterpolater interpolater)
		{
            
			if (wobj == null)
				return null;

            // Reads exAxisList[0] unconditionally, so the array must hold at least one element
            // even when there are no external axes.
            if (exAxisList[0] != null && wobj.UserFrameProgrammed == false && interpolater != null)
                return new TranslateWobj02ActWobjPositionerNonProgramed(wobj, exAxisList[0], interpolater);

            return new TranslateWobj02ActWobj(wobj);
		}
    }
}
