using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Motion
{
    /// <summary>
    /// How a rotary table's angle is chosen for a target (PositionerInterpolationSetting.type).
    /// </summary>
    public enum EnumStrategyType
    {
        /// <summary>
        /// The table stays at the start angle.
        /// </summary>
        Fixed = 0,

        /// <summary>
        /// The table turns the target's position towards the robot.
        /// </summary>
        Position = 1,

        /// <summary>
        /// The table turns the tool's z axis to point away from the robot.
        /// </summary>
        Orientation = 2
    }

    /// <summary>
    /// How a linear track's value is chosen for a target. The setting (TrackInterpolationSetting)
    /// and the converter (TranslateOriginMat2Wobj0LinearTrack) name the same modes differently.
    /// </summary>
    public enum LinearTrackInterpolationMode
    {
        /// <summary>
        /// A fixed track value (TrackOffset).
        /// </summary>
        EXACT_TRACK = 0,

        /// <summary>
        /// The target's position along the track plus TrackOffset.
        /// </summary>
        POSE = 1,

        /// <summary>
        /// Offsets spread over the path from FirstTargetOffset to LastTargetOffset.
        /// </summary>
        MINIMUM_BOUNDING = 2,

        FIXED = EXACT_TRACK,
        DISTANCE = POSE,
        REVERSE = MINIMUM_BOUNDING
    }

    /// <summary>
    /// Base of the interpolaters that choose external axis values for targets.
    /// </summary>
    public abstract class ExAxisInterpolater
    {
    }

    /// <summary>
    /// The data of a linear track's interpolation; lengths in mm.
    /// </summary>
    public class LinearTrackInterpolater : ExAxisInterpolater
    {
        /// <summary>
        /// The joint of the track mechanism.
        /// </summary>
        public int JointIndex { get; set; }

        /// <summary>
        /// The external axis slot the value goes to.
        /// </summary>
        public int ExternalAxisIndex { get; set; }

        /// <summary>
        /// How the value is chosen.
        /// </summary>
        public LinearTrackInterpolationMode Mode { get; set; }

        /// <summary>
        /// The fixed value, or the offset added to the target's position.
        /// </summary>
        public double TrackOffset { get; set; }

        /// <summary>
        /// The value at the first target (MINIMUM_BOUNDING).
        /// </summary>
        public double FirstTargetOffset { get; set; }

        /// <summary>
        /// The value at the last target (MINIMUM_BOUNDING).
        /// </summary>
        public double LastTargetOffset { get; set; }

        /// <summary>
        /// Lines of the path that travel no more than this count as short (MINIMUM_BOUNDING).
        /// </summary>
        public double ReturnValve { get; set; }
    }

    /// <summary>
    /// A rotary table turning about the z axis of its base frame; a target given in the table's
    /// user frame (the base frame at angle 0) is carried round with it. Frames in mm, angles in
    /// degrees. The robot is taken to stand at the world origin.
    /// </summary>
    public class RotaryTableInterpolater : ExAxisInterpolater
    {
        private readonly Matrix4 _baseFrame;
        private readonly double _minAngle;
        private readonly double _maxAngle;
        private readonly EnumStrategyType _strategy;

        /// <summary>
        /// Creates the interpolater of a table with its base frame in the world and its angle range;
        /// exAxisIndex is the table's external axis slot, which the converters fill themselves.
        /// </summary>
        public RotaryTableInterpolater(Matrix4 baseFrame, int exAxisIndex, double minAngle, double maxAngle, EnumStrategyType strategy)
        {
            _baseFrame = baseFrame;
            _minAngle = minAngle;
            _maxAngle = maxAngle;
            _strategy = strategy;
        }

        /// <summary>
        /// Chooses the table angle for a target: the start angle (Fixed), or the angle that turns
        /// the target's position (Position) or tool axis (Orientation) to the robot, plus the start
        /// angle. Gives the target in the world with the table at that angle.
        /// </summary>
        public bool Interpolate(double startAngle, Matrix4 matInUserFrame, ref Matrix4 matInWorld, ref double angle)
        {
            angle = startAngle;
            if (_strategy != EnumStrategyType.Fixed)
            {
                Vector3 robot = _baseFrame.Inverse().MultiplyPoint(Vector3.ZeroVector);
                Vector3 v = _strategy == EnumStrategyType.Position
                    ? matInUserFrame.Translation
                    : -matInUserFrame.GetAxisVector(Axis.Z);
                if (System.Math.Abs(v.x) + System.Math.Abs(v.y) > 1e-9 && System.Math.Abs(robot.x) + System.Math.Abs(robot.y) > 1e-9)
                {
                    angle += (System.Math.Atan2(robot.y, robot.x) - System.Math.Atan2(v.y, v.x)) * 180 / System.Math.PI;
                }
            }
            angle = System.Math.IEEERemainder(angle, 360);
            if (angle < _minAngle)
            {
                angle = angle + 360 <= _maxAngle ? angle + 360 : _minAngle;
            }
            else if (angle > _maxAngle)
            {
                angle = angle - 360 >= _minAngle ? angle - 360 : _maxAngle;
            }
            matInWorld = TableFrame(angle).Multiply(matInUserFrame);
            return true;
        }

        /// <summary>
        /// Gives a target in the world back in the table's user frame, the table being at angle.
        /// </summary>
        public bool ReverseInterpolate(Matrix4 matInWorld, ref Matrix4 matInUserFrame, double angle)
        {
            matInUserFrame = TableFrame(angle).Inverse().Multiply(matInWorld);
            return true;
        }

        private Matrix4 TableFrame(double angle)
        {
            Matrix4 turn = Matrix4.Identity;
            turn.Rotate(Vector3.ZVector, angle * System.Math.PI / 180);
            return _baseFrame.Multiply(turn);
        }
    }
}
