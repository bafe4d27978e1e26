/*
 * Wraps LicenseValidator for two features: the product feature that IsValidLicense and
 * ReleaseLicense acquire and release, and an internal feature that HasInternalLicense acquires,
 * checks and releases at once. IsTrial only reads the product feature's information and never
 * acquires it. The static flags make the log lines about license info and release appear once per
 * process, because nothing resets them. Exceptions are logged and turned into a return value, so
 * callers never see them.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.App
{
    /// <summary>
    /// 许可证管理
    /// </summary>
    public class LicenseChecker
    {
        /// <summary>
        /// 是否已经显示过许可证有效期
        /// </summary>
        private static bool _LicenseInfoDisplayed = false;
        
        /// <summary>
        /// 是否已经显示许可证释放的信息
        /// </summary>
        private static bool _LicenseReleaseDisplayed = false;
 
        /// <summary>
        /// 许可证的过期日期
        /// </summary>
        private static string _ExpirationDate = string.Empty;

        // 功能：Machining_PowerPac
        private const string kFeatureMachining = "Machining_PowerPac";

        // 功能：Internal
        private const string kFeatureInternal = "Internal";

        /// <summary>
        /// 判断是否有应用的开发许可证
        /// </summary>
        /// <returns></returns>
        public static bool IsValidLicense()
        {
            // Starts false so that an exception thrown by AcquireLicense makes the catch return
            // false.
            bool valid = false;
            try
            {
                valid = LicenseValidator.AcquireLicense(kFeatureMachining);
                // Later calls still acquire the license but log nothing, since the static flag
                // stays set.
                if (!_LicenseInfoDisplayed)
                {
                    if (valid)
                    {
                        LicenseInformation info;
                        LicenseValidator.GetLicenseInformation(kFeatureMachining, out info);
                        // ToShortDateString formats the date in the current culture.
                        _ExpirationDate = info.ExpirationDate.ToShortDateString();
                        Logger.AddMessage(new LogMessage("Found license: Machining_PowerPac License valid until: " + _ExpirationDate, "License"));
                    }
                    else
                    {
                        Logger.AddMessage(new LogMessage("Not Found license: Machining_PowerPac", "License"));
                    }
                    _LicenseInfoDisplayed = true;
                }
                return valid;
            }
            catch (Exception e)
            {
                Logger.AddMessage(new LogMessage(e.Message, "License"));
                // If AcquireLicense succeeded and the info lookup then throws, this returns true
                // while the flag stays unset, so the next call logs again.
                return valid;
            }
        }

        /// <summary>
        /// 判断是否有许可
        /// </summary>
        /// <returns></returns>
        public static bool IsTrial()
        {
            LicenseInformation info;
            try
            {
                if (LicenseValidator.GetLicenseInformation(kFeatureMachining, out info))
                {
                    // A trial counts only while valid; an expired trial, a failed lookup and any
                    // exception all give false.
                    return info.IsTrial && info.IsValid;
                }
            }
            catch (Exception exc)
            {
                RALogger.Debug("IsTrail: {0}", exc.Message);
            }
            return false;
        }
        /// <summary>
        /// 获取内部许可
        /// </summary>
        /// <returns></returns>
        public static bool HasInternalLicense()
        {
            bool valid = false;
            LicenseInformation info;
            try
            {
                valid = LicenseValidator.AcquireLicense(kFeatureInternal);
                if (valid)
                {
                    LicenseValidator.GetLicenseInformation(kFeatureInternal, out info);
                    // An acquired license that reports itself invalid still yields false.
                    valid = info.IsValid;
                }
                // Reached on the normal path whether or not acquisition succeeded, so the check
                // does not keep the feature.
                LicenseValidator.ReleaseLicense(kFeatureInternal);
            }
            catch (Exception exc)
            {
                RALogger.Debug(exc.Message);
            }
            return valid;
        }
        /// <summary>
        /// 释放当前的许可证
        /// </summary>
        public static void ReleaseLicense()
        {
            try
            {
                LicenseValidator.ReleaseLicense(kFeatureMachining);
                _ExpirationDate = string.Empty;
                // Uses its own flag, independent of the info message in IsValidLicense.
                if (!_LicenseReleaseDisplayed)
                {
                    Logger.AddMessage(new LogMessage("LicenseRelease: Machining_PowerPac", "License"));
                    _LicenseReleaseDisplayed = true;
                }
            }
            catch (Exception e)
            {
                Logger.AddMessage(new LogMessage(e.Message, "License"));
            }
        }
    }
}
