using System;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace DRAVEVIO.Robotics.Process.App
{
    /// <summary>
    /// Describes one add-in: its name, version and the version recorded in the active station.
    /// </summary>
    public class RAApp
    {
        private string _addinId;

        /// <summary>
        /// App name with no spaces
        /// E.g. "MachiningPowerPac"
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// App display name with spaces
        /// E.g. "Machining PowerPac"
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Current application version
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Version recorded in the station
        /// </summary>
        public string RecordVersion { get; set; }

        public string AddinId
        {
            get
            {
                return _addinId;
            }
        }

        /// <summary>
        /// Gets or sets the version checker.
        /// </summary>
        /// <value>
        /// The version checker.
        /// </value>
        public MachiningVersionChecker VersionChecker { get; set; }

        /// <summary>
        /// Initializes a new instance of the RAApp class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="version">The version.</param>
        public RAApp(string name, string displayName, string version)
        {
            Name = name;
            DisplayName = displayName;
            Version = version;
            // The id and the attribute key below are derived from Name, e.g. "MachiningPowerPac"
            // gives "__Addin__MachiningPowerPac".
            _addinId = "__Addin__" + name;
            // Read once at construction; needs an open station, otherwise the error is logged and
            // an empty string kept.
            RecordVersion = ReadRecordVersion();
            VersionChecker = new MachiningVersionChecker(this);
        }

        private string AppVersionKey
        {
            get
            { return "__RA__" + Name; }
        }

        /// <summary>
        /// Reads the record version.
        /// </summary>
        /// <returns></returns>
        private string ReadRecordVersion()
        {
            string recVersion = "";
            try
            {
                // The version is stored as an attribute on the active task under the key "__RA__"
                // plus Name.
                object attrObj = ObjAttributes.Read(Station.ActiveStation.ActiveTask, AppVersionKey);
                if (attrObj != null)
                {
                    recVersion = Convert.ToString(attrObj);
                }
            }
            catch (Exception exc)
            {
                RALogger.Error("ReadRecordVersion Failed: {0}", exc.Message);
            }
            return recVersion;
        }

        /// <summary>
        /// Saves the version to station active task.
        /// </summary>
        public void SaveVersion()
        {
            try
            {
                ObjAttributes.WriteString(Station.ActiveStation.ActiveTask, AppVersionKey, Version);
                // Updated only after the write succeeds, so a failed save keeps the old recorded
                // version.
                RecordVersion = Version;
            }
            catch (Exception exc)
            {
                RALogger.Error("SaveVersion Failed: {0}", exc.Message);
            }
        }

        /// <summary>
        /// Parses the version string in html
        /// </summary>
        /// <param name="html">The html.</param>
        /// <returns>
        /// The version string
        /// </returns>
        public static string ParseVersion(string html)
        {
            string version = null;
            // Captures the digits and dots after "Download Machining PowerPac" up to the next tag,
            // e.g. ">Download Machining PowerPac 6.1.2<" gives "6.1.2".
            Regex re = new Regex(@"\>Download Machining PowerPac\s+(?<v>[\d\.]+)\<");
            Match ma = re.Match(html);
            if (ma.Success)
            {
                version = ma.Groups["v"].ToString();
            }
            return version;
        }

        /// <summary>
        /// Detect if a new version is available.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>True if new version is ready.</returns>
        public bool NewVersionReady(string version)
        {
            // Both strings are converted by RAHelper.ParseVersion, so an unparsable version counts
            // as 0.
            return RAHelper.ParseVersion(Version) < RAHelper.ParseVersion(version);
        }

        /// <summary>
        /// Opens the URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        public static void OpenURL(string url)
        {
            System.Diagnostics.Process.Start(url);
        }
    }
}
