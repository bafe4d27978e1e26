// Stand-in for the host's API (graphic components of a station: parts made of bodies), written
// from the add-in's callers.
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// An object of the station that is drawn in the graphics.
    /// </summary>
    public partial class GraphicComponent : ProjectObject
    {
    }

    /// <summary>
    /// The graphic components of a station.
    /// </summary>
    public partial class GraphicComponentCollection : List<GraphicComponent>
    {
        /// <summary>
        /// Removes a component; the flag (whether the host also deletes it) changes nothing in the
        /// plain model, where Delete does that.
        /// </summary>
        public bool Remove(GraphicComponent component, bool deleteComponent)
        {
            return Remove(component);
        }
    }

    /// <summary>
    /// A part: bodies placed by a frame, with a colour and an opacity.
    /// </summary>
    public partial class Part : GraphicComponent
    {
        private readonly BodyCollection _bodies;
        private readonly Transform _transform = new Transform();

        /// <summary>
        /// The bodies.
        /// </summary>
        public BodyCollection Bodies
        {
            get { return _bodies; }
        }

        /// <summary>
        /// The part's frame in the world.
        /// </summary>
        public Transform Transform
        {
            get { return _transform; }
        }

        /// <summary>
        /// The colour.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// The opacity, 0 (clear) to 1 (solid).
        /// </summary>
        public double Opacity { get; set; } = 1;

        /// <summary>
        /// The box around the bodies, in the world or in the part's frame.
        /// </summary>
        public BoundingBox GetBoundingBox(bool worldCoordinates)
        {
            double inf = double.PositiveInfinity;
            Vector3 min = new Vector3(inf, inf, inf);
            Vector3 max = new Vector3(-inf, -inf, -inf);
            Matrix4 frame = worldCoordinates ? _transform.GlobalMatrix : Matrix4.Identity;
            foreach (Body body in _bodies)
            {
                foreach (Vector3 local in body.Points())
                {
                    Vector3 p = frame.Multiply(body.Transform.Matrix).MultiplyPoint(local);
                    for (int i = 0; i < 3; i++)
                    {
                        min[i] = System.Math.Min(min[i], p[i]);
                        max[i] = System.Math.Max(max[i], p[i]);
                    }
                }
            }
            return new BoundingBox(min, max);
        }

        /// <summary>
        /// Deletes the part: takes it out of the open station and drops its bodies.
        /// </summary>
        public void Delete()
        {
            Station station = Station.ActiveStation;
            if (station != null)
            {
                station.GraphicComponents.Remove(this);
                if (station.ActiveTask != null)
                {
                    station.ActiveTask.PartsList.Remove(this);
                }
            }
            _bodies.Clear();
        }
    }
}
