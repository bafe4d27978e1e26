// Stand-in for the host's API (a path procedure of a task), written from the add-in's callers.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// A RAPID procedure of a task that holds a robot path.
    /// </summary>
    public class RsPathProcedure : ProjectObject
    {
        private readonly System.Collections.Generic.List<RsMoveInstruction> _instructions =
            new System.Collections.Generic.List<RsMoveInstruction>();

        /// <summary>
        /// The move instructions, in order.
        /// </summary>
        public System.Collections.Generic.List<RsMoveInstruction> Instructions
        {
            get { return _instructions; }
        }
    }
}
