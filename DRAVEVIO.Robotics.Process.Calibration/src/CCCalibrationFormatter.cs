/*
 * Turns calibration sets into RAPID module text and writes one .mod file per set. Each point
 * yields two robtarget constants: its position, and a zeroed twin with the suffix _c. Each work
 * object yields a procedure that calls CalibWOBJ with all point names and their _c twins.
 * FormatCalibration fills these into the resource template, Output writes one file and ToFiles
 * walks the whole collection.
 */
using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    public class CCCalibrationFormatter
    {
        public CCCalibrationCollection CalibrationCollection { get; set; }

        public CCCalibrationFormatter(CCCalibrationCollection calibrationCollection)
        {
            CalibrationCollection = calibrationCollection;
        }

        /// <summary>
        /// Scales each coordinate by 1000, so x = 0.25 becomes 250; the invariant culture keeps a
        /// dot as the decimal separator in any user locale. The remaining robtarget fields are
        /// fixed.
        /// </summary>
        public string Format(CCCalibPoint calibPoint)
        {
            return string.Format(CultureInfo.InvariantCulture, "CONST robtarget {0}:=[[{1},{2},{3}],[1,0,0,0],[0,0,0,0],[9E9,9E9,9E9,9E9,9E9,9E9]];",
                                    calibPoint.Name,
                                    calibPoint.Position.x * 1000,
                                    calibPoint.Position.y * 1000,
                                    calibPoint.Position.z * 1000);
        }

        /// <summary>
        /// The _c twin always has a zero position; only its name varies.
        /// </summary>
        public string FormatC(CCCalibPoint calibPoint)
        {
            return string.Format("CONST robtarget {0}_c:=[[0,0,0],[1,0,0,0],[0,0,0,0],[9E9,9E9,9E9,9E9,9E9,9E9]];", calibPoint.Name);
        }

        public string FormatDeclaration(CCCalibration calibration)
        {
            StringBuilder sb = new StringBuilder();

            // Each point adds two tab-indented lines, so every array entry must be non-null here.
            foreach (CCCalibPoint calibPoint in calibration.CalibPoints)
            {
                sb.Append("\t" + Format(calibPoint) + "\n");
                sb.Append("\t" + FormatC(calibPoint) + "\n");
            }

            return sb.ToString();
        }

        public string FormatProc(string name, CCCalibration calibration, RsWorkObject wobj)
        {
            // Both lists follow array order, so the nth point name lines up with the nth _c name.
            return string.Format(
@"	PROC {0}()
		CalibWOBJ {1},{2},{3};
	ENDPROC
", name, wobj.Name, string.Join(",", calibration.CalibPoints.Select(item => item.Name)), string.Join(",", calibration.CalibPoints.Select(item => item.Name + "_c")));
        }

        public string FormatCalibration(CCCalibration calibration)
        {
            string strModText = Resources.CalibrationTemplate;

            StringBuilder sbPointDecls = new StringBuilder();
            StringBuilder sbProcs = new StringBuilder();

            sbProcs.Append("\n");
            sbPointDecls.Append(FormatDeclaration(calibration));
            sbPointDecls.Append("\n");

            // Procedures are numbered from 1 in work object order; a set named Cal with two work
            // objects gives Cal_1 and Cal_2.
            for (int i = 0; i < calibration.WorkObjects.Count; i++)
            {
                string strCalibProcName = string.Format("{0}_{1}", calibration.Name, i + 1);
                sbProcs.Append(FormatProc(strCalibProcName, calibration, calibration.WorkObjects[i]));
                sbProcs.Append("\n");
            }

            // The template marks its slots as a backslash followed by {n}, so plain Replace is
            // used. {0} becomes the module name, {1} the declarations and {2} the procedures.
            strModText = strModText.Replace("\\{0}", (calibration.Name + "_CalibData"));
            strModText = strModText.Replace("\\{1}", sbPointDecls.ToString());
            strModText = strModText.Replace("\\{2}", sbProcs.ToString());

            return strModText;
        }

        private bool Output(CCCalibration calibration, string fileName)
        {
            bool bSucceed = false;
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(fileName);
                sw.Write(FormatCalibration(calibration));

                bSucceed = true;
            }
            catch (Exception e)
            {
                // Errors are logged as warnings, not thrown; the caller sees them only through the
                // false result.
                Logger.AddMessage(new LogMessage("Save CalibData Failed! " + e.ToString(), LogMessageSeverity.Warning));
            }
            finally
            {
                // Flush and Close run even after an error, which releases the file.
                if (sw != null)
                {
                    try
                    {
                        sw.Flush();
                    }
                    catch (Exception e)
                    {
                        bSucceed = false;
                        Logger.AddMessage(new LogMessage("Save CalibData Failed! " + e.ToString(), LogMessageSeverity.Warning));
                    }
                    try
                    {
                        sw.Close();
                    }
                    catch (Exception)
                    {
                        bSucceed = false;
                    }
                }
            }

            return bSucceed;
        }

        public bool ToFiles(string exportDir, out List<string> outputFilenames, out string errorMessage)
        {
            bool bSucceed = false;
            outputFilenames = new List<string>();
            errorMessage = string.Empty;

            if (!Directory.Exists(exportDir))
                RAHelper.RACreateDirectory(exportDir);

            // An empty collection writes nothing and counts as success.
            if (CalibrationCollection.Calibrations.Count > 0)
            {
                string modName;
                foreach (CCCalibration calib in CalibrationCollection.Calibrations)
                {
                    modName = calib.Name + "_CalibData.mod";
                    bSucceed = Output(calib, Path.Combine(exportDir, modName));

                    // Stops at the first failed set; files written before it remain, and
                    // outputFilenames lists only those, as bare file names without the directory.
                    if (!bSucceed)
                    {
                        errorMessage = "Excpetion in output caliration " + calib.Name;
                        break;
                    }

                    outputFilenames.Add(modName);
                }
            }
            else
            {
                bSucceed = true;
            }
            
            return bSucceed;
        }
    }
}
