/*
 * Draws a gray tool marker in the active station's temporary graphics: a short handle cylinder, a
 * longer cylinder and a cone. Setting Matrix moves all three together. The constructor is private,
 * so Create is the entry point; it draws the shapes at identity and then places them through
 * Matrix. Attach binds the shapes to a work object, and Delete removes them.
 */
using System.Drawing;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// SimTool to indicate current translation, rotation.
    /// </summary>
    public class SimTool
    {
        /// <summary>
        /// Radius of all three shapes, and also the unit of the first offset: -kRadius * 4 = -0.02
        /// along local Z.
        /// </summary>
        const double kRadius = 0.005;
        const double kConeHeight = 0.020;

        TemporaryGraphic _handler, _cylinder, _cone;
        Matrix4 _mat;
        RsWorkObject _workObj;
        private SimTool()
        {
            Color color = Color.Gray;
            // Cylinder heights are passed as -0.03 and -0.1, while the cone gets +kConeHeight.
            _handler = Station.ActiveStation.TemporaryGraphics.DrawCylinder(
                Matrix4.Identity, kRadius, -0.03, color);
            _cylinder = Station.ActiveStation.TemporaryGraphics.DrawCylinder(
                Matrix4.Identity, kRadius, -0.1, color);
            _cone = Station.ActiveStation.TemporaryGraphics.DrawCone(
                Matrix4.Identity, kRadius, kConeHeight, color);
            _workObj = null;
        }

        /// <summary>
        /// Create a sim tool.
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static SimTool Create(Matrix4 mat)
        {
            return new SimTool() { Matrix = mat };
        }

        /// <summary>
        /// Get/Set matrix.
        /// </summary>
        public Matrix4 Matrix
        {
            get { return _mat; }
            set
            {
                _mat = value;
                Matrix4 mat = value;
                // Trace: the cylinder and cone sit 0.02 back along the given frame's Z axis. The
                // next step moves a further 0.06, putting the handle 0.08 back.
                mat.TranslateLocal(new Vector3(0, 0, -kRadius * 4));
                _cylinder.Matrix = mat;
                _cone.Matrix = mat;
                mat.TranslateLocal(new Vector3(0, 0, -0.03 * 2));
                // Turns the handle 90 degrees about the frame's own Y axis at its current origin,
                // so it lies across the tool axis.
                mat.Rotate(mat.Translation, mat.GetAxisVector(Axis.Y), System.Math.PI / 2.0);
                _handler.Matrix = mat;
            }
        }

        /// <summary>
        /// Delete resource.
        /// </summary>
        public void Delete()
        {
            // Shapes are removed from the station only when one is active, but each graphic's
            // Delete runs regardless.
            if (null != Station.ActiveStation)
            {
                Station.ActiveStation.TemporaryGraphics.Remove(_handler);
                Station.ActiveStation.TemporaryGraphics.Remove(_cylinder);
                Station.ActiveStation.TemporaryGraphics.Remove(_cone);
            }
            _handler.Delete();
            _cylinder.Delete();
            _cone.Delete();
        }

        /// <summary>
        /// Attach to workobject.
        /// </summary>
        /// <param name="workObj"></param>
        public void Attach(RsWorkObject workObj)
        {
            // Reference check that skips re-attaching to the same work object; _workObj starts
            // null, so a first call with null does nothing.
            if (_workObj != workObj)
            {
                _workObj = workObj;
                _handler.Attach(workObj);
                _cylinder.Attach(workObj);
                _cone.Attach(workObj);
            }
        }
    }
}
