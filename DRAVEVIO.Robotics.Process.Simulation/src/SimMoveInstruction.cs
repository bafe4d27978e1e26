/*
 * Carries one move for simulation: its motion type, and in Target1 and Target2 its circular point
 * and end point, either of which may be null.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class SimMoveInstruction
    {
        public MotionType MotionType;
        public EditPoint Target1;
        public EditPoint Target2;

        public SimMoveInstruction(MotionType motionType)
        {
            MotionType = motionType;
        }
    }
}
