/*
 * Converts CAM target matrices into robot paths and recalculates existing paths, all through
 * TargetConfiguration. Matrices first reach the wobj0 frame: they are copied unchanged for a
 * robot-held work object, or else passed through each translation process from Mat2Wobj0Factory.
 * The full conversion then adjusts them with TargetConfigCalculater before it builds and solves
 * the path. Each method creates its own TargetConfiguration and calls PrepareCalculation before
 * any calculation, so no state passes between calls except SimTolerance. The int-returning methods
 * give 0 on success and 2 when they catch any exception, while RecalculateSimJoints only logs.
 */
using System;
using DRAVEVIO.Robotics.Process.App;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Motion;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class ConvertCalculator
    {
        /// Convert TargetInfo to RobotInstructionNode
        /// Call in ProgramGroup class.
        /// <param name="lTargetInfo">the list of target to be convert</param>
        /// <param name="settings">the path convert settings</param>
        /// <param name="lRobotPathNode">the generated robot path.</param>
        /// <param name="result">the configuration result of the path.</param>
        /// <returns>0 if successful. 2 if failed.</returns>
        public static int ConvertTargetInfo2RobotPathNode(
            List<TargetInfo> lTargetInfo,
            PathConvertSettings settings,
            out List<RobotInstructionNode> lRobotPathNode,
            ref ConfigurationResult result)
        {
            // Assigned first so that the out list is empty rather than unset when an exception
            // makes the method return 2.
            lRobotPathNode = new List<RobotInstructionNode>();
            try
            {
                RsWorkObject wobj = settings._robotConfigSettings.WorkObject;
                if (wobj.RobotHold) 
                {
                    foreach (TargetInfo ti in lTargetInfo)
                    {
                        ti.MatInWobj0 = ti.Mat;
                    }
                }

                else
                {
                    List<ITranslateOriginMat2Wobj0> processes;
                    processes = Mat2Wobj0Factory.Create(settings);

                    // Processes run in list order, each over the whole list. For each one the base
                    // frame is set, then Prepare receives every target, and only then is Translate
                    // called per target with its index.
                    foreach (ITranslateOriginMat2Wobj0 process in processes)
                    {
                        process.SetRobotBaseFrame(settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix);
                        process.Prepare(lTargetInfo);
                        for (int i = 0; i < lTargetInfo.Count; ++i)
                        {
                            process.Translate(lTargetInfo[i], i);
                        }
                    }
                }                   
                List<TargetInfo> adjustedTargetList = TargetConfigCalculater.GetAdjustedTargetInfo(lTargetInfo, settings);

                // For a robot-held work object, the active-workobject matrix is set equal to the
                // wobj0 matrix on the adjusted list's entries.
                if (wobj.RobotHold)
                {
                    foreach (TargetInfo ti in adjustedTargetList)
                    {
                        ti.MatInActiveWobj = ti.MatInWobj0;
                    }
                }

                TargetConfiguration configuration = new TargetConfiguration();
                // PrepareRobotPath builds configuration.Path from the adjusted targets,
                // CalculatePath then solves it, and that same Path list becomes the output. result
                // is overwritten only when CalculatePath returns, so on an exception the caller's
                // value stays.
                configuration.PrepareRobotPath(ref adjustedTargetList);
                configuration.PrepareCalculation(settings);
                result = configuration.CalculatePath(configuration.Path);
                lRobotPathNode = configuration.Path;
            }
            catch (Exception ex)
            {
                RALogger.Error("Exception: CAM Convert " + ex.ToString());
                return 2;
            }
            return 0;
        }

        /// Convert TargetInfo to Robot Target and update RobotInstructionNode.Target1 and Target2
        /// Call while changing the operation mode.
        /// <param name="firstTargetInRobotPath">The first target in robot path.</param>
        /// <param name="targetList">the list to be updated</param>
        /// <param name="settings">the path convert settings</param>
        /// <param name="matrices">the matrix list to be converted</param>
        /// <returns>0 if successful. 2 if failed.</returns>
        public static int UpdateRobotPath(RobotTarget firstTargetInRobotPath, List<RobotTarget> targetList, List<Matrix4> matrices, PathConvertSettings settings)
        {
            try
            {
                List<TargetInfo> lTargetInfo = new List<TargetInfo>();
                // matrices is read at each target index, so it needs at least targetList.Count
                // entries; fewer entries throw and return 2.
                for (int i = 0; i < targetList.Count; i++)
                {
                    TargetInfo ti = new TargetInfo();
                    ti.Mat = matrices[i];
                    ti.MatInActiveWobj = ti.Mat;
                    lTargetInfo.Add(ti);
                }
                RsWorkObject wobj = settings._robotConfigSettings.WorkObject;
                if (wobj.RobotHold) 
                {
                    foreach (TargetInfo ti in lTargetInfo)
                    {
                        ti.MatInWobj0 = ti.Mat;
                    }
                }

                else
                {
                    List<ITranslateOriginMat2Wobj0> processes;
                    processes = Mat2Wobj0Factory.Create(settings);

                    foreach (ITranslateOriginMat2Wobj0 process in processes)
                    {
                        process.SetRobotBaseFrame(settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix);
                        process.Prepare(lTargetInfo);
                        for (int i = 0; i < lTargetInfo.Count; ++i)
                        {
                            process.Translate(lTargetInfo[i], i);
                        }
                    }
                }                

                // Unlike the full conversion, no TargetConfigCalculater step runs here; the
                // translated list is used as it is.
                List<TargetInfo> adjustedTargetList = lTargetInfo;

                TargetConfiguration configuration = new TargetConfiguration();
                configuration.PrepareCalculation(settings);

                for (int i = 0; i < targetList.Count; i++)
                {
                    RobotTarget target = targetList[i];
                    target.Mat = adjustedTargetList[i].Mat;
                    target.MatInWobj0 = adjustedTargetList[i].MatInWobj0;
                    target.MatInActiveWobj = adjustedTargetList[i].MatInActiveWobj;
                    // Values are copied element by element into the target's own array, whose
                    // length sets the count, so the TargetInfo array must be at least as long.
                    for (int j = 0; j < target.ExAxisValues.Length; j++)
                        target.ExAxisValues[j] = adjustedTargetList[i].ExAxisValues[j];
                    // Each target gets its matrices and error type in turn. An exception partway
                    // through leaves earlier targets updated and later ones untouched.
                    target.ErrorType = configuration.CalculateSolution(target);
                }

            }
            catch (Exception e)
            {
                // Failures here are logged as warnings through Logger, not as RALogger errors as
                // in the full conversion.
                Logger.AddMessage(new LogMessage(e.ToString(), LogMessageSeverity.Warning));
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Recalculate robot path (without buildup new RobotInstructionNode).
        /// </summary>
        /// <param name="robotPath">The robot path to be recalculated.</param>
        /// <param name="settings">Settings of convert.</param>
        /// <returns>0 if successful. 2 if failed.</returns>
        public static int RecalculateRobotPath(List<RobotInstructionNode> robotPath, PathConvertSettings settings, ref ConfigurationResult result)
        {
            try
            {
                // Reuses the given nodes instead of building new ones. result changes only if
                // CalculatePath returns without throwing, and a failure returns 2 with nothing
                // logged.
                TargetConfiguration configuration = new TargetConfiguration();
                configuration.PrepareCalculation(settings);
                result = configuration.CalculatePath(robotPath);
            }
            catch (Exception)
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Recalculate SimJoints of RobotTarget. Robot kinematics model of External axis
        /// must be loaded in Events_RobotsChanged.DoLoadKinematicSystem and Events_ProjectChanged.DoLoadKinematicSystem .
        /// </summary>
        /// <param name="robotPath">The robot path to be set SimJoints.</param>
        /// <param name="settings">Settings of convert.</param>
        public static void RecalculateSimJoints(List<RobotInstructionNode> robotPath, PathConvertSettings settings)
        {
            try
            {
                // Errors are logged and not returned, so the caller cannot tell whether SimJoints
                // were updated.
                TargetConfiguration configuration = new TargetConfiguration();
                configuration.PrepareCalculation(settings);
                configuration.CalculateSimJoints(robotPath);
            }
            catch (Exception e)
            {
                Logger.AddMessage(e.ToString());
            }
        }

        /// <summary>
        /// calculate the Reachability of all target in the lTargetInfo
        /// </summary>
        /// <param name="lTargetInfo">the list of err target</param>
        /// <param name="settings">Settings of convert.</param>
        /// <returns>0 if successful. 2 if failed.</returns>
        public static int CheckReachability(List<TargetInfo> lTargetInfo, PathConvertSettings settings)
        {
            try
            {
                TargetConfiguration configuration = new TargetConfiguration();
                // This overload takes the robot, tool, work object, external axes and
                // configuration values one by one instead of the whole settings object.
                configuration.PrepareCalculation(
                    settings._robotConfigSettings.Robot,
                    settings.ToolData,
                    settings._robotConfigSettings.WorkObject,
                  settings._robotConfigSettings.ExAxisList,
                  settings._targetConfigSettings.Config.config);
                // Targets are marked one by one, so an exception partway through returns 2 with
                // the earlier targets already marked.
                foreach (TargetInfo info in lTargetInfo)
                {
                    string msg = null;
                    Matrix4 target = info.Mat;
                    // Mat goes through MatMM2M before the test, and only wrist-centre reachability
                    // is checked; the message filled in by the check is discarded.
                    TargetInfoHelper.MatMM2M(ref target);
                    if (configuration.KIN.ReachabilityToWristCenterPos(target, ref msg))
                        info.ErrorType = MotionErrorType.ERR_NONE;
                    else
                        info.ErrorType = MotionErrorType.ERR_OUT_OF_REACH;
                }
            }
            catch (Exception)
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// 通过的判断依据
        /// </summary>
        public static double SimTolerance = 0.001;
    }
}
