/*
 * Marks a rotary table as an external axis. InitJoints does nothing, so setting MechanicalUnit
 * leaves Joints null unless it is assigned directly.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Describe a rotary table.
    /// </summary>
    public class RotaryTable : ExternalAxis
    {
        protected override void InitJoints()
        {
            // not supported.
        }
    }
}
