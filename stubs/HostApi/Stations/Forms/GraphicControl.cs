// Stand-in for the host's API (the graphics view). No renderer: a plain control that answers the
// add-in's calls.
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    /// <summary>
    /// The host's 3D view of the station.
    /// </summary>
    public partial class GraphicControl : UserControl
    {
        private readonly GfxView _view = new GfxView();

        /// <summary>
        /// The view the user works in, or null.
        /// </summary>
        public static GraphicControl ActiveGraphicControl { get; set; }

        /// <summary>
        /// The view's camera interface.
        /// </summary>
        public global::RobotStudio.API.Internal.IApiGfxView GetView()
        {
            return _view;
        }

        private class GfxView : global::RobotStudio.API.Internal.IApiGfxView
        {
            public void ExamineBox(BoundingBox box, Vector3 direction, float time)
            {
            }
        }
    }
}

namespace RobotStudio.API.Internal
{
    using DRAVEVIO.Robotics.Math;

    /// <summary>
    /// The host's internal camera interface of a graphics view.
    /// </summary>
    public interface IApiGfxView
    {
        /// <summary>
        /// Turns the camera to look at a box from a direction.
        /// </summary>
        void ExamineBox(BoundingBox box, Vector3 direction, float time);
    }
}
