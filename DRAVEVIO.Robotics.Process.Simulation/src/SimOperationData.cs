/*
 * Flattens simulation path procedures into one ordered list of SimTargets in InPoints, keeps their
 * edit points for display in ShowPoints, and groups them per procedure in PathNodes. AddInPoints
 * numbers each point by path, by running total, by position in its path and by instruction, using
 * counters that carry over between calls until Clear or ResetCount. Interpolate is then called
 * with a target index and returns the index to handle next, inserting intermediate targets for
 * linear and circular moves into InPoints as it goes. DeleteInterpolatedPoints removes the
 * inserted targets tied to one edit point.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class SimOperationData
    {
        public int CurrentIndex = 0;
        public List<SimTarget> InPoints;
        public List<EditPoint> ShowPoints;
        public List<PathNode> PathNodes;
        /// <summary>
        /// Position and orientation limits passed to every Interpolater built in Interpolate.
        /// </summary>
        public double MaxDistPos = 0.02;
        public double MaxDistOri = 0.02;

        /// <summary>
        /// Counters shared by all AddInPoints calls; only ResetCount, which Clear also runs, sets
        /// them back to zero.
        /// </summary>
        private int _pointCount = 0;
        private int _pathcount = 0;
        public SimOperationData()
        {
            ResetCount();
            InPoints = new List<SimTarget>();
            ShowPoints = new List<EditPoint>();
            PathNodes = new List<PathNode>();
        }

        public void Clear()
        {
            ResetCount();
            InPoints.Clear();
            ShowPoints.Clear();
            foreach (PathNode node in PathNodes)
                node.Points.Clear();
            PathNodes.Clear();
        }


        public void ResetCount()
        {
            _pointCount = 0;
            _pathcount = 0;
        }
        /// <summary>
        /// None becomes NotReady rather than None, and CollidesWithStation becomes Collision. The
        /// other named errors keep their name, and unlisted values become Other. Simulation.Reset
        /// uses this to restore each point's error.
        /// </summary>
        public static ErrorType initErrorType(MotionErrorType type)
        {
            //initialize
            ErrorType errType = ErrorType.NotReady;

            switch (type)
            {
                case MotionErrorType.None:
                    errType = ErrorType.NotReady;
                    break;

                case MotionErrorType.OutsideReach:
                    errType = ErrorType.OutsideReach;
                    break;

                case MotionErrorType.OutOfRange:
                    errType = ErrorType.OutOfRange;
                    break;

                case MotionErrorType.Singularity:
                    errType = ErrorType.Singularity;
                    break;

                case MotionErrorType.WristFlip:
                    errType = ErrorType.WristFlip;
                    break;

                case MotionErrorType.LargeJointChange:
                    errType = ErrorType.LargeJointChange;
                    break;
                case MotionErrorType.CollidesWithStation:
                    errType = ErrorType.Collision;
                    break;
                default:
                    errType = ErrorType.Other;
                    break;
            }

            return errType;
        }

        /// <summary>
        /// For a circular move, to = false marks the circular point (Circular) and to = true marks
        /// the end point (CircularTo); unknown types fall back to Linear.
        /// </summary>
        private SimMoveType TransType(MotionType type, bool to)
        {
            SimMoveType motionType;
            switch (type)
            {
                case MotionType.Joint:
                    motionType = SimMoveType.Joint;
                    break;
                case MotionType.Linear:
                    motionType = SimMoveType.Linear;
                    break;
                case MotionType.Circular:
                    if (to)
                        motionType = SimMoveType.CircularTo;
                    else
                        motionType = SimMoveType.Circular;
                    break;
                default:
                    motionType = SimMoveType.Linear;
                    break;
            }
            return motionType;
        }

        /// <summary>
        /// Adds the circular point before the end point, so a Circular target is directly followed
        /// by its CircularTo target in InPoints, as Interpolate expects. The ref index keeps the
        /// in-path number running across instructions.
        /// </summary>
        private void AddInPoints(SimMoveInstruction ins, int insIndex, PathNode node, ref int index)
        {
            EditPoint point;
            if (ins.Target1 != null)
            {
                point = ins.Target1;
                point.pathindex = _pathcount;
                point.totalIndex = _pointCount++;
                point.pointindex = index++;
                point.instructionindex = insIndex;
                point.mError = SimOperationData.initErrorType(point.Intype);
                point.motionType = TransType(ins.MotionType, false);
                AddTarget(point);
                ShowPoints.Add(point);
                node.Points.Add(point);
            }
            if (ins.Target2 != null)
            {
                point = ins.Target2;
                point.pathindex = _pathcount;
                point.totalIndex = _pointCount++;
                point.pointindex = index++;
                point.instructionindex = insIndex;
                point.mError = SimOperationData.initErrorType(point.Intype);
                point.motionType = TransType(ins.MotionType, true);
                AddTarget(point);
                ShowPoints.Add(point);
                node.Points.Add(point);
            }
        }

        /// <summary>
        /// Example: a first path with 3 points and a second with 2 get totalIndex 0–2 and 3–4,
        /// pointindex 0–2 and 0–1, and pathindex 0 and 1, because _pathcount rises only after a
        /// whole path.
        /// </summary>
        public void AddInPoints(SimPathProcedure path)
        {
            PathNode mainNode = new PathNode();
            mainNode.Title = path.Name;

            int index = 0;
            for (int i = 0; i < path.Instructions.Count; i++)
            {
                AddInPoints(path.Instructions[i], i, mainNode, ref index);
            }
            
            _pathcount++;
            PathNodes.Add(mainNode);
        }

        /// <summary>
        /// Expands the move reaching InPoints[index] into intermediate targets, starting from the
        /// edit point of the previous target, and returns the index to handle next. Index 0 only
        /// returns 1, and an already flagged target returns index + 1. Targets of any other move
        /// type are flagged and skipped.
        /// </summary>
        public int Interpolate(int index)
        {
            if (index == 0)
                return 1;
            if (InPoints[index].InterpolateFlag)
                return (++index);

            // Set before any work, so a later call on this target leaves it alone, even after the
            // early return below.
            InPoints[index].InterpolateFlag = true;

            Matrix4 frmMatrix = InPoints[index - 1].EditPoint.MatInWobj0;
            Matrix4 toMatrix, viaMatrix;
            Interpolater list;
            EditPoint oneDisplayPoint, twoDisplayPoint;
            int minIndex, k;

            if (InPoints[index].motionType == SimMoveType.Circular)
            {
                //get next monvement,which is circular to
                if (index == InPoints.Count - 1 || InPoints[index + 1].motionType != SimMoveType.CircularTo)
                {
                    // A circular point that is last, or not directly followed by a CircularTo
                    // target, is not interpolated.
                    ++index;
                    return index;
                }

                viaMatrix = InPoints[index].EditPoint.MatInWobj0;
                toMatrix = InPoints[index + 1].EditPoint.MatInWobj0;
                list = new Interpolater(frmMatrix, viaMatrix, toMatrix, MaxDistPos, MaxDistOri);
                //记录下修改前的显示点
                oneDisplayPoint = InPoints[index].EditPoint;
                twoDisplayPoint = InPoints[index + 1].EditPoint;

                // With three or more poses, the circular target is removed and index steps back to
                // the previous target. Entries 1 to Count − 2 then go in between it and the
                // CircularTo target; the first and last entries are never inserted.
                if (list.Count >= 3)
                {
                    InPoints.Remove(InPoints[index]);
                    --index;
                }
                // The inserted pose nearest the circular point becomes that point's OpPoint and is
                // marked not interpolated, so DeleteInterpolatedPoints keeps it.
                minIndex = GetCircularPointIndexInInterpolation(list, oneDisplayPoint.MatInWobj0);
                for (k = 1; k < list.Count - 1; k++)
                {
                    Matrix4 mtx = list[k];
                    EditPoint inPoint = oneDisplayPoint;
                    SimTarget tempTarget = InsertTarget(mtx, InPoints[index], inPoint, index + k);
                    //fix current point
                    if (k == minIndex)
                    {
                        inPoint.OpPoint = tempTarget;
                        tempTarget.IsInterpolated = false;
                    }
                }
                // Example: Count = 5 with the circular target at 4. It is removed and index
                // becomes 3, poses go to 4–6 and CircularTo moves to 7. Index then becomes 6, and
                // 7 is returned.
                index += (list.Count - 2);
            }
            else if (InPoints[index].motionType == SimMoveType.Linear)
            {
                toMatrix = InPoints[index].EditPoint.MatInWobj0; ;
                list = new Interpolater(frmMatrix, toMatrix, MaxDistPos, MaxDistOri);
                for (k = 1; k < list.Count - 1; k++)
                {
                    Matrix4 mtx = list[k];
                    // Inserted from index onward, which pushes the linear target forward. Example:
                    // Count = 4 with the target at 5: poses go to 5 and 6, the target moves to 7,
                    // and 8 is returned.
                    InsertTarget(mtx, InPoints[index], InPoints[index].EditPoint, index + k - 1);
                }
                index += (list.Count - 2);
            }

            index++;
            return index;
        }

        /// <summary>
        /// Returns the first list position closest in translation to the circular point. The
        /// minimum starts at 100.0, so if every pose is at least that far away, IndexOf yields −1
        /// and no inserted target is tied to the circular point.
        /// </summary>
        private int GetCircularPointIndexInInterpolation(Interpolater list, Matrix4 circ)
        {
            List<double> ret = new List<double>();
            foreach (Matrix4 mtx in list)
            {
                ret.Add((mtx.Translation - circ.Translation).Length());
            }
            double minValue = 100.0;
            foreach (double db in ret)
            {
                if (db < minValue)
                    minValue = db;
            }
            return ret.IndexOf(minValue);
        }

        public void DeleteInterpolatedPoints(EditPoint point)
        {
            // Walks backwards so that removals don't shift entries not yet checked; only
            // interpolated targets tied to this edit point are removed.
            for (int k = InPoints.Count - 1; k >= 0; k--)
            {
                SimTarget target = InPoints[k];
                if (target.EditPoint == point)
                    if (target.IsInterpolated)
                        InPoints.Remove(target);
            }
        }

        /// <summary>
        /// Copies the edit point's pose, input error, joints and external axes into a new target,
        /// links the point back to it through OpPoint, and appends it.
        /// </summary>
        private SimTarget AddTarget(EditPoint point)
        {
            SimTarget target = new SimTarget(point.motionType, point);
            target.CurrMatrix = point.MatInWobj0;
            target.ErrorType = point.Intype;
            target.Joints = point.Joints;
            target.ExAngles = point.ExAngles;
            target.ExFlags = point.ExFlags;
            target.IsInterpolated = false;
            point.OpPoint = target;

            InPoints.Add(target);
            return target;
        }

        /// <summary>
        /// The same copy as AddTarget, but inserted at index with both flags cleared, so
        /// Interpolate will process it.
        /// </summary>
        private SimTarget InsertTarget(EditPoint point, int index)
        {
            SimTarget target = new SimTarget(point.motionType, point);
            target.CurrMatrix = point.MatInWobj0;
            target.ErrorType = point.Intype;
            target.Joints = point.Joints;
            target.ExAngles = point.ExAngles;
            target.ExFlags = point.ExFlags;
            target.InterpolateFlag = false;
            target.IsInterpolated = false;
            point.OpPoint = target;

            InPoints.Insert(index, target);
            return target;
        }

        /// <summary>
        /// An intermediate target: its move type comes from topoint, its edit point is edit, and
        /// only the pose and external axes are set. Both flags are set, so Interpolate skips it,
        /// and it is not made any point's OpPoint.
        /// </summary>
        private SimTarget InsertTarget(Matrix4 mat, SimTarget topoint, EditPoint edit, int index)
        {
            SimTarget target = new SimTarget(topoint.motionType, edit);
            target.CurrMatrix = mat;
            target.InterpolateFlag = true;
            target.IsInterpolated = true;
            target.ExAngles = edit.ExAngles;

            InPoints.Insert(index, target);
            return target;
        }
    }
}
