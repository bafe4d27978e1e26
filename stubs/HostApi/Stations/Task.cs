// Stand-in for the host's API (a task and its RAPID data), written from the add-in's callers.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// A frame of a station object: its matrix relative to its parent, and in the world.
    /// </summary>
    public class Transform
    {
        private Matrix4 _matrix = Matrix4.Identity;

        /// <summary>
        /// Gives the world matrix of the frame this one is relative to; null for the world.
        /// </summary>
        public Func<Matrix4> Parent { get; set; }

        /// <summary>
        /// The matrix relative to the parent frame.
        /// </summary>
        public Matrix4 Matrix
        {
            get { return _matrix; }
            set { _matrix = value; }
        }

        /// <summary>
        /// The matrix in the world.
        /// </summary>
        public Matrix4 GlobalMatrix
        {
            get { return Parent == null ? _matrix : Parent().Multiply(_matrix); }
            set { _matrix = Parent == null ? value : Parent().Inverse().Multiply(value); }
        }

        /// <summary>
        /// The origin relative to the parent frame.
        /// </summary>
        public Vector3 Translation
        {
            get { return _matrix.Translation; }
            set { _matrix.Translation = value; }
        }

        /// <summary>
        /// The origin relative to the parent frame, metres.
        /// </summary>
        public double X
        {
            get { return _matrix.t.x; }
        }

        public double Y
        {
            get { return _matrix.t.y; }
        }

        public double Z
        {
            get { return _matrix.t.z; }
        }

        /// <summary>
        /// The rotation relative to the parent frame as ZYX Euler angles, radians.
        /// </summary>
        public double RX
        {
            get { return _matrix.EulerZYX.x; }
        }

        public double RY
        {
            get { return _matrix.EulerZYX.y; }
        }

        public double RZ
        {
            get { return _matrix.EulerZYX.z; }
        }
    }

    /// <summary>
    /// The load of a tool (RAPID loaddata).
    /// </summary>
    public class LoadData
    {
        /// <summary>
        /// The mass, kg.
        /// </summary>
        public double Mass { get; set; }

        /// <summary>
        /// The centre of gravity in the tool's flange frame.
        /// </summary>
        public Vector3 Cog { get; set; }

        /// <summary>
        /// The axes of moment.
        /// </summary>
        public Quaternion Aom { get; set; } = Quaternion.Identity;

        /// <summary>
        /// The moments of inertia about the axes of moment.
        /// </summary>
        public Vector3 Inertia { get; set; }
    }

    /// <summary>
    /// A RAPID data declaration of a task.
    /// </summary>
    public class RsDataDeclaration : ProjectObject
    {
    }

    /// <summary>
    /// A tool (RAPID tooldata).
    /// </summary>
    public class RsToolData : RsDataDeclaration
    {
        private readonly Transform _frame = new Transform();

        /// <summary>
        /// The tool centre point relative to the flange, or to the world when the tool is fixed.
        /// </summary>
        public Transform Frame
        {
            get { return _frame; }
        }

        /// <summary>
        /// Whether the robot holds the tool.
        /// </summary>
        public bool RobotHold { get; set; } = true;

        /// <summary>
        /// The load of the tool.
        /// </summary>
        public LoadData LoadData { get; } = new LoadData();
    }

    /// <summary>
    /// A work object (RAPID wobjdata).
    /// </summary>
    public class RsWorkObject : RsDataDeclaration
    {
        private readonly Transform _userFrame = new Transform();
        private readonly Transform _objectFrame = new Transform();

        /// <summary>
        /// Creates a work object.
        /// </summary>
        public RsWorkObject()
        {
            _objectFrame.Parent = () => _userFrame.GlobalMatrix;
        }

        /// <summary>
        /// The user frame.
        /// </summary>
        public Transform UserFrame
        {
            get { return _userFrame; }
        }

        /// <summary>
        /// The object frame, relative to the user frame.
        /// </summary>
        public Transform ObjectFrame
        {
            get { return _objectFrame; }
        }

        /// <summary>
        /// Whether the robot holds the work object.
        /// </summary>
        public bool RobotHold { get; set; }

        /// <summary>
        /// Whether the user frame is fixed in the program; else a mechanical unit moves it.
        /// </summary>
        public bool UserFrameProgrammed { get; set; } = true;

        /// <summary>
        /// The name of the mechanical unit that moves the user frame, or empty.
        /// </summary>
        public string UserFrameMechanicalUnit { get; set; } = string.Empty;
    }

    /// <summary>
    /// A RAPID task: its robot, data and units.
    /// </summary>
    public partial class RsTask : ProjectObject
    {
        private readonly RsDataDeclarationCollection _dataDeclarations = new RsDataDeclarationCollection();
        private readonly List<RsMechanicalUnit> _mechanicalUnits = new List<RsMechanicalUnit>();

        /// <summary>
        /// The robot of the task.
        /// </summary>
        public Mechanism Mechanism { get; set; }

        /// <summary>
        /// The data declarations.
        /// </summary>
        public RsDataDeclarationCollection DataDeclarations
        {
            get { return _dataDeclarations; }
        }

        /// <summary>
        /// The mechanical units the task drives.
        /// </summary>
        public List<RsMechanicalUnit> MechanicalUnits
        {
            get { return _mechanicalUnits; }
        }

        /// <summary>
        /// The active tool.
        /// </summary>
        public RsToolData ActiveTool { get; set; }

        /// <summary>
        /// The active work object.
        /// </summary>
        public RsWorkObject ActiveWorkObject { get; set; }

        /// <summary>
        /// The declarations of a type.
        /// </summary>
        public RsDataDeclaration[] FindDataDeclarationsByType(Type type)
        {
            return _dataDeclarations.FindAll(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// Whether no data declaration of the task has a name yet (RAPID names ignore case).
        /// </summary>
        public bool IsValidRapidNameInTaskScope(string name)
        {
            return !_dataDeclarations.Exists(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Whether a name is a RAPID identifier: a letter, then letters, digits or underscores,
        /// 32 characters at most.
        /// </summary>
        public static bool IsValidRapidName(string name)
        {
            return name != null && Regex.IsMatch(name, "^[A-Za-z][A-Za-z0-9_]{0,31}$");
        }
    }
}
