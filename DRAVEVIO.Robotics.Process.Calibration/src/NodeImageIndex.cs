/*
 * Gives the image-list index each calibration tree node kind casts for its ImageIndex.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    public enum NodeImageIndex
    {
        Calibrations = 0,
        Calibration,
        CalibPoint,
        WorkObject        
    }
}
