/*
 * Prepares a list of targets for output. It copies them, optionally reorients each copy's
 * MatInWobj0 according to the axis-settings type, and then fills MatInActiveWobj through a
 * translator from Mat2ActWobjFactory. That last step reads each target's rotary-table axis value
 * when the table's user frame is unprogrammed. CalcTargetInActiveWobj performs the same final step
 * for a single matrix and a given axis angle.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class TargetConfigCalculater
    {
        /// <summary>
        /// 由设定获得带目标配置信息的List
        /// </summary>
        /// <param name="listTargetInfo"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        public static List<TargetInfo> GetAdjustedTargetInfo(List<TargetInfo> listTargetInfo, PathConvertSettings settings)
        {
            // Works on clones, so the caller's list and its targets are left unchanged.
            List<TargetInfo> listRes = new List<TargetInfo>();

            for (int i = 0; i < listTargetInfo.Count; i++)
            {
                listRes.Add(listTargetInfo[i].Clone());
            }

            switch (settings._targetConfigSettings.AxisSettings.Type)
            {
                case ToolRollInterpolationType.FIXED_TOOL_AXIS:
                    // The first target's pose is stored into the shared settings before
                    // pvFixedOrientation reads it, so this assignment must come first; an empty
                    // list throws here.
                    settings._targetConfigSettings.AxisSettings.FirstMatInWobj0 = listRes[0].MatInWobj0;
                    pvFixedOrientation(ref listRes, settings);
                    break;
                case ToolRollInterpolationType.Z_AXIS_ROTATION:
                    pvSphericalInterp(ref listRes, settings);
                    break;
                // Any other type applies only the Z offset, and skips it when its magnitude is at
                // most 0.05 degrees.
                default:
                    if (System.Math.Abs(settings._targetConfigSettings.AxisSettings.AngleZ) > 0.05)
                    {
                        // For example, an AngleZ of 90 becomes about 1.5708 radians and is applied
                        // as a Z rotation offset to every target.
                        double angle_z = Globals.DegToRad(settings._targetConfigSettings.AxisSettings.AngleZ);
                        Vector3 vecrot = new Vector3(0, 0, angle_z);
                        foreach (TargetInfo item in listRes)
                        {
                            item.MatInWobj0 = TargetInfoHelper.ApplyOffsetAngleXYS(item.MatInWobj0, true, Vector3.ZeroVector, vecrot);
                        }
                    }
                    break;
            }

            //输入的目标在wobj0下，需要计算活动工件坐标系下的目标字段
            pvCalcTargetInActiveWobj(ref listRes, settings);
            // MatInActiveWobj was filled only after reorientation, so it reflects the adjusted
            // MatInWobj0.
            return listRes;
        }

        /// <summary>
        /// 计算目标点在活动工件坐标系下的结果
        /// </summary>
        /// <param name="matInWobj0"></param>
        /// <param name="Angle_ExAxis"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        public static Matrix4 CalcTargetInActiveWobj(Matrix4 matInWobj0, double Angle_ExAxis, PathConvertSettings settings)
        {
            Matrix4 matInActiveWobj = Matrix4.Identity;
            // A new translator is built on every call, from the station's external-axis list and a
            // rotary-table interpolator made from the settings.
            ITranslateWobj02ActWobj adjuster = Mat2ActWobjFactory.Create(
                settings._robotConfigSettings.WorkObject, settings._robotConfigSettings.ExAxisList, InterpolaterHelper.MakeRotaryTableInterpolater(settings));
            // The wobj0 user-frame global matrix serves as the robot base frame; Angle_ExAxis is
            // passed on unchanged to the chosen translator.
            adjuster.SetRobotBaseFrame(settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix);
            adjuster.Translate(matInWobj0, ref matInActiveWobj, Angle_ExAxis);
            return matInActiveWobj;
        }
        /// <summary>
        /// 计算目标点在活动工件坐标系下的结果
        /// </summary>
        /// <param name="listRes"></param>
        /// <param name="settings"></param>
        private static void pvCalcTargetInActiveWobj(ref List<TargetInfo> listRes, PathConvertSettings settings)
        {
            ITranslateWobj02ActWobj adjuster =
                Mat2ActWobjFactory.Create(settings._robotConfigSettings.WorkObject,
                settings._robotConfigSettings.ExAxisList, InterpolaterHelper.MakeRotaryTableInterpolater(settings));
            adjuster.SetRobotBaseFrame(settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix);

            //如果是未编程wobj，需要对转台插补
            if (settings._robotConfigSettings.RotaryTable != null && !settings._robotConfigSettings.WorkObject.UserFrameProgrammed)
            {
                // Logical axis numbers are shifted down by 7 to index ExAxisValues, so logical
                // axis 7 reads element 0 and logical axis 8 reads element 1.
                int id_extAx = settings._robotConfigSettings.RotaryTable.GetLogicalAxis()[0] - 7;

                for (int i = 0; i < listRes.Count; i++)
                {
                    // Each target's own table angle is passed, so its active-work-object pose
                    // matches the table position stored for that target.
                    adjuster.Translate(listRes[i].MatInWobj0, ref listRes[i].MatInActiveWobj, listRes[i].ExAxisValues[id_extAx]);
                }
            }
            else
            {
                for (int i = 0; i < listRes.Count; i++)
                {
                    adjuster.Translate(listRes[i].MatInWobj0, ref listRes[i].MatInActiveWobj, 0);
                }
            }
        }
        /// <summary>
        /// 法兰盘参考方向绕Z轴固定
        /// </summary>
        private static void pvFixedOrientation(ref List<TargetInfo> listTargetInfo, PathConvertSettings settings)
        {
            // Rotates the stored first pose by AngleZ and takes its Y axis as the common reference
            // vector.
            double angle_z = Globals.DegToRad(settings._targetConfigSettings.AxisSettings.AngleZ);
            Vector3 vecrot = new Vector3(0, 0, angle_z);
            Matrix4 mat_inwobj0 = TargetInfoHelper.ApplyOffsetAngleXYS(settings._targetConfigSettings.AxisSettings.FirstMatInWobj0, true, Vector3.ZeroVector, vecrot);
            Vector3 vec_axis = mat_inwobj0.GetAxisVector(Axis.Y);
            foreach (TargetInfo target in listTargetInfo)
            {
                // Every target is adjusted against that same vector, which is taken once from the
                // first pose.
                target.MatInWobj0 = TargetInfoHelper.RotateAround_Z_To_Vector(target.MatInWobj0, vec_axis);
            }
        }

        /// <summary>
        /// 球坐标系插补
        /// </summary>
        private static void pvSphericalInterp(ref List<TargetInfo> listTargetInfo, PathConvertSettings settings)
        {
            // NoZRotation selects the terminal-axis-X mode (NoZRotation); otherwise the
            // object-vertical mode (WithZRotation) is used.
            SphericalInterpolationHelper.eSphericalInterpType type = settings._targetConfigSettings.AxisSettings.NoZRotation ?
                SphericalInterpolationHelper.eSphericalInterpType.NoZRotation : SphericalInterpolationHelper.eSphericalInterpType.WithZRotation;
            double angleZ = Globals.DegToRad(settings._targetConfigSettings.AxisSettings.AngleZ);
            List<Matrix4> lis_mat = new List<Matrix4>();
            // Matrices are gathered into a separate list because ApplyInterpolation rewrites that
            // list by reference. Results are copied back by index, so the list must not grow
            // beyond the target count.
            SphericalInterpolationHelper sip = new SphericalInterpolationHelper();
            sip.SetInterpConfiguration(type);
            foreach (TargetInfo target in listTargetInfo)
            {
                lis_mat.Add(target.MatInWobj0);
            }
            sip.ApplyInterpolation(ref lis_mat, angleZ);
            for (int i = 0; i < lis_mat.Count; i++)
            {
                TargetInfo tgt = listTargetInfo[i];
                tgt.MatInWobj0 = lis_mat[i];
                listTargetInfo[i] = tgt;
            }
        }

    }
}
