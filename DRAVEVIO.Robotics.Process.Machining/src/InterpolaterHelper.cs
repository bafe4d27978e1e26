/*
 * Builds the interpolator objects for a path conversion from a PathConvertSettings: a rotary-table
 * interpolator from external-axis setting slot 0, and linear-track interpolators from the later
 * slots. For the rotary table, the base frame's global matrix goes by reference through
 * TargetInfoHelper.MatM2MM. The result is passed to the RotaryTableInterpolater constructor
 * together with the first entry of ExAxisIndexList, fixed bounds -180.0 and 180.0, and the
 * setting's type cast to EnumStrategyType.
 */
using DRAVEVIO.Robotics.Process.Machining;
using System.Collections.Generic;

using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class InterpolaterHelper
    {
        /// <summary>
        /// Returns null when the settings have no rotary table or when slot 0 is not a
        /// PositionerInterpolationSetting. Unlike MakeExAxisInterplaters, it does not call
        /// formateCurrent on that setting first.
        /// </summary>
        public static DRAVEVIO.Robotics.Process.Motion.RotaryTableInterpolater MakeRotaryTableInterpolater(PathConvertSettings settings)
        {
            RotaryTableInterpolater interpolater = null;
            if (settings._robotConfigSettings.RotaryTable != null)
            {

                PositionerInterpolationSetting posInterpSetting
                    = (settings._targetConfigSettings.ExAxisSetting[0] as PositionerInterpolationSetting);
                if (posInterpSetting != null)
                {
                    Matrix4 mtx = settings._robotConfigSettings.RotaryTable.BaseFrame.GlobalMatrix;
                    // Because mtx is passed by ref, MatM2MM may rewrite it in place, so this call
                    // has to come before mtx is handed to the constructor.
                    TargetInfoHelper.MatM2MM(ref mtx);
                    interpolater = new RotaryTableInterpolater(mtx,
                        settings._robotConfigSettings.ExAxisIndexList[0],
                        -180.0, 180.0,
                        (EnumStrategyType)posInterpSetting.type);
                }
            }
            return interpolater;
        }
        /// <summary>
        /// Returns the rotary interpolator first, when one applies, then one
        /// LinearTrackInterpolater for each TrackInterpolationSetting in slots 1 and up, in slot
        /// order. With neither device set up the list is empty, never null.
        /// </summary>
        public static List<ExAxisInterpolater> MakeExAxisInterplaters(PathConvertSettings settings)
        {
            List<ExAxisInterpolater> exaxisInterpList = new List<ExAxisInterpolater>();
            if (settings._robotConfigSettings.RotaryTable != null)
            {

                PositionerInterpolationSetting posInterpSetting
                    = (settings._targetConfigSettings.ExAxisSetting[0] as PositionerInterpolationSetting);
                if (posInterpSetting != null)
                {
                    // The start angle that Mat2Wobj0Factory reads: the value of the chosen type.
                    posInterpSetting.formateCurrent();
                    Matrix4 mtx = settings._robotConfigSettings.RotaryTable.BaseFrame.GlobalMatrix;
                    TargetInfoHelper.MatM2MM(ref mtx);
                    RotaryTableInterpolater interpolater = new RotaryTableInterpolater(mtx,
                        settings._robotConfigSettings.ExAxisIndexList[0],
                        -180.0, 180.0,
                        (EnumStrategyType)posInterpSetting.type);

                    exaxisInterpList.Add(interpolater);
                }
            }

            // The loop runs only when slot 1 is filled, so track settings in higher slots are
            // ignored while slot 1 is empty.
            if (settings._robotConfigSettings.Track != null
                && settings._targetConfigSettings.ExAxisSetting[1] != null)
            {
                for (int i = 1; i < settings._targetConfigSettings.ExAxisSetting.Length; i++)
                {
                    // Null slots and settings of any other type are skipped.
                    if (settings._targetConfigSettings.ExAxisSetting[i] != null
                        && (settings._targetConfigSettings.ExAxisSetting[i] is TrackInterpolationSetting))
                    {
                        TrackInterpolationSetting trackInterpSetting
                            = (settings._targetConfigSettings.ExAxisSetting[i] as TrackInterpolationSetting);

                        LinearTrackInterpolater lti = new LinearTrackInterpolater();

                        lti.JointIndex = trackInterpSetting.JointIndex;
                        lti.ExternalAxisIndex = trackInterpSetting.ExternalAxisIndex;

                        lti.Mode = trackInterpSetting.mode;
                        // The track's current value, the value of the chosen mode, becomes the
                        // base offset, and StartDis and EndDis set the offsets of the first and
                        // last target.
                        trackInterpSetting.formateCurrent();
                        lti.TrackOffset = trackInterpSetting.CurrentValue;
                        lti.FirstTargetOffset = trackInterpSetting.StartDis;
                        lti.LastTargetOffset = trackInterpSetting.EndDis;
                        lti.ReturnValve = trackInterpSetting.ReturnValve;

                        exaxisInterpList.Add(lti);
                    }
                }
            }
            return exaxisInterpList;
        }
    }
}
