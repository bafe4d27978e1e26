// Stand-in for the host's API (picking and freehand moves in the graphics view), written from the
// add-in's callers. The plain view looks at the station from above: world x to the right, y up,
// 500 pixels a metre, the world origin in the middle of the control.
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    /// <summary>
    /// Which objects a dragged rectangle picks.
    /// </summary>
    public enum SelectionModes
    {
        RectanglePatialInclusion
    }

    /// <summary>
    /// What a drag in the view does with the selection: nothing, or move it freehand.
    /// </summary>
    public enum FreehandMode
    {
        None,
        FreehandSelection,
        FreehandMark
    }

    /// <summary>
    /// The rectangle dragged in the view, in client pixels.
    /// </summary>
    public class MouseRectangleEventArgs : EventArgs
    {
        public MouseRectangleEventArgs(Rectangle rectangle)
        {
            Rectangle = rectangle;
        }

        public Rectangle Rectangle { get; private set; }
    }

    /// <summary>
    /// Handles a rectangle dragged in the view.
    /// </summary>
    public delegate void MouseRectangleEventHandler(object sender, MouseRectangleEventArgs e);

    /// <summary>
    /// Tells that a freehand move has ended.
    /// </summary>
    public class AfterFreehandEventArgs : EventArgs
    {
    }

    /// <summary>
    /// How a view picks objects and what a drag does.
    /// </summary>
    public class GraphicPicker
    {
        public bool EnableSelection { get; set; }

        public SelectionModes SelectionMode { get; set; }

        public FreehandMode FreehandMode { get; set; }

        /// <summary>
        /// Raised when the user has moved the selection freehand in a view.
        /// </summary>
        public static event EventHandler<AfterFreehandEventArgs> AfterFreehand;

        internal static void OnAfterFreehand(object view)
        {
            if (AfterFreehand != null)
            {
                AfterFreehand(view, new AfterFreehandEventArgs());
            }
        }
    }

    public partial class GraphicControl
    {
        /// <summary>
        /// The scale of the plain top view.
        /// </summary>
        public const double PixelsPerMetre = 500;

        private readonly GraphicPicker _picker = new GraphicPicker();
        private Point _mouseDownAt;

        /// <summary>
        /// How the view picks.
        /// </summary>
        public GraphicPicker Picker
        {
            get { return _picker; }
        }

        /// <summary>
        /// Whether dragged rectangles are reported.
        /// </summary>
        public bool PickingEnabled { get; set; }

        /// <summary>
        /// Raised when the user has dragged a rectangle while picking is on and no freehand move runs.
        /// </summary>
        public event MouseRectangleEventHandler MouseRectangle;

        /// <summary>
        /// Redraws the graphics.
        /// </summary>
        public static void UpdateAll()
        {
            if (ActiveGraphicControl != null)
            {
                ActiveGraphicControl.Invalidate();
            }
        }

        /// <summary>
        /// Where a world point (metres) shows: x in client pixels from the left, y in pixels above
        /// the control's middle.
        /// </summary>
        public Point ProjectPointToScreen(Vector3 point)
        {
            return new Point((int)System.Math.Round(Width / 2.0 + point.x * PixelsPerMetre),
                (int)System.Math.Round(point.y * PixelsPerMetre));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _mouseDownAt = e.Location;
        }

        /// <summary>
        /// A drag moves the selected target in the view plane when a freehand mode is on, else it
        /// picks with the rectangle.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int dx = e.X - _mouseDownAt.X;
            int dy = e.Y - _mouseDownAt.Y;
            if (System.Math.Abs(dx) + System.Math.Abs(dy) < 3)
            {
                return;
            }
            RsTarget target = Selection.SelectedObjects.Count > 0 ? Selection.SelectedObjects[0] as RsTarget : null;
            if (_picker.FreehandMode != FreehandMode.None && target != null)
            {
                Matrix4 workObject = target.WorkObject != null ? target.WorkObject.ObjectFrame.GlobalMatrix : Matrix4.Identity;
                Matrix4 global = workObject * target.RobTarget.Frame.Matrix;
                global.Translate(dx / PixelsPerMetre, -dy / PixelsPerMetre, 0);
                target.RobTarget.Frame.Matrix = workObject.Inverse() * global;
                ProjectObject.OnChanged(target, ProjectObjectChangeType.Modify);
                GraphicPicker.OnAfterFreehand(this);
            }
            else if (PickingEnabled && MouseRectangle != null)
            {
                MouseRectangle(this, new MouseRectangleEventArgs(new Rectangle(System.Math.Min(e.X, _mouseDownAt.X),
                    System.Math.Min(e.Y, _mouseDownAt.Y), System.Math.Abs(dx), System.Math.Abs(dy))));
            }
        }
    }
}
