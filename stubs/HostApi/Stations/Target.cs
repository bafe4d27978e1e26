// Stand-in for the host's API (a target of a task and its RAPID robtarget), written from the
// add-in's callers.
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// A target: a frame in the station with the robtarget it stands for.
    /// </summary>
    public partial class RsTarget : ProjectObject
    {
        private readonly Transform _transform = new Transform();
        private readonly RsRobTarget _robTarget = new RsRobTarget();

        public Transform Transform
        {
            get { return _transform; }
        }

        public RsRobTarget RobTarget
        {
            get { return _robTarget; }
        }
    }
}

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    /// <summary>
    /// The robot configuration of a robtarget: the quadrants of axes 1, 4 and 6 and the
    /// configuration case.
    /// </summary>
    public class ConfData
    {
        public int Cf1 { get; set; }

        public int Cf4 { get; set; }

        public int Cf6 { get; set; }

        public int Cfx { get; set; }
    }

    /// <summary>
    /// A RAPID robtarget.
    /// </summary>
    public class RobTarget
    {
        private readonly ConfData _configurationData = new ConfData();

        public ConfData ConfigurationData
        {
            get { return _configurationData; }
        }
    }
}
