using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Looks up what operations need from the open station.
    /// </summary>
    public static class OperationHelper
    {
        /// <summary>
        /// The track that moves the active task's robot, or null when the task has none.
        /// </summary>
        public static RsMechanicalUnit GetTrack()
        {
            Station station = Station.ActiveStation;
            if (station == null || station.ActiveTask == null)
                return null;
            foreach (RsMechanicalUnit unit in RAHelper.GetAllExternalAxisUnits(station.ActiveTask))
            {
                if (RAHelper.IsTrack(unit))
                    return unit;
            }
            return null;
        }
    }
}
