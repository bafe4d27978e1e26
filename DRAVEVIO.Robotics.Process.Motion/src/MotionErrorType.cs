namespace DRAVEVIO.Robotics.Process.Motion
{
    /// <summary>
    /// Outcome of solving a target. Saved with protobuf (RobotTarget.ErrorType), so the values stay
    /// fixed; names that mean the same thing share one value.
    /// </summary>
    public enum MotionErrorType
    {
        NoError = 0,
        None = NoError,
        Success = NoError,
        ERR_NONE = NoError,

        /// <summary>
        /// The wrist centre cannot be reached.
        /// </summary>
        OutsideReach = 1,
        Unreachable = OutsideReach,
        ERR_OUT_OF_REACH = OutsideReach,

        /// <summary>
        /// The solution passes a joint limit.
        /// </summary>
        OutOfRange = 2,

        /// <summary>
        /// Joint 5 (or the wrist centre on axis 1) is at a singularity.
        /// </summary>
        Singularity = 3,

        /// <summary>
        /// Joint 4 or 6 turns by more than 100 degrees from the previous target.
        /// </summary>
        LargeJointChange = 4,
        JointTooLarge = LargeJointChange,

        Joint6TooLarge = 5,
        WristFlip = 6,
        CollidesWithStation = 7,
        ModuleFull = 8,
        ExJointsLimitExceed = 9,
        Init_RobotNotExist = 10,
        Init_ToolNotExist = 11,
        Init_WobjNotExist = 12,
        AxisConfigAndDirectionIssue = 13,

        /// <summary>
        /// The three points of a circular move do not fix a circle.
        /// </summary>
        CircleWObjectNotConfirmed = 14
    }
}
