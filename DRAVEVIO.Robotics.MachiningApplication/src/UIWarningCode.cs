/*
 * Each member's integer value is an Errors code, so a cast to int gives the code that Errors uses
 * for the same condition, and TaskIsNotMatch adds one code past the named constants.
 */
namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// The warnings an operation's check gives, each equal to the Errors code it stands for.
    /// </summary>
    public enum UIWarningCode
    {
        NotSelectGeometryGroup = Errors.ERROR_OPERATION_NO_GEOMETRY_PARENT,
        NotSelectToolGroup = Errors.ERROR_OPERATION_NO_TOOL_PARENT,
        NotSelectGeometry = Errors.ERROR_OPERATION_NO_GEOMETRY_ENTITY,
        /// <summary>
        /// SameHold takes the code for tool and work object both robot-held, and DifferentHold the
        /// code for both fixed.
        /// </summary>
        ToolandWorkobjectSameHold = Errors.ERROR_OPERATION_TOOL_AND_WORKOBJECT_CANNOT_BOTH_ROBOTHOLD,
        ToolandWorkobjectDifferentHold = Errors.ERROR_OPERATION_TOOL_AND_WORKOBJECT_CANNOT_BOTH_FIXED,
        InterolateToleranceLessThanZero = Errors.ERROR_OPERATION_INVALID_TORLERANCE,
        InterpolateAngleOutOfRange = Errors.ERROR_OPERATION_INVALID_INTERPOLATE_ANGLE,
        InterpolateDistanceLessThanZero = Errors.ERROR_OPERATION_INVALID_INTERPOLATE_DISTANCE,
        /// <summary>
        /// WorkAngle takes the tilt-angle code and TravelAngle the lead-angle code.
        /// </summary>
        WorkAngleOutOfRange = Errors.ERROR_OPERATION_INVALID_TILT_ANGLE,
        TravelAngleOutOfRange = Errors.ERROR_OPERATION_INVALID_LEAD_ANGLE,
        ContactAreaCycleTargetLessThanZero = Errors.ERROR_OPERATION_INVALID_CYCLE_TARGET,
        /// <summary>
        /// ApeedLength takes the approach-length code.
        /// </summary>
        ApeedLengthLessThanZero = Errors.ERROR_OPERATION_INVALID_APPROACH_LENGTH,
        /// <summary>
        /// The unnumbered angle takes the X-angle code and the "2" angle the Y-angle code, as in
        /// the depart pair below.
        /// </summary>
        ApproachAngleOutOfRange = Errors.ERROR_OPERATION_INVALID_APPROACH_X_ANGLE,
        ApproachAngle2OutOfRange = Errors.ERROR_OPERATION_INVALID_APPROACH_Y_ANGLE,
        DepartSpeedLengthLessThanZero = Errors.ERROR_OPERATION_INVALID_DEPART_LENGTH,
        DepartingAngleOutOfRange = Errors.ERROR_OPERATION_INVALID_DEPART_X_ANGLE,
        DepartingAngle2OutOfRange = Errors.ERROR_OPERATION_INVALID_DEPART_Y_ANGLE,
        BufferLessThanZero = Errors.ERROR_OPERATION_INVALID_BUFFER_DISTANCE,
        /// <summary>
        /// This compares the non-process length with the buffer, unlike BufferLessThanZero, which
        /// takes the plain buffer code.
        /// </summary>
        ApeedLengthLessThanBuffer = Errors.ERROR_OPERATION_NONPROCESS_LENGTH_SMALLER_THAN_BUFFER,
        ContactAreaOutOfRange = Errors.ERROR_OPERATION_INVALID_CONTACT_AREA_HEIGHT,
        ToolAxisCanNotBeZeroVector = Errors.ERROR_OPERATION_INVALID_TOOL_AXIS_VECTOR,
        SafeZLessThanZero = Errors.ERROR_OPERATION_INVALID_SAFE_HEIGHT,
        /// <summary>
        /// The second buffer code, kept apart from the one BufferLessThanZero takes.
        /// </summary>
        SafeZLessThanBuffer = Errors.ERROR_OPERATION_INVALID_BUFFER_DISTANCE_2,
        ApproachArcOutOfRange = Errors.ERROR_OPERATION_INVALID_APPROACH_ARC_ANGLE,
        DepartingArcOutOfRange = Errors.ERROR_OPERATION_INVALID_DEPART_ARC_ANGLE,

        /// <summary>
        /// The tool and the geometry's work object belong to different tasks; Errors has no code
        /// for it, so it takes the next free one.
        /// </summary>
        TaskIsNotMatch = Errors.ERROR_OPERATION_BASE + 30
    }
}
