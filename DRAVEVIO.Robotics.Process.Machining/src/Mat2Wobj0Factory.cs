/*
 * Builds translators that move targets from the current work object into the robot's wobj0 frame,
 * choosing the implementation from the kind of external-axis interpolator. The list overload gets
 * one interpolator per external axis from a helper. It calls the single overload once with null
 * and once per interpolator, so callers get the axis-free translator plus one candidate per axis.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
	/// <summary>
	/// 将工作对象到当前工件坐标系的变换工厂类
	/// </summary>
	public class Mat2Wobj0Factory
	{
        /// <summary>
        /// 创建变换器，处理外轴（线性轴或定位器）
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="interpolater"></param>
        /// <returns></returns>
        public static ITranslateOriginMat2Wobj0 Create(PathConvertSettings settings, ExAxisInterpolater interpolater)
        {
            RsWorkObject rsWobj0 = settings._robotConfigSettings.Wobj0;
            RsWorkObject wobj = settings._robotConfigSettings.WorkObject;
            StationSetting robotConfigSetting = settings._robotConfigSettings;

            // If either work object is missing, the result is null rather than a translator, and
            // the list overload adds that null as it is.
            if (rsWobj0 == null || wobj == null)
                return null;

			if (interpolater != null)
			{
                // A linear-track interpolator with no configured track falls through to the next
                // test and then to the axis-free translator.
                if (interpolater is LinearTrackInterpolater && robotConfigSetting.Track != null)
                {
					//表示有线型轴
                    return new TranslateOriginMat2Wobj0LinearTrack(rsWobj0, robotConfigSetting.Track, interpolater);
				}
				// The starting angle comes from the first ExAxisSetting entry, so that list must
				// be non-empty whenever this branch is taken.
				if(interpolater is RotaryTableInterpolater && wobj.UserFrameProgrammed == false && robotConfigSetting.RotaryTable != null)
				{
					//表示有定位器
					double lastExAxisValue = settings._targetConfigSettings.ExAxisSetting[0].CurrentValue;
					return new TranslateOriginMat2Wobj0PositionerNonProgramed(wobj, robotConfigSetting.RotaryTable, lastExAxisValue, interpolater);
				}
			}
            
            return new TranslateOriginMat2Wobj0NoExAxis(wobj);
        }

        /// <summary>
        /// 为无外轴及每个外轴插补器创建变换器列表
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public static List<ITranslateOriginMat2Wobj0> Create(PathConvertSettings settings)
        {
            List<ExAxisInterpolater> lisInterp = InterpolaterHelper.MakeExAxisInterplaters(settings);
            List<ITranslateOriginMat2Wobj0> translators = new List<ITranslateOriginMat2Wobj0>();
            // Index 0 always holds the axis-free translator (or null), and the remaining entries
            // follow the order of the interpolator list.
            translators.Add(Create(settings, null));
            foreach (ExAxisInterpolater interp in lisInterp)
            {
                translators.Add(Create(settings, interp));
            }
            return translators;
        }
	}
}
