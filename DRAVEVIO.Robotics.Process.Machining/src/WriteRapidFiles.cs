/*
 * Turns robot targets and move instructions into text values for placeholder keywords, and writes
 * sections of RAPID module text to a StreamWriter. Three keyword formatters map a key such as
 * "%Target1_x" to a number string with a '.' decimal separator. FormatMovecode hands unmatched
 * "%Target1_" keys to FormateTargetIntoJoints, which hands external axis keys to
 * FormateTargetDefcode with factor 1. BuildKeyWords builds a placeholder-to-value dictionary that
 * the rule writers share: Write_NonMoveInst fills the rule templates for one behavior, and each
 * thin Write_ wrapper only picks that behavior. The other Write_ methods write declaration lines
 * with the indent from settings, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DRAVEVIO.Robotics.Process.App;
using System.Linq;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Export Wobj files.
    /// </summary>
    public static class WriteRapidFiles
    {
        /// <summary>
        /// Format the value of one keyword of a move instruction.
        /// </summary>
        /// <param name="node">the instruction node</param>
        /// <param name="para">parameter of one keyword</param>
        /// <param name="settings">settings about MoveL format</param>
        /// <returns>instruction with parameter can be used by sw</returns>
        public static string FormatMovecode(this RobotInstructionNode node, string para, MoveInstAtts settings)
        {
            // en-US formats with a '.' decimal separator, so 1234.5 is written as "1234.5" even
            // where the machine culture would give "1234,5".
            CultureInfo ci = new CultureInfo("en-US");

            // Stays empty for any key that matches no case and does not start with "%Target1_".
            string result = string.Empty;

            // Keys are matched exactly and are case-sensitive, so "%target1_x" matches nothing and
            // yields an empty string.
            switch (para)
            {
                case "%Target1_x":
                    // Coordinates come from MatInActiveWobj and are written with default double
                    // formatting, not rounded.
                    result = node.Target1.MatInActiveWobj.Translation.x.ToString(ci);
                    break;
                case "%Target1_y":
                    result = node.Target1.MatInActiveWobj.Translation.y.ToString(ci);
                    break;
                case "%Target1_z":
                    result = node.Target1.MatInActiveWobj.Translation.z.ToString(ci);
                    break;
                case "%Target1_q1":
                    result = node.Target1.MatInActiveWobj.Quaternion.q1.ToString(ci);
                    break;
                case "%Target1_q2":
                    result = node.Target1.MatInActiveWobj.Quaternion.q2.ToString(ci);
                    break;
                case "%Target1_q3":
                    result = node.Target1.MatInActiveWobj.Quaternion.q3.ToString(ci);
                    break;
                case "%Target1_q4":
                    result = node.Target1.MatInActiveWobj.Quaternion.q4.ToString(ci);
                    break;
                // Config must hold at least four entries, or indexing throws.
                case "%Target1_Config0":
                    result = node.Target1.Config[0].ToString(ci);
                    break;
                case "%Target1_Config1":
                    result = node.Target1.Config[1].ToString(ci);
                    break;
                case "%Target1_Config2":
                    result = node.Target1.Config[2].ToString(ci);
                    break;
                case "%Target1_Config3":
                    result = node.Target1.Config[3].ToString(ci);
                    break;
                // Both axis keys pass factor 1, so external axis values are not scaled here.
                case "%AxisIndex1":
                    result = ExportHelper.GetExAxisValuesForRapid(node.Target1, 1);
                    break;
                case "%AxisIndex2":
                    result = ExportHelper.GetExAxisValuesForRapid(node.Target2, 1);
                    break;
                case "%Target2_x":
                    result = node.Target2.MatInActiveWobj.Translation.x.ToString(ci);
                    break;
                case "%Target2_y":
                    result = node.Target2.MatInActiveWobj.Translation.y.ToString(ci);
                    break;
                case "%Target2_z":
                    result = node.Target2.MatInActiveWobj.Translation.z.ToString(ci);
                    break;
                case "%Target2_q1":
                    result = node.Target2.MatInActiveWobj.Quaternion.q1.ToString(ci);
                    break;
                case "%Target2_q2":
                    result = node.Target2.MatInActiveWobj.Quaternion.q2.ToString(ci);
                    break;
                case "%Target2_q3":
                    result = node.Target2.MatInActiveWobj.Quaternion.q3.ToString(ci);
                    break;
                case "%Target2_q4":
                    result = node.Target2.MatInActiveWobj.Quaternion.q4.ToString(ci);
                    break;
                case "%Target2_Config0":
                    result = node.Target2.Config[0].ToString(ci);
                    break;
                case "%Target2_Config1":
                    result = node.Target2.Config[1].ToString(ci);
                    break;
                case "%Target2_Config2":
                    result = node.Target2.Config[2].ToString(ci);
                    break;
                case "%Target2_Config3":
                    result = node.Target2.Config[3].ToString(ci);
                    break;
                // These four values are copied from the settings strings as they are, with no
                // number formatting.
                case "%Speed":
                    result = settings._strCurSpeed;
                    break;
                case "%Zone":
                    result = settings.Zone;
                    break;
                case "%ActiveTool":
                    result = settings.strTool;
                    break;
                case "%ActiveWobj":
                    result = settings.Wobj;
                    break;
                case "%Target1_name":
                    result = node.Target1.TargetName;
                    break;
                case "%Target2_name":
                    result = node.Target2.TargetName;
                    break;
                // Example: "%Target1_j3" minus its first 9 characters ("%Target1_") is "j3",
                // giving "%Target_j3", which FormateTargetIntoJoints turns into degrees.
                // "%Target2_" joint keys are not handled and stay empty. Unknown "%Target1_" keys
                // also come back empty.
                default:
                    // The joint keywords of MoveAbsJ, %Target1_j1 to %Target1_exj6.
                    if (para.StartsWith("%Target1_"))
                        result = node.Target1.FormateTargetIntoJoints("%Target_" + para.Substring(9), null);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Format the value of one keyword of a target definition.
        /// </summary>
        /// <param name="node">the target</param>
        /// <param name="para">parameter of one keyword</param>
        /// <param name="units">factor applied to external axis values</param>
        /// <returns>value of the keyword</returns>
        public static string FormateTargetDefcode(this RobotTarget node, string para, string operationName, int units)
        {
            // Same '.' separator rule as FormatMovecode; keys here carry no 1 or 2 index because
            // they describe a single target.
            CultureInfo ci = new CultureInfo("en-US");
            string result = string.Empty;
            switch (para)
            {
                case "%Target_x":
                    result = node.MatInActiveWobj.Translation.x.ToString(ci);
                    break;
                case "%Target_y":
                    result = node.MatInActiveWobj.Translation.y.ToString(ci);
                    break;
                case "%Target_z":
                    result = node.MatInActiveWobj.Translation.z.ToString(ci);
                    break;
                case "%Target_q1":
                    result = node.MatInActiveWobj.Quaternion.q1.ToString(ci);
                    break;
                case "%Target_q2":
                    result = node.MatInActiveWobj.Quaternion.q2.ToString(ci);
                    break;
                case "%Target_q3":
                    result = node.MatInActiveWobj.Quaternion.q3.ToString(ci);
                    break;
                case "%Target_q4":
                    result = node.MatInActiveWobj.Quaternion.q4.ToString(ci);
                    break;
                // Config needs at least four entries, as in FormatMovecode.
                case "%Target_Config0":
                    result = node.Config[0].ToString(ci);
                    break;
                case "%Target_Config1":
                    result = node.Config[1].ToString(ci);
                    break;
                case "%Target_Config2":
                    result = node.Config[2].ToString(ci);
                    break;
                case "%Target_Config3":
                    result = node.Config[3].ToString(ci);
                    break;
                // A value exactly equal to 9E+09 is written as the literal "9E9" and is not
                // scaled. Any other value is multiplied by units, so 250 with units 1000 gives
                // "250000".
                case "%Target_exj1":
                    result = node.ExAxisValues[0] == 9E+09 ? "9E9" : (node.ExAxisValues[0] * units).ToString(ci);
                    break;
                case "%Target_exj2":
                    result = node.ExAxisValues[1] == 9E+09 ? "9E9" : (node.ExAxisValues[1] * units).ToString(ci);
                    break;
                case "%Target_exj3":
                    result = node.ExAxisValues[2] == 9E+09 ? "9E9" : (node.ExAxisValues[2] * units).ToString(ci);
                    break;
                case "%Target_exj4":
                    result = node.ExAxisValues[3] == 9E+09 ? "9E9" : (node.ExAxisValues[3] * units).ToString(ci);
                    break;
                case "%Target_exj5":
                    result = node.ExAxisValues[4] == 9E+09 ? "9E9" : (node.ExAxisValues[4] * units).ToString(ci);
                    break;
                case "%Target_exj6":
                    result = node.ExAxisValues[5] == 9E+09 ? "9E9" : (node.ExAxisValues[5] * units).ToString(ci);
                    break;
                // Unlike FormatMovecode, the caller's units factor is passed on here.
                case "%AxisIndex":
                    result = ExportHelper.GetExAxisValuesForRapid(node, units);
                    break;
                case "%Target_name":
                    result = node.TargetName;
                    break;
            }
            // Returns an empty string for unmatched keys, including any joint keys such as
            // "%Target_j1".
            return result;
        }

        /// <summary>
        /// Format the value of one keyword of a joint target.
        /// </summary>
        /// <param name="node">the target</param>
        /// <param name="para">parameter of one keyword</param>
        /// <returns>value of the keyword</returns>
        public static string FormateTargetIntoJoints(this RobotTarget node, string para, string operationName)
        {
            CultureInfo ci = new CultureInfo("en-US");
            string result = string.Empty;
            // Joint keys use the "%Target_" form that FormatMovecode builds from "%Target1_" keys.
            switch (para)
            {
                case "%Target_j1":
                    // Joints are divided by π and multiplied by 180, so 0.5 gives about 28.6479;
                    // the output is not rounded.
                    result = (node.Joints[0] / System.Math.PI * 180.0).ToString(ci);
                    break;
                case "%Target_j2":
                    result = (node.Joints[1] / System.Math.PI * 180.0).ToString(ci);
                    break;
                case "%Target_j3":
                    result = (node.Joints[2] / System.Math.PI * 180.0).ToString(ci);
                    break;
                case "%Target_j4":
                    result = (node.Joints[3] / System.Math.PI * 180.0).ToString(ci);
                    break;
                case "%Target_j5":
                    result = (node.Joints[4] / System.Math.PI * 180.0).ToString(ci);
                    break;
                case "%Target_j6":
                    result = (node.Joints[5] / System.Math.PI * 180.0).ToString(ci);
                    break;
                // All six keys share one branch because they have the same names in
                // FormateTargetDefcode, so the key is passed on unchanged.
                case "%Target_exj1":
                case "%Target_exj2":
                case "%Target_exj3":
                case "%Target_exj4":
                case "%Target_exj5":
                case "%Target_exj6":
                    // External axis values are already mm or degrees; 9E+09 stays "9E9".
                    result = node.FormateTargetDefcode(para, operationName, 1);
                    break;
                // Always factor 1 here, matching the external axis branch above.
                case "%AxisIndex":
                    result = ExportHelper.GetExAxisValuesForRapid(node, 1);
                    break;
                case "%Target_name":
                    result = node.TargetName;
                    break;
            }
            // Empty for unmatched keys, including Cartesian keys such as "%Target_x", which only
            // FormateTargetDefcode handles.
            return result;
        }
        #region Rules Writer
        /// <summary>
        /// Build KeyWordsList according to ExportSettings and ExportUserLocalAtts.
        /// </summary>
        public static Dictionary<string, string> BuildKeyWords(ExportSettings settings, ExportUserLocalAtts localSettings)
        {
            // Every key that rule templates may use for the file and routine behaviors comes from
            // here; Write_NonMoveInst indexes this dictionary directly, so a template parameter
            // missing from it throws KeyNotFoundException.
            Dictionary<string, string> dicKeyWords = new Dictionary<string, string>();
            //Behavior
            dicKeyWords.Add("%ModuleName", settings.exportUserDefinedAtts.ModuleName.ToString());
            // ToString is called on these settings values, so ModuleName, RoutineName and the
            // local sub names must not be null.
            dicKeyWords.Add("%RoutineName", settings.exportUserDefinedAtts.RoutineName.ToString());
            // %filePath is an empty string when FileFord is null or empty, so a template using it
            // still gets a value.
            string str = string.Empty;
            if (!string.IsNullOrEmpty(settings.exportUserDefinedAtts.FileFord))
            {
                str += settings.exportUserDefinedAtts.FileFord;
            }
            dicKeyWords.Add("%filePath", str);
            dicKeyWords.Add("%SubModuleName", localSettings.CurrentSubModuleName.ToString());
            dicKeyWords.Add("%SubRoutineName", localSettings.CurrentSubRoutineName.ToString());
            // The split number is turned into text with the current culture's default ToString.
            dicKeyWords.Add("%SplitNum", localSettings._SplitNum.ToString());
            dicKeyWords.Add("%RobotName", settings.exportBaseAtts.RobotName.ToString());
            return dicKeyWords;
        }

        /// <summary>
        /// Looks up one rule for the behavior and writes one line per rule instruction, in order.
        /// Returns the number of lines written, or 0 when no rule exists for that behavior.
        /// </summary>
        public static int Write_NonMoveInst(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords, e_CNCBehavior eBehavior)
        {
            int iret = 0;
            ExportRule rule = _ruleLibrary.SearchRules(eBehavior);
            if (rule != null)
            {
                foreach (ExportInstruction ins in rule._instructions)
                {
                    // Each template starts fresh from the rule, so substitutions never carry over
                    // between instructions.
                    string strInstruction = ins._Instruction;
                    foreach (InstructionPara para in ins._paras)
                    {
                        // Replace changes every occurrence of the key. If one key is a substring
                        // of another key in the same template, the order of _paras decides the
                        // result.
                        strInstruction = strInstruction.Replace(para._paraStr, dicKeyWords[para._paraStr]);
                    }
                    // Lines are written exactly as substituted; no indent is added here.
                    sw.WriteLine(strInstruction);
                    iret++;
                }
            }
            return iret;
        }

        /// <summary>
        /// These wrappers differ only in the behavior they pass, so their output depends entirely
        /// on the rules in the library.
        /// </summary>
        public static int Write_MainFileHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.FILEHEAD);
        }

        public static int Write_ForceProcBeforeMainProc(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.FORCEBEFOREMAINPROC);
        }

        public static int Write_ForceLoadData(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.FORCELOADDATA);
        }

        public static int Write_ForceBoolDeclare(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.FORCEBOOLDECLARE);
        }

        public static int Write_SubFileHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.SUBFILEHEAD);
        }

        public static int Write_MainProHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.PROHEAD);
        }

        public static int Write_SubProHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.SUBPROHEAD);
        }

        public static int Write_ProCodeHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.PROCODEHEAD);
        }

        /// <summary>
        /// Builds its own one-entry dictionary, so AXISACT templates may use only
        /// "%MechanicalUnit"; any other parameter throws.
        /// </summary>
        public static int Write_AxisAct(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, string exAxisName)
        {
            Dictionary<string, string> dicKeyWords = new Dictionary<string, string>();
            dicKeyWords.Add("%MechanicalUnit", exAxisName);
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.AXISACT);
        }

        public static int Write_ProCodeEnd(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.PROCODEEND);
        }

        /// <summary>
        /// Same one-key dictionary as Write_AxisAct, for the AXISDEACT rule.
        /// </summary>
        public static int Write_AxisDeact(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, string exAxisName)
        {
            Dictionary<string, string> dicKeyWords = new Dictionary<string, string>();
            dicKeyWords.Add("%MechanicalUnit", exAxisName);
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.AXISDEACT);
        }

        public static int Write_ProEnd(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.PROEND);
        }

        public static int Write_FileEnd(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.FILEEND);
        }

        /// <summary>
        /// The split variants use the same substitution, with the dictionary built for the split
        /// part.
        /// </summary>
        public static int Write_SplitMainFileHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.SPLITMAINFILEHEAD);
        }

        public static int Write_SplitMainProBody(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.SPLITMAINPROBODY);
        }

        #endregion

        #region 组装
        /// <summary>
        /// Write WorkObject to StreamWriter.
        /// </summary>
        public static int Write_Wobj(this StreamWriter sw, List<WorkObjectInfo> wobjInfoList, ExportSettings settings)
        {
            //For Whole Part
            if (!settings.exportUserDefinedAtts.ShowToolAndWork)
                return 0;
            // Each entry is written with the indent and a ';' added to its ToString text. Nothing
            // is written, and 0 is returned, when ShowToolAndWork is false.
            wobjInfoList.ForEach(item => sw.WriteLine(settings.exportBaseAtts.strLineSpace + item.ToString() + ";"));
            return wobjInfoList.Count;
        }

        /// <summary>
        /// Write Tool to StreamWriter.
        /// </summary>
        public static int Write_Tool(this StreamWriter sw, List<MachToolDataInfo> toolInfoList, ExportSettings settings)
        {
            //For Whole Part
            if (!settings.exportUserDefinedAtts.ShowToolAndWork)
                return 0;
            // Same format and ShowToolAndWork guard as Write_Wobj, applied to tool data.
            toolInfoList.ForEach(item => sw.WriteLine(settings.exportBaseAtts.strLineSpace + item.ToString() + ";"));
            return toolInfoList.Count;
        }

        /// <summary>
        /// Write Zone to StreamWriter.
        /// </summary>
        public static int Write_Zone(this StreamWriter sw, ExportSettings settings)
        {
            string strLine = string.Empty;
            // No ';' is added here, so the ZONE text is written exactly as its ToString gives it.
            if (settings.exportUserDefinedAtts.ZONE != null)
            {
                strLine = settings.exportBaseAtts.strLineSpace + settings.exportUserDefinedAtts.ZONE.ToString();
                sw.WriteLine(strLine);
            }
            // Returns 1 whether or not a line was written.
            return 1;
        }

        /// <summary>
        /// Write Filepath to StreamWriter.
        /// </summary>
        public static int Write_FilepathDef(this StreamWriter sw, ExportSettings settings)
        {
            string strLine = string.Empty;
            // Only a null FileFord skips the line; an empty one still writes FilePath:="".
            if (settings.exportUserDefinedAtts.FileFord != null)
            {
                // Example: FileFord "dir" gives the indent followed by PERS string
                // FilePath:="dir"; with the quotes escaped in the C# literal.
                strLine = settings.exportBaseAtts.strLineSpace + "PERS string FilePath:=\"" + settings.exportUserDefinedAtts.FileFord + "\";";
                sw.WriteLine(strLine);
            }
            return 1;
        }

        /// <summary>
        /// Write filepath about subfile to StreamWriter.
        /// </summary>
        public static int Write_LoadTargetDef(this StreamWriter sw, ExportSettings settings, string filename)
        {
            string strLine = string.Empty;
            // Guarded by FileFord like Write_FilepathDef, because the written line uses the
            // FilePath variable that method declares.
            if (settings.exportUserDefinedAtts.FileFord != null)
            {
                // The filename is passed without an extension: "Sub1" gives Load\Dynamic,
                // FilePath\File:="Sub1.mod";.
                strLine = settings.exportBaseAtts.strLineSpace + "Load\\Dynamic, FilePath\\File:=\"" + filename + ".mod\";";
                sw.WriteLine(strLine);
            }
            return 1;
        }

        /// <summary>
        /// Write filepath about subfile to StreamWriter.
        /// </summary>
        public static int Write_UnloadTargetDef(this StreamWriter sw, ExportSettings settings, string filename)
        {
            string strLine = string.Empty;
            if (settings.exportUserDefinedAtts.FileFord != null)
            {
                // Uses the same filename rule as the load line, so "Sub1" unloads "Sub1.mod".
                strLine = settings.exportBaseAtts.strLineSpace + "UnLoad FilePath\\File:=\"" + filename + ".mod\";";
                sw.WriteLine(strLine);
            }
            return 1;
        }

        /// <summary>
        /// Write Declarations of SubFiles' name to StreamWriter.
        /// </summary>
        public static int Write_SubFileNameArray(this StreamWriter sw, List<string> listSubFiles, ExportSettings settings)
        {
            string strLine = string.Empty;
            // The whole array line is skipped when Zone is null; 1 is returned either way.
            if (settings.exportUserDefinedAtts.Zone != null)
            {
                strLine = settings.exportBaseAtts.strLineSpace;
                strLine = strLine + "PERS string SubFiles{" + listSubFiles.Count.ToString() + "} := [";
                // Every "Group" in a name is removed, so ["Group1","Group2"] becomes ["1","2"]
                // inside the array, while the size in braces stays the list count.
                listSubFiles.ForEach(item => strLine = strLine + "\"" + item.Replace("Group", "").ToString() + "\",");
                // This drops the trailing comma. With an empty list there is no comma, so the '['
                // is removed instead, giving SubFiles{0} := ];.
                strLine = strLine.Remove(strLine.Count() - 1);
                strLine += "];";
                sw.WriteLine(strLine);
            }
            return 1;
        }

        /// <summary>
        /// Write speeddata to StreamWriter.
        /// </summary>
        public static int Write_SpeedValue(this StreamWriter sw, List<Speedinfo> speedList, ExportSettings settings)
        {
            string strLine = string.Empty;
            // One indented line per entry, using the entry's own ToString text; returns the list
            // count.
            foreach (Speedinfo item in speedList)
            {
                strLine = settings.exportBaseAtts.strLineSpace + item.ToString();
                sw.WriteLine(strLine);
            }
            return speedList.Count;
        }

        /// <summary>
        /// Write process parameters to StreamWriter. If there are parameters for instructions, they are here.
        /// </summary>
        public static int Write_ProcessParameters(this StreamWriter sw, List<ProcessParameter> usedParameters, ProcessParameterLibrary paramLib, ExportSettings settings)
        {
            string strLine = string.Empty;
            // Nothing is written, and 0 is returned, when there is no library or no parameters are
            // in use.
            if (paramLib != null && usedParameters.Count > 0)
            {
                try
                {
                    // Output follows library order, not usedParameters order. A library entry is
                    // written only when an entry in use has the same Type and Name; duplicates in
                    // the library are written each time.
                    foreach (ProcessParameter param in paramLib.Parameters)
                    {
                        if (usedParameters.Exists(item => item.Type == param.Type && item.Name == param.Name))
                        {
                            // If no type has this name, ptUsed is null and the next line throws.
                            // The catch below logs it, lines already written stay in the stream,
                            // and 0 is returned.
                            ParameterType ptUsed = paramLib.ParameterTypes.Find(item => item.Name == param.Type);
                            // Example: Statement "VAR num %Name := %Value;" with Name "P1" and
                            // Value "5" becomes "VAR num P1 := 5;". %Name is replaced first, so a
                            // name containing "%Value" would also be replaced.
                            string strTemp = ptUsed.Statement.Replace("%Name", param.Name);
                            strTemp = strTemp.Replace("%Value", param.Value);
                            strLine = settings.exportBaseAtts.strLineSpace + strTemp;
                            sw.WriteLine(strLine);
                        }
                    }
                    // Returns the size of the whole library, not the number of lines written.
                    return paramLib.Parameters.Count;

                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, not the stack trace.
                    RALogger.Error("Write_ProcessParameters failed: {0}", ex.Message);
                }
            }
            return 0;
        }


        #endregion
    }
}
