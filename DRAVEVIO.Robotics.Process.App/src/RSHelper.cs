using System;
using System.IO;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.App
{
    /// <summary>
    /// Helpers for the host's folders and the parts of the open station.
    /// </summary>
    public class RSHelper
    {
        /// <summary>
        /// The user's folder for the host's files (the user libraries lie under it).
        /// </summary>
        public static string GetRSHomeFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "DRAVEVIO");
        }

        /// <summary>
        /// The part of the open station with the name, or null.
        /// </summary>
        public static Part FindPart(string name)
        {
            Station station = Station.ActiveStation;
            if (station == null)
                return null;
            return station.GraphicComponents[name] as Part;
        }

        /// <summary>
        /// Puts a part into the open station.
        /// </summary>
        public static void AttachGraphicComponent(Part part)
        {
            Station station = Station.ActiveStation;
            if (station != null && !station.GraphicComponents.Contains(part))
                station.GraphicComponents.Add(part);
        }
    }
}
