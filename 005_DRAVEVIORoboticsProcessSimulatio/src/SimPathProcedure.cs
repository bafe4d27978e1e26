using System.Collections.Generic;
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
                    // null when no target matches, and reading its Name would then throw.
                    RsTarget circ = SimulationGlobal.CircPoint(ins);
                    moveIns.Target1 = new EditPoint();
                    moveIns.Target1.Name = circ.Name;
                    moveIns.Target1.MatInWobj0 = circ.Transform.Matrix;
                }

                if (SimulationGlobal.HasToPoint(ins))
                {
                    RsTarget to = SimulationGlobal.ToPoint(ins);
                    moveIns.Target2 = new EditPoint();
                    moveIns.Target2.Name = to.Name;
                    moveIns.Target2.MatInWobj0 = to.Transform.Matrix;
                }

                Instructions.Add(moveIns);
            }
        }
    }
}
