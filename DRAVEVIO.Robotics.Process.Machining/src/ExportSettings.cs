using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Keeps the atts structures up-to-date with the active robot system, without losing settings
    /// </summary>
    public static class ExportSettingsHelper
    {
        #region ExportRuleLibraryAtts
        /// <summary>
        /// Overwrites every index from the library, so any index set by hand is lost; call again
        /// whenever the active rule library changes.
        /// </summary>
        public static void UpdateValues(this ExportRuleLibraryAtts settings, ExportRuleLibrary _ruleLibrary)
        {
            settings._FileHead_Num
                = _ruleLibrary.GetInstructionNum(e_CNCBehavior.FILEHEAD);
            settings._SplitMainFileHead_Num
                = _ruleLibrary.GetInstructionNum(e_CNCBehavior.SPLITMAINFILEHEAD);
            settings._ProHead_Num
                = _ruleLibrary.GetInstructionNum(e_CNCBehavior.PROHEAD);
            settings._ProCodeHead_Num
                = _ruleLibrary.GetInstructionNum(e_CNCBehavior.PROCODEHEAD);
            settings._SplitMainProbody_Num
                = _ruleLibrary.GetInstructionNum(e_CNCBehavior.SPLITMAINPROBODY);

            settings._ProCodeEnd_Num
                = _ruleLibrary.GetInstructionNum(e_CNCBehavior.PROCODEEND);
            settings._ProEnd_Num
                = _ruleLibrary.GetInstructionNum(e_CNCBehavior.PROEND);
            settings._FileEnd_Num
                = _ruleLibrary.GetInstructionNum(e_CNCBehavior.FILEEND);
            settings._AxisAct_Num
                = _ruleLibrary.GetInstructionNum(e_CNCBehavior.AXISACT);
            settings._AxisDeact_Num
                = _ruleLibrary.GetInstructionNum(e_CNCBehavior.AXISDEACT);
        }

        /// <summary>
        /// All fields are ints, so a memberwise copy fully separates the clone from the source.
        /// </summary>
        public static ExportRuleLibraryAtts Clone(this ExportRuleLibraryAtts settings)
        {
            ExportRuleLibraryAtts ret = new ExportRuleLibraryAtts
            {
                _FileHead_Num = settings._FileHead_Num,
                _SplitMainFileHead_Num = settings._SplitMainFileHead_Num,
                _ProHead_Num = settings._ProHead_Num,
                _ProCodeHead_Num = settings._ProCodeHead_Num,
                _SplitMainProbody_Num = settings._SplitMainProbody_Num,
                _ProCodeEnd_Num = settings._ProCodeEnd_Num,
                _ProEnd_Num = settings._ProEnd_Num,
                _FileEnd_Num = settings._FileEnd_Num,
                _AxisAct_Num = settings._AxisAct_Num,
                _AxisDeact_Num = settings._AxisDeact_Num
            };
            return ret;
        }
        #endregion ExportRuleLibraryAtts
        #region ExportBaseAtts
        /// <summary>
        /// Replaces both axis lists with new empty lists, so callers holding the old lists no
        /// longer see this object's contents.
        /// </summary>
        public static void UpdateValues(this ExportBaseAtts settings)
        {
            settings.AxisNameList = new List<string>();
            settings.AxisIndexList = new List<int>();
            settings.RobotName = "R_12";
            settings.strLineSpace = "  ";
            settings._fileFord = string.Empty;
            settings._strdefaultSpeed = "customized_speeddata";
        }
        /// <summary>
        /// Copies the axis lists element by element so the clone can add or remove axes without
        /// touching the source; a null list in the source throws here.
        /// </summary>
        public static ExportBaseAtts Clone(this ExportBaseAtts settings)
        {
            ExportBaseAtts ret = new ExportBaseAtts();
            ret.AxisNameList = new List<string>();
            foreach (string i in settings.AxisNameList)
            {
                ret.AxisNameList.Add(i);
            }
            ret.AxisIndexList = new List<int>();
            foreach (int i in settings.AxisIndexList)
            {
                ret.AxisIndexList.Add(i);
            }
            ret.RobotName = settings.RobotName;
            ret.strLineSpace = settings.strLineSpace;
            ret._fileFord = settings._fileFord;
            ret._strdefaultSpeed = settings._strdefaultSpeed;
            return ret;
        }

        #endregion ExportBaseAtts
        #region ExportUserDefinedAtts

        /// <summary>
        /// Max 0 and MaxType 0 with Split true are the baseline; MaxLineCountInSubFile -1 is kept
        /// as set, and ZONE and Zone are set together so the zone name always matches the zone
        /// data.
        /// </summary>
        public static void updateValues(this ExportUserDefinedAtts settings)
        {
            settings.Max = 0;
            settings.MaxType = 0;
            settings.Split = true;
            settings.ShowToolAndWork = true;
            settings.UseSpeed = false;

            settings.MaxLineCountInSubFile = -1;
            Zoneinfo zoneinfo = new Zoneinfo();
            zoneinfo.Name = "customized_zone";
            zoneinfo.PathTcpPath = 1;
            zoneinfo.PathOrientation = 15.0;
            zoneinfo.PathExiAxis = 15.0;
            zoneinfo.Orientation = 1.5;
            zoneinfo.LinearAxis = 15.0;
            zoneinfo.RotatingAxis = 1.5;
            settings.ZONE = zoneinfo;
            // Zone holds the name that move instructions use, while ZONE holds the values behind
            // that name.
            settings.Zone = zoneinfo.Name;
        }
        /// <summary>
        /// Sets Max to 1500 with fixed submodule and subroutine names; zone, speed data and other
        /// fields keep whatever they held before.
        /// </summary>
        public static void updateValuesforVCSimulation(this ExportUserDefinedAtts settings, string mname, string rname)
        {
            settings.Split = true;
            settings.MaxType = 0;
            settings.Max = 1500;
            settings.ModuleName = mname;
            settings.RoutineName = rname;
            settings.SubModuleName = "mVC_sim_m";
            settings.SubRoutineName = "mVC_sim_r";
            settings.UseSpeed = false;
        }

        public static ExportUserDefinedAtts Clone(this ExportUserDefinedAtts settings)
        {
            // ForceControl is not copied, so every clone gets its field default of true whatever
            // the source holds.
            ExportUserDefinedAtts ret = new ExportUserDefinedAtts()
            {
                Max = settings.Max,
                MaxType = settings.MaxType,
                Split = settings.Split,
                Zone = settings.Zone,
                ShowToolAndWork = settings.ShowToolAndWork,
                UseSpeed = settings.UseSpeed,
                ModuleName = settings.ModuleName,
                RoutineName = settings.RoutineName,
                SubModuleName = settings.SubModuleName,
                SubRoutineName = settings.SubRoutineName,
                Speed = settings.Speed,
                MaxLineCountInSubFile = settings.MaxLineCountInSubFile,
                ZONE = settings.ZONE,
                FileFord = settings.FileFord == "HOME/" + settings.ModuleName ? null : settings.FileFord,

                TargetFileName = settings.TargetFileName,
                TargetModuleName = settings.TargetModuleName,
                ExportTarget = settings.ExportTarget
            };
            return ret;
        }
        #endregion ExportUserDefinedAtts
        #region ExportUserLocalAtts

        /// <summary>
        /// Clears every per-export counter and flag; run before each export so line and split
        /// counts do not carry over.
        /// </summary>
        public static void updateValues(this ExportUserLocalAtts settings)
        {
            settings._strCurSpeed = string.Empty;
            settings._SplitNum = 0;
            settings._SplitCount = 0;
            settings._Linecount = 0;
            settings._operationNum = 0;
            settings._curoperation = 0;
            settings.CurrentSubModuleName = string.Empty;
            settings.CurrentSubRoutineName = string.Empty;
            settings.lineNumEachB = 0;
            settings._fullNum = 0;
            settings.FirstOperation = false;
            settings.EndOperation = false;
        }

        /// <summary>
        /// All fields are value types or strings, so the clone shares no mutable state with the
        /// source.
        /// </summary>
        public static ExportUserLocalAtts Clone(this ExportUserLocalAtts settings)
        {
            ExportUserLocalAtts ret = new ExportUserLocalAtts()
            {
                _strCurSpeed = settings._strCurSpeed,
                _SplitNum = settings._SplitNum,
                _SplitCount = settings._SplitCount,
                _Linecount = settings._Linecount,
                _operationNum = settings._operationNum,
                _curoperation = settings._curoperation,
                CurrentSubModuleName = settings.CurrentSubModuleName,
                CurrentSubRoutineName = settings.CurrentSubRoutineName,
                lineNumEachB = settings.lineNumEachB,
                _fullNum = settings._fullNum,
                FirstOperation = settings.FirstOperation,
                EndOperation = settings.EndOperation
            };
            return ret;
        }
        #endregion ExportUserLocalAtts

        #region ExportSettings
        /// <summary>
        /// Resets base and user-defined atts to defaults, discarding axis lists and zone values
        /// already set; rule library indices are left untouched.
        /// </summary>
        public static void UpdateValues(this ExportSettings settings)
        {
            UpdateValues(settings.exportBaseAtts);
            updateValues(settings.exportUserDefinedAtts);
        }

        /// <summary>
        /// Refreshes only the instruction indices, leaving the other atts as they are.
        /// </summary>
        public static void UpdateValues(this ExportSettings settings, ExportRuleLibrary ruleLibrary)
        {
            UpdateValues(settings.exportRuleLibraryAtts, ruleLibrary);
        }

        /// <summary>
        /// Only the rule library, base and user-defined atts are copied; per-export counters in
        /// ExportUserLocalAtts are not part of ExportSettings and start fresh wherever a new
        /// instance is made.
        /// </summary>
        public static ExportSettings Clone(this ExportSettings settings)
        {
            // The object initializer runs after the constructor, so the default-filled atts built
            // by the constructor are replaced by the copies.
            return new ExportSettings
            {
                exportRuleLibraryAtts = Clone(settings.exportRuleLibraryAtts),
                exportBaseAtts = Clone(settings.exportBaseAtts),
                exportUserDefinedAtts = Clone(settings.exportUserDefinedAtts)
            };
        }
        #endregion ExportSettings
    }
    /// <summary>
    /// Keeps all Export Machining module settings.
    /// </summary>
    /// <remarks>
    /// STYLE:
    /// This structure should be on the form "Export{Something}Atts", with all members
    /// serializable since we may someday want to ba able to store settings from one session
    /// to another.
    /// </remarks>
    [Serializable()]
    public class ExportRuleLibraryAtts
    {
        #region Fields

        /// <summary>
        /// Header instruction index (robot program level).
        /// </summary>
        public int _FileHead_Num;
        /// <summary>
        /// File head instruction index (split file head).
        /// </summary>
        public int _SplitMainFileHead_Num;
        /// <summary>
        /// Header instruction index for the new routine (i.e. mVC01_r)
        /// </summary>
        public int _ProHead_Num;
        /// <summary>
        /// Header instruction index for the toolpath in the current routine (i.e. mVC01_r)
        /// </summary>
        public int _ProCodeHead_Num;
        /// <summary>
        /// The split file body instruction index.
        /// </summary>
        public int _SplitMainProbody_Num;
        /// <summary>
        /// End instruction index for tool path end.
        /// </summary>
        public int _ProCodeEnd_Num;
        /// <summary>
        /// End instruction index for consecutive routines or modules.
        /// </summary>
        public int _ProEnd_Num;
        /// <summary>
        /// End instruction index for file end.
        /// </summary>
        public int _FileEnd_Num;
        /// <summary>
        /// Instruction indices for axis activate and deactivate, filled from the AXISACT and
        /// AXISDEACT behaviors.
        /// </summary>
        public int _AxisAct_Num;
        public int _AxisDeact_Num;

        #endregion Fields
    }
    [Serializable()]
    public class ExportBaseAtts
    {
        #region Fields
        /// <summary>
        /// Encoding for line spacing.
        /// </summary>
        public string strLineSpace;
        /// <summary>
        /// List of all axis names.
        /// </summary>
        public List<string> AxisNameList;
        /// <summary>
        /// List of all axis indeces.
        /// </summary>
        public List<Int32> AxisIndexList;
        /// <summary>
        /// Name of robot.
        /// </summary>
        public string RobotName;
        public string _fileFord;
        ///<summary>
        ///设定默认速度值
        ///</summary>
        public string _strdefaultSpeed;
        #endregion Fields
    }
    [Serializable()]
    public class ExportUserDefinedAtts
    {
        #region Fields
        /// <summary>
        /// Mode code instructions or not.
        /// </summary>
        public int Max;//code insts mode 0 singlel file;1 main/sub file;
        /// <summary>
        /// Mode based on no. of lines or numbers of lines.
        /// </summary>
        public int MaxType;
        /// <summary>
        /// Mode routines or file path.
        /// </summary>
        public bool Split;
        /// <summary>
        /// Name of the zone written into move instructions; kept equal to ZONE.Name by the
        /// defaults.
        /// </summary>
        public string Zone;
        public bool ShowToolAndWork;
        public bool UseSpeed;

        #region Advanced

        /// <summary>
        /// Name of module.
        /// </summary>
        public string ModuleName;
        /// <summary>
        /// Name of routine.
        /// </summary>
        public string RoutineName;
        /// <summary>
        /// Name of submodule.
        /// </summary>
        public string SubModuleName;
        /// <summary>
        /// Name of subroutine.
        /// </summary>
        public string SubRoutineName;
        /// <summary>
        /// Contains speed values.
        /// </summary>
        public Speedinfo Speed;
        /// <summary>
        /// Contains zone values.
        /// </summary>
        public Zoneinfo ZONE;
        /// <summary>
        /// Max. no. of lines in a sub file.
        /// </summary>
        public int MaxLineCountInSubFile;
        /// <summary>
        /// Current relative file path to be exported.
        /// </summary>
        /// <remarks>
        /// HOME/[directory]
        /// </remarks>
        [NonSerialized]
        [XmlIgnore]
        string _relativeDir;
        /// <summary>
        /// User-defined file path to be exported.
        /// </summary>
        public string FileFord
        {
            // An empty or null override falls back to "HOME/" plus ModuleName, so with ModuleName
            // "mVC01" and nothing set the getter returns "HOME/mVC01"; the fallback follows later
            // ModuleName changes because it is computed on each read.
            get { if (string.IsNullOrEmpty(_relativeDir)) return "HOME/" + ModuleName; else return _relativeDir; }
            set { _relativeDir = value; }
        }

        /// <summary>
        /// Name of target routine. 
        /// </summary>
        public string TargetFileName = "TargetDef";
        /// <summary>
        /// Static and mutable, so a change here affects only instances created afterwards, since
        /// TargetModuleName reads it at construction.
        /// </summary>
        public static string TARGETMODULENAME = "TargetDef";
        /// <summary>
        /// Name of target module.
        /// </summary>
        public string TargetModuleName = ExportUserDefinedAtts.TARGETMODULENAME;
        /// <summary>
        /// Toggle export targets.
        /// </summary>
        public bool ExportTarget = false;
        /// <summary>
        /// Not copied by Clone, so it resets to true on every cloned instance.
        /// </summary>
        public bool ForceControl = true;
        #endregion Advanced
        #endregion Fields
    }
    [Serializable()]
    public class ExportUserLocalAtts
    {
        #region Fields
        /// <summary>
        /// Current speed string.
        /// </summary>
        public string _strCurSpeed;
        /// <summary>
        /// Current sub module index.
        /// </summary>
        public int _SplitNum;
        /// <summary>
        /// Current line count in sub module routine.
        /// </summary>
        public int _SplitCount;
        /// <summary>
        /// Reset to 0 with the other counters and copied by Clone.
        /// </summary>
        public int _fullNum;
        /// <summary>
        /// Current line count in complete routine.
        /// </summary>
        public int _Linecount;//code insts
        /// <summary>
        /// Current total operation.
        /// </summary>
        public int _operationNum;
        /// <summary>
        /// Current operation routine.
        /// </summary>
        public int _curoperation;
        #region Advanced
        /// <summary>
        /// Current sub module name.
        /// </summary>
        public string CurrentSubModuleName;
        /// <summary>
        /// Name of current sub routine.
        /// </summary>
        public string CurrentSubRoutineName;
        /// <summary>
        /// Current line count in current sub module routine.
        /// </summary>
        public double lineNumEachB;
        #endregion Advanced

        /// <summary>
        /// True if at the first operation.
        /// </summary>
        public bool FirstOperation;
        /// <summary>
        /// True if at the last operation.
        /// </summary>
        public bool EndOperation;
        #endregion Fields

        /// <summary>
        /// Every new instance starts with zeroed counters, empty names and both operation flags
        /// false.
        /// </summary>
        public ExportUserLocalAtts() : base() { ExportSettingsHelper.updateValues(this); }
    }
    /// <summary>
    /// Keeps all Machining export atts. Preserved between exports (includes ctor).
    /// </summary>
    [Serializable()]
    public class ExportSettings
    {
        #region Fields
        public ExportRuleLibraryAtts exportRuleLibraryAtts = new ExportRuleLibraryAtts();
        public ExportBaseAtts exportBaseAtts = new ExportBaseAtts();
        public ExportUserDefinedAtts exportUserDefinedAtts = new ExportUserDefinedAtts();
        #endregion Fields
        /// <summary>
        /// Fills base and user-defined atts with defaults at construction; rule library indices
        /// stay zero until UpdateValues is called with an ExportRuleLibrary.
        /// </summary>
        public ExportSettings() { ExportSettingsHelper.UpdateValues(this); }
    }
    /// <summary>
    /// Keeps all MoveL instruction atts for backwards compatibility purposes.
    /// </summary>
    public struct MoveInstAtts : IDisposable
    {
        /// <summary>
        /// Field names match those of ExportUserLocalAtts and ExportUserDefinedAtts so values can
        /// be passed across directly.
        /// </summary>
        public string _strCurSpeed;
        public string Zone;
        public string strTool;
        public string Wobj;

        public MoveInstAtts(string speed, string zone, string tool, string wobj)
        {
            _strCurSpeed = speed;
            Zone = zone;
            strTool = tool;
            Wobj = wobj;
        }
        /// <summary>
        /// Holds only strings, so there is nothing to release; exists so the struct can be used in
        /// a using block.
        /// </summary>
        public void Dispose() { }
    }
}
