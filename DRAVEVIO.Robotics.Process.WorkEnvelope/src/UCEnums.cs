namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    /// <summary>
    /// Robot types for work envelope: Standard/HLW_Paint/Palletizer
    /// </summary>
    public enum eRobotType
    {
        /// <summary>
        /// The numeric values are given explicitly, so they stay fixed if members are reordered or
        /// added.
        /// </summary>
        eStandard   = 0,        // Standard robot
        eHLW_paint  = 1,        // HLW_Paint robot
        ePalletizer = 2         // Palletizer robot
    }

    /// <summary>
    /// Step type of VC_NumBox: Angle or Length
    /// </summary>
    public enum eUCStepType
    {
        eLength = 0,        // Length
        eAngle  = 1         // Angle
    }

    /// <summary>
    /// Vector3 type of VC_NumBox: Position or Orientation
    /// </summary>
    public enum eUCVector3Type
    {
        /// <summary>
        /// Position is listed as x/z/y here; the axis order used elsewhere is not set by this enum.
        /// </summary>
        ePosition    = 0,   // Position data x/z/y
        eOrientation = 1    // Orientation data rx/ry/rz
    }

} // namespace DRAVEVIO.Robotics.Process.WorkEnvelope
