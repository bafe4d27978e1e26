using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml.Serialization;

using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;


namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Save and load station data
    /// </summary>
    public class StationSerializer
    {
        #region Members

        /// <summary>
        /// Flag indicating if local data exists in the station or not
        /// </summary>
        public bool RecordExists
        {
            get { return ObjAttributes.Exists(Station.ActiveStation.ActiveTask, BuildItemName(CAM_SETUP_DATA)); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Save geometries into active station
        /// NOTE: if one geometry in the list is not supported type, this method will fail to
        /// save the station
        /// </summary>
        /// <param name="geometries">geometries</param>
        public bool SaveGeometries(List<DummyGeometryCollection> geometries)
        {
            RALogger.Debug("SaveGeometries");

            bool isOK = false;
            Stream stream= null;

            try
            {
                stream = new MemoryStream();

                //save in xml format
                XMLSerializer<List<DummyGeometryCollection>>.Save(geometries, stream);
                stream.Position = 0;
                
                //save to station
                SaveStreamToStation(CAM_SETUP_DATA_EXCHANGE_GEOMETRIES, stream);
                isOK = true;
            }
            catch (Exception ex)
            {
                RALogger.Warning("SaveGeometries exception: {0}", ex.ToString());
                // remove the geometry collection list because of the fail
                RemoveFromStation(CAM_SETUP_DATA_EXCHANGE_GEOMETRIES);
            }
            finally
            {
                if (stream != null) stream.Close();
            }
            RALogger.Debug("SaveGeometries result: {0}", isOK);
            return isOK;
        }
        /// <summary>
        /// load geometries from active station
        /// </summary>
        public List<DummyGeometryCollection> LoadGeometries()
        {
            RALogger.Debug("LoadGeometries");

            List<DummyGeometryCollection> list = null;
            Stream stream = null;
            try
            {
                stream = LoadStreamFromStation(CAM_SETUP_DATA_EXCHANGE_GEOMETRIES);
                if (stream != null && stream.Length > 0)
                {
                    list = XMLSerializer<List<DummyGeometryCollection>>.Load(stream);
                }
            }
            catch (Exception ex)
            {
                RALogger.Warning("LoadGeometries ex: {0}", ex.ToString());
            }
            finally
            {
                if (stream != null) stream.Close();
                RemoveFromStation(CAM_SETUP_DATA_EXCHANGE_GEOMETRIES);
            }
            return list;
        }

        /// <summary>
        /// Respond to station save request and serialize Application data
        /// </summary>
        public bool OnSave()
        {
            Log("OnSave");

            bool isOK = false;
            Stream stream = null;
            try
            {
                stream = new MemoryStream();
                //save CAMSetup
                CAMSetup.Instance.SaveCAMSetup();
                XMLSerializer<CAMSetup>.Save(CAMSetup.Instance, stream);
                stream.Position = 0;
                SaveStreamToStation(CAM_SETUP_DATA, stream);
                isOK = true;
            }
            catch (Exception ex)
            {
                Log("OnSave ex: {0}", ex.ToString());
            }
            finally
            {
                if (stream != null) stream.Close();

                if (!isOK)
                {
                    RemoveFromStation(CAM_SETUP_DATA);
                    CAMSetup.Instance.DetachModelFromStation();
                }
            }
           
            Log("OnSave done, result: {0}", isOK);
            return isOK;
        }
        /// <summary>
        /// Respond to station load request and deserialize Application data
        /// </summary>
        public void OnLoad()
        {
            Log("OnLoad");

            bool isOK = false;
            Stream stream = null;
            try
            {
                stream = LoadStreamFromStation(CAM_SETUP_DATA);
                if (stream != null && stream.Length > 0)
                {
                    CAMSetup.Instance = XMLSerializer<CAMSetup>.Load(stream);
                    isOK = true;
                }
            }
            catch (Exception ex)
            {
                Log("OnLoad ex: {0}", ex.ToString());
            }
            finally
            {
                if (stream != null) stream.Close();

                if (!isOK)
                {
                    RemoveFromStation(CAM_SETUP_DATA);
                    CAMSetup.Instance = null;//load last camsetup failed, so set it null
                    _cleanStation();//delete data used to redraw path 
                }
            }
            Log("OnLoad done, result: {0}", isOK);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Get string with added prefix to make it unique in station
        /// </summary>
        /// <param name="simpleName">Original name</param>
        /// <returns>New name</returns>
        private string BuildItemName(string simpleName)
        {
            return NAME_PREFIX_IN_STATION + simpleName;
        }

        /// <summary>
        /// Save object into application data for active station
        /// </summary>
        /// <param name="name">sub key name for the object</param>
        /// <param name="type">Type of object to persist</param>
        /// <param name="obj">object instance to persist</param>
        public void SaveObjectToStation(string name, Type type, object obj)
        {
            if (obj == null)
            {
                return;
            }
            try
            {
                //save ApplicationData in xml format
                Station station = Project.ActiveProject as Station;
                XmlSerializer xs = new XmlSerializer(type);
                StringBuilder os = new StringBuilder();
                xs.Serialize(new StringWriter(os), obj);
                ObjAttributes.WriteString(station.ActiveTask, BuildItemName(name), os.ToString());
            }
            catch (Exception ex)
            {
                Log("SaveObjectToStation ex:{0}", ex.Message);
            }
        }
        /// <summary>
        /// load objcet from active station
        /// </summary>
        /// <param name="name">sub key name for the object</param>
        /// <param name="type">object type</param>
        /// <returns>object</returns>
        public object LoadObjectFromStation(string name, Type type)
        {
            object ret = null;
            try
            {
                Station station = Project.ActiveProject as Station;
                string content = ObjAttributes.ReadString(station.ActiveTask, BuildItemName(name), string.Empty);

                if (content != string.Empty)
                {
                    XmlSerializer xs = new XmlSerializer(type);
                    ret = xs.Deserialize(new StringReader(content));

                }
            }
            catch (Exception ex)
            {
                Log("GetObjectFromStation ex:{0}", ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// save object to station
        /// </summary>
        /// <param name="name">key</param>
        /// <param name="value">object</param>
        public void SaveObjectToStation(string name, string value)
        {
            if (value == null)
            {
                return;
            }

            try
            {
                Station station = Project.ActiveProject as Station;
                ObjAttributes.WriteString(station.ActiveTask, BuildItemName(name), value);
            }
            catch (Exception ex)
            {
                Log("SaveObjectToStation ex:{0}", ex.Message);
            }
        }
        /// <summary>
        /// get object from station
        /// </summary>
        /// <param name="name">key</param>
        /// <returns>saved object</returns>
        public string LoadObjectFromStation(string name)
        {
            string ret = null;

            try
            {
                Station station = Station.ActiveStation;
                ret = ObjAttributes.ReadString(station.ActiveTask, BuildItemName(name), string.Empty);
            }
            catch (Exception ex)
            {
                Log("GetObjectFromStation ex:{0}", ex.Message);
            }
            
            return ret;
        }
        /// <summary>
        /// save the steam to station
        /// </summary>
        /// <param name="name">key</param>
        public void SaveStreamToStation(string name, Stream stream)
        {
            if (stream == null)
            {
                return;
            }
            try
            {
                //save ApplicationData in xml format
                Station station = Project.ActiveProject as Station;
                MemoryStream memStream = new MemoryStream();//compressed byte stream
                Compress(stream, memStream);

                string base64Data = Convert.ToBase64String(memStream.ToArray());//read bytes
                memStream.Close();

                string keyName = BuildItemName(name);
                ObjAttributes.WriteString(station.ActiveTask, keyName, base64Data);
            }
            catch (Exception ex)
            {
                Log("SaveStreamToStation ex:{0}", ex.Message);
                throw;
            }
        }
        /// <summary>
        /// load object from station
        /// </summary>
        /// <param name="name">key</param>
        /// <returns>saved stream</returns>
        public Stream LoadStreamFromStation(string name)
        {
            MemoryStream memStream = null;
            Stream stream = null;
            try
            {
                Station station = Project.ActiveProject as Station;
                string keyName = BuildItemName(name);
                string base64Data = ObjAttributes.ReadString(station.ActiveTask, keyName, string.Empty);

                byte[] array = Convert.FromBase64String(base64Data);
                memStream = new MemoryStream(array);
                stream = new MemoryStream();
                Decompress(memStream, stream);

                stream.Position = 0;
            }
            catch (Exception ex)
            {
                Log("LoadStreamFromStation ex:{0}", ex.Message);
            }
            finally
            {
                 if (memStream != null) memStream.Close();
            }
            return stream;
        }
        /// <summary>
        /// Remove data with specific key from active station
        /// </summary>
        /// <param name="name">key</param>
        public void RemoveFromStation(string name)
        {
            Station station = Project.ActiveProject as Station;
            if (station != null)
            {
                ObjAttributes.Remove(station.ActiveTask, BuildItemName(name));
            }
        }
        /// <summary>
        /// Save object into the designed file
        /// </summary>
        /// <param name="filename">the full file path name</param>
        public bool SaveObjectToFile(string filename, object obj)
        {
            bool isOK = false;
            Stream stream = null;
            try
            {
                IFormatter formatter = new BinaryFormatter();
                stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
                formatter.Serialize(stream, obj);
                isOK = true;
            }
            catch (Exception ex)
            {
                Log("SaveObjectToFile ex: {0}", ex.ToString());
            }
            finally
            {
                try
                {
                    if (stream != null) stream.Close();
                }
                catch (Exception ex)
                {
                    isOK = false;
                    Log("SaveObjectToFile ex: {0}", ex.ToString());
                }
            }
            if (!isOK)
            {
                try
                {
                    System.IO.File.Delete(filename);// delete the partially data file
                }
                catch (Exception ex)
                {
                    Log("SaveObjectToFile delete ex: {0}", ex.ToString());
                }
            }
            return isOK;
        }
        /// <summary>
        /// Load object from the designed file
        /// </summary>
        /// <param name="filename">the full file path name</param>
        public object LoadObjectFromFile(string filename)
        {
            object obj = null;
            try
            {
                if (System.IO.File.Exists(filename))
                {
                    IFormatter formatter = new BinaryFormatter();
                    using (Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        obj = formatter.Deserialize(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("LoadObjectFromFile ex: {0}", ex.ToString());
            }
            return obj;
        }
        /// <summary>
        /// CompressStream
        /// </summary>
        /// <param name="source">source</param>
        /// <param name="dest">dest</param>
        public static void Compress(Stream source, Stream dest)
        {
            byte[] buffer = new byte[1024];
            int len;
            using (GZipStream compressionStream = new GZipStream(dest, CompressionMode.Compress, true))
            {
                while ((len = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    compressionStream.Write(buffer, 0, len);
                }
            }
        }
        /// <summary>
        /// DecompressStream
        /// </summary>
        /// <param name="source">source</param>
        /// <param name="dest">dest</param>
        public static void Decompress(Stream source, Stream dest)
        {
            byte[] buffer = new byte[1024];
            int len;
            using (GZipStream compressionStream = new GZipStream(source, CompressionMode.Decompress, true))
            {
                while ((len = compressionStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    dest.Write(buffer, 0, len);
                }
            }
        }

        /// <summary>
        /// clean station to delete path 
        /// </summary>
        private void _cleanStation()
        {
            int idx = Station.ActiveStation.GraphicComponents.Count - 1;
            for (; idx >= 0; idx--)
            {
                GraphicComponent g = Station.ActiveStation.GraphicComponents[idx];
                if (!g.UIVisible && g.Attributes.ContainsAttributeKey("machining"))
                    Station.ActiveStation.GraphicComponents.Remove(g);
            }
        }

        /// <summary>
        /// log
        /// </summary>
        /// <param name="format">descritption</param>
        /// <param name="args">args</param>
        public static void Log(string format, params object[] args)
        {
            try
            {
                RALogger.Debug(format, args);
            }
            catch { }
        }

        #endregion

        #region Private fields
        //name prefix in station
        private const string NAME_PREFIX_IN_STATION = "__CAM_";

        //for CAMSetup
        private const string CAM_SETUP_DATA = "CAMSetupData";

        //for CAMSetup
        private const string CAM_SETUP_DATA_EXCHANGE_GEOMETRIES = "CAMSetupDataExchangeGeometries";

        #endregion
    }
}
