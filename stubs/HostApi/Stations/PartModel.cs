// Stand-in for the host's API (what the add-in asks of parts and graphic components: their
// bodies, visibility, lookup by name, and attaching one to another or to a robot's flange),
// written from the add-in's callers.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// The bodies of a part; a body added takes the part as its parent and is placed in its frame.
    /// </summary>
    public class BodyCollection : Collection<Body>
    {
        private readonly Part _part;

        internal BodyCollection(Part part)
        {
            _part = part;
        }

        public Body[] ToArray()
        {
            Body[] bodies = new Body[Count];
            CopyTo(bodies, 0);
            return bodies;
        }

        protected override void InsertItem(int index, Body item)
        {
            base.InsertItem(index, item);
            item.Parent = _part;
            item.Transform.Parent = () => _part.Transform.GlobalMatrix;
        }

        protected override void SetItem(int index, Body item)
        {
            Release(this[index]);
            base.SetItem(index, item);
            item.Parent = _part;
            item.Transform.Parent = () => _part.Transform.GlobalMatrix;
        }

        protected override void RemoveItem(int index)
        {
            Release(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (Body body in this)
            {
                Release(body);
            }
            base.ClearItems();
        }

        private static void Release(Body body)
        {
            body.Parent = null;
            body.Transform.Parent = null;
        }
    }

    public partial class GraphicComponent
    {
        /// <summary>
        /// Whether the component is drawn.
        /// </summary>
        public bool Visible { get; set; } = true;

        /// <summary>
        /// Whether the component is shown in the host's browsers.
        /// </summary>
        public bool UIVisible { get; set; } = true;
    }

    public partial class GraphicComponentCollection
    {
        /// <summary>
        /// The first component with the name, or null.
        /// </summary>
        public GraphicComponent this[string name]
        {
            get { return Find(item => item.Name == name); }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }
    }

    public partial class Part
    {
        public Part()
        {
            _bodies = new BodyCollection(this);
        }

        /// <summary>
        /// Attaches a part to this one: it follows this part from then on, either keeping where
        /// it is or, when mounted, placed at an offset in this part's frame.
        /// </summary>
        public void Attach(GraphicComponent child, bool mount, Matrix4 offset)
        {
            Attachments.Attach(this, () => Transform.GlobalMatrix, child, mount, offset);
        }

        /// <summary>
        /// Detaches a part attached to this one, leaving it where it is; false when it was not.
        /// </summary>
        public bool Detach(GraphicComponent child)
        {
            return Attachments.Detach(this, child);
        }
    }

    public partial class Flange
    {
        /// <summary>
        /// Mounts a part on the flange (at an offset in the flange's frame when mount is set).
        /// </summary>
        public void Attach(GraphicComponent child, bool mount, Matrix4 offset)
        {
            Attachments.Attach(_mechanism, () => GlobalMatrix, child, mount, offset);
        }

        /// <summary>
        /// Takes a part off the flange, leaving it where it is; false when it was not on it.
        /// </summary>
        public bool Detach(GraphicComponent child)
        {
            return Attachments.Detach(_mechanism, child);
        }
    }

    public partial class RsTask
    {
        private readonly List<Part> _partsList = new List<Part>();

        /// <summary>
        /// The parts the task works with.
        /// </summary>
        public List<Part> PartsList
        {
            get { return _partsList; }
        }
    }

    /// <summary>
    /// Attachments of parts, recorded in the open station.
    /// </summary>
    internal static class Attachments
    {
        internal static void Attach(ProjectObject parent, System.Func<Matrix4> parentFrame, GraphicComponent child,
            bool mount, Matrix4 offset)
        {
            Detach(null, child);
            Part part = child as Part;
            if (part != null)
            {
                Matrix4 global = part.Transform.GlobalMatrix;
                part.Transform.Parent = parentFrame;
                if (mount)
                    part.Transform.Matrix = offset;
                else
                    part.Transform.GlobalMatrix = global;
            }
            if (Station.ActiveStation != null)
                Station.ActiveStation.Attachments.Add(new Attachment { AttachmentParent = parent, AttachmentChild = child });
        }

        /// <summary>
        /// Detaches a child from a parent (from any parent when it is null).
        /// </summary>
        internal static bool Detach(ProjectObject parent, GraphicComponent child)
        {
            Part part = child as Part;
            Station station = Station.ActiveStation;
            Attachment attachment = station == null ? null : station.Attachments.Find(item =>
                item.AttachmentChild == child && (parent == null || item.AttachmentParent == parent));
            if (attachment == null)
                return false;
            station.Attachments.Remove(attachment);
            if (part != null)
            {
                Matrix4 global = part.Transform.GlobalMatrix;
                part.Transform.Parent = null;
                part.Transform.GlobalMatrix = global;
            }
            return true;
        }
    }
}
