/*
 * Computes the linear-track external axis value for each target of a robot program and writes it
 * into that target's external axis values. The constructor captures the wobj0 and track frames in
 * millimetres, the track joint limits and the interpolator settings. Translate then sets the value
 * per target according to the interpolator mode: a fixed offset, a value derived from the target
 * position and clamped to the joint limits, or a value precomputed by Prepare. For the
 * minimum-bounding mode, Prepare must run first on the full target list. SimplifyPath splits the
 * path into runs of monotonic x, and Prepare maps them onto the range
 * FirstTargetOffset..LastTargetOffset, spreading track motion evenly over short back-and-forth
 * runs instead of following them.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using System.Windows;
using System.Diagnostics;
using System.Linq;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class TranslateOriginMat2Wobj0LinearTrack : ITranslateOriginMat2Wobj0
    {
        /// <summary>
        /// constructor
        /// </summary>
        public TranslateOriginMat2Wobj0LinearTrack()
        { }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="wobj0">work object: wobj0</param>
        /// <param name="rsExAxis">represents external axis mechanism group of a station</param>
        /// <param name="interpolater">interpolator for adapting external axis for better reachbility</param>
        public TranslateOriginMat2Wobj0LinearTrack(RsWorkObject wobj0, RsMechanicalUnit rsExAxis, ExAxisInterpolater interpolater)
        {

            // Without an external axis nothing below runs, so both frames stay identity and the
            // interpolator stays null.
            if (rsExAxis != null)
            {
                // Global matrices are converted to millimetres to match the target positions and
                // the millimetre limits below. A NaN matrix is left as it is.
                _wobj0Frame = wobj0.ObjectFrame.GlobalMatrix;
                if (!_wobj0Frame.IsNaN)
                    TargetInfoHelper.MatM2MM(ref _wobj0Frame);
                _exAxisFrame = rsExAxis.BaseFrame.GlobalMatrix;
                if (!_exAxisFrame.IsNaN)
                    TargetInfoHelper.MatM2MM(ref _exAxisFrame);
                // The interpolator must be a LinearTrackInterpolater, because its joint and
                // external axis indices are read right after the cast.
                _interpolater = interpolater as LinearTrackInterpolater;
                _jointIndex = _interpolater.JointIndex;
                _externalAxisIndex = _interpolater.ExternalAxisIndex;
                _angleHelper = new AngleContinuityInOperation(0);

                double[] lower, upper;
                rsExAxis.Mechanism.GetJointLimits(out lower, out upper);
                // Limits are scaled by 1000 into the millimetre units that Translate compares
                // offsets against. _jointIndex selects the track joint from the mechanism's limit
                // arrays.
                _jointMinLimit = lower[_jointIndex] * 1000;
                _jointMaxLimit = upper[_jointIndex] * 1000;
            }
        }

        /// <summary>
        /// Replacing the interpolator here does not refresh the indices or limits read from it in
        /// the constructor.
        /// </summary>
        public LinearTrackInterpolater Interpolator
        {
            get { return _interpolater; }
            set { _interpolater = value; }
        }

        /// <summary>
        /// Holds the offsets built by Prepare for the minimum-bounding mode. Translate reads them
        /// by target index, so a list set here needs an entry for every index passed to Translate.
        /// </summary>
        public List<double> OffsetList
        {
            get { return _offsetList; }
            set { _offsetList = value; }
        }

        /// <summary>
        /// Calculate the maximun and minimun values in x-axis of the input lines.
        /// </summary>
        /// <param name="lines">a list of lines</param>
        /// <param name="maxX">the maximun value in x-axis</param>
        /// <param name="minX">the minimun value in x-axis</param>
        public void GetBoundInXOfLines(List<KeyMotionLine> lines, out double minX, out double maxX)
        {
            minX = lines[0].StartPoint.Position.x;
            maxX = lines[0].EndPoint.Position.x;
            foreach (KeyMotionLine line in lines)
            {
                double lineMinX = System.Math.Min(line.StartPoint.Position.x, line.EndPoint.Position.x);
                double lineMaxX = System.Math.Max(line.StartPoint.Position.x, line.EndPoint.Position.x);
                if (lineMinX < minX)
                    minX = lineMinX;
                if (lineMaxX > maxX)
                    maxX = lineMaxX;
            }
        }

        /// <summary>
        /// prepare internal data to translate, implement interface
        /// </summary>
        /// <param name="targets">target data list of robot program</param>
        public void Prepare(List<TargetInfo> targets)
        {
            // Only the minimum-bounding mode precomputes anything here. In the other modes
            // _offsetList is left as it was.
            if (_interpolater.Mode == LinearTrackInterpolationMode.MINIMUM_BOUNDING)
            {
                _offsetList = new List<double>();

                List<Vector3> points;
                // Lines whose x length is at most this threshold count as short back-and-forth
                // runs. They are buffered rather than mapped directly.
                double valve = _interpolater.ReturnValve;

                // SimplifyPath needs at least two points. A single target gets FirstTargetOffset
                // alone, and an empty list gets no offsets.
                if (targets.Count < 2)
                {
                    if (targets.Count == 1)
                    {
                        _offsetList.Add(_interpolater.FirstTargetOffset);
                    }
                    return;
                }
                // Only the x coordinates of the returned points feed the offsets, so the z height
                // passed in has no effect on them.
                List<KeyMotionLine> lines = SimplifyPath(_exAxisFrame, _wobj0Frame, targets, 0, out points);
                double first = 0;
                double minX, maxX;
                GetBoundInXOfLines(lines, out minX, out maxX);
                // The whole x span of the path maps linearly onto the range
                // FirstTargetOffset..LastTargetOffset. With minX=0, length=1000, first=100,
                // last=300, a point at x=250 gets 100 + 200*250/1000 = 150. A path with no x
                // travel keeps every target at the first offset.
                double length = maxX - minX;
                // With no x travel every numerator over length is zero, so any nonzero length works.
                if (length == 0)
                    length = 1;
                // Signed offset range; it is negative when LastTargetOffset is below
                // FirstTargetOffset.
                double diff = (_interpolater.LastTargetOffset - _interpolater.FirstTargetOffset);

                double last = 0;


                if (lines.Count == 0)
                {
                    return;
                }

                if (lines.Count == 1)
                {
                    // A single monotonic run maps every point, including the last one, straight
                    // onto the range.
                    for (int i = 0; i < points.Count; i++)
                    {
                        _offsetList.Add(_interpolater.FirstTargetOffset + diff * (points[i].x - minX) / length);
                    }
                }

                else
                {
                    // lineForwarding is the latest long line whose remaining targets have not yet
                    // been assigned. lines_TO_BE_FORWARD collects the short lines seen since that
                    // line. Loops below run up to but not including a line's EndPoint.TargetIndex,
                    // because that target opens the next line; the path's final target is added
                    // after the loop.
                    KeyMotionLine lineForwarding = null;

                    List<KeyMotionLine> lines_TO_BE_FORWARD = new List<KeyMotionLine>();
                    for (int i = 0; i < lines.Count; i++)
                    {
                        KeyMotionLine current = lines[i];
                        // Short lines are only buffered here. Their offsets are written when the
                        // next long line arrives, or after the loop ends.
                        if (current.LengthInX() <= valve)
                        {
                            lines_TO_BE_FORWARD.Add(current);
                            continue;
                        }
                        if (lineForwarding != null)
                        {
                            // Two long lines in a row: the previous line's remaining targets
                            // follow the linear map.
                            if (lines_TO_BE_FORWARD.Count == 0)
                            {
                                for (int j = lineForwarding.CurTargetIndex; j < lineForwarding.EndPoint.TargetIndex; j++)
                                {
                                    _offsetList.Add(_interpolater.FirstTargetOffset + diff * (points[j].x - minX) / length);
                                }
                            }
                            else
                            {
                                // current direction == last line's direction
                                double lineBound_Min, lineBound_Max;
                                // The x span and the summed x length of the buffered short lines
                                // drive both branches below.
                                GetBoundInXOfLines(lines_TO_BE_FORWARD, out lineBound_Min, out lineBound_Max);
                                double totalLengthInX = 0;
                                foreach (KeyMotionLine line in lines_TO_BE_FORWARD)
                                {
                                    totalLengthInX += line.LengthInX();
                                }

                                if (lineForwarding.Direction == current.Direction)
                                {
                                    // The short lines' x span converted to offset units. The track
                                    // covers this width evenly over the whole detour instead of
                                    // following each short line.
                                    double targetWidth = diff * (lineBound_Max - lineBound_Min) / length;

                                    // The split lies at the near edge of the short lines' span,
                                    // seen from the previous line's direction: the minimum when
                                    // moving positive, the maximum when moving negative.
                                    double splitValue = (lineForwarding.Direction == MotionDir.Positive) ? lineBound_Min : lineBound_Max;

                                    // Targets of the previous line before the split keep the
                                    // linear map; from the split onward they join the ramp.
                                    lineForwarding.SplitAtX(splitValue, points);

                                    for (int j = lineForwarding.CurTargetIndex; j < lineForwarding.SplitTargetIndex; j++)
                                    {
                                        _offsetList.Add(_interpolater.FirstTargetOffset + diff * (points[j].x - minX) / length);
                                    }
                                    // Advanced so that later loops over this line start at the
                                    // split.
                                    lineForwarding.CurTargetIndex = lineForwarding.SplitTargetIndex;

                                    double _lengthAccumulator = 0;// already accumuateded length from current in lines_TO_BE_FORWARD
                                    // The linear-map offset at the split point, where the ramp
                                    // begins.
                                    double internalTargetOffset = _interpolater.FirstTargetOffset + diff * (splitValue - minX) / length;

                                    // A zero width means the short lines have no x span. Every
                                    // target up to the current line's split then gets the split
                                    // offset.
                                    if (targetWidth == 0)
                                    {
                                        // no width change
                                        for (int j = lineForwarding.CurTargetIndex; j < lineForwarding.EndPoint.TargetIndex; j++)
                                        {
                                            _offsetList.Add(internalTargetOffset);
                                        }
                                        foreach (KeyMotionLine line in lines_TO_BE_FORWARD)
                                        {
                                            for (int j = line.StartPoint.TargetIndex; j < line.EndPoint.TargetIndex; j++)
                                            {
                                                _offsetList.Add(internalTargetOffset);
                                            }
                                        }

                                        // The current line is split at the far edge of the short
                                        // lines' span. Its targets before that split join the
                                        // ramp, and the rest are left for the linear map later.
                                        current.SplitAtX(lineBound_Max, points);
                                        for (int j = current.StartPoint.TargetIndex; j < current.SplitTargetIndex; j++)
                                        {
                                            _offsetList.Add(internalTargetOffset);
                                        }

                                    }
                                    else
                                    {
                                        if (lineForwarding.Direction == MotionDir.Positive)
                                        {
                                            double totalDistanceInX = System.Math.Abs(lineForwarding.EndX - splitValue) + totalLengthInX + System.Math.Abs(lineBound_Max - current.StartX);

                                            for (int j = lineForwarding.CurTargetIndex; j < lineForwarding.EndPoint.TargetIndex; j++)
                                            {
                                                _offsetList.Add(internalTargetOffset + targetWidth * System.Math.Abs(points[j].x - splitValue) / totalDistanceInX);
                                            }
                                            _lengthAccumulator += System.Math.Abs(lineForwarding.EndX - splitValue);

                                            foreach (KeyMotionLine line in lines_TO_BE_FORWARD)
                                            {
                                                for (int j = line.StartPoint.TargetIndex; j < line.EndPoint.TargetIndex; j++)
                                                {
                                                    _offsetList.Add(internalTargetOffset + targetWidth * (_lengthAccumulator + System.Math.Abs(points[j].x - line.StartX)) / totalDistanceInX);
                                                }
                                                _lengthAccumulator += line.LengthInX();
                                            }

                                            current.SplitAtX(lineBound_Max, points);
                                            for (int j = current.StartPoint.TargetIndex; j < current.SplitTargetIndex; j++)
                                            {
                                                _offsetList.Add(internalTargetOffset + targetWidth * (_lengthAccumulator + System.Math.Abs(points[j].x - current.StartX)) / totalDistanceInX);
                                            }


                                        }
                                        else if (lineForwarding.Direction == MotionDir.Negative)
                                        {
                                            // Mirror of the positive case: the span is measured
                                            // toward the minimum, so targetWidth is subtracted.
                                            double totalDistanceInX = System.Math.Abs(lineForwarding.EndX - splitValue) + totalLengthInX + System.Math.Abs(lineBound_Min - current.StartX);

                                            for (int j = lineForwarding.CurTargetIndex; j < lineForwarding.EndPoint.TargetIndex; j++)
                                            {
                                                _offsetList.Add(internalTargetOffset - targetWidth * System.Math.Abs(points[j].x - splitValue) / totalDistanceInX);
                                            }
                                            _lengthAccumulator += System.Math.Abs(lineForwarding.EndX - splitValue);

                                            foreach (KeyMotionLine line in lines_TO_BE_FORWARD)
                                            {
                                                for (int j = line.StartPoint.TargetIndex; j < line.EndPoint.TargetIndex; j++)
                                                {
                                                    _offsetList.Add(internalTargetOffset - targetWidth * (_lengthAccumulator + System.Math.Abs(points[j].x - line.StartX)) / totalDistanceInX);
                                                }
                                                _lengthAccumulator += line.LengthInX();
                                            }

                                            current.SplitAtX(lineBound_Min, points);
                                            for (int j = current.StartPoint.TargetIndex; j < current.SplitTargetIndex; j++)
                                            {
                                                _offsetList.Add(internalTargetOffset - targetWidth * (_lengthAccumulator + System.Math.Abs(points[j].x - current.StartX)) / totalDistanceInX);
                                            }

                                        }
                                    }
                                    // The current line resumes from its split, so its remaining
                                    // targets get the linear map when it is closed later.
                                    current.CurTargetIndex = current.SplitTargetIndex;
                                }
                                else
                                {
                                    // current direction != last line's direction
                                    for (int j = lineForwarding.CurTargetIndex; j < lineForwarding.EndPoint.TargetIndex; j++)
                                    {
                                        _offsetList.Add(_interpolater.FirstTargetOffset + diff * (points[j].x - minX) / length);
                                    }

                                    double _lengthAccumulator = 0;
                                    // After a reversal the current line is split where it reaches
                                    // the near edge of the short lines' span. The previous line's
                                    // tail was already mapped linearly up to its end.
                                    double splitValue = (lineForwarding.Direction == MotionDir.Positive) ? lineBound_Min : lineBound_Max;

                                    current.SplitAtX(splitValue, points);
                                    double totalDistanceInX = totalLengthInX + System.Math.Abs(current.StartX - splitValue);
                                    // The ramp starts at the offset of the previous line's end x.
                                    // It shifts by targetWidth, the offset distance from that end
                                    // to splitValue, over the short lines and the current line up
                                    // to the split.
                                    double internalTargetOffset = _interpolater.FirstTargetOffset + diff * (lineForwarding.EndX - minX) / length;
                                    double targetWidth = diff * System.Math.Abs(lineForwarding.EndX - splitValue) / length;

                                    // With no x travel at all, every one of these targets holds
                                    // the start offset.
                                    if (totalDistanceInX == 0)
                                    {
                                        foreach (KeyMotionLine line in lines_TO_BE_FORWARD)
                                        {
                                            for (int j = line.StartPoint.TargetIndex; j < line.EndPoint.TargetIndex; j++)
                                            {
                                                _offsetList.Add(internalTargetOffset);
                                            }
                                        }
                                        for (int j = current.StartPoint.TargetIndex; j < current.SplitTargetIndex; j++)
                                        {
                                            _offsetList.Add(internalTargetOffset);
                                        }

                                    }
                                    else
                                    {
                                        // targetWidth is subtracted after a positive previous line
                                        // and added after a negative one, so the offsets follow
                                        // the reversal back toward splitValue.
                                        if (lineForwarding.Direction == MotionDir.Positive)
                                        {
                                            foreach (KeyMotionLine line in lines_TO_BE_FORWARD)
                                            {
                                                for (int j = line.StartPoint.TargetIndex; j < line.EndPoint.TargetIndex; j++)
                                                {
                                                    _offsetList.Add(internalTargetOffset - targetWidth * (_lengthAccumulator + System.Math.Abs(points[j].x - line.StartX)) / totalDistanceInX);
                                                }
                                                _lengthAccumulator += line.LengthInX();
                                            }
                                            for (int j = current.StartPoint.TargetIndex; j < current.SplitTargetIndex; j++)
                                            {
                                                _offsetList.Add(internalTargetOffset - targetWidth * (_lengthAccumulator + System.Math.Abs(points[j].x - current.StartX)) / totalDistanceInX);
                                            }

                                        }
                                        else
                                        {
                                            foreach (KeyMotionLine line in lines_TO_BE_FORWARD)
                                            {
                                                for (int j = line.StartPoint.TargetIndex; j < line.EndPoint.TargetIndex; j++)
                                                {
                                                    _offsetList.Add(internalTargetOffset + targetWidth * (_lengthAccumulator + System.Math.Abs(points[j].x - line.StartX)) / totalDistanceInX);
                                                }
                                                _lengthAccumulator += line.LengthInX();
                                            }
                                            for (int j = current.StartPoint.TargetIndex; j < current.SplitTargetIndex; j++)
                                            {
                                                _offsetList.Add(internalTargetOffset + targetWidth * (_lengthAccumulator + System.Math.Abs(points[j].x - current.StartX)) / totalDistanceInX);
                                            }
                                        }
                                    }
                                    current.CurTargetIndex = current.SplitTargetIndex;
                                }
                            }
                        }
                        else
                        {
                            // Short lines before the first long line all hold the offset at that
                            // long line's start x.
                            if (lines_TO_BE_FORWARD.Count > 0)
                            {
                                last = _interpolater.FirstTargetOffset + diff * (current.StartX - minX) / length;
                                foreach (KeyMotionLine line in lines_TO_BE_FORWARD)
                                {
                                    for (int j = line.StartPoint.TargetIndex; j < line.EndPoint.TargetIndex; j++)
                                    {
                                        _offsetList.Add(last);
                                    }
                                }
                            }
                        }
                        // The buffer is emptied, and the current long line becomes the one whose
                        // remaining targets are pending.
                        lines_TO_BE_FORWARD.Clear();
                        lineForwarding = current;
                    }

                    last = 0;

                    // Closes the last long line: its remaining targets follow the linear map, and
                    // last holds the offset at its end x.
                    if (lineForwarding != null)
                    {
                        for (int j = lineForwarding.CurTargetIndex; j < lineForwarding.EndPoint.TargetIndex; j++)
                        {
                            _offsetList.Add(_interpolater.FirstTargetOffset + diff * (points[j].x - minX) / length);
                        }
                        last = _interpolater.FirstTargetOffset + diff * (lineForwarding.EndX - minX) / length;

                    }

                    // Trailing short lines: offsets ramp from the linear value at their first
                    // start x, across their summed x lengths, by the signed offset span up to
                    // their last end x.
                    if (lines_TO_BE_FORWARD.Count > 0)
                    {
                        // residue list is not empty, deal with it...

                        first = _interpolater.FirstTargetOffset + diff * (lines_TO_BE_FORWARD[0].StartX - minX) / length;
                        // This is an offset span, not an x distance. For example, with minX 0,
                        // length 1000 and diff 200, short lines running from x 900 to a last end x
                        // of 950 give 200 * 50 / 1000 = 10.
                        double totalResidueDistanceInX = diff * (lines_TO_BE_FORWARD.Last().EndX - lines_TO_BE_FORWARD[0].StartX) / length;
                        double _lengthAccumulator = 0;
                        double totalDistanceInResidueLinesX = 0;
                        foreach (KeyMotionLine line in lines_TO_BE_FORWARD)
                        {
                            totalDistanceInResidueLinesX += line.LengthInX();
                        }
                        foreach (KeyMotionLine line in lines_TO_BE_FORWARD)
                        {
                            for (int j = line.StartPoint.TargetIndex; j < line.EndPoint.TargetIndex; j++)
                            {
                                // With every short line of zero x length the start offset is held.
                                _offsetList.Add(totalDistanceInResidueLinesX == 0 ? first : first + totalResidueDistanceInX * (_lengthAccumulator + System.Math.Abs(points[j].x - line.StartX)) / totalDistanceInResidueLinesX);
                            }
                            _lengthAccumulator += line.LengthInX();
                        }
                        // the postion of last point
                        _offsetList.Add(first + totalResidueDistanceInX);
                        lines_TO_BE_FORWARD.Clear();
                    }
                    else
                    {
                        // Without trailing short lines, the final target takes the offset at the
                        // last long line's end.
                        _offsetList.Add(last);
                    }
                }
            }
        }

        public void Translate(TargetInfo target, int targetIndex)
        {
            // Targets flagged to ignore the strategy keep their current external axis values.
            if (target.IgnoreLinearTrackStrategy)
                return;
            // EXACT_TRACK places every target at the same fixed TrackOffset.
            if (_interpolater.Mode == LinearTrackInterpolationMode.EXACT_TRACK)
            {
                target.ExAxisValues[_externalAxisIndex] = _interpolater.TrackOffset;
            }

            else if (_interpolater.Mode == LinearTrackInterpolationMode.POSE)
            {
                // The target position is converted with the wobj0 and track frames, both in
                // millimetres. The coordinate selected by _jointIndex, plus TrackOffset, gives the
                // joint value.
                Vector3 V3InExAxis = target.MatInWobj0.Translation.TransformPoint(_wobj0Frame, _exAxisFrame);

                // units: mm
                double offset = V3InExAxis[_jointIndex] + _interpolater.TrackOffset;

                // check joint limits
                if (offset < _jointMinLimit || offset > _jointMaxLimit)
                {
                    RALogger.Warning("The external axis joint value of the target exceeds the limit.");
                    // Out-of-range values are clamped to the nearer limit after the warning. For
                    // example, limits 0 and 3000 turn 3200 into 3000 and -50 into 0.
                    offset = offset < _jointMinLimit ? _jointMinLimit : _jointMaxLimit;
                }
                target.ExAxisValues[_externalAxisIndex] = offset;
            }
            else if (_interpolater.Mode == LinearTrackInterpolationMode.MINIMUM_BOUNDING)
            {
                // Requires Prepare to have run on the same target list, with targetIndex being the
                // target's position in that list.
                target.ExAxisValues[_externalAxisIndex] = _offsetList[targetIndex];
            }
        }

        public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
        {
            // The inverse of the given robot base frame is kept, scaled to millimetres like the
            // other frames.
            _robBaseFrame = MatRobotBaseFrame.Inverse();
            TargetInfoHelper.MatM2MM(ref _robBaseFrame);
        }

        /// <summary>
        /// judge whether the diretion of three following point is same
        /// </summary>
        /// <param name="p0">first point</param>
        /// <param name="p1">second point</param>
        /// <param name="p2">third point</param>
        /// <returns>true: same direction; false: different direction</returns>
        private static bool IsPointsInSameDirection(Vector3 p0, Vector3 p1, Vector3 p2)
        {
            // Only x is compared: true when both steps are positive, both negative, or both zero.
            // For example, x 0, 5, 5 gives false, because one step is zero and the other is not.
            if ((p1.x - p0.x > 0 && p2.x - p1.x > 0) || (p1.x - p0.x < 0 && p2.x - p1.x < 0) || (p1.x - p0.x == 0 && p2.x - p1.x == 0))
                return true;
            else return false;
        }

        /// <summary>
        /// tranform the list of robottargets to a list of lines
        /// </summary>
        /// <param name="trackFrame">track frame</param>
        /// <param name="wobj0Frame">wobj0 frame</param>
        /// <param name="targets">list of robottargets</param>
        /// <param name="points">list of settled points</param>
        /// <returns>list of kmlines</returns>
        public static List<KeyMotionLine> SimplifyPath(Matrix4 trackFrame, Matrix4 wobj0Frame, List<TargetInfo> targets, double z, out List<Vector3> points)
        {
            List<Vector3> poses = new List<Vector3>();
            foreach (TargetInfo target in targets)
            {
                // z is overwritten with the given height minus the track frame's origin z, so the
                // target's own z plays no part.
                Vector3 pos_global = target.MatInWobj0.Translation;
                pos_global = pos_global.TransformPoint(wobj0Frame, trackFrame);
                pos_global.z = z - trackFrame.Translation.z;
                poses.Add(pos_global);
            }
            // points shares its indices with targets, so the TargetIndex values stored on the
            // lines index both lists.
            points = poses;
            List<KeyMotionLine> lines = new List<KeyMotionLine>();
            // At least two targets are needed, because the first two positions are read without a
            // check.
            KeyMotionPoint startOfLine = new KeyMotionPoint(poses[0], 0);
            Vector3 theMiddle = poses[1];

            for (int i = 2; i < poses.Count; i++)
            {
                Vector3 nextPoint = poses[i];
                // Direction is judged from the line's start to the middle point, then from the
                // middle point to the next. A change ends the line at the middle point, which also
                // starts the next line. For example, x 0, 10, 20, 15, 5 gives lines over targets
                // 0–2 and 2–4.
                if (!IsPointsInSameDirection(startOfLine.Position, theMiddle, nextPoint))
                {
                    KeyMotionLine l = new KeyMotionLine(startOfLine, new KeyMotionPoint(theMiddle, i - 1));
                    lines.Add(l);
                    startOfLine = l.EndPoint;
                }
                theMiddle = nextPoint;
            }
            // The last open line always ends at the final target.
            lines.Add(new KeyMotionLine(startOfLine, new KeyMotionPoint(theMiddle, poses.Count - 1)));
            return lines;
        }

        /// <summary>
        /// origin Mat of an object relative to frame 0, units: mm.
        /// </summary>
        private Matrix4 _robBaseFrame = Matrix4.Identity;
        /// <summary>
        /// Wobj0 frame in millimetres; it stays identity unless an external axis was given.
        /// </summary>
        private Matrix4 _wobj0Frame = Matrix4.Identity;
        private Matrix4 _exAxisFrame = Matrix4.Identity;
        /// <summary>
        /// Prepare and Translate read the mode and offsets from this interpolator.
        /// </summary>
        private LinearTrackInterpolater _interpolater = null;
        private AngleContinuityInOperation _angleHelper = null;

        // for 'MinimumBounding' interpolation mode
        private List<double> _offsetList;
        
        /// <summary>
        /// Index of the track joint, used both to pick the joint limits and to pick the coordinate
        /// of the converted position in POSE mode.
        /// </summary>
        private int _jointIndex;
        /// <summary>
        /// The slot in each target's ExAxisValues that Translate writes.
        /// </summary>
        private int _externalAxisIndex;

        /// <summary>
        /// Track joint limits in millimetres, used for clamping in POSE mode only.
        /// </summary>
        private double _jointMinLimit;
        private double _jointMaxLimit;
    }
}
