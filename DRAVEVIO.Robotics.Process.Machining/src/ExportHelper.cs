/*
 * Formats robot and machining data as text for exported programs and export reports. Vectors,
 * quaternions and external-axis values are written with the en-US culture so that decimals always
 * use a dot. User-defined attributes are looked up by behavior name, and export rules supply the
 * start and end instructions for force operations. A separate helper picks an unused numbered file
 * name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace  DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Export utilitis
    /// </summary>
    public static class ExportHelper
    {
        public static bool ActiveExAxis = false;
        public static double Tolerance = .000001;
        /// <summary>
        /// Creates a unique file name.
        /// </summary>
        /// <param name="originalName">The original name.</param>
        /// <param name="listUsedName">Name of the list used.</param>
        /// <returns></returns>
        public static string GetUniqueName(string originalName, List<string> listUsedName)
        {
            // The suffix starts at 1, so the bare originalName is never returned, even when it is
            // unused.
            int i = 1;
            string uniqueName = originalName + "_" + i;
            bool duplicated = false;
            do
            {
                duplicated = false;
                // After a clash, the suffix goes up and the scan restarts from the top of the
                // list, so names can appear in any order. For example, with used names "a_2" and
                // "a_1", the candidate "a_1" clashes, then "a_2" clashes, and the method returns
                // "a_3".
                foreach (string usedName in listUsedName)
                {
                    if (usedName.Equals(uniqueName))
                    {
                        duplicated = true;
                        i++;
                        uniqueName = originalName + "_" + i;
                        break;
                    }
                }
            } while (duplicated);

            return uniqueName;
        }

        /// <summary>
        /// Gets the string from a Vecter3 object.
        /// </summary>
        /// <param name="vec">The vector.</param>
        /// <returns></returns>
        public static string GetStringFromVector3(Vector3 vec)
        {
            // A fixed en-US culture keeps the output independent of the machine's locale; for
            // example, (1.5, 0, -2) becomes "[1.5,0,-2]".
            string vecStr = "[" + vec.x.ToString(new CultureInfo("en-US")) + "," +
                                  vec.y.ToString(new CultureInfo("en-US")) + "," +
                                  vec.z.ToString(new CultureInfo("en-US")) + "]";
            return vecStr;
        }

        /// <summary>
        /// Gets the string from a Quaternion object.
        /// </summary>
        /// <param name="q">The q.</param>
        /// <returns></returns>
        public static string GetStringFromQuaternion(Quaternion q)
        {
            // The components are written in the order q1, q2, q3, q4, with the same
            // culture-independent formatting as vectors.
            string vecStr = "[" + q.q1.ToString(new CultureInfo("en-US")) + "," +
                                  q.q2.ToString(new CultureInfo("en-US")) + "," +
                                  q.q3.ToString(new CultureInfo("en-US")) + "," +
                                  q.q4.ToString(new CultureInfo("en-US")) + "]";
            return vecStr;
        }

        /// <summary>
        /// Transes the RStoTool.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        public static MachToolDataInfo TransRStoTool(RsToolData data)
        {
            // Each position component of the frame is multiplied by 1000, so an X of 0.1 becomes
            // 100. The rotation is built from the frame's RX, RY and RZ, and the load data is
            // copied without changes.
            return new MachToolDataInfo()
            {
                Name = data.Name,
                RobotHold = data.RobotHold,
                ToolFramePos = new Vector3(data.Frame.X * 1000, data.Frame.Y * 1000, data.Frame.Z * 1000),
                ToolFrameRotate = new Quaternion(data.Frame.RX, data.Frame.RY, data.Frame.RZ),
                Mass = data.LoadData.Mass,
                CenterOfGravity = data.LoadData.Cog,
                AxesOfMoment = data.LoadData.Aom,
                Inertia = data.LoadData.Inertia
            };
        }

        /// <summary>
        /// Get the value of ExAxis position for rapid program
        /// </summary>
        /// <param name="target"></param>
        /// <param name="units">1 for mm, 1000 for meter</param>
        /// <returns></returns>
        public static string GetExAxisValuesForRapid(this RobotTarget target, int units)
        {
            // Six slots are always written, so the target's ExAxisValues must hold at least six
            // entries.
            string[] extTemp = new string[6];

            for (int i = 0; i < 6; i++)
            {
                // Only the exact invalid marker is mapped to 9E9. Every other value is scaled;
                // with units 1000, a value of 0.25 is written as "250".
                if (target.ExAxisValues[i] == RobotTarget.INVALID_EXAXIS_VALUE)
                    extTemp[i] = "9E9"; //RAPID language, 9E9 means the external axis is not active in the program.
                else
                    extTemp[i] = (target.ExAxisValues[i] * units).ToString(new CultureInfo("en-US"));
            }

            return string.Format("[{0},{1},{2},{3},{4},{5}]", extTemp[0], extTemp[1], extTemp[2], extTemp[3], extTemp[4],
                                 extTemp[5]);
        }

        /// <summary>
        /// Builds a readable summary of a finished export. It holds a success line, then the folder
        /// (the base folder combined with the module name), then each exported file name with
        /// ".mod" added.
        /// </summary>
        public static string ExportResult(this RapidGenerator exportGenerator)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(Resources.ExportSuccessfullyDone);
            sb.AppendLine();
            sb.AppendFormat("{0}: \n\t", Resources.ExportFolder);
            sb.AppendLine(
                Path.Combine(exportGenerator._ExportSettings.exportBaseAtts._fileFord,
                             exportGenerator._ExportSettings.exportUserDefinedAtts.ModuleName));
            sb.AppendLine();
            sb.AppendFormat("{0}:\n", Resources.ExportFiles);
            // The names are listed in the order stored in ListExportFiles.
            exportGenerator.ListExportFiles.ForEach(fileName => sb.AppendFormat("\t{0}.mod\n", fileName));
            return sb.ToString();
        }

        /// <summary>
        /// Gets the UDE value.
        /// </summary>
        /// <param name="ude"></param>
        /// <param name="behavior">The behavior.</param>
        /// <returns></returns>
        public static string getValue(this UDE ude, string behavior)
        {
            // The special behavior "value" returns the UDE's own value and skips its attributes.
            if (string.Equals(behavior, "value")) { return ude._value; }
            foreach (UDEAtt udeatt in ude._UDEAtts)
            {
                // The comparison is ordinal and case-sensitive, and the first matching attribute
                // wins. When nothing matches, the method returns an empty string instead of null.
                if (string.Equals(udeatt._UDEbehavior, behavior)) { return udeatt._value; }
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="udeatts">The udeatts.</param>
        /// <param name="behavior">The behavior.</param>
        /// <returns></returns>
        public static string getValue(this List<UDEAtt> udeatts, string behavior)
        {
            // Matches attributes the same way as the UDE overload but has no "value" shortcut, so
            // a behavior named "value" is searched like any other.
            foreach (UDEAtt udeatt in udeatts)
            {
                if (string.Equals(udeatt._UDEbehavior, behavior)) { return udeatt._value; }
            }
            return string.Empty;
        }

        public static string GetParse(this ExportRuleLibrary ruleLibrary,string text)
        {
            // Each placeholder is a percent sign followed by one character: a lowercase letter,
            // '*', '^' or '?'. That character is parsed as an e_CNCBehavior name to look up the
            // rule.
            MatchCollection M = Regex.Matches(text, @"%([a-z*^?])");
            if (M != null)
            {
                foreach (Match m in M)
                {
                    GroupCollection g = m.Groups;
                    string key = g[1].Value;
                    ExportRule rule = ruleLibrary.SearchRules((e_CNCBehavior)Enum.Parse(typeof(e_CNCBehavior), key));
                    // Replace swaps every copy of the placeholder at once, so later matches of the
                    // same key find nothing left to replace. A placeholder without a matching rule
                    // is left in the text.
                    if (rule != null)
                        text = text.Replace("%" + key, rule._behavior);
                }
            }
            return text;
        }

        /// <summary>
        /// Creates the force opr start lines.
        /// </summary>
        /// <param name="_ruleLibrary">The _rule library.</param>
        /// <returns></returns>
        public static List<string> CreateForceOprStartLines(ExportRuleLibrary _ruleLibrary)
        {
            List<string> lines = new List<string>();
            // The rule's instructions are copied in order. If no rule is found, the result is an
            // empty list rather than null.
            ExportRule rule = _ruleLibrary.SearchRules(e_CNCBehavior.FORCEOPRSTART);
            if (rule != null)
            {
                foreach (ExportInstruction instr in rule._instructions)
                {
                    string instruction = (instr)._Instruction;
                    lines.Add(instruction);
                }
            }
            return lines;
        }

        /// <summary>
        /// Creates the force opr end lines.
        /// </summary>
        /// <param name="_ruleLibrary">The _rule library.</param>
        /// <returns></returns>
        public static List<string> CreateForceOprEndLines(ExportRuleLibrary _ruleLibrary)
        {
            List<string> lines = new List<string>();
            // Mirrors CreateForceOprStartLines but uses the FORCEOPREND rule, so the two lists can
            // bracket a force operation.
            ExportRule rule = _ruleLibrary.SearchRules(e_CNCBehavior.FORCEOPREND);
            if (rule != null)
            {
                foreach (ExportInstruction instr in rule._instructions)
                {
                    string instruction = (instr)._Instruction;
                    lines.Add(instruction);
                }
            }
            return lines;
        }

    }
}
