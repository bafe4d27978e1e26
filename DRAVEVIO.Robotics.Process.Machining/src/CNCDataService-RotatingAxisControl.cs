/*
 * Declares shared contracts for the machining namespace: two interfaces, one delegate and a set of
 * enumerations, with no executable logic of their own. Implementations and callers elsewhere agree
 * on these signatures and on the integer values fixed below, so changing any explicit value
 * changes what stored or cast integers mean.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Implementations receive a base frame through SetRobotBaseFrame and convert matrices through
    /// Translate; both return void, so any link between the two calls lives in the implementation's
    /// own state.
    /// </summary>
    public interface ITranslateWobj02ActWobj
    {
        /// <summary>
        /// The result comes back through the ref parameter, so the caller must pass a definitely
        /// assigned Matrix4 that the implementation may read as well as overwrite; the trailing
        /// double changes per call.
        /// </summary>
        void Translate(Matrix4 matInWobj0, ref Matrix4 matInActWobj, double dExAxisValue);
        void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame);
    }

    /// <summary>
    /// OK is zero, so default(InputErrorType) and an unset field both read as OK rather than as an
    /// error.
    /// </summary>
    public enum InputErrorType
    {
        OK = 0,
        EmptyString = 1,
        LengthTooLong = 2,
        InvalidCharacter1 = 3,
        InvalidCharecter2 = 4,
        FormatError = 5,
        InvalidRapidName = 6,
        UnknownError = 7,
    }

    public enum InputType
    {
        ProgramName = 0,
        GripperName = 1,
        MouldName = 2,
        ProgramDescription = 3,
        ToolName = 4,
        StationName = 5,
        CycleName = 6,
        PathName = 7,
        PositionName = 8,
        GeneralString = 9,
    }

    /// <summary>
    /// Positive is zero and is therefore the default direction.
    /// </summary>
    public enum MotionDir
    {
        Positive = 0,
        Negative = 1,
    }

    /// <summary>
    /// None is -1, so a zero-initialized MoveType field reads as Linear, not None; code must assign
    /// None explicitly.
    /// </summary>
    public enum MoveType
    {
        None = -1,
        Linear = 0,
        Joint = 1,
        Circular = 2,
        AbsJoint = 3,
    }

    /// <summary>
    /// None is declared last but holds -1, so default(NC_MoveType) is Rapid.
    /// </summary>
    public enum NC_MoveType
    {
        Rapid = 0,
        Linear = 1,
        CW_Arc = 2,
        CCW_Arc = 3,
        None = -1,
    }

    /// <summary>
    /// Each member returns void, so any result stays in the implementing object.
    /// </summary>
    public interface PathGroupInterface
    {
        void SetFileName(string fileName);
        void ChangeProgramGroupAndOperation(List<PathAttribute> attrs);
        void AddTargetInfo(TargetInfo targetInfo);
        void CheckTheLastProgramGroup();
    }

    /// <summary>
    /// RobotGroup is zero and is the default.
    /// </summary>
    public enum PathGroupType
    {
        RobotGroup = 0,
        ProgramGroup = 1,
        Operation = 2,
    }

    public enum ProcessType
    {
        None = 0,
        ProcStart = 1,
        ProcVia = 2,
        ProcEnd = 3,
        ApproachStart = 4,
        ApproachVia = 5,
        ApproachEnd = 6,
        DepartStart = 7,
        DepartVia = 8,
        DepartEnd = 9,
        HomePosition = 10,
        SafePosition = 11,
        StartSearch = 12,
        Virtual = 13,
        /// <summary>
        /// Max equals the number of values declared before it (0 to 13), so an array of length
        /// (int)Max has one slot for each of them.
        /// </summary>
        Max = 14,
    }

    /// <summary>
    /// Numerically KeyWords | Attribute is 1 | 2 = 3, which equals KeyWordsAndAttributes; the enum
    /// has no Flags attribute, though, so other combinations have no name.
    /// </summary>
    public enum RuleStatus
    {
        None = 0,
        KeyWords = 1,
        Attribute = 2,
        KeyWordsAndAttributes = 3,
    }

    public enum SettingType
    {
        NONE = 0,
        POSITIONER = 1,
        TRACK = 2,
    }

    /// <summary>
    /// Takes a line of text together with an IndexRangeCollection that goes with it.
    /// </summary>
    public delegate void ShowLineTextHandler(string line, IndexRangeCollection indexRange);

    public enum SourceFileType
    {
        GCode = 0,
        APT = 1,
    }

    /// <summary>
    /// FOLLOW_TYPE is zero and is the default.
    /// </summary>
    public enum ToolRollInterpolationType
    {
        FOLLOW_TYPE = 0,
        FIXED_TOOL_AXIS = 1,
        Z_AXIS_ROTATION = 2,
    }

    /// <summary>
    /// Values run without gaps from 0 to 99, so casting a member to int indexes an array of 100
    /// entries; inserting a value in the middle would shift that mapping for every later member.
    /// </summary>
    public enum e_CNCBehavior
    {
        X = 0,
        Y = 1,
        Z = 2,
        I = 3,
        J = 4,
        K = 5,
        A = 6,
        B = 7,
        C = 8,
        F = 9,
        S = 10,
        D = 11,
        H = 12,
        RAPID = 13,
        LINEAR = 14,
        ABSJ = 15,
        CW_ARC = 16,
        CCW_ARC = 17,
        PLANE_XY = 18,
        PLANE_ZX = 19,
        PLANE_ZY = 20,
        MachineCoord = 21,
        SubCoord0 = 22,
        SubCoord1 = 23,
        SubCoord2 = 24,
        SubCoord3 = 25,
        SubCoord4 = 26,
        SubCoord5 = 27,
        UNIT_MM = 28,
        UNIT_INCH = 29,
        ABSOLUTE = 30,
        INCREMENTAL = 31,
        ZERORESET = 32,
        RADIUS_ARC = 33,
        SPEED1 = 34,
        SPEED2 = 35,
        SPEED3 = 36,
        SPINDLE_CW = 37,
        SPINDLE_CCW = 38,
        SPINDLE_STOP = 39,
        TOOL_CHANGE = 40,
        TOOL_NUMBER = 41,
        EXPORTTYPE = 42,
        FILEHEAD = 43,
        FORCELOADDATA = 44,
        FORCEBOOLDECLARE = 45,
        FORCEBEFOREMAINPROC = 46,
        FORCEOPRSTART = 47,
        FORCEOPREND = 48,
        APPROSTARTLINEAR = 49,
        APPROSTARTRAPID = 50,
        APPROSTARTARC = 51,
        APPROVIALINEAR = 52,
        APPROVIARAPID = 53,
        APPROVIAARC = 54,
        APPROENDLINEAR = 55,
        APPROENDRAPID = 56,
        APPROENDARC = 57,
        PROCESSSTARTLINEAR = 58,
        PROCESSSTARTRAPID = 59,
        PROCESSSTARTARC = 60,
        PROCESSVIALINEAR = 61,
        PROCESSVIARAPID = 62,
        PROCESSVIAARC = 63,
        PROCESSENDLINEAR = 64,
        PROCESSENDRAPID = 65,
        PROCESSENDARC = 66,
        DEPARTSTARTLINEAR = 67,
        DEPARTSTARTRAPID = 68,
        DEPARTSTARTARC = 69,
        DEPARTVIALINEAR = 70,
        DEPARTVIARAPID = 71,
        DEPARTVIAARC = 72,
        DEPARTENDLINEAR = 73,
        DEPARTENDRAPID = 74,
        DEPARTENDARC = 75,
        SUBFILEHEAD = 76,
        SPLITMAINFILEHEAD = 77,
        PROHEAD = 78,
        SUBPROHEAD = 79,
        PROCODEHEAD = 80,
        AXISACT = 81,
        SPLITMAINPROBODY = 82,
        AXISDEACT = 83,
        PROCODEEND = 84,
        PROEND = 85,
        FILEEND = 86,
        ARC = 87,
        UDE = 88,
        TOOL_HEIGHT_COMP = 89,
        TOOL_HEIGHT_COMP_CANCEL = 90,
        FANUC_3_2 = 91,
        TCPMode = 92,
        AxisName = 93,
        TARGETDEF = 94,
        ABSJTARGETDEF = 95,
        LOCALTARGETDEF = 96,
        RAPID_DIRECT = 97,
        LINEAR_DIRECT = 98,
        STARTSEARCH = 99,
    }

    /// <summary>
    /// MOTION is zero and is the default.
    /// </summary>
    public enum e_CNCType
    {
        MOTION = 0,
        NOMOTION = 1,
        STATE = 2,
    }

    public enum e_MotionType
    {
        Joint = 0,
        Linear = 1,
        CircularVia = 2,
        Circular = 3,
    }

    /// <summary>
    /// KeyWord is zero and is the default.
    /// </summary>
    public enum e_acceptType
    {
        KeyWord = 0,
        KeyWordOrAtts = 1,
        KeyWordAndAtts = 2,
    }
} //End of namespace DRAVEVIO.Robotics.Process.Machining
