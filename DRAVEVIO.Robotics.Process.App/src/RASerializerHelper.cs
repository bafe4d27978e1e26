/*
 * Stores any object as an XML string attribute under a name on the active station's active task,
 * and reads it back. Saving serializes with XmlSerializer into a string and hands it to
 * ObjAttributes.WriteString. Loading reads the string back and deserializes it with the same kind
 * of serializer, so the same Type must be given to both calls. Errors on either side are logged
 * and never thrown.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.App
{
    public class RASerializerHelper
    {
        public static bool Exists(string name)
        {
            return ObjAttributes.Exists(Station.ActiveStation.ActiveTask, name);
        }

        public static void SaveObjectToStation(string name, Type type, Object obj)
        {
            // A null object writes nothing, so any earlier value under this name stays in place.
            if (obj == null)
                return;

            try
            {
                // Save looks up the station through Project.ActiveProject, while Exists and Load
                // use Station.ActiveStation.
                Station station = Project.ActiveProject as Station;
                XmlSerializer serializer = new XmlSerializer(type);
                StringBuilder strBuilder = new StringBuilder();
                serializer.Serialize(new StringWriter(strBuilder), obj);
                ObjAttributes.WriteString(station.ActiveTask, name, strBuilder.ToString());
            }
            catch (Exception ex)
            {
                RALogger.Error("SaveObjectToStation ex:{0}", ex.Message);
            }
        }

        public static Object LoadObjectFromStation(string name, Type type)
        {
            Object result = null;
            try
            {
                Station station = Station.ActiveStation;
                // A missing name and a stored empty string both leave result null.
                string strValue = ObjAttributes.ReadString(station.ActiveTask, name, string.Empty);
                if (strValue != string.Empty)
                {
                    XmlSerializer serializer = new XmlSerializer(type);
                    // DTDs are refused and no resolver is set, so XML containing a DTD fails to
                    // read; the error is logged and null is returned.
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (XmlReader reader = XmlReader.Create(new StringReader(strValue), settings))
                        result = serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                RALogger.Error("GetObjectFromStation ex:{0}", ex.Message);
            }
            return result;
        }
    }
}
