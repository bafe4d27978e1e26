// Stand-in for the host's API (licence service). It always refuses: no feature is ever licensed.
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    /// <summary>
    /// What the licence service knows of a feature.
    /// </summary>
    public class LicenseInformation
    {
        /// <summary>
        /// The day the licence ends.
        /// </summary>
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// Whether it is a trial licence.
        /// </summary>
        public bool IsTrial { get; set; }

        /// <summary>
        /// Whether it is valid.
        /// </summary>
        public bool IsValid { get; set; }
    }

    /// <summary>
    /// The host's licence service. This stand-in refuses every feature.
    /// </summary>
    public static class LicenseValidator
    {
        /// <summary>
        /// Acquires a feature's licence: always refused.
        /// </summary>
        public static bool AcquireLicense(string feature)
        {
            return false;
        }

        /// <summary>
        /// Gives a feature's licence information: none is found.
        /// </summary>
        public static bool GetLicenseInformation(string feature, out LicenseInformation info)
        {
            info = new LicenseInformation();
            return false;
        }

        /// <summary>
        /// Releases a feature's licence.
        /// </summary>
        public static void ReleaseLicense(string feature)
        {
        }
    }
}
