/*
 * Holds one path procedure reference, set through the constructor or the Path property.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    public class CCPathProcedure
    {
        public RsPathProcedure Path { get; set; }

        public CCPathProcedure(RsPathProcedure path)
        {
            Path = path;
        }
    }
}
