using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// The data of one operation as it goes to conversion and export: its tool path, the solved
    /// robot path, its names, events, work object and tool.
    /// </summary>
    public class OperationData
    {
        private List<TargetInfo> _toolPath = new List<TargetInfo>();
        private List<RobotInstructionNode> _robotPath = new List<RobotInstructionNode>();

        /// <summary>
        /// Whether a short last operation of a parsed program is merged into the one before it.
        /// </summary>
        public static bool MergeOperationEnabled = false;

        /// <summary>
        /// Operations with fewer points than this count as short for MergeOperationEnabled.
        /// </summary>
        public static int MinPointCount = 10;

        /// <summary>
        /// The tool path targets (mm).
        /// </summary>
        public List<TargetInfo> ToolPath
        {
            get { return _toolPath; }
            set { _toolPath = value ?? new List<TargetInfo>(); }
        }

        /// <summary>
        /// The solved robot path.
        /// </summary>
        public List<RobotInstructionNode> RobotPath
        {
            get { return _robotPath; }
            set { _robotPath = value ?? new List<RobotInstructionNode>(); }
        }

        /// <summary>
        /// The targets of the robot path in order; a new list on each read.
        /// </summary>
        public List<RobotTarget> RobotTargets
        {
            get { return _robotPath.SelectMany(node => node.Targets).ToList(); }
        }

        /// <summary>
        /// The share of robot path targets that are solved, 0 to 1; 0 while nothing is solved.
        /// </summary>
        public double Reachablity
        {
            get
            {
                List<RobotTarget> targets = RobotTargets;
                if (targets.Count == 0)
                {
                    return 0;
                }
                return (double)targets.Count(target => target.IsSolved) / targets.Count;
            }
        }

        /// <summary>
        /// The name the operation's routine and targets are exported under.
        /// </summary>
        public string ExportName { get; set; }

        /// <summary>
        /// The event written before the operation's moves, or null.
        /// </summary>
        public string StartEventName { get; set; }

        /// <summary>
        /// The event written after the operation's moves, or null.
        /// </summary>
        public string EndEventName { get; set; }

        /// <summary>
        /// The work object of the moves, or null for wobj0.
        /// </summary>
        public RsWorkObject WorkObject { get; set; }

        /// <summary>
        /// The tool of the moves, or null for tool0.
        /// </summary>
        public RsToolData ToolData { get; set; }
    }
}
