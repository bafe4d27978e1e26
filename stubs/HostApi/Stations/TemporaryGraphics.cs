// Stand-in for the host's API (graphics drawn for a while, not saved with the station), written from
// the add-in's callers. No renderer: each graphic keeps what it shows and where.
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// A temporary graphic: a shape with its size and colour, placed by a matrix (metres), in the
    /// world or in the work object it is attached to.
    /// </summary>
    public class TemporaryGraphic
    {
        internal TemporaryGraphic(string shape, Matrix4 matrix, double[] size, Color color)
        {
            Shape = shape;
            Matrix = matrix;
            Size = size;
            Color = color;
            Visible = true;
        }

        internal string Shape { get; private set; }

        internal double[] Size { get; private set; }

        internal Color Color { get; private set; }

        internal RsWorkObject Parent { get; private set; }

        /// <summary>
        /// Whether it is drawn.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Where it is, in its work object or in the world.
        /// </summary>
        public Matrix4 Matrix { get; set; }

        /// <summary>
        /// Makes it move with a work object: its matrix is then in that work object.
        /// </summary>
        public void Attach(RsWorkObject workObject)
        {
            Parent = workObject;
        }

        /// <summary>
        /// Frees it; it is no longer drawn.
        /// </summary>
        public void Delete()
        {
            Visible = false;
            Parent = null;
        }
    }

    /// <summary>
    /// The temporary graphics of a station.
    /// </summary>
    public class TemporaryGraphicCollection : List<TemporaryGraphic>
    {
        private TemporaryGraphic Draw(string shape, Matrix4 matrix, Color color, params double[] size)
        {
            TemporaryGraphic graphic = new TemporaryGraphic(shape, matrix, size, color);
            Add(graphic);
            return graphic;
        }

        /// <summary>
        /// A line from start to end.
        /// </summary>
        public TemporaryGraphic DrawLine(Vector3 start, Vector3 end, double width, Color color)
        {
            return Draw("Line", new Matrix4(start), color, end.x - start.x, end.y - start.y, end.z - start.z, width);
        }

        /// <summary>
        /// A circle round the matrix's z axis.
        /// </summary>
        public TemporaryGraphic DrawCircle(Matrix4 center, double radius, double width, Color color)
        {
            return Draw("Circle", center, color, radius, width);
        }

        /// <summary>
        /// An arc round the matrix's z axis from the start to the end angle, radians.
        /// </summary>
        public TemporaryGraphic DrawArc(Matrix4 center, double radius, double startAngle, double endAngle,
            double width, Color color)
        {
            return Draw("Arc", center, color, radius, startAngle, endAngle, width);
        }

        /// <summary>
        /// A box from the matrix's origin along its axes.
        /// </summary>
        public TemporaryGraphic DrawBox(Matrix4 corner, Vector3 size, Color color)
        {
            return Draw("Box", corner, color, size.x, size.y, size.z);
        }

        /// <summary>
        /// An arrow from start to end with its tip at the end.
        /// </summary>
        public TemporaryGraphic DrawArrow(Vector3 start, Vector3 end, double tipLength, double width, Color color)
        {
            return Draw("Arrow", new Matrix4(start), color, end.x - start.x, end.y - start.y, end.z - start.z,
                tipLength, width);
        }

        /// <summary>
        /// The three axes of a frame, of a length.
        /// </summary>
        public TemporaryGraphic DrawFrame(Matrix4 frame, double size, double width)
        {
            return Draw("Frame", frame, Color.Empty, size, width);
        }

        /// <summary>
        /// A cylinder of a height along the matrix's z axis (downwards when negative).
        /// </summary>
        public TemporaryGraphic DrawCylinder(Matrix4 baseFrame, double radius, double height, Color color)
        {
            return Draw("Cylinder", baseFrame, color, radius, height);
        }

        /// <summary>
        /// A cone of a height along the matrix's z axis.
        /// </summary>
        public TemporaryGraphic DrawCone(Matrix4 baseFrame, double radius, double height, Color color)
        {
            return Draw("Cone", baseFrame, color, radius, height);
        }

        /// <summary>
        /// Redraws the graphics view.
        /// </summary>
        public void Update()
        {
            Forms.GraphicControl.UpdateAll();
        }
    }

    public partial class Station
    {
        private readonly TemporaryGraphicCollection _temporaryGraphics = new TemporaryGraphicCollection();
        private readonly Transform _ucs = new Transform();

        /// <summary>
        /// The temporary graphics.
        /// </summary>
        public TemporaryGraphicCollection TemporaryGraphics
        {
            get { return _temporaryGraphics; }
        }

        /// <summary>
        /// The user coordinate system, in the world.
        /// </summary>
        public Transform UCS
        {
            get { return _ucs; }
        }
    }
}
