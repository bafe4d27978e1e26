/*
 * Keeps the list of calibration sets and decides which names are usable for sets or points. A name
 * must be non-empty and valid RAPID syntax. It must also be unused by any set or point here and
 * free in the active task's scope. GetValidRapidName builds numbered candidates and tests each one
 * with that check.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    [Serializable]
    public class CCCalibrationCollection
    {
        public const string BTN_CALIBRATION_EXPLORER = "BtnCalibrationExpolorer";
        public const string BTN_CALIBRATION_ROBOTHOLD_WOBJ = "BtnCalibrationRobotHoldWobj";
        public const string BTN_CALIBRATION_ROBOTHOLD_TOOL = "BtnCalibrationRobotHoldTool";
        public const string BTN_CALIBRATION_EXPORT = "BtnCalibrationExport";
        public const string BTN_CALIBRATION_RENAME_CALIBRATION = "CalibrationRenameCalibration";
        public const string BTN_CALIBRATION_DELETE_CALIBRATION = "CalibrationDeleteCalibration";
        public const string BTN_CALIBRATION_EDIT_CALIBRATION = "CalibrationEditCalibration";
        public const string BTN_CALIBRATION_EDIT_POINT = "CalibrationEditPoint";
        public const string BTN_CALIBRATION_DELETE_WOBJ = "CalibrationDeleteWobj";

        private List<CCCalibration> _calibrations;

        public List<CCCalibration> Calibrations
        {
            // Lazily creates an empty list, so the getter returns null only if the setter assigned
            // null.
            get
            {
                if (_calibrations == null)
                {
                    _calibrations = new List<CCCalibration>();
                }
                return _calibrations;
            }
            set
            {
                _calibrations = value;
            }
        }

        public void Add(CCCalibration calibration)
        {
            Calibrations.Add(calibration);
        }

        public void Remove(CCCalibration calibration)
        {
            Calibrations.Remove(calibration);
        }

        public bool IsValidRapidName(string name)
        {
            if (String.IsNullOrEmpty(name))
                return false;

            if (!RsTask.IsValidRapidName(name))
                return false;

            // Comparison is exact and case-sensitive; null point slots are skipped.
            foreach (CCCalibration calib in Calibrations)
            {
                if (name == calib.Name)
                    return false;

                foreach (CCCalibPoint calibPoint in calib.CalibPoints)
                {
                    if (calibPoint!=null && name == calibPoint.Name)
                        return false;
                }
            }

            // Checked last, against names already in the active task's scope; needs an active
            // station and task.
            if (!DRAVEVIO.Robotics.RobotStudio.Stations.Station.ActiveStation.ActiveTask.IsValidRapidNameInTaskScope(name))
                return false;

            return true;
        }

        /// <summary>
        /// Tries baseName + separator + n for n = 1, 1+step, 1+2*step and so on, and returns the
        /// first valid name. For example, base P, separator _, step 1 with P_1 taken gives P_2.
        /// There is no limit on the number of tries.
        /// </summary>
        public string GetValidRapidName(string baseName, string separator, int step)
        {
            string actualName = null;
            int n = 1;
            while (true)
            {
                actualName = baseName + separator + n;
                if (IsValidRapidName(actualName))
                {
                    break;
                }

                n += step;
            }

            return actualName;
        }

        public static string AddInId { get; set; }
    }
}
