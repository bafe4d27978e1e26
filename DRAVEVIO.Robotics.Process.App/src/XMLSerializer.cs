using System.IO;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.Process.App
{
    /// <summary>
    /// Saves and loads an object of type T as XML.
    /// </summary>
    /// <typeparam name="T">The type saved.</typeparam>
    public static class XMLSerializer<T>
    {
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(T));

        /// <summary>
        /// Writes the object to a file, replacing it.
        /// </summary>
        public static void Save(T obj, string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                Save(obj, stream);
            }
        }

        /// <summary>
        /// Writes the object to a stream.
        /// </summary>
        public static void Save(T obj, Stream stream)
        {
            _serializer.Serialize(stream, obj);
        }

        /// <summary>
        /// Reads an object from a file.
        /// </summary>
        public static T Load(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return Load(stream);
            }
        }

        /// <summary>
        /// Reads an object from a stream.
        /// </summary>
        public static T Load(Stream stream)
        {
            return (T)_serializer.Deserialize(stream);
        }
    }
}
