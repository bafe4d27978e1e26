/*
 * Extension methods that set belt-sander contact (CCS) and tool (TCS) frames on each PosInfo of a
 * CAMOperation, and let per-target angle edits flow back into the robot path. ApplyContactAngle
 * turns each CCS by the operation's work angle, travel angle plus signed warp, and Z angle.
 * ApplyToolAixsSetting then derives each TCS from its CCS through GetContactConvertMatrix, so
 * contact angles reach the TCS only if they are applied first. In fixed-tool mode each TCS is also
 * turned about its own Z axis by a computed gap, which is stored in BeltSanderRzGap. GetCCSAngles
 * and GetTCSAngles read angles back per target in node order. UpdateWhenCCSChanged and
 * UpdateWhenTCSChanged take per-target deltas, rebuild the target matrices, call
 * ConvertCalculator.UpdateRobotPath and set Status from Solvability.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RSPP.Machining.RwMFCInterface;
using Path = System.IO.Path;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public static class BeltSanderExt
    {
        // 对CAM Operation应用CCS设定值
        public static void ApplyContactAngle(this CAMOperation opr)
        {
            var workAngle = opr.WorkAngle;
            var travelAngle = opr.TravelAngle;
            var rotZAngle = opr.RotZAngle;
            CAMTool tool = opr.ToolParent as CAMTool;

            // Only the in-part-normal axis mode changes anything; in any other mode the method
            // returns with every CCS untouched.
            if (opr.ToolAxis == ToolAxisSetting.InPartNormal) //只处理这种情况
            {
                // 计算总角度 需要加上扭曲夹角
                bool isPositive = (tool as BeltSander).WarpInfo.IsPositive;
                double warpAngle = (tool as BeltSander).WarpInfo.WarpIncludeAngle;
                // The warp angle is added with its sign to the travel angle only. For example,
                // travel 0.2 with warp 0.1 gives 0.3 when IsPositive is true and 0.1 when it is
                // false.
                travelAngle += isPositive ? warpAngle : -warpAngle;

                // The check runs after the warp is folded in, so a non-zero warp still rotates
                // every CCS even when all three operation angles are zero.
                if (workAngle == 0 && travelAngle == 0 && rotZAngle == 0) return; //always no change

                for (int i = 0; i < opr.PosInfoList.Count; i++)
                {
                    ChangeContactAngle(opr.PosInfoList[i], workAngle, travelAngle, rotZAngle);
                }
            }
        }

        /// <summary>
        /// Post-multiplies the existing CCS by rotations about its own X, then Y, then Z axes, so
        /// the change is relative to the current contact frame and repeated calls accumulate.
        /// </summary>
        private static void ChangeContactAngle(PosInfo pi, double workAngle, double travelAngle, double rotAngle)
        {
            Matrix4 m2 = Matrix4.Identity;
            m2.Rotate(Vector3.XVector, workAngle);
            Matrix4 m3 = Matrix4.Identity;
            m3.Rotate(Vector3.YVector, travelAngle);
            Matrix4 m4 = Matrix4.Identity;
            m4.Rotate(Vector3.ZVector, rotAngle);
            pi.CCSMat = pi.CCSMat.Multiply(m2).Multiply(m3).Multiply(m4);
        }

        private static void ChangeContactAngleWithDelta(PosInfo pi, double dworkAngle, double dtravelAngle,
            double drotAngle)
        {
            // Reads the current CCS orientation as XYZ Euler angles relative to RCS, adds the
            // deltas and rebuilds CCS from RCS, so the result is absolute rather than stacked as
            // in ChangeContactAngle.
            Matrix4 ccs2wobj = pi.RCSMat;
            Matrix4 ccs2tcp = pi.CCSMat;
            // The CCS-to-TCS relation is captured before CCSMat is overwritten; the last line
            // reapplies it so the TCS follows the new contact frame with the same offset.
            Matrix4 tcp2mfly = Matrix4.RelativeMatrix(ccs2tcp, pi.TCSMat);
            Matrix4 wobj2tcp = Matrix4.RelativeMatrix(ccs2wobj, ccs2tcp);
            Vector3 angles = wobj2tcp.EulerXYZ;
            var array = angles.ToArray();

            Matrix4 m2 = Matrix4.Identity;
            m2.Rotate(Vector3.XVector, array[0] + dworkAngle);
            Matrix4 m3 = Matrix4.Identity;
            m3.Rotate(Vector3.YVector, array[1] + dtravelAngle);
            Matrix4 m4 = Matrix4.Identity;
            m4.Rotate(Vector3.ZVector, array[2] + drotAngle);

            pi.CCSMat = pi.RCSMat.Multiply(m2).Multiply(m3).Multiply(m4);
            pi.TCSMat = pi.CCSMat.Multiply(tcp2mfly);
        }

        // 处理ToolAxisSetting
        public static void ApplyToolAixsSetting(this CAMOperation opr)
        {
            // Any setting other than InPartNormal is handled as fixed tool.
            if (opr.ToolAxis == ToolAxisSetting.InPartNormal)
            {
                ToolAxisInPartNormal(opr);
            }
            else
            {
                ToolAxisInFixedTool(opr);
            }
        }

        private static void ToolAxisInPartNormal(CAMOperation opr)
        {
            // The convert matrix is the same for every point, so it is computed once and
            // post-multiplied onto each CCS.
            Matrix4 localConvert = GetContactConvertMatrix(opr.ToolParent as BeltSander);
            for (int i = 0; i < opr.PosInfoList.Count; i++)
            {
                PosInfo pi = opr.PosInfoList[i];
                pi.TCSMat = pi.CCSMat.Multiply(localConvert);
            }
        }

        private static void ToolAxisInFixedTool(CAMOperation opr)
        {
            // After the same CCS-to-TCS step as part-normal mode, each TCS is turned about its own
            // Z axis through its origin by the gap from GetTCSGap. The gap is kept in
            // BeltSanderRzGap so that GetTCSAngles can add it back.
            opr.ToolAxisVector.Normalize();
            // 令打磨线方向往外
            Matrix4 localConvert = GetContactConvertMatrix(opr.ToolParent as BeltSander);

            for (int i = 0; i < opr.PosInfoList.Count; i++)
            {
                PosInfo pi = opr.PosInfoList[i];
                pi.TCSMat = pi.CCSMat.Multiply(localConvert);
                Matrix4 wobjm = opr.CAMWorkobj.WorkObj.UserFrame.GlobalMatrix;
                double gapOffset = GetTCSGap(opr.ToolAxisVector, pi.TCSMat, wobjm);
                pi.BeltSanderRzGap = gapOffset;
                pi.TCSMat.Rotate(pi.TCSMat.Translation, pi.TCSMat.GetAxisVector(Axis.Z), gapOffset);
            }
        }

        /// <summary>
        /// Returns the signed angle in the TCS XY plane between the TCS Y axis and the tool vector,
        /// after re-expressing the vector through the work object frame and then the TCS frame. For
        /// example, a projection of (1, 0, 0) is π/2 from (0, 1, 0) and, because x &gt;= 0, gives
        /// -π/2; a projection of (-1, 0, 0) gives +π/2.
        /// </summary>
        private static double GetTCSGap(Vector3 toolVec, Matrix4 tcs, Matrix4 wobj)
        {
            Vector3 zinWobj = toolVec.TransformVector(Matrix4.Identity, wobj);
            Vector3 zInTcs = zinWobj.TransformVector(Matrix4.Identity, tcs);
            Vector3 xyProject = new Vector3(zInTcs.x, zInTcs.y, 0);
            Vector3 reference = new Vector3(0, 1, 0);
            double residule = reference.Angle(xyProject);
            if (xyProject.x >= 0)
            {
                residule = -residule;
            }
            return residule;
        }

        public static Matrix4 GetContactConvertMatrix(BeltSander tool)
        {
            // Warp info is refreshed before use so the angle and sign reflect the tool's current
            // warp, weft and angle values.
            tool.RefreshWarpInfo();
            Vector3 p4 = tool.GetIntersectionPointInTCP(tool.Warp, tool.Weft, tool.RightAngle, tool.LeftAngle);
            bool isPositive = tool.WarpInfo.IsPositive;
            double angle = tool.WarpInfo.WarpIncludeAngle;
            // taAngle is the negated signed warp angle, so the Z rotation below turns by the
            // signed warp angle itself.
            double taAngle = -(isPositive ? angle : -angle);
            Matrix4 u2tcs = Matrix4.Identity;
            Matrix4 uz2us = Matrix4.Identity;
            uz2us.Rotate(Vector3.ZVector, -taAngle);
            uz2us.Rotate(Vector3.XVector, System.Math.PI / 2);
            // The contact offset is p4.z along Y and the roller radius back along Z, set before
            // the rotation is appended.
            u2tcs.TranslateLocal(0, p4.z, -tool.RollerRadius);
            u2tcs = u2tcs.Multiply(uz2us);
            // Only the translation is scaled by 1000, so p4.z 0.05 and radius 0.02 become an
            // offset of (0, 50, -20) while the rotation stays unchanged.
            u2tcs.Translation = u2tcs.Translation * 1000d;
            return u2tcs;
        }

        public static double GenerateOperationPlus(this CAMOperation opr)
        {
            // Convert's result resets the CAM path, then the belt-sander fit is adjusted.
            // Solvability is read last, so the returned value reflects the adjusted path.
            ConfigurationResult result = new ConfigurationResult();
            double[] dd = new double[6];
            var res = opr.Convert(ref result, out dd);
            opr.ResetCAMPath(res);

            // 校正Operation
            opr.BeltSanderFitAdjust();
            var sol = opr.Solvability;

            return sol;
        }

        /// <summary>
        /// 获得所有路径上的CCS值。
        /// </summary>
        /// <returns> 每个节点依次给出Target1的RCSMat到CCSMat的欧拉角，
        /// 以及Target2的RCSMat到CCSMat的欧拉角
        /// </returns>
        public static List<double[]> GetCCSAngles(List<RobotInstructionNode> nodes)
        {
            // XYZ Euler angles of the CCS relative to the RCS of one position.
            double[] GetCCSAngle(PosInfo pi)
            {
                Matrix4 wobj2ccs = pi.RCSMat;
                Matrix4 tcp2ccs = pi.CCSMat;
                Matrix4 wobj2tcp = Matrix4.RelativeMatrix(wobj2ccs, tcp2ccs);
                Vector3 angles = wobj2tcp.EulerXYZ;
                var array = angles.ToArray();
                return array;
            }

            // Entries are flat: a node with both targets adds two entries and a node with neither
            // adds none. Index i therefore does not map to node i, and callers must walk the nodes
            // the same way.
            List<double[]> ccsAngles = new List<double[]>();
            for (int i = 0; i < nodes.Count; i++)
            {
                CAMInstructionNode ipn = nodes[i] as CAMInstructionNode;
                PosInfo pi1 = ipn.PositionInfo;
                PosInfo pi2 = ipn.PositionInfo2;
                if (ipn.Target1 != null)
                {
                    var eulers1 = GetCCSAngle(pi1);
                    ccsAngles.Add(eulers1);
                }
                if (ipn.Target2 != null)
                {
                    var eulers2 = GetCCSAngle(pi2);
                    ccsAngles.Add(eulers2);
                }
            }
            return ccsAngles;
        }

        /// <summary>
        /// 获得所有路径上的TCS值。
        /// </summary>
        /// <returns> 每个节点依次给出Target1的TCSMat到目标的Z向欧拉角（含Rz补偿），
        /// 以及Target2的TCSMat到目标的Z向欧拉角（含Rz补偿）
        /// </returns>
        public static List<double> GetTCSAngles(List<RobotInstructionNode> nodes)
        {
            double GetTCSAngles(PosInfo pi, RobotTarget rt)
            {
                Matrix4 wobj2tcs = pi.TCSMat;
                Matrix4 target = rt.MatInActiveWobj;
                var tcs2ccs = Matrix4.RelativeMatrix(wobj2tcs, target);
                // Keeps only the Z Euler angle of the target relative to the TCS, plus
                // BeltSanderRzGap, which re-adds the Z turn applied to the TCS in fixed-tool mode.
                var angles = tcs2ccs.EulerXYZ.z + pi.BeltSanderRzGap;
                return angles;
            }

            // A flat list ordered like GetCCSAngles: one value per non-null target, with Target1
            // before Target2.
            List<double> tcsAngles = new List<double>();
            for (int i = 0; i < nodes.Count; i++)
            {
                CAMInstructionNode ipn = nodes[i] as CAMInstructionNode;
                PosInfo pi1 = ipn.PositionInfo;
                PosInfo pi2 = ipn.PositionInfo2;
                var rt1 = ipn.Target1;
                var rt2 = ipn.Target2;
                if (rt1 != null)
                {
                    var eulers1 = GetTCSAngles(pi1, rt1);
                    tcsAngles.Add(eulers1);
                }
                if (rt2 != null)
                {
                    var eulers2 = GetTCSAngles(pi2, rt2);
                    tcsAngles.Add(eulers2);
                }
            }
            return tcsAngles;
        }

        // 从CCS计算TCS
        public static void UpdateWhenCCSChanged(List<PosInfo> pis, List<RobotTarget> rts, List<double[]> deltas,
            CAMOperation opr)
        {
            // pis, rts and deltas are parallel lists indexed together; each delta needs three
            // values for work, travel and Z rotation.
            var newCCSMats = new List<Matrix4>();
            for (int i = 0; i < pis.Count; i++)
            {
                var pi = pis[i];
                var rt = rts[i];
                var delta = deltas[i];
                // The target's offset from its CCS is captured before the CCS changes. Multiplying
                // the new CCS by that offset keeps the target at the same pose relative to its
                // contact frame.
                var ccs2wobj = Matrix4.RelativeMatrix(pi.CCSMat, rt.MatInActiveWobj);
                ChangeContactAngleWithDelta(pi, delta[0], delta[1], delta[2]);

                Matrix4 ccs1 = pi.CCSMat;
                newCCSMats.Add(ccs1.Multiply(ccs2wobj));
            }

            // The whole path is rebuilt from the first node's Target1 and the new matrices. Status
            // then becomes Right only when Solvability is exactly 1.0.
            ConvertCalculator.UpdateRobotPath(
                ((RobotInstructionNode)opr.CAMPath[0]).Target1, // RT
                rts, // RT template in each position
                newCCSMats, // new CCS in each position
                opr.GetPathConvertSetting()); // Motion param, e.g., while blending;
            if (opr.Solvability == 1.0)
            {
                opr.Status = CAMStatus.Right;
            }
            else
            {
                opr.Status = CAMStatus.Wrong;
            }
        }

        // 从TCS计算CCS
        public static void UpdateWhenTCSChanged(List<RobotTarget> rts, List<double> deltas,
            CAMOperation opr)
        {
            var newCCSMats = new List<Matrix4>();
            for (int i = 0; i < rts.Count; i++)
            {
                var rt = rts[i];
                var delta = deltas[i];
                // Each target is post-multiplied by a pure rotation about Z, so it turns about its
                // own Z axis at its origin. For example, a delta of 0.1 turns the target 0.1
                // around its local Z.
                Matrix4 tmpRotMat = Matrix4.Identity;
                tmpRotMat.Rotate(tmpRotMat.Translation, tmpRotMat.GetAxisVector(Axis.Z), delta);


                // 整体增加一个旋转
                Matrix4 temp = rt.MatInActiveWobj;
                newCCSMats.Add(temp.Multiply(tmpRotMat));
            }

            ConvertCalculator.UpdateRobotPath(
                ((RobotInstructionNode)opr.CAMPath[0]).Target1, // RT
                rts, // RT template in each position
                newCCSMats, // new CCS in each position
                opr.GetPathConvertSetting()); // Motion param, e.g., while blending;
            // Same status rule as the CCS path: Right only when Solvability is exactly 1.0,
            // otherwise Wrong.
            if (opr.Solvability == 1.0)
            {
                opr.Status = CAMStatus.Right;
            }
            else
            {
                opr.Status = CAMStatus.Wrong;
            }
        }
    }
}
