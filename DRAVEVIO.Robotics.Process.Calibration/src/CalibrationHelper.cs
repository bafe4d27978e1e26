/*
 * Converts a point using the current global matrix of the first flange on the active task's
 * mechanism, for work objects held by the robot; it needs an active station and task.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    public class CalibrationHelper
    {
        static Flange GetFlange()
        {
            Flange[] flanges = Station.ActiveStation.ActiveTask.Mechanism.GetFlanges();
            // Always takes element 0, so only the first flange of a multi-flange mechanism is
            // used.
            return flanges[0];
        }

        public static Vector3 TransformPointInWobj0RobotHold(Vector3 point)
        {
            Flange flange = GetFlange();
            Matrix4 rob2Global = flange.GlobalMatrix;
            return point.TransformPoint(Matrix4.Identity, rob2Global);
        }
    }
}
