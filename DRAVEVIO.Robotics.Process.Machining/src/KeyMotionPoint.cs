/*
 * A path position tied to the index of its target in a point list, plus a track offset that
 * callers set.
 */
using System.
Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class KeyMotionPoint
    {
        public int TargetIndex { get; set; }
        public Vector3 Position { get; set; }
        public double TrackOffset { get; set; }

        public KeyMotionPoint(Vector3 position, int targetIndex)
        {
            Position = position;
            TargetIndex = targetIndex;
        }
    }
}
