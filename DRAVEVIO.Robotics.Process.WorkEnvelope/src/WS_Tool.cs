/*
 * Wraps the tool data chosen in the editor so it can be passed to the workspace builder; the
 * parameterless constructor supplies a new default RsToolData.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public class WS_Tool
    {
        private RsToolData _rsToolData = null;

        public WS_Tool()
        {
            _rsToolData = new RsToolData();
        }

        public WS_Tool(RsToolData rsToolData)
        {
            _rsToolData = rsToolData;
        }
        public RsToolData RsToolData
        {
            get { return _rsToolData; }
            set { _rsToolData = value; }
        }
    }
}
