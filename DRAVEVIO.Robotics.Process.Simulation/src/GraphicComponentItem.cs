using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// An entry of a list box that stands for a station object and shows its name.
    /// </summary>
    public class GraphicComponentItem
    {
        /// <summary>
        /// Creates the entry for an object.
        /// </summary>
        public GraphicComponentItem(GraphicComponent component)
        {
            Component = component;
        }

        /// <summary>
        /// The object.
        /// </summary>
        public GraphicComponent Component { get; private set; }

        /// <summary>
        /// Shows the object alone in a graphics view.
        /// </summary>
        public void ShowInGraphicCtrl(GraphicControl ctrl)
        {
            ctrl.RootObject = Component;
        }

        public override string ToString()
        {
            return Component.Name;
        }
    }
}
