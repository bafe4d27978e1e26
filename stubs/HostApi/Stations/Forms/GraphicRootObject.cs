// Stand-in for the host's API (what a graphics view shows), written from the add-in's callers.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public partial class GraphicControl
    {
        /// <summary>
        /// The object the view shows alone, or null for the whole station.
        /// </summary>
        public ProjectObject RootObject { get; set; }
    }
}
