using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// A simulation copy of a path procedure; each move instruction holds the circular and end
    /// poses of its named targets.
    /// </summary>
    public class SimPathProcedure
    {
        public string Name = string.Empty;
        public List<SimMoveInstruction> Instructions = new List<SimMoveInstruction>();

        public int MinValidNameIndex { get; set; }

        public SimPathProcedure(string name)
        {
            Name = name;
            this.MinValidNameIndex = 1;
        }

        public SimPathProcedure(RsPathProcedure path) : this(path.Name)
        {
            // Instruction names are looked up in the active task's instruction descriptions to
            // find the motion type, so every instruction must be a move instruction known to that
            // task.
            foreach (RsMoveInstruction ins in path.Instructions)
            {
                RsTask task = Station.ActiveStation.ActiveTask;
                RsMoveInstructionDescription des = (RsMoveInstructionDescription)task.InstructionDescriptions[ins.Name];
                SimMoveInstruction moveIns = new SimMoveInstruction(des.MotionType);

                if (SimulationGlobal.HasCircPoint(ins))
                {
                    // HasCircPoint only checks the argument text, so CircPoint can still return
                    // null when no target matches; the instruction then has no circular point.
                    RsTarget circ = SimulationGlobal.CircPoint(ins);
                    if (circ != null)
                    {
                        moveIns.Target1 = new EditPoint();
                        moveIns.Target1.Name = circ.Name;
                        moveIns.Target1.MatInWobj0 = circ.Transform.Matrix;
                    }
                }

                if (SimulationGlobal.HasToPoint(ins))
                {
                    RsTarget to = SimulationGlobal.ToPoint(ins);
                    if (to != null)
                    {
                        moveIns.Target2 = new EditPoint();
                        moveIns.Target2.Name = to.Name;
                        moveIns.Target2.MatInWobj0 = to.Transform.Matrix;
                    }
                }

                Instructions.Add(moveIns);
            }
        }

        /// <summary>
        /// A simulation copy of an operation's robot path, one move instruction a node: a circular
        /// move holds its circular and end points, any other move its point as the end point. Poses
        /// are taken in wobj0 and turned from millimetres to metres.
        /// </summary>
        public SimPathProcedure(OperationData operation) : this(operation.ExportName)
        {
            foreach (RobotInstructionNode node in operation.RobotPath)
            {
                bool circular = node.MotionType == MoveType.Circular;
                SimMoveInstruction moveIns = new SimMoveInstruction(circular ? MotionType.Circular
                    : node.MotionType == MoveType.Linear ? MotionType.Linear : MotionType.Joint);
                if (circular)
                {
                    moveIns.Target1 = ToEditPoint(node.Target1);
                }
                moveIns.Target2 = ToEditPoint(circular ? node.Target2 : node.Target1);
                Instructions.Add(moveIns);
            }
        }

        private static EditPoint ToEditPoint(RobotTarget target)
        {
            EditPoint point = new EditPoint();
            point.Name = target.TargetName;
            point.MatInWobj0 = target.MatInWobj0;
            point.MatInWobj0.Translation = target.MatInWobj0.Translation / 1000.0;
            point.ExAngles = target.ExAxisValues;
            point.Intype = target.ErrorType;
            return point;
        }
    }
}
