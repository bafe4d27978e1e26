// Stand-in for the host's API (a task and its RAPID data), written from the add-in's callers.
using System;
using System.Collections.Generic;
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
    }

    /// <summary>
    /// A RAPID task: its robot, data and units.
    /// </summary>
    public class RsTask : ProjectObject
    {
        private readonly List<RsDataDeclaration> _dataDeclarations = new List<RsDataDeclaration>();
        private readonly List<RsMechanicalUnit> _mechanicalUnits = new List<RsMechanicalUnit>();

        /// <summary>
        /// The robot of the task.
        /// </summary>
        public Mechanism Mechanism { get; set; }

        /// <summary>
        /// The data declarations.
        /// </summary>
        public List<RsDataDeclaration> DataDeclarations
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
    }
}
