using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// A panel that shows a host graphics view filling it.
    /// </summary>
    public class UC3DView : UserControl
    {
        private GraphicControl _graphicCtrl;

        /// <summary>
        /// The graphics view shown, or null until ActivateControl.
        /// </summary>
        public GraphicControl GraphicCtrl
        {
            get { return _graphicCtrl; }
            set
            {
                if (_graphicCtrl != null)
                {
                    Controls.Remove(_graphicCtrl);
                }
                _graphicCtrl = value;
                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    Controls.Add(value);
                }
            }
        }

        /// <summary>
        /// Creates the graphics view if there is none yet.
        /// </summary>
        public void ActivateControl()
        {
            if (_graphicCtrl == null)
            {
                GraphicCtrl = new GraphicControl();
            }
        }

        // The designer sets the following; the view keeps them and does not act on them.

        /// <summary>
        /// A header text.
        /// </summary>
        public string ControlHeaderText { get; set; }

        /// <summary>
        /// A visibility flag.
        /// </summary>
        public bool ControlVisibleFlag { get; set; }

        /// <summary>
        /// A help topic.
        /// </summary>
        public string HelpTopic { get; set; }

        /// <summary>
        /// The last position of a window holding the view.
        /// </summary>
        public Point LastWindowPosition { get; set; }

        /// <summary>
        /// The last size of a window holding the view.
        /// </summary>
        public Size LastWindowSize { get; set; }

        /// <summary>
        /// An object the view belongs to.
        /// </summary>
        public object ParentObject { get; set; }

        /// <summary>
        /// Whether data shown has changed.
        /// </summary>
        public bool UcDataChanged { get; set; }

        /// <summary>
        /// Whether the view can be resized.
        /// </summary>
        public bool UcSizable { get; set; }

        /// <summary>
        /// The name of an undo step.
        /// </summary>
        public string UndoStepName { get; set; }
    }
}
