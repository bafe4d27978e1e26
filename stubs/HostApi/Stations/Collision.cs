// Stand-in for the host's API (collision sets and the collision check), written from the add-in's
// callers. The check is plain: a robot is the line through its base, joint origins and flange, a
// part is its box in the world; two objects collide when these come within the tolerance.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// The objects of one group of a collision set.
    /// </summary>
    public class CollisionObjectCollection : List<GraphicComponent>
    {
    }

    /// <summary>
    /// Two groups of objects; each object of the first is checked against each of the second.
    /// </summary>
    public class CollisionSet : ProjectObject
    {
        private readonly CollisionObjectCollection _firstGroup = new CollisionObjectCollection();
        private readonly CollisionObjectCollection _secondGroup = new CollisionObjectCollection();

        /// <summary>
        /// The first group.
        /// </summary>
        public CollisionObjectCollection FirstGroup
        {
            get { return _firstGroup; }
        }

        /// <summary>
        /// The second group.
        /// </summary>
        public CollisionObjectCollection SecondGroup
        {
            get { return _secondGroup; }
        }

        /// <summary>
        /// The station the set was added to, or null.
        /// </summary>
        public Project ContainingProject { get; internal set; }
    }

    /// <summary>
    /// The collision sets of a station; a set added belongs to the station.
    /// </summary>
    public class CollisionSetCollection : Collection<CollisionSet>
    {
        private readonly Station _station;

        internal CollisionSetCollection(Station station)
        {
            _station = station;
        }

        protected override void InsertItem(int index, CollisionSet item)
        {
            base.InsertItem(index, item);
            item.ContainingProject = _station;
        }

        protected override void RemoveItem(int index)
        {
            this[index].ContainingProject = null;
            base.RemoveItem(index);
        }
    }

    public partial class Station
    {
        private CollisionSetCollection _collisionSets;

        /// <summary>
        /// The collision sets.
        /// </summary>
        public CollisionSetCollection CollisionSets
        {
            get { return _collisionSets ?? (_collisionSets = new CollisionSetCollection(this)); }
        }
    }

    /// <summary>
    /// Outcome of a collision check.
    /// </summary>
    public enum CollisionType
    {
        None,
        Collision
    }

    /// <summary>
    /// What happened to a pair of objects.
    /// </summary>
    public enum CollisionEvent
    {
        CollisionEntered
    }

    /// <summary>
    /// Arguments of the Collision event.
    /// </summary>
    public class CollisionEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments.
        /// </summary>
        public CollisionEventArgs(CollisionEvent collisionEvent)
        {
            CollisionEvent = collisionEvent;
        }

        /// <summary>
        /// What happened.
        /// </summary>
        public CollisionEvent CollisionEvent { get; private set; }
    }

    /// <summary>
    /// Handles the Collision event.
    /// </summary>
    public delegate void CollisionEventHandler(object sender, CollisionEventArgs e);

    /// <summary>
    /// Checks objects for collision and reports a pair that starts to collide.
    /// </summary>
    public static class CollisionDetector
    {
        private static readonly HashSet<Tuple<GraphicComponent, GraphicComponent>> _colliding =
            new HashSet<Tuple<GraphicComponent, GraphicComponent>>();

        /// <summary>
        /// Whether the host checks after every move.
        /// </summary>
        public static bool AutoCheck { get; set; }

        /// <summary>
        /// Whether only boxes are compared.
        /// </summary>
        public static bool FastCheck { get; set; }

        /// <summary>
        /// Raised when a checked pair starts to collide.
        /// </summary>
        public static event CollisionEventHandler Collision;

        /// <summary>
        /// Forgets which pairs of a set collide.
        /// </summary>
        public static void ResetCollisions(CollisionSet cs)
        {
            _colliding.RemoveWhere(pair => (cs.FirstGroup.Contains(pair.Item1) || cs.SecondGroup.Contains(pair.Item1))
                && (cs.FirstGroup.Contains(pair.Item2) || cs.SecondGroup.Contains(pair.Item2)));
        }

        /// <summary>
        /// Whether two objects come within the tolerance (metres) of each other.
        /// </summary>
        public static CollisionType CheckCollision(GraphicComponent a, GraphicComponent b, double tolerance)
        {
            Tuple<GraphicComponent, GraphicComponent> pair = Tuple.Create(a, b);
            Mechanism robot = a as Mechanism ?? b as Mechanism;
            GraphicComponent other = robot == a ? b : a;
            BoundingBox box = Box(other, tolerance);
            bool hit;
            if (robot == null)
            {
                BoundingBox first = Box(a, tolerance);
                hit = first.min.x <= box.max.x && box.min.x <= first.max.x && first.min.y <= box.max.y
                    && box.min.y <= first.max.y && first.min.z <= box.max.z && box.min.z <= first.max.z;
            }
            else
            {
                List<Vector3> line = Links(robot);
                hit = false;
                for (int i = 1; i < line.Count && !hit; i++)
                {
                    hit = SegmentHitsBox(line[i - 1], line[i], box);
                }
            }
            if (!hit)
            {
                _colliding.Remove(pair);
                return CollisionType.None;
            }
            if (_colliding.Add(pair) && Collision != null)
            {
                Collision(null, new CollisionEventArgs(CollisionEvent.CollisionEntered));
            }
            return CollisionType.Collision;
        }

        /// <summary>
        /// The base, each joint origin and the flange of a mechanism, in the world.
        /// </summary>
        private static List<Vector3> Links(Mechanism mechanism)
        {
            List<Vector3> points = new List<Vector3> { mechanism.Transform.GlobalMatrix.Translation };
            for (int i = 0; i < mechanism.GetJointValues().Length; i++)
            {
                points.Add(mechanism.Transform.GlobalMatrix.Multiply(mechanism.GetJointTransform(i)).Translation);
            }
            points.Add(mechanism.GetFlanges()[0].GlobalMatrix.Translation);
            return points;
        }

        /// <summary>
        /// The world box of a part or mechanism grown by the tolerance; empty for other objects.
        /// </summary>
        private static BoundingBox Box(GraphicComponent component, double tolerance)
        {
            double inf = double.PositiveInfinity;
            BoundingBox box = new BoundingBox(new Vector3(inf, inf, inf), new Vector3(-inf, -inf, -inf));
            Part part = component as Part;
            Mechanism mechanism = component as Mechanism;
            if (part != null)
            {
                box = part.GetBoundingBox(true);
            }
            else if (mechanism != null)
            {
                foreach (Vector3 p in Links(mechanism))
                {
                    for (int i = 0; i < 3; i++)
                    {
                        box.min[i] = System.Math.Min(box.min[i], p[i]);
                        box.max[i] = System.Math.Max(box.max[i], p[i]);
                    }
                }
            }
            Vector3 grow = new Vector3(tolerance, tolerance, tolerance);
            return new BoundingBox(box.min - grow, box.max + grow);
        }

        /// <summary>
        /// Whether the segment from p to q passes through the box (slab test).
        /// </summary>
        private static bool SegmentHitsBox(Vector3 p, Vector3 q, BoundingBox box)
        {
            double from = 0, to = 1;
            Vector3 d = q - p;
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(d[i]) < 1e-12)
                {
                    if (p[i] < box.min[i] || p[i] > box.max[i])
                    {
                        return false;
                    }
                    continue;
                }
                double t1 = (box.min[i] - p[i]) / d[i];
                double t2 = (box.max[i] - p[i]) / d[i];
                from = System.Math.Max(from, System.Math.Min(t1, t2));
                to = System.Math.Min(to, System.Math.Max(t1, t2));
                if (from > to)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
