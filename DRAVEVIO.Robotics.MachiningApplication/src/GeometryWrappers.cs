using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// A reference to a face, edge or wire of a station part that is saved as XML by the part's
    /// name, the body's index in the part and the item's index in the body, and found again by
    /// them when loaded (cf. BodyWrapper).
    /// </summary>
    [Serializable]
    public abstract class TopologyWrapper<T> : IXmlSerializable where T : class
    {
        /// <summary>
        /// The item, or null.
        /// </summary>
        protected T _item;

        /// <summary>
        /// Whether the wrapper holds no item.
        /// </summary>
        public bool IsEmpty()
        {
            return _item == null;
        }

        /// <summary>
        /// The body that holds the item.
        /// </summary>
        protected abstract Body BodyOf(T item);

        /// <summary>
        /// The items of the wrapped kind in a body, in a fixed order.
        /// </summary>
        protected abstract List<T> ItemsOf(Body body);

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
                return;
            try
            {
                string partName = reader.ReadElementContentAsString("PartName", string.Empty);
                int bodyIndex = reader.ReadElementContentAsInt("BodyIndex", string.Empty);
                int index = reader.ReadElementContentAsInt("Index", string.Empty);
                Part part = RSHelper.FindPart(partName);
                if (part != null && bodyIndex >= 0 && bodyIndex < part.Bodies.Count)
                {
                    List<T> items = ItemsOf(part.Bodies[bodyIndex]);
                    if (index >= 0 && index < items.Count)
                        _item = items[index];
                }
            }
            catch (Exception ex)
            {
                RALogger.Error("Machining PowerPac: Load {0} failed! {1}", typeof(T).Name, ex.Message);
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            Body body = _item == null ? null : BodyOf(_item);
            Part part = body == null ? null : body.Parent as Part;
            if (part == null || string.IsNullOrEmpty(part.Name))
                return;
            writer.WriteElementString("PartName", part.Name);
            writer.WriteElementString("BodyIndex", part.Bodies.IndexOf(body).ToString());
            writer.WriteElementString("Index", ItemsOf(body).IndexOf(_item).ToString());
        }
    }

    /// <summary>
    /// A saved reference to a face.
    /// </summary>
    [Serializable]
    public class FaceWrapper : TopologyWrapper<Face>
    {
        public FaceWrapper()
        {
        }

        public FaceWrapper(Face face)
        {
            _item = face;
        }

        /// <summary>
        /// The face, or null.
        /// </summary>
        [XmlIgnore]
        public Face Face
        {
            get { return _item; }
            set { _item = value; }
        }

        /// <summary>
        /// Whether the face is shown highlighted.
        /// </summary>
        [XmlIgnore]
        public bool Highlight { get; set; }

        protected override Body BodyOf(Face item)
        {
            return item.Body;
        }

        protected override List<Face> ItemsOf(Body body)
        {
            List<Face> faces = new List<Face>();
            foreach (Shell shell in body.Shells)
            {
                faces.AddRange(shell.Faces);
            }
            return faces;
        }
    }

    /// <summary>
    /// A saved reference to an edge of a face or wire.
    /// </summary>
    [Serializable]
    public class EdgeWrapper : TopologyWrapper<Edge>
    {
        public EdgeWrapper()
        {
        }

        public EdgeWrapper(Edge edge)
        {
            _item = edge;
        }

        /// <summary>
        /// The edge, or null.
        /// </summary>
        [XmlIgnore]
        public Edge Edge
        {
            get { return _item; }
            set { _item = value; }
        }

        protected override Body BodyOf(Edge item)
        {
            return item.Body;
        }

        protected override List<Edge> ItemsOf(Body body)
        {
            List<Edge> edges = new List<Edge>();
            foreach (Shell shell in body.Shells)
            {
                foreach (Face face in shell.Faces)
                {
                    AddNew(edges, face.GetEdges());
                }
                foreach (Wire wire in shell.Wires)
                {
                    AddNew(edges, wire.GetEdges());
                }
            }
            return edges;
        }

        private static void AddNew(List<Edge> edges, Edge[] more)
        {
            foreach (Edge edge in more)
            {
                if (!edges.Contains(edge))
                    edges.Add(edge);
            }
        }
    }

    /// <summary>
    /// A saved reference to a wire.
    /// </summary>
    [Serializable]
    public class WireWrapper : TopologyWrapper<Wire>
    {
        public WireWrapper()
        {
        }

        public WireWrapper(Wire wire)
        {
            _item = wire;
        }

        /// <summary>
        /// The wire, or null.
        /// </summary>
        [XmlIgnore]
        public Wire Wire
        {
            get { return _item; }
            set { _item = value; }
        }

        protected override Body BodyOf(Wire item)
        {
            return item.Body;
        }

        protected override List<Wire> ItemsOf(Body body)
        {
            return new List<Wire>(body.Wires);
        }
    }
}
