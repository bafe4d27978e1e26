/*
 * Solves inverse kinematics for robot targets and counts how many of them reach a valid
 * configuration. PrepareCalculation sets up a TargetConfiguration: it builds the kinematics
 * object, fixes the configuration to solve in and records any track axis. PrepareRobotPath or
 * CalculatePath then group targets into instruction nodes and solve them in order. Each solution
 * is the one closest to the joints in _prevJoints, and every solved target overwrites those
 * joints, so targets must be solved in path order. Outcomes are tallied in a ConfigurationResult,
 * and a retry step shifts joint 3 or 5 by a full turn when large joint changes appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Counters for one solving run: Count is the number of targets, and the other fields count
    /// outcomes by error type. As a struct it is copied on assignment and on return, so a caller's
    /// copy does not follow later runs.
    /// </summary>
    [Serializable]
    public struct ConfigurationResult
    {
        public int Count;
        public int OutsideReach;
        public int OutOfRange_Singularity;
        public int HasConfig;
        public int DynamicError;
        public int LargeJointChange;

        /// <summary>
        /// Set ErrorType for one target
        /// </summary>
        public void SetError(MotionErrorType err)
        {
            // NoError adds only to HasConfig. LargeJointChange, and any type not listed here, also
            // count as having a configuration and add to their own counter. OutsideReach,
            // OutOfRange and Singularity count only as failures.
            switch (err)
            {
                case MotionErrorType.OutsideReach:
                    OutsideReach++;
                    break;
                case MotionErrorType.OutOfRange:
                case MotionErrorType.Singularity:
                    OutOfRange_Singularity++;
                    break;
                case MotionErrorType.NoError:
                    HasConfig++;
                    break;
                case MotionErrorType.LargeJointChange:
                    LargeJointChange++;
                    HasConfig++;
                    break;
                default:
                    HasConfig++;
                    DynamicError++;
                    break;
            }
        }

        public void ResetError()
        {
            // Count is left as it is, so Reachability after a reset and a re-solve still divides
            // by the earlier target count.
            OutsideReach = 0;
            OutOfRange_Singularity = 0;
            HasConfig = 0;
            DynamicError = 0;
            LargeJointChange = 0;
        }

        /// <summary>
        /// Merge Result
        /// </summary>
        public void Merge(ConfigurationResult result)
        {
            // Count is added along with the five outcome counters, so merging the results of two
            // paths gives one result over both target sets.
            Count += result.Count;
            OutsideReach += result.OutsideReach;
            OutOfRange_Singularity += result.OutOfRange_Singularity;
            HasConfig += result.HasConfig;
            DynamicError += result.DynamicError;
            LargeJointChange += result.LargeJointChange;
        }
        /// <summary>
        /// Calculate reachability
        /// </summary>
        public double Reachability(bool firstLargeJointChange)
        {
            // Example with the flag on: Count 10, HasConfig 8, LargeJointChange 2 and
            // firstLargeJointChange true give (8 - 2 + 1) / 10 = 0.7. With the flag off the same
            // counts give 8 / 10 = 0.8. An empty result returns 0 instead of dividing by zero.
            if (Count > 0)
            {
                int hasConfigAdj = HasConfig;
                if (RobotTarget.ConsiderLargeJointChangeAsUnreachability)
                {
                    hasConfigAdj -= LargeJointChange;
                    if (firstLargeJointChange)
                        hasConfigAdj += 1;
                }
                return (double)hasConfigAdj / (double)Count;
            }
            else
                return 0;
        }

    }

    public class TargetConfiguration
    {
        Kin _kin = null;
        /// <summary>
        /// Configuration the inverse kinematics must solve in; PrepareCalculation copies three
        /// entries into it.
        /// </summary>
        int[] _config = new int[3];
        private List<RobotInstructionNode> _listPathNode;
        private ConfigurationResult _result;
        /// <summary>
        /// For each of up to three track joints, _trackAxis holds its index into a target's
        /// ExAxisValues, with 9e9 marking an unused slot; _trackJoints holds the matching joint
        /// values read at setup, scaled by 1000.
        /// </summary>
        private Vector3 _trackAxis;
        private Vector3 _trackJoints;
        private Matrix4 _exAxisFrame;
        private Matrix4 _wobj0Frame;
        /// <summary>
        /// Joints of the last solved target, used to choose among IK solutions; each successful
        /// CalculateSolution overwrites them, which chains the targets of a path.
        /// </summary>
        private double[] _prevJoints = new double[6];
        private Mechanism _robot = null;

        /// <summary>
        /// KIN use for calculation
        /// </summary>
        public Kin KIN
        {
            get { return _kin; }
        }

        /// <summary>
        /// Throws NullReferenceException until PrepareCalculation has created _kin.
        /// </summary>
        public List<string> RobotTypes { get { return _kin.RobotTypes; } }

        /// <summary>
        /// Robot path
        /// </summary>
        public List<RobotInstructionNode> Path
        {
            get { return _listPathNode; }
            set { _listPathNode = value; }
        }

        /// <summary>
        /// Create kin and set tool and workobject
        /// </summary>
        public Kin CreateKin(Mechanism robot, RsToolData rsTool, RsWorkObject rsWobj)
        {
            // The calls run in this fixed order on the new instance, with PrepareIKCalculation
            // last, after the robot, tool and work object are set.
            Kin kin = new Kin();
            kin.DefineRobotDH(robot);
            kin.SetTool(rsTool, robot);
            kin.SetWorkObject(rsWobj, robot);
            kin.PrepareIKCalculation();
            return kin;
        }

        /// <summary>
        /// Prepare calculation
        /// </summary>
        public void PrepareCalculation(Mechanism robot, RsToolData rsTool, RsWorkObject rsWobj,
            RsMechanicalUnit[] exAxisList, int[] config)
        {
            _kin = CreateKin(robot,rsTool,rsWobj);
            _robot = robot; 

            //create track joints vector
            if (exAxisList[1] != null)
            {
                // Slot 1 of exAxisList is read as the track unit, so the array needs at least two
                // entries even when there is no track.
                RsMechanicalUnit baseAxis = exAxisList[1];
                int[] nAxisNumber = baseAxis.GetLogicalAxis();
                double[] values = baseAxis.Mechanism.GetJointValues();
                int nNumberOfJoints = values.Length;
                if (nNumberOfJoints == 1)
                {
                    // Logical axis numbers are offset by 7 to index ExAxisValues, so logical axis
                    // 7 becomes index 0, and unused slots get 9e9. A joint count other than 1 to 3
                    // leaves both vectors at their previous values.
                    _trackAxis = new Vector3(nAxisNumber[0] - 7, 9e9, 9e9);
                    _trackJoints = new Vector3(values[0] * 1000, 0, 0);
                }
                else if (nNumberOfJoints == 2)
                {
                    _trackAxis = new Vector3(nAxisNumber[0] - 7, nAxisNumber[1] - 7, 9e9);
                    _trackJoints = new Vector3(values[0] * 1000, values[1] * 1000, 0);
                }
                else if (nNumberOfJoints == 3)
                {
                    _trackAxis = new Vector3(nAxisNumber[0] - 7, nAxisNumber[1] - 7, nAxisNumber[2] - 7);
                    _trackJoints = new Vector3(values[0] * 1000, values[1] * 1000, values[2] * 1000);
                }

                // MatM2MM converts the track frame in place before CalculateSolution uses it in
                // the track transform.
                _exAxisFrame = DRAVEVIO.Robotics.Process.App.RAHelper.GetTrackFrame(baseAxis);
                TargetInfoHelper.MatM2MM(ref _exAxisFrame);
            }
            else
            {
                // CalculateSolution tests only x for 9e9 to skip the whole track step.
                _trackAxis = new Vector3(9e9, 9e9, 9e9);
            }

            // config must hold at least three entries; later changes to the caller's array do not
            // reach _config.
            for (int i = 0; i < 3; i++)
                _config[i] = config[i];
        }

        /// <summary>
        /// Prepare calculation
        /// </summary>
        public void PrepareCalculation(PathConvertSettings settings)
        {
            // Only this overload sets _wobj0Frame, so calling the other PrepareCalculation
            // directly leaves it at its previous value for the track transform.
            _wobj0Frame = settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix;
            TargetInfoHelper.MatM2MM(ref _wobj0Frame);

            // The configured work object goes to the kinematics only when it is robot held;
            // otherwise Wobj0 is used.
            PrepareCalculation(settings._robotConfigSettings.Robot,
                settings.ToolData,
                settings._robotConfigSettings.WorkObject.RobotHold ? settings._robotConfigSettings.WorkObject : settings._robotConfigSettings.Wobj0,
                settings._robotConfigSettings.ExAxisList,
                settings._targetConfigSettings.Config.config);
        }

        /// <summary>
        /// Prepare robot path
        /// </summary>
        public void PrepareRobotPath(ref List<TargetInfo> listTarget)
        {
            // Each call starts a new node list; the previous list is dropped.
            _listPathNode = new List<RobotInstructionNode>();

            //Calculate InstructionNode 
            this._result.Count = listTarget.Count;

            for (int p = 0; p < listTarget.Count; p++)
            {
                TargetInfo firstTarget = listTarget[p];
                RobotInstructionNode pathNode = null;
                if (firstTarget.Type == e_MotionType.Joint)
                {
                    pathNode = new RobotInstructionNode(MoveType.Joint, new RobotTarget(firstTarget, p), firstTarget.Federate);
                }
                else if (firstTarget.Type == e_MotionType.Linear)
                {
                    pathNode = new RobotInstructionNode(MoveType.Linear, new RobotTarget(firstTarget, p), firstTarget.Federate);
                }
                else if (firstTarget.Type == e_MotionType.CircularVia)
                {
                    // A CircularVia target consumes the next target as the arc end, so it must not
                    // be the last target. If the next target is not Circular, neither target
                    // becomes a node. For example, [Linear, CircularVia, Circular] gives two
                    // nodes, and p ends at 2.
                    TargetInfo secondTarget = listTarget[++p];
                    if (secondTarget.Type == e_MotionType.Circular)
                    {
                        pathNode = new RobotInstructionNode(MoveType.Circular, new RobotTarget(firstTarget, p - 1), new RobotTarget(secondTarget, p), firstTarget.Federate);
                    }
                }

                if (pathNode != null)
                {
                    // UDEAttList and UDElist are taken from the first target only, so those of a
                    // circle's end point are not added.
                    pathNode.AddUDEAtts(firstTarget.UDEAttList);
                    pathNode.AddUDEs(firstTarget.UDElist);
                    _listPathNode.Add(pathNode);
                }
            }
        }


        /// <summary>
        /// Calculate one target
        /// </summary>
        public ConfigurationResult CalculateTarget(RobotTarget target)
        {
            // Zeroed previous joints make this solution independent of any earlier target.
            for (int i = 0; i < 6; i++) _prevJoints[i] = 0;

            // Only the error counters are reset, so the returned copy holds this one outcome plus
            // whatever Count was last set.
            _result.ResetError();
            MotionErrorType errType = CalculateSolution(target);
            target.ErrorType = errType;
            _result.SetError(errType);

            return _result;
        }

        public ConfigurationResult CalculateTarget(RobotTarget curTarget, RobotTarget prevTarget)
        {
            // With no previous target the choice falls back to zero joints, as in the
            // single-target overload.
            if (prevTarget == null)
            {
                for (int i = 0; i < 6; i++) _prevJoints[i] = 0;
            }
            else
            {
                for (int i = 0; i < 6; i++) _prevJoints[i] = prevTarget.Joints[i];
            }

            _result.ResetError();
            MotionErrorType errType = CalculateSolution(curTarget);
            curTarget.ErrorType = errType;
            _result.SetError(errType);

            return _result;
        }

        /// <summary>
        /// Calculate path
        /// </summary>
        public ConfigurationResult CalculatePath(double[] prevJoints)
        {
            // The seed needs at least six values; only the first six are read.
            for (int i = 0; i < 6; i++) _prevJoints[i] = prevJoints[i];

            _result.ResetError();
            // Path must already be set by PrepareRobotPath or the property. Solving in node order
            // lets each target pick joints close to the one before it. A failed target leaves
            // _prevJoints at the last good solution.
            foreach (RobotInstructionNode pathNode in _listPathNode)
            {
                if (pathNode.MotionType == MoveType.Circular)
                {
                    // For a circle, the via point is solved before the end point, so the end point
                    // chains from it.
                    MotionErrorType errType = CalculateSolution(pathNode.Target1);
                    pathNode.Target1.ErrorType = errType;
                    _result.SetError(errType);

                    errType = CalculateSolution(pathNode.Target2);
                    pathNode.Target2.ErrorType = errType;
                    _result.SetError(errType);

                }
                else
                {
                    MotionErrorType errType = CalculateSolution(pathNode.Target1);
                    pathNode.Target1.ErrorType = errType;
                    _result.SetError(errType);
                }
            }

            return _result;
        }
        /// <summary>
        /// Calculate path
        /// </summary>
        public ConfigurationResult CalculatePath(List<RobotInstructionNode> robotPath)
        {
            
            // Count is the number of non-null targets over all nodes; one linear node and one
            // circular node give 3.
            int count = 0;
            foreach (RobotInstructionNode curNode in robotPath)
            {
                if (curNode.Target1 != null) count++;
                if (curNode.Target2 != null) count++;
            }
            this._result.Count = count;

            Path = robotPath;

            double[] minLimits, maxLimits;
            double[] prevJoints= new double[6];
            // The first pass starts from all-zero joints.
            ConfigurationResult result = this.CalculatePath(prevJoints);

            if (this._robot != null)
            {
                int joints1Overturn = 0;
                // Repair runs only once PrepareCalculation has set _robot, and only when a large
                // joint change exists beyond the first target: either more than one, or exactly
                // one that is not on robotPath[0].Target1. Since && binds tighter than ||, the
                // first-target test applies only to the exactly-one case.
                if ((result.LargeJointChange > 1) || (result.LargeJointChange == 1) && robotPath[0].Target1.ErrorType != MotionErrorType.LargeJointChange)
                {
                    // A first target without a large joint change is counted as already handled,
                    // so the loop below stops one success sooner.
                    if (robotPath[0].Target1.ErrorType != MotionErrorType.LargeJointChange)
                        joints1Overturn += 1;
                    
                    this._robot.GetJointLimits(out minLimits, out maxLimits);
                    // candidates grows with every target passed, so a full-turn shift applies to
                    // all targets from the start of the path up to the current one.
                    List<RobotTarget> candidates = new List<RobotTarget>();
                    // The last node is never the current node; its first target is reached only as
                    // target2 of the node before it.
                    for (int p = 0; p < robotPath.Count - 1; p++)
                    {
                        RobotInstructionNode curNode = robotPath[p];
                        candidates.Add(curNode.Target1);
                        RobotTarget target1 = curNode.Target1;
                        RobotTarget target2;
                        // Each target is checked against the next target in path order: the next
                        // node's first target for a single-target node, or this node's own end
                        // point for a circle.
                        if (curNode.Targets.Count == 1)
                        {
                            RobotInstructionNode nextNode = robotPath[p + 1];
                            target2 = nextNode.Targets[0];
                        }
                        else
                            target2 = curNode.Targets[1];

                        if (checkOverturn(ref result, minLimits, maxLimits, ref candidates, target1, target2))
                        {
                            joints1Overturn++;
                            // A successful checkOverturn re-solves result, so the stop test
                            // compares against the updated count of large joint changes.
                            if (joints1Overturn == result.LargeJointChange)
                                break;
                        }

                        if (curNode.Targets.Count == 1)
                            continue;
                        if (p + 1 >= robotPath.Count)
                            continue;
                        // For a circle, the end point is then checked against the next node's
                        // first target.
                        candidates.Add(curNode.Target2.Clone());
                        target1 = curNode.Target2;
                        target2 = robotPath[p + 1].Targets[0];
                        if (checkOverturn(ref result, minLimits, maxLimits, ref candidates, target1, target2))
                        {
                            joints1Overturn++;
                            if (joints1Overturn == result.LargeJointChange)
                                break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Tries to move a wrist joint near its limit by one full turn for all candidates. If any
        /// candidate would then break a limit, it returns false at once, and every candidate gets
        /// back the joints it had before. On success, the path is solved again from the first
        /// candidate's joints.
        /// </summary>
        private bool checkOverturn(ref ConfigurationResult result, double[] minLimits, double[] maxLimits, ref List<RobotTarget> candidates, RobotTarget target1, RobotTarget target2)
        {
            List<int> target1JointMaxNums = new List<int>();
            List<int> target1JointMinNums = new List<int>();

            bool overturn = false;
            // Nothing is tried unless joint 3 or 5 jumps between the two targets.
            if (!this.jointDiff(target1, target2))
                return overturn;

            int index;

            RobotTarget candidate;
            double[] jointValues;
            // Snapshot of every candidate's joints, used to restore all of them when a shift
            // fails.
            List<float[]> keptJoints = candidates.Select(c => (float[])c.Joints.Clone()).ToList();

            // Joints of target1 at or above 90% of their maximum are shifted down a full turn. For
            // example, a maximum of 3.0 gives a threshold of 2.7, so a joint at 2.8 qualifies and
            // becomes about -3.48. The minimum branch is tried only if no joint is near its
            // maximum.
            if (this.exceedJointMax(target1, 0.9, maxLimits, out target1JointMaxNums))
            {
                foreach (int p in target1JointMaxNums)
                {
                    index = p;
                    foreach (RobotTarget c in candidates)
                    {
                        candidate = c;
                        // RobotTarget is a reference type, so this changes the joints of the
                        // targets the path nodes hold.
                        candidate.Joints[index] -= (float)System.Math.PI * 2;
                        List<int> jointMaxNums = new List<int>(), jointMinNums = new List<int>();
                        // At the first candidate that breaks a limit, the shifts done so far
                        // are undone on every candidate.
                        if (this.exceedJointMax(candidate, 1, maxLimits, out jointMaxNums) || this.exceedJointMin(candidate, 1, minLimits, out jointMaxNums))
                        {
                            for (int k = 0; k < candidates.Count; k++)
                                keptJoints[k].CopyTo(candidates[k].Joints, 0);
                            return overturn;
                        }
                    }
                }
            }
            else if (this.exceedJointMin(target1, 0.9, minLimits, out target1JointMinNums))
            {
                foreach (int q in target1JointMinNums)
                {
                    index = q;
                    foreach (RobotTarget c1 in candidates)
                    {
                        candidate = c1;
                        // Mirrors the maximum branch: each near-minimum joint is raised by a full
                        // turn, then checked against both limits at factor 1.
                        candidate.Joints[index] += (float)System.Math.PI * 2;
                        List<int> jointMaxNums = new List<int>(), jointMinNums = new List<int>();
                        if (this.exceedJointMax(candidate, 1, maxLimits, out jointMaxNums) || this.exceedJointMin(candidate, 1, minLimits, out jointMinNums))
                        {
                            for (int k = 0; k < candidates.Count; k++)
                                keptJoints[k].CopyTo(candidates[k].Joints, 0);
                            return overturn;
                        }
                    }
                }
            }
            else
                return overturn;
            // The first candidate's shifted joints seed a full re-solve, so each target again
            // picks the solution closest to its predecessor, starting from the turned value; the
            // new counts replace result.
            jointValues = new double[] { candidates[0].Joints[0], candidates[0].Joints[1], candidates[0].Joints[2], candidates[0].Joints[3], candidates[0].Joints[4], candidates[0].Joints[5] };
            result = this.CalculatePath(jointValues);
            return overturn = true;
        }

        private bool jointDiff(RobotTarget target1, RobotTarget target2)
        {
            List<int> changedNums = new List<int>();
            if (target1 == null || target2 == null)
                return false;
            // Targets with different joint counts, or with every joint zero, are not compared.
            if (target1.Joints.Count() != target2.Joints.Count())
                return false;
            if (target1.Joints.All(item => item.Equals(0)))
                return false;
            if (target2.Joints.All(item => item.Equals(0)))
                return false;

            // For six joints only indices 3 and 5 are checked; a difference above 1.7453 counts,
            // so 0.2 and 2.5, which differ by 2.3, are listed.
            for (int jNum = 3; jNum < target1.Joints.Count(); jNum += 2)
            {
                if (System.Math.Abs(target1.Joints[jNum] - target2.Joints[jNum]) > 1.7453292519943295)
                    changedNums.Add(jNum);
            }

            return changedNums.Count > 0;

        }

        private bool exceedJointMax(RobotTarget target, double factor, double[] maxLimit, out List<int> jointNum)
        {
            jointNum = new List<int>();
            // Scans indices 3, 5 and onward in steps of two against maxLimit scaled by factor;
            // maxLimit needs an entry for each index scanned.
            for (int jNum = 3; jNum < target.Joints.Count(); jNum += 2)
            {
                double jValue = target.Joints[jNum];
                if (jValue >= maxLimit[jNum] * factor)
                {
                    jointNum.Add(jNum);
                }
            }
            return jointNum.Count > 0;
        }

        private bool exceedJointMin(RobotTarget target, double factor, double[] minLimit, out List<int> jointNum)
        {
            jointNum = new List<int>();
            // Same scan against the minimum: with factor 0.9 a limit of -3.0 gives -2.7, so a
            // joint at -2.8 is listed.
            for (int jNum = 3; jNum < target.Joints.Count(); jNum += 2)
            {
                double jValue = target.Joints[jNum];
                if (jValue <= minLimit[jNum] * factor)
                {
                    jointNum.Add(jNum);
                }
            }
            return jointNum.Count > 0;
        }

        private void CalculateSimJoint(RobotTarget target, Matrix4 matSim)
        {
            // TranslateLocal moves the pose by -SimTolerance/1000 in z before solving, which gives
            // a second joint set offset from the target.
            matSim.TranslateLocal(0, 0, -ConvertCalculator.SimTolerance / 1000);

            double[] jointsSim;
            string sMsg;
            // Solves in the same configuration and picks the solution closest to _prevJoints.
            // CalculateSolution has already set _prevJoints to this target's own joints, so
            // SimJoints stay on the same branch. This method does not change _prevJoints, and if
            // IK fails SimJoints keep their old values.
            MotionErrorType err = _kin.GetIKSolutionInConfig(matSim, _config, out jointsSim, out sMsg);

            if (err == MotionErrorType.NoError)
            {
                double[] jointsSimClose = null;
                err = _kin.GetJointsClose2Prev(jointsSim, _prevJoints, ref jointsSimClose, ref sMsg);

                for (int i = 0; i < 6; i++)
                    target.SimJoints[i] = (float)jointsSimClose[i];

            }
        }

        public void CalculateSimJoints(List<RobotTarget> targets)
        {
            foreach (RobotTarget target in targets)
            {
                // Every target is compared with the same _prevJoints, since this loop does not
                // update it between targets.
                CalculateSimJoint(target);
            }
        }
        public void CalculateSimJoint(RobotTarget target)
        {
            Matrix4 mat;

            // Uses the same pose choice and division by 1000 as CalculateSolution.
            if (_kin.RobotHoldTool)
                mat = new Matrix4(target.MatInRobotFrame.Translation / 1000, target.MatInRobotFrame.Quaternion);
            else
                mat = new Matrix4(target.MatInActiveWobj.Translation / 1000, target.MatInActiveWobj.Quaternion);

            CalculateSimJoint(target, mat);
        }
        public void CalculateSimJoints(List<RobotInstructionNode> robotPath)
        {
            foreach (RobotInstructionNode curNode in robotPath)
            {
                CalculateSimJoints(curNode.Targets);
            }
        }

        /// <summary>
        /// Calculate solution for one target
        /// </summary>
        public MotionErrorType CalculateSolution(RobotTarget target)
        {
            double[] joints, jointsClose = null;
            string sMsg;

            //calulate track transformation
            if (_trackAxis.x != 9e9)
            {
                Vector3 vTrack = new Vector3(0, 0, 0);
                for (int i = 0; i < 3; i++)
                {
                    if (_trackAxis[i] != 9e9)
                    {
                        vTrack[i] = _trackJoints[i] - target.ExAxisValues[(int)_trackAxis[i]];
                    }
                }
                target.TranslationForTrack = vTrack.TransformVector(_exAxisFrame, _wobj0Frame);
            }

            Matrix4 mat;
            // A robot-held tool takes the pose in the robot frame, otherwise the pose in the
            // active work object; translations are divided by 1000 before IK.
            if (_kin.RobotHoldTool)
                mat = new Matrix4(target.MatInRobotFrame.Translation / 1000, target.MatInRobotFrame.Quaternion);
            else
                mat = new Matrix4(target.MatInActiveWobj.Translation / 1000, target.MatInActiveWobj.Quaternion);

            MotionErrorType err = _kin.GetIKSolutionInConfig(mat, _config, out joints, out sMsg);

            if (err == MotionErrorType.NoError)
            {
                // err now holds the closeness check's result, and the joints are written even when
                // it reports an error. jointsClose must carry at least ten values: six joints,
                // then four configuration entries that are cast to short.
                err = _kin.GetJointsClose2Prev(joints, _prevJoints, ref jointsClose, ref sMsg);

                for (int i = 0; i < 6; i++)
                    _prevJoints[i] = target.Joints[i] = (float)jointsClose[i];
                for (int i = 0; i < 4; i++)
                    target.Config[i] = (short)jointsClose[i + 6];
            }
            
            // Runs after _prevJoints is updated, and also when IK failed, in which case SimJoints
            // are solved near the last good joints.
            CalculateSimJoint(target, mat);

            return err;
        }

        public MotionErrorType CalculateSolution(RobotTarget target, RobotTarget prevTarget)
        {
            if (prevTarget == null)
            {
                for (int i = 0; i < 6; i++) _prevJoints[i] = 0;
            }
            else
            {
                // The previous target must already be solved, because its joints seed the choice.
                for (int i = 0; i < 6; i++) _prevJoints[i] = prevTarget.Joints[i];
            }
            return CalculateSolution(target);
        }

        public double[] PrevJoints
        {
            set
            {
                // value must hold at least six entries; only the first six are copied.
                for (int i = 0; i < 6; i++) _prevJoints[i] = value[i];
            }
        }


    }

    public class MachToolDataInfo
    {
        public string Name;
        public bool RobotHold;
        public DRAVEVIO.Robotics.Math.Vector3 ToolFramePos;
        public DRAVEVIO.Robotics.Math.Quaternion ToolFrameRotate;
        public double Mass;
        public DRAVEVIO.Robotics.Math.Vector3 CenterOfGravity;
        public DRAVEVIO.Robotics.Math.Quaternion AxesOfMoment;
        public DRAVEVIO.Robotics.Math.Vector3 Inertia;

        public MachToolDataInfo()
        {
            // Defaults give a robot-held tool with its frame at (70, 0, 200), rotated by
            // Quaternion(0, π/4, 0), with mass 3 and zero inertia; Name stays null until set.
            RobotHold = true;
            ToolFramePos = new Vector3(70, 0, 200);
            ToolFrameRotate = new Quaternion(0, System.Math.PI / 4, 0);
            Mass = 3;
            CenterOfGravity = new Vector3(20, 0, 70);
            AxesOfMoment = Quaternion.Identity;
            Inertia = Vector3.ZeroVector; 
        }

        public override string ToString()
        {
            // Builds text of the form PERS tooldata Name :=
            // [TRUE,[pos,rot],[mass,cog,axes,ix,iy,iz]]. bool.ToString gives True or False, which
            // is upper-cased to TRUE or FALSE, and numbers are formatted with en-US culture rather
            // than the machine's culture.
            string sTmp="PERS tooldata "+Name+" := ";
            sTmp += "[";
            sTmp += RobotHold.ToString().ToUpper() + ",";
            sTmp += "[" + ExportHelper.GetStringFromVector3(ToolFramePos) + ","
                + ExportHelper.GetStringFromQuaternion(ToolFrameRotate) + "],";
            sTmp += "[";
            sTmp += Mass.ToString(new System.Globalization.CultureInfo("en-US")) + ",";
            sTmp += ExportHelper.GetStringFromVector3(CenterOfGravity) + ",";
            sTmp += ExportHelper.GetStringFromQuaternion(AxesOfMoment) + ",";
            sTmp += Inertia.x.ToString(new System.Globalization.CultureInfo("en-US")) + ",";
            sTmp += Inertia.y.ToString(new System.Globalization.CultureInfo("en-US")) + ",";
            sTmp += Inertia.z.ToString(new System.Globalization.CultureInfo("en-US"));
            sTmp += "]";
            sTmp += "]";
            return sTmp;
        }

    }

    public class WorkObjectInfo
    {
        public string Name;
        public bool RobotHold;
        public bool UserFrameProgrammed;
        public string MechanicalUnit;
        public DRAVEVIO.Robotics.Math.Vector3 UserFramePos;
        public DRAVEVIO.Robotics.Math.Quaternion UserFrameRotate;
        public DRAVEVIO.Robotics.Math.Vector3 ObjectFramePos;
        public DRAVEVIO.Robotics.Math.Quaternion ObjectFrameRotate;

        public WorkObjectInfo()
        {
            // Defaults give a work object that is not robot held, with a programmed user frame at
            // (600, 0, 100) and an empty mechanical unit name.
            RobotHold = false;
            UserFrameProgrammed = true;
            MechanicalUnit = string.Empty;
            UserFramePos = new Vector3(600, 0, 100);
            UserFrameRotate = Quaternion.Identity;
            ObjectFramePos = Vector3.ZeroVector;
            ObjectFrameRotate = Quaternion.Identity;
        }

        public override string ToString()
        {
            // Produces PERS wobjdata Name :=
            // [FALSE,TRUE,"unit",[userpos,userrot],[objpos,objrot]], with the unit name placed
            // between double quotes as given; a null Name concatenates as empty text.
            string sTmp = "PERS wobjdata " + Name + " := ";
            sTmp += "[";
            sTmp += RobotHold.ToString().ToUpper() + ",";
            sTmp += UserFrameProgrammed.ToString().ToUpper() + ",";
            sTmp += "\"" + MechanicalUnit + "\",";
            sTmp += "[";
            sTmp += ExportHelper.GetStringFromVector3(UserFramePos) + ",";
            sTmp += ExportHelper.GetStringFromQuaternion(UserFrameRotate);
            sTmp += "],";
            sTmp += "[";
            sTmp += ExportHelper.GetStringFromVector3(ObjectFramePos) + ",";
            sTmp += ExportHelper.GetStringFromQuaternion(ObjectFrameRotate);
            sTmp += "]";
            sTmp += "]";
            return sTmp;
        }
    }
}
