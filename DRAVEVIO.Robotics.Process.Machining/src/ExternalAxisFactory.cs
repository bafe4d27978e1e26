/*
 * Builds an ExternalAxis wrapper for a mechanical unit. Only external-axis units that RAHelper
 * reports as tracks yield a LinearTrack; any other input, including null, yields null.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class ExternalAxisFactory
    {
        public static ExternalAxis Create(RsMechanicalUnit unit)
        {
            ExternalAxis axis = null;
            if (unit != null && unit.Mechanism.MechanismType == MechanismType.ExternalAxis)
            {
                if (RAHelper.IsTrack(unit))
                {
                    axis = new LinearTrack();
                    // Setting MechanicalUnit runs InitJoints, so the joints exist on return.
                    axis.MechanicalUnit = unit;
                }
            }

            return axis;
        }
    }
}
