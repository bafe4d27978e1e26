// Stand-in for the host's API (move instructions of a path procedure and the task's instruction
// descriptions), written from the add-in's callers.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// How a move instruction moves the robot.
    /// </summary>
    public enum MotionType
    {
        Joint,
        Linear,
        Circular
    }

    /// <summary>
    /// An argument of an instruction: its name and the text of its value.
    /// </summary>
    public class RsInstructionArgument
    {
        /// <summary>
        /// Creates an argument.
        /// </summary>
        public RsInstructionArgument(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// The name, such as ToPoint.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The value as RAPID text: a target name or an inline robtarget.
        /// </summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// A move instruction of a path procedure, such as MoveL; its Name is the instruction's name.
    /// </summary>
    public class RsMoveInstruction : ProjectObject
    {
        private readonly List<RsInstructionArgument> _arguments = new List<RsInstructionArgument>();

        /// <summary>
        /// The arguments.
        /// </summary>
        public List<RsInstructionArgument> InstructionArguments
        {
            get { return _arguments; }
        }

        /// <summary>
        /// The ToPoint argument, or null.
        /// </summary>
        public RsInstructionArgument GetToPointArgument()
        {
            return _arguments.Find(a => a.Name == "ToPoint");
        }

        /// <summary>
        /// The CirPoint argument, or null.
        /// </summary>
        public RsInstructionArgument GetCirPointArgument()
        {
            return _arguments.Find(a => a.Name == "CirPoint");
        }

        /// <summary>
        /// The ViaPoint argument, or null.
        /// </summary>
        public RsInstructionArgument GetViaPointArgument()
        {
            return _arguments.Find(a => a.Name == "ViaPoint");
        }
    }

    /// <summary>
    /// The description of an instruction the task knows.
    /// </summary>
    public class RsInstructionDescription : ProjectObject
    {
    }

    /// <summary>
    /// The description of a move instruction: how it moves.
    /// </summary>
    public class RsMoveInstructionDescription : RsInstructionDescription
    {
        /// <summary>
        /// How the instruction moves the robot.
        /// </summary>
        public MotionType MotionType { get; set; }
    }

    public partial class RsTask
    {
        private Dictionary<string, RsInstructionDescription> _instructionDescriptions;

        /// <summary>
        /// The instructions the task knows, by name: the RAPID move instructions.
        /// </summary>
        public Dictionary<string, RsInstructionDescription> InstructionDescriptions
        {
            get
            {
                if (_instructionDescriptions == null)
                {
                    _instructionDescriptions = new Dictionary<string, RsInstructionDescription>();
                    string[] names = { "MoveJ", "MoveAbsJ", "MoveL", "MoveC" };
                    MotionType[] types = { MotionType.Joint, MotionType.Joint, MotionType.Linear, MotionType.Circular };
                    for (int i = 0; i < names.Length; i++)
                    {
                        _instructionDescriptions[names[i]] = new RsMoveInstructionDescription { Name = names[i], MotionType = types[i] };
                    }
                }
                return _instructionDescriptions;
            }
        }

        /// <summary>
        /// The targets of the task named by a robtarget argument.
        /// </summary>
        public RsTarget[] FindTargetsByRobTarget(string robTarget)
        {
            return Targets.FindAll(t => t.Name == robTarget).ToArray();
        }
    }
}
