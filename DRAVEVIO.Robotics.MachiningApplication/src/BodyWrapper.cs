/*
 * Lets XML serialization store a Body by reference. WriteXml records the name of the Part that
 * owns it and its index in that part's Bodies, and ReadXml looks the part up by name and takes the
 * body at that index. Errors in either direction are logged and swallowed, so a missing part or a
 * failed lookup leaves Body unchanged or unwritten.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;


namespace DRAVEVIO.Robotics.MachiningApplication
{
    [Serializable]
    public class BodyWrapper : IXmlSerializable
    {
        private Body _body;
        [XmlIgnore]
        public Body Body { get => _body; set => _body = value; }

        public BodyWrapper() : base() { }
        public BodyWrapper(Body body)
        {
            this.Body = body;
        }

        public bool IsEmpty()
        {
            return Body == null;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // An empty wrapper element holds no reference; reading past it leaves Body as it was,
            // which is null for a fresh instance.
            bool isEmpty = reader.IsEmptyElement;
            reader.Read();
            if (isEmpty)
                return;

            try
            {
                reader.MoveToContent();

                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Body")
                {
                    reader.ReadStartElement();

                    // Child elements are read in the order WriteXml emits them: PartName, then
                    // BodyIndex.
                    string partName = reader.ReadElementContentAsString();
                    int bodyIndex = reader.ReadElementContentAsInt();

                    reader.ReadEndElement();

                    if (partName != string.Empty)
                    {
                        Part parentPart = RSHelper.FindPart(partName);
                        if (parentPart != null)
                            this.Body = parentPart.Bodies[bodyIndex];
                    }
                    // Closes the wrapper element after the inner Body element has been closed.
                    reader.ReadEndElement();
                }
            }
            catch (Exception ex)
            {
                RALogger.Error("Machining PowerPac: Load Body failed! {0}", new object[] { ex.Message });
            }

        }

        public void WriteXml(XmlWriter writer)
        {
            // Nothing is written for a null body, for a body whose parent is not a Part, or for an
            // unnamed part; ReadXml then finds no Body element.
            if (this.Body == null)
                return;

            try
            {
                Part parentPart = this.Body.Parent as Part;
                if (parentPart != null && parentPart.Name != string.Empty)
                {
                    writer.WriteStartElement("Body");
                    writer.WriteElementString("PartName", parentPart.Name);
                    writer.WriteElementString("BodyIndex",
                        System.Array.IndexOf<Body>(parentPart.Bodies.ToArray(), this.Body).ToString());
                    writer.WriteEndElement();
                }
            }
            catch (Exception ex)
            {
                RALogger.Error("Machining PowerPac: Save Body failed! {0}", new object[] { ex.Message });
            }
        }
    }
}
