using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// A programmed target as the simulation shows it: its pose, where it stands in the program and
    /// what the simulation found at it.
    /// </summary>
    public class EditPoint
    {
        /// <summary>
        /// The target's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// The pose of the tool centre point in wobj0, metres.
        /// </summary>
        public Matrix4 MatInWobj0;

        /// <summary>
        /// The index of the path (operation) the target belongs to.
        /// </summary>
        public int pathindex;

        /// <summary>
        /// The index among all shown targets.
        /// </summary>
        public int totalIndex;

        /// <summary>
        /// The index among the targets of its path.
        /// </summary>
        public int pointindex;

        /// <summary>
        /// The index of its instruction in its path.
        /// </summary>
        public int instructionindex;

        /// <summary>
        /// The errors found, as flags.
        /// </summary>
        public ErrorType mError;

        /// <summary>
        /// The motion error the target came with; None when it was not solved before.
        /// </summary>
        public MotionErrorType Intype;

        /// <summary>
        /// How the robot moves to the target.
        /// </summary>
        public SimMoveType motionType;

        /// <summary>
        /// The simulation target that stands for it.
        /// </summary>
        public SimTarget OpPoint;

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
        /// Whether the simulation has reached the target.
        /// </summary>
        public bool IsReady;

        /// <summary>
        /// Whether the current run has checked the target.
        /// </summary>
        public bool IsChecked;
    }
}
