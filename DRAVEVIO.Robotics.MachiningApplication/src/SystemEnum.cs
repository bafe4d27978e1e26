using System;


namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Current status of CAM
    /// </summary>
    public enum CAMStatus
    {
        /// <summary>
        /// no use now
        /// </summary>
        None,
        /// <summary>
        /// Indicates the CAM is not for the whole model, and need to be changed
        /// before using
        /// </summary>
        Wrong,
        /// <summary>
        /// Indicates the CAM is created based on some different model from the
        /// current model
        /// </summary>
        OutOfDate,
        /// <summary>
        /// CAM can be used on the current model
        /// </summary>
        Right
    }

    /// <summary>
    /// Kind of cutter used by the CAM
    /// </summary>
    public enum CAMToolTypes
    {
        /// <summary>
        /// T-shaped cutter
        /// </summary>
        T_Cutter,
        /// <summary>
        /// Chamfer cutter
        /// </summary>
        Chamfer_Cutter,
        /// <summary>
        /// Flame cutter
        /// </summary>
        Flame_Cutter,
        /// <summary>
        /// Swallow-tail cutter
        /// </summary>
        Swallow_Cutter,
        /// <summary>
        /// Ball cutter
        /// </summary>
        Ball_Cutter,
        /// <summary>
        /// No cutter
        /// </summary>
        None
    }

    /// <summary>
    /// Plane Creation Type
    /// </summary>
    public enum PlaneCreationType
    {
        /// <summary>
        /// Plane to make curve through the curve's centerline
        /// </summary>
        ThroughCenterline,
        /// <summary>
        /// Plane to make curve along user-defined vector as normal of the plane
        /// </summary>
        AlongVectorAsNormal
    }

    /// <summary>
    /// Method for Create Curve
    /// </summary>
    public enum CreateCurveType
    {
        /// <summary>
        /// select curve geometry from model
        /// </summary>
        SelectFromModel,
        /// <summary>
        /// Create curve with Linear array pattern
        /// </summary>
        LinearArray,
        /// <summary>
        /// Create curve as a single spline
        /// </summary>
        Spline,
        /// <summary>
        /// Create curve as a single polyline
        /// </summary>
        Polyline,
        /// <summary>
        /// Create curves as a linear pattern
        /// </summary>
        LinearPattern,
        /// <summary>
        /// Create curves as a polyline pattern
        /// </summary>
        PolylinePattern,
        /// <summary>
        /// Create curves as a spline pattern
        /// </summary>
        SplinePattern
    }

    /// <summary>
    /// Method for tool axis
    /// </summary>
    public enum ToolAxisType
    {
        /// <summary>
        /// vector is calibrated by part's normal
        /// </summary>
        Part_Normal,
        /// <summary>
        /// vector is calibrated by a fixed axis
        /// </summary>
        Fixed_Axis
    }

    /// <summary>
    /// Indicates naming choice
    /// </summary>
    public enum NameComponent
    {
        None = 0,
        ProgramId = 1,
        ProgramName = 2,
        OperationId = 3,
        OperationName = 4,
        ProcessType = 5,
        InstructionIndex = 6
    }

    /// <summary>
    /// Method output path, which way is used to generate path.
    /// </summary>
    public enum PathPreviewType
    {
        /// <summary>
        /// Indicating the way to draw contact path.
        /// </summary>
        Contact_Path,
        /// <summary>
        /// Indicating the way to draw robot paths by RobotPLannerServices.
        /// </summary>
        Robot_Paths
    }

    /// <summary>
    /// Method for generate path.
    /// </summary>
    public enum PathPattern
    {
        /// <summary>
        /// Indicating the way to move on the edge of the path contour.
        /// </summary>
        Zig,
        /// <summary>
        /// Indicating the zigzag pattern.
        /// </summary>
        Zigzag
    }

    /// <summary>
    /// Define the kind of operation
    /// </summary>
    public enum OperationType
    { 
        /// <summary>
        /// Indicating the operation process type is not supported.
        /// </summary> 
        NONE,
        /// <summary>
        /// Indicating the operation process type is polishing.
        /// </summary>
        Polishing,
        /// <summary>
        /// Indicating the operation process type is deburring.
        /// </summary>
        Deburring,
        /// <summary>
        /// Indicating the operation process type is forcecontrol.
        /// </summary>
        ForceControl
    }

    /// <summary>
    /// Transfer type of grinding tool
    /// </summary>
    public enum TransferType
    { 
        /// <summary>
        /// Transfer model by approach and departing
        /// </summary>
        Use_Approach_Departing,
        /// <summary>
        /// Transfer model by lifting safe height 
        /// </summary>
        Lift_Safe_Height,
        /// <summary>
        /// Direct transfer to next model 
        /// </summary>
        Direct
    }
}
