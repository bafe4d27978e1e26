/*
 * Represents a stretch of path between two key points and records whether x rises or falls along
 * it. SplitAtX finds where the path crosses a given x, using indices into a caller's point list
 * from StartPoint.TargetIndex to EndPoint.TargetIndex.
 */
using System;
using System.
Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class KeyMotionLine
    {
        private KeyMotionPoint _startPoint;
        public KeyMotionPoint StartPoint
        {
            get
            {
                return _startPoint;
            }
            set
            {
                _startPoint = value;
                // Setting StartPoint also moves CurTargetIndex back to that point's target index;
                // a null value throws.
                CurTargetIndex = _startPoint.TargetIndex;
            }
        }
        public KeyMotionPoint EndPoint { get; set; }
        private MotionDir _direction;
        public MotionDir Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }
        public double StartX
        {
            get
            {
                return StartPoint.Position.x;
            }
        }
        public double EndX
        {
            get
            {
                return EndPoint.Position.x;
            }
        }
        private double _splitX;
        private int _splitTargetIndex;
        public int SplitTargetIndex
        {
            get
            {
                return _splitTargetIndex;
            }
        }

        private int _curTargetIndex;

        public int CurTargetIndex
        {
            get { return _curTargetIndex; }
            set { _curTargetIndex = value; }
        }

        public KeyMotionLine(KeyMotionPoint start, KeyMotionPoint end)
        {
            StartPoint = start;
            EndPoint = end;
            // An equal x counts as Negative, since only a strictly positive change is Positive.
            Direction = (end.Position.x - start.Position.x) > 0 ? MotionDir.Positive : MotionDir.Negative;
            CurTargetIndex = start.TargetIndex;
        }

        public void SplitAtX(double x, List<Vector3> points)
        {
            this._splitX = x;
            _splitTargetIndex = -1;
            // Scans from the start index to the end index for the first point strictly past x in
            // the line's direction. With x values 0, 1, 2, 3 at indices 0–3 and x = 1.5, the
            // Positive scan gives 2. points must hold every index in that range.
            if (Direction == MotionDir.Positive)
            {
                for (int i = StartPoint.TargetIndex; i <= EndPoint.TargetIndex; i++)
                {
                    if (points[i].x > x)
                    {
                        _splitTargetIndex = i;
                        break;
                    }
                }
                if (_splitTargetIndex == -1)
                    _splitTargetIndex = EndPoint.TargetIndex;
            }
            else
            {
                for (int i = StartPoint.TargetIndex; i <= EndPoint.TargetIndex; i++)
                {
                    if (points[i].x < x)
                    {
                        _splitTargetIndex = i;
                        break;
                    }
                }
                // With no crossing, a Negative line falls back to the start index, while a
                // Positive line uses the end index.
                if (_splitTargetIndex == -1)
                    _splitTargetIndex = StartPoint.TargetIndex;
            }
        }
        /// <summary>
        /// Straight-line distance between the two key positions, not the path length through the
        /// points between them.
        /// </summary>
        public double Length()
        {
            return (StartPoint.Position - EndPoint.Position).Length();
        }
        public double LengthInX()
        {
            return System.Math.Abs(StartPoint.Position.x - EndPoint.Position.x);
        }
    }
}
