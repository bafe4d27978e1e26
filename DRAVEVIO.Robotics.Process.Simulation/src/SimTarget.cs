using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// One pose the simulator steps through: a programmed target or one interpolated towards it.
    /// </summary>
    public class SimTarget
    {
        /// <summary>
        /// Creates a target of a move type for an edit point.
        /// </summary>
        public SimTarget(SimMoveType motionType, EditPoint point)
        {
            this.motionType = motionType;
            EditPoint = point;
        }

        /// <summary>
        /// The pose in wobj0, metres.
        /// </summary>
        public Matrix4 CurrMatrix;

        /// <summary>
        /// The outcome of solving the pose.
        /// </summary>
        public MotionErrorType ErrorType;

        /// <summary>
        /// The robot joints (radians), or null until solved.
        /// </summary>
        public double[] Joints;

        /// <summary>
        /// The external axis values, or null.
        /// </summary>
        public double[] ExAngles;

        /// <summary>
        /// Which external axis values are set, or null.
        /// </summary>
        public bool[] ExFlags;

        /// <summary>
        /// Whether the pose was interpolated rather than programmed.
        /// </summary>
        public bool IsInterpolated;

        /// <summary>
        /// Whether the move to this target has been interpolated.
        /// </summary>
        public bool InterpolateFlag;

        /// <summary>
        /// How the robot moves to the target.
        /// </summary>
        public SimMoveType motionType;

        /// <summary>
        /// The programmed target it belongs to.
        /// </summary>
        public EditPoint EditPoint;
    }
}
