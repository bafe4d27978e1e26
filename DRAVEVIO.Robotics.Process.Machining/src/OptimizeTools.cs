/*
 * Prepares robot machining paths in two ways. MotionOptimize splits any circular move whose work
 * object cannot be confirmed into two linear moves. TargetConfigOptimizer measures how
 * reachability changes as the tool is rotated about its Z axis. Its constructor builds a cloned,
 * possibly thinned, copy of the caller's targets and copies the target-config settings.
 * CalculateData repeats one cycle per Z angle: write the angle into the given TargetConfigSetting,
 * push it into the copied operation settings, convert every sampled operation, then score the
 * merged result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// // this class is used to optimize the target path.it dealing  the 'xxUncertain' move instruction
    /// </summary>
    public class MotionOptimize
    {
        // correct circular move instruction, when its work object is not confirmed:
        // the circle move is switched to two linear moves,
        // the first one to the via point and the second one to the end point
        public static int CorrectCircleUncertain(List<RobotInstructionNode> robotPath)
        {
            int num = 0;
            RobotTarget previousTarget = null;
            // num counts the circular moves that get split. An empty path returns 0 and is left
            // unchanged.
            if (robotPath.Count < 1) return num;
            // previousTarget is where the robot stands before the current instruction: Target2
            // after a circular move, Target1 after any other. The first instruction itself is
            // never checked.
            if (robotPath[0].MotionType == MoveType.Circular)
            {
                previousTarget = robotPath[0].Target2;
            }
            else
            {
                previousTarget = robotPath[0].Target1;
            }
            for (int index = 1; index < robotPath.Count; index++)
            {
                var current = robotPath[index];
                if (current.MotionType == MoveType.Circular)
                {
                    // The circle is tested from the previous end point through the via point
                    // (Target1) to the end point (Target2). Only the CircleWObjectNotConfirmed
                    // result causes a split.
                    if (Kin.CheckMoveCircle(previousTarget.Mat, current.Target1.Mat, current.Target2.Mat) == MotionErrorType.CircleWObjectNotConfirmed)
                    {
                        num++;
                        // The first replacement is the circle copied and made linear, so it keeps
                        // Target1 and moves to the via point; Target2 is cleared.
                        var newInstruction = new RobotInstructionNode();
                        current.CopyTo(newInstruction);
                        newInstruction.MotionType = MoveType.Linear;
                        newInstruction.Target2 = null;
                        robotPath[index] = newInstruction;

                        // The second copy moves linearly to the circle's end point and is inserted
                        // right after the first.
                        newInstruction = new RobotInstructionNode();
                        current.CopyTo(newInstruction);
                        newInstruction.MotionType = MoveType.Linear;
                        newInstruction.Target1 = current.Target2;
                        newInstruction.Target2 = null;
                        robotPath.Insert(index + 1, newInstruction);
                        // Skips the inserted node so it is not visited again. Example: a path [L,
                        // C] with C unconfirmed becomes [L, L(via), L(end)], and the method
                        // returns 1.
                        index++;
                    }
                    // current still refers to the original circular node. The next instruction
                    // therefore starts from the circle's end point, whether or not it was split.
                    previousTarget = current.Target2;
                }
                else
                {
                    previousTarget = current.Target1;
                }
            }
            return num;
        }

    }



    /// <summary>
    /// target config optimizer
    /// </summary>
    public class TargetConfigOptimizer
    {
        /// <summary>
        /// the default sample size
        /// </summary>
        public const int DEFAULT_SAMPLE_SIZE = 1000;
        /// <summary>
        /// the step rotation degree
        /// </summary>
        public const int STEP_ROTATION_DEGREE = 5;

        /// <summary>
        /// Cloned targets grouped by program, then by operation. ConvertSample overwrites each
        /// operation's RobotPath on every call.
        /// </summary>
        private List<ProgramGroupData> _sampleList;
        /// <summary>
        /// Mirrors the input settings tree. Program i and child j must line up with program i and
        /// operation j of _sampleList.
        /// </summary>
        private List<PathConvertSettings> _settingsList;
        private PathGroupType _type;
        private double _samplePercentage;

        /// <summary>
        /// config optimizer
        /// </summary>
        /// <param name="pathGroupDataList">program group data list</param>
        /// <param name="settingsList">setting list</param>
        /// <param name="type">program type</param>
        /// <param name="sample_size">sample size</param>
        public TargetConfigOptimizer(List<ProgramGroupData> pathGroupDataList, List<PathConvertSettings> settingsList, PathGroupType type, int sample_size)
        {
            // A sample_size of 0 means DEFAULT_SAMPLE_SIZE; a negative value keeps every target.
            this._samplePercentage = this._createSampleList(pathGroupDataList, sample_size);
            this._clonePathConvertSettings(settingsList);
            this._type = type;
        }

        /// <summary>
        /// get the sample percenttage
        /// </summary>
        public double SamplePercentage
        {
            get { return this._samplePercentage; }
        }

        /// <summary>
        /// create sample list from input <paramref name="pathGroupDataList"/>
        /// </summary>
        /// <param name="pathGroupDataList"></param>
        /// <param name="sample_size"></param>
        /// <returns>sample percentage</returns>
        private double _createSampleList(List<ProgramGroupData> pathGroupDataList, int sample_size)
        {
            int totalPoints = 0;
            int gap = 1;

            foreach (var data in pathGroupDataList)
            {
                totalPoints += data.PointCount;
            }
            if (sample_size == 0)
                sample_size = DEFAULT_SAMPLE_SIZE;
            // Integer division. Example: 5000 points with sample_size 1000 give gap 5, while 1500
            // points give gap 1, which takes the full-copy branch below. A total of 0 gives gap 0,
            // also a full copy.
            gap = totalPoints / sample_size;

            this._sampleList = new List<ProgramGroupData>();
            // The full copy keeps every target with its original motion type and reports 1.0. It
            // is also chosen whenever RobotTarget.ConsiderLargeJointChangeAsUnreachability is set.
            if (sample_size < 0 || gap <= 1 || RobotTarget.ConsiderLargeJointChangeAsUnreachability)
            {
                foreach (var pathGroupData in pathGroupDataList)
                {
                    ProgramGroupData progData = new ProgramGroupData();
                    foreach (var ToolPath in pathGroupData.OperationDataList)
                    {
                        OperationData opData = new OperationData();
                        foreach (var targetInfo in ToolPath.ToolPath)
                        {
                            opData.ToolPath.Add(targetInfo.Clone());
                        }
                        progData.OperationDataList.Add(opData);
                    }
                    this._sampleList.Add(progData);
                }

                return 1.0;
            }
            else
            {
                int sampleCount = 0;
                foreach (var pathGroupData in pathGroupDataList)
                {
                    ProgramGroupData progData = new ProgramGroupData();
                    foreach (var ToolPath in pathGroupData.OperationDataList)
                    {
                        OperationData opData = new OperationData();
                        // Takes every gap-th target of each tool path, starting at index 0. A
                        // 12-point path with gap 5 yields indices 0, 5 and 10.
                        for (int i = 0; i < ToolPath.ToolPath.Count; i += gap)
                        {
                            TargetInfo curInfo = ToolPath.ToolPath[i].Clone();
                            // Every sampled target is set to linear motion, whatever its original
                            // type.
                            curInfo.Type = e_MotionType.Linear;
                            opData.ToolPath.Add(curInfo);
                            sampleCount++;
                        }
                        progData.OperationDataList.Add(opData);
                    }
                    this._sampleList.Add(progData);
                }

                // The ratio of targets taken to the summed PointCount; for example, 1000 of 5000
                // gives 0.2.
                return (double)sampleCount / (double)totalPoints;
            }
        }

        /// <summary>
        /// clone path convert settings
        /// </summary>
        /// <param name="settingsList"></param>
        private void _clonePathConvertSettings(List<PathConvertSettings> settingsList)
        {
            this._settingsList = new List<PathConvertSettings>();
            foreach (var setting in settingsList)
            {

                PathConvertSettings progSetting = new PathConvertSettings();
                this._settingsList.Add(progSetting);

                // Target-config settings and their Config are built anew from the source, and only
                // these are later overwritten by UpdateTargetConfigSetttings. Robot config
                // settings and tool data are assigned as they are.
                progSetting._targetConfigSettings = new TargetConfigSetting(setting._targetConfigSettings);
                progSetting._targetConfigSettings.Config = new RobotConfig(setting._targetConfigSettings.Config);
                progSetting._robotConfigSettings = setting._robotConfigSettings;
                progSetting.ToolData = setting.ToolData;

                // Each operation-level child is copied the same way, one level deep. These
                // children are the settings ConvertSample converts with.
                foreach (var opSetting in setting._childs)
                {
                    PathConvertSettings clonedSetting = new PathConvertSettings();
                    progSetting._childs.Add(clonedSetting);
                    clonedSetting._targetConfigSettings = new TargetConfigSetting(opSetting._targetConfigSettings);
                    clonedSetting._targetConfigSettings.Config = new RobotConfig(opSetting._targetConfigSettings.Config);
                    clonedSetting._robotConfigSettings = opSetting._robotConfigSettings;
                    clonedSetting.ToolData = opSetting.ToolData;
                }
            }
        }

        /// <summary>
        /// update target config settings
        /// </summary>
        /// <param name="tcSetting"></param>
        private void UpdateTargetConfigSetttings(TargetConfigSetting tcSetting)
        {
            bool bInherit;
            foreach (var progSetting in this._settingsList)
            {
                bInherit = false;
                // Because && binds tighter than ||, this reads as (Operation and the program's
                // Inherit) or ProgramGroup.
                if ((this._type == PathGroupType.Operation) && progSetting._targetConfigSettings.Inherit || this._type == PathGroupType.ProgramGroup)
                {
                    bInherit = true;
                }
                foreach (var opSetting in progSetting._childs)
                {
                    // Under Operation every child is updated; under ProgramGroup only children
                    // whose Inherit is set; under any other type none is.
                    if ((bInherit && opSetting._targetConfigSettings.Inherit) || this._type == PathGroupType.Operation)
                    {
                        // The child's own Inherit flag is kept across CopyFrom, so only the config
                        // values come from tcSetting.
                        bInherit = opSetting._targetConfigSettings.Inherit;
                        opSetting._targetConfigSettings.CopyFrom(tcSetting);
                        opSetting._targetConfigSettings.Inherit = bInherit;
                    }
                }
            }
        }

        /// <summary>
        /// convert the first sample
        /// </summary>
        /// <param name="tcSetting">target config setting</param>
        /// <returns>return robot target</returns>
        public RobotTarget ConvertFirstSample(TargetConfigSetting tcSetting)
        {
            if (this._sampleList.Count > 0 && this._sampleList[0].OperationDataList.Count > 0
                && this._sampleList[0].OperationDataList[0].ToolPath.Count > 0)
            {
                // Only the very first sampled target is converted, as a one-element list.
                List<TargetInfo> temp_gptp = new List<TargetInfo>();
                temp_gptp.Add(this._sampleList[0].OperationDataList[0].ToolPath[0]);

                // Uses the given tcSetting with the robot config and tool data of the first
                // operation of the first program. The settings list therefore needs at least one
                // program with one child.
                PathConvertSettings settings = new PathConvertSettings(tcSetting, this._settingsList[0]._childs[0]._robotConfigSettings, this._settingsList[0]._childs[0].ToolData);
                List<RobotInstructionNode> pathNode;
                ConfigurationResult ret = new ConfigurationResult();
                ConvertCalculator.ConvertTargetInfo2RobotPathNode(temp_gptp, settings, out pathNode, ref ret);
                if (pathNode.Count > 0)
                    return pathNode[0].Target1;
            }
            // Returns null when there is no sampled target or the conversion produced no node.
            return null;
        }

        /// <summary>
        /// convert sample points
        /// </summary>
        /// <returns>return result</returns>
        private ConfigurationResult ConvertSample()
        {
            ConfigurationResult ret = new ConfigurationResult();
            try
            {
                int programIndex = 0;
                foreach (var program in this._sampleList)
                {
                    // Programs and operations are matched to settings by position. The settings
                    // tree needs at least as many entries as the sample list.
                    PathConvertSettings programSettings = this._settingsList[programIndex++];
                    int operationIndex = 0;

                    foreach (var operation in program.OperationDataList)
                    {
                        PathConvertSettings operationSettings = programSettings._childs[operationIndex++];

                        ConfigurationResult opRet = new ConfigurationResult();
                        List<RobotInstructionNode> pathNode = new List<RobotInstructionNode>();
                        // Results are merged only when the conversion returns 0. The produced path
                        // is stored on the operation either way, replacing the previous angle's
                        // path.
                        if (ConvertCalculator.ConvertTargetInfo2RobotPathNode(operation.ToolPath, operationSettings, out pathNode, ref opRet) == 0)
                        {
                            ret.Merge(opRet);
                        }
                        operation.RobotPath = pathNode;
                    }
                }
            }
            catch (Exception)
            {
            }
            // If an exception is thrown, the remaining operations are skipped and the results
            // merged so far are returned.
            return ret;
        }

        /// <summary>
        /// calculate data
        /// </summary>
        /// <param name="tcSetting">target config setting</param>
        /// <param name="data">data to be cal</param>
        /// <param name="validCount">valid count</param>
        public void CalculateData(TargetConfigSetting tcSetting, out double[] data, out int[] validCount)
        {
            // 73 slots: indices 0 to 35 hold angles 0 to 175 in steps of 5, and indices 36 to 72
            // hold -180 to 0. Angle 0 is therefore computed twice, at indices 0 and 72.
            int ANGLE_STEP_NUM = 36;
            data = new double[2 * ANGLE_STEP_NUM + 1];
            validCount = new int[2 * ANGLE_STEP_NUM + 1];

            for (int i = 0; i < 2 * ANGLE_STEP_NUM + 1; i++)
            {
                data[i] = 0.0;
                validCount[i] = 0;
            }

            // With no sample program, both arrays stay all zero.
            if (this._sampleList.Count > 0)
            {
                for (int i = 0; i < ANGLE_STEP_NUM; i++)
                {
                    // tcSetting is the caller's object and is changed in place; after the second
                    // loop its AngleZ is left at 0.
                    tcSetting.AxisSettings.AngleZ = i * STEP_ROTATION_DEGREE;
                    this.UpdateTargetConfigSetttings(tcSetting);
                    ConfigurationResult retConfigurationResult = this.ConvertSample();
                    bool bForceLargeChange = false;
                    // Only the first target of the first sampled operation decides the flag passed
                    // to Reachability.
                    if(this._sampleList[0].OperationDataList.Count > 0 
                        && this._sampleList[0].OperationDataList[0].RobotTargets.Count > 0
                        && this._sampleList[0].OperationDataList[0].RobotTargets[0].ErrorType ==  MotionErrorType.AxisConfigAndDirectionIssue)
                        bForceLargeChange = true;
                    data[i] = retConfigurationResult.Reachability(bForceLargeChange);
                    // HasConfig of the merged result is stored as the valid count for this angle.
                    validCount[i] = retConfigurationResult.HasConfig;
                }
                for (int i = 0; i < ANGLE_STEP_NUM + 1; i++)
                {
                    // Example: i = 4 gives (4 - 36) * 5 = -160, stored at index 40.
                    tcSetting.AxisSettings.AngleZ = (i - ANGLE_STEP_NUM) * STEP_ROTATION_DEGREE;
                    this.UpdateTargetConfigSetttings(tcSetting);
                    ConfigurationResult ret = this.ConvertSample();
                    bool bForceLargeChange = false;
                    if (this._sampleList[0].OperationDataList.Count > 0
                        && this._sampleList[0].OperationDataList[0].RobotTargets.Count > 0
                        && this._sampleList[0].OperationDataList[0].RobotTargets[0].ErrorType == MotionErrorType.AxisConfigAndDirectionIssue)
                        bForceLargeChange = true;
                    data[ANGLE_STEP_NUM + i] = ret.Reachability(bForceLargeChange);
                    validCount[ANGLE_STEP_NUM + i] = ret.HasConfig;
                }
            }
        }
    }
}
