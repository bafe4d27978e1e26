using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Writes program groups as RAPID modules into BaseDir\ModuleName, with the lines that the
    /// export template (TemplateName in TemplateDir, else the built-in one) gives. With
    /// ExportSettings Max above 0 the moves are split into parts of at most Max move lines
    /// (MaxType 0) or Max operations (MaxType 1): one sub module file each when Split is set, which
    /// the main routine loads and calls, else one sub routine each in the main module.
    /// </summary>
    public class RapidGenerator
    {
        /// <summary>
        /// The lines of one step of an operation: its target declarations and its instructions.
        /// </summary>
        private class ExportBlock
        {
            public List<string> Targets = new List<string>();
            public List<string> Lines = new List<string>();
        }

        private ExportRuleLibrary _ruleLibrary;

        /// <summary>
        /// The export settings: names, split, zone, speed and declarations.
        /// </summary>
        public ExportSettings _ExportSettings = new ExportSettings();

        /// <summary>
        /// The folder that the module folder is written into.
        /// </summary>
        public string BaseDir;

        /// <summary>
        /// The folder of the export template.
        /// </summary>
        public string TemplateDir;

        /// <summary>
        /// The file name of the export template in TemplateDir.
        /// </summary>
        public string TemplateName = "ExportRuleLibrary.xml";

        /// <summary>
        /// The modules written by the last export, without the .mod extension.
        /// </summary>
        [XmlIgnore]
        public List<string> ListExportFiles = new List<string>();

        /// <summary>
        /// Writes the operations of the program groups, in order; false, with the error logged,
        /// when a file can't be written.
        /// </summary>
        public bool Export(List<ProgramGroupData> programGroups)
        {
            ListExportFiles.Clear();
            try
            {
                LoadTemplate();
                ExportUserDefinedAtts user = _ExportSettings.exportUserDefinedAtts;
                List<OperationData> operations = programGroups.SelectMany(group => group.OperationDataList).ToList();
                List<Speedinfo> speeds = new List<Speedinfo>();
                List<List<ExportBlock>> parts = SplitParts(operations.Select(operation => BuildBlocks(operation, speeds)).ToList());
                bool split = user.Max > 0;
                string dir = Path.Combine(BaseDir, user.ModuleName);
                Directory.CreateDirectory(dir);
                _ExportSettings.exportBaseAtts._fileFord = BaseDir;

                using (StreamWriter sw = new StreamWriter(Path.Combine(dir, user.ModuleName + ".mod")))
                {
                    Dictionary<string, string> keys = KeyWords(user.SubModuleName, user.SubRoutineName, parts.Count);
                    sw.Write_MainFileHead(_ruleLibrary, keys);
                    WriteDeclarations(sw, operations, speeds, keys);
                    if (!split || !user.Split)
                    {
                        WriteLines(sw, parts.SelectMany(part => part).SelectMany(block => block.Targets));
                    }
                    if (split && user.Split)
                    {
                        sw.Write_SplitMainFileHead(_ruleLibrary, keys);
                    }
                    if (user.ForceControl)
                    {
                        sw.Write_ForceProcBeforeMainProc(_ruleLibrary, keys);
                    }
                    sw.Write_MainProHead(_ruleLibrary, keys);
                    sw.Write_ProCodeHead(_ruleLibrary, keys);
                    _ExportSettings.exportBaseAtts.AxisNameList.ForEach(axis => sw.Write_AxisAct(_ruleLibrary, axis));
                    if (!split)
                    {
                        WriteLines(sw, parts[0].SelectMany(block => block.Lines));
                    }
                    else if (user.Split)
                    {
                        sw.Write_SplitMainProBody(_ruleLibrary, keys);
                    }
                    else
                    {
                        WriteLines(sw, Enumerable.Range(1, parts.Count).Select(i => user.SubRoutineName + i + ";"));
                    }
                    _ExportSettings.exportBaseAtts.AxisNameList.ForEach(axis => sw.Write_AxisDeact(_ruleLibrary, axis));
                    sw.Write_ProCodeEnd(_ruleLibrary, keys);
                    sw.Write_ProEnd(_ruleLibrary, keys);
                    for (int i = 1; split && !user.Split && i <= parts.Count; i++)
                    {
                        WritePart(sw, parts[i - 1], KeyWords(user.SubModuleName + i, user.SubRoutineName + i, parts.Count), false);
                    }
                    sw.Write_FileEnd(_ruleLibrary, keys);
                }
                ListExportFiles.Add(user.ModuleName);

                for (int i = 1; split && user.Split && i <= parts.Count; i++)
                {
                    using (StreamWriter sw = new StreamWriter(Path.Combine(dir, user.SubModuleName + i + ".mod")))
                    {
                        WritePart(sw, parts[i - 1], KeyWords(user.SubModuleName + i, user.SubRoutineName + i, parts.Count), true);
                    }
                    ListExportFiles.Add(user.SubModuleName + i);
                }
                return true;
            }
            catch (Exception ex)
            {
                RALogger.Error("RAPID export failed: {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the template from TemplateDir; the built-in template when that file can't be read.
        /// </summary>
        private void LoadTemplate()
        {
            try
            {
                _ruleLibrary = ExportRuleLibraryBuilder.BuildInitLibrary(TemplateDir, TemplateName);
            }
            catch (Exception)
            {
                _ruleLibrary = ExportRuleLibraryBuilder.CreateHardCodeTemplate();
            }
            _ExportSettings.UpdateValues(_ruleLibrary);
        }

        private Dictionary<string, string> KeyWords(string subModuleName, string subRoutineName, int splitNum)
        {
            ExportUserLocalAtts local = new ExportUserLocalAtts();
            local.CurrentSubModuleName = subModuleName;
            local.CurrentSubRoutineName = subRoutineName;
            local._SplitNum = splitNum;
            return WriteRapidFiles.BuildKeyWords(_ExportSettings, local);
        }

        /// <summary>
        /// Declarations of the main module: force data, tools, work objects, zone and speeds.
        /// </summary>
        private void WriteDeclarations(StreamWriter sw, List<OperationData> operations, List<Speedinfo> speeds, Dictionary<string, string> keys)
        {
            if (_ExportSettings.exportUserDefinedAtts.ForceControl)
            {
                sw.Write_ForceLoadData(_ruleLibrary, keys);
                sw.Write_ForceBoolDeclare(_ruleLibrary, keys);
            }
            sw.Write_Tool(operations.Select(op => op.ToolData).Where(tool => tool != null).Distinct()
                .Select(ExportHelper.TransRStoTool).ToList(), _ExportSettings);
            sw.Write_Wobj(operations.Select(op => op.WorkObject).Where(wobj => wobj != null).Distinct()
                .Select(ToWorkObjectInfo).ToList(), _ExportSettings);
            sw.Write_Zone(_ExportSettings);
            sw.Write_SpeedValue(speeds, _ExportSettings);
        }

        /// <summary>
        /// One part as a sub module (file) or as a sub routine of the main module.
        /// </summary>
        private void WritePart(StreamWriter sw, List<ExportBlock> part, Dictionary<string, string> keys, bool module)
        {
            if (module)
            {
                sw.Write_SubFileHead(_ruleLibrary, keys);
                WriteLines(sw, part.SelectMany(block => block.Targets));
            }
            sw.Write_SubProHead(_ruleLibrary, keys);
            WriteLines(sw, part.SelectMany(block => block.Lines));
            sw.Write_ProEnd(_ruleLibrary, keys);
            if (module)
            {
                sw.Write_FileEnd(_ruleLibrary, keys);
            }
        }

        private void WriteLines(StreamWriter sw, IEnumerable<string> lines)
        {
            foreach (string line in lines)
            {
                sw.WriteLine(_ExportSettings.exportBaseAtts.strLineSpace + line);
            }
        }

        /// <summary>
        /// The steps of one operation: its start (force lines and start event), one per node, and
        /// its end.
        /// </summary>
        private List<ExportBlock> BuildBlocks(OperationData operation, List<Speedinfo> speeds)
        {
            ExportUserDefinedAtts user = _ExportSettings.exportUserDefinedAtts;
            string tool = operation.ToolData != null ? operation.ToolData.Name : "tool0";
            string wobj = operation.WorkObject != null ? operation.WorkObject.Name : "wobj0";
            List<ExportBlock> blocks = new List<ExportBlock>();

            ExportBlock start = new ExportBlock();
            if (user.ForceControl)
            {
                start.Lines.AddRange(ExportHelper.CreateForceOprStartLines(_ruleLibrary));
            }
            start.Lines.AddRange(EventLines(operation.StartEventName));
            blocks.Add(start);

            foreach (RobotInstructionNode node in operation.RobotPath)
            {
                ExportBlock block = new ExportBlock();
                MoveInstAtts atts = new MoveInstAtts(SpeedName(node, speeds), user.Zone, tool, wobj);
                block.Lines.AddRange(node.CreateNonMoveInstructionLines(_ruleLibrary));
                block.Lines.AddRange(node.CreateMoveInstuctionLines(_ruleLibrary, operation, atts));
                if (user.ExportTarget)
                {
                    block.Targets.AddRange(node.CreateTargetDefLines(_ruleLibrary, operation));
                }
                blocks.Add(block);
            }

            ExportBlock end = new ExportBlock();
            end.Lines.AddRange(EventLines(operation.EndEventName));
            if (user.ForceControl)
            {
                end.Lines.AddRange(ExportHelper.CreateForceOprEndLines(_ruleLibrary));
            }
            blocks.Add(end);
            return blocks;
        }

        /// <summary>
        /// Groups the operations' steps into parts as Max and MaxType say; one part when Max is 0.
        /// </summary>
        private List<List<ExportBlock>> SplitParts(List<List<ExportBlock>> operations)
        {
            ExportUserDefinedAtts user = _ExportSettings.exportUserDefinedAtts;
            List<List<ExportBlock>> parts = new List<List<ExportBlock>> { new List<ExportBlock>() };
            int count = 0;
            foreach (List<ExportBlock> operation in operations)
            {
                if (user.MaxType == 1)
                {
                    if (user.Max > 0 && count == user.Max)
                    {
                        parts.Add(new List<ExportBlock>());
                        count = 0;
                    }
                    parts.Last().AddRange(operation);
                    count++;
                    continue;
                }
                foreach (ExportBlock block in operation)
                {
                    if (user.Max > 0 && count > 0 && count + block.Lines.Count > user.Max)
                    {
                        parts.Add(new List<ExportBlock>());
                        count = 0;
                    }
                    parts.Last().Add(block);
                    count += block.Lines.Count;
                }
            }
            return parts;
        }

        /// <summary>
        /// The speed a move uses: the user's speed when UseSpeed is set or the node has none, else
        /// the node's; a move with neither takes its feed under the default name (numbered from
        /// the second feed on). Speeds that are not system speeds are collected for declaration.
        /// </summary>
        private string SpeedName(RobotInstructionNode node, List<Speedinfo> speeds)
        {
            ExportUserDefinedAtts user = _ExportSettings.exportUserDefinedAtts;
            Speedinfo speed = node.SpeedInfo;
            if ((user.UseSpeed || speed == null) && user.Speed != null)
            {
                speed = user.Speed;
            }
            if (speed == null && node.SpeedName == null)
            {
                string name = _ExportSettings.exportBaseAtts._strdefaultSpeed;
                List<Speedinfo> feeds = speeds.FindAll(item => item.Name.StartsWith(name));
                // Reorientation at 500 degrees/s, as in the system speeds.
                speed = feeds.Find(item => item.TCP == node.Speed) ?? new Speedinfo(feeds.Count == 0 ? name : name + "_" + (feeds.Count + 1), node.Speed, 500);
            }
            if (speed == null)
            {
                return node.SpeedName;
            }
            if (!speed.isSystem && !speeds.Exists(item => item.Name == speed.Name))
            {
                speeds.Add(speed);
            }
            return speed.Name;
        }

        /// <summary>
        /// The lines of an event rule of the template, with its values left empty.
        /// </summary>
        private IEnumerable<string> EventLines(string eventName)
        {
            ExportRule rule = string.IsNullOrEmpty(eventName) ? null : _ruleLibrary.SearchUDERules(eventName);
            if (rule == null)
            {
                return Enumerable.Empty<string>();
            }
            UDE ude = new UDE(eventName, string.Empty, null);
            return rule._UDEinstructions.Select(instruction => instruction._udeparas
                .Aggregate(instruction._Instruction, (text, para) => text.Replace(para._paraStr, ude.getValue(para._behavior))));
        }

        /// <summary>
        /// A work object as RAPID wobjdata (mm).
        /// </summary>
        private static WorkObjectInfo ToWorkObjectInfo(RsWorkObject wobj)
        {
            return new WorkObjectInfo()
            {
                Name = wobj.Name,
                RobotHold = wobj.RobotHold,
                UserFrameProgrammed = wobj.UserFrameProgrammed,
                MechanicalUnit = wobj.UserFrameMechanicalUnit ?? string.Empty,
                UserFramePos = wobj.UserFrame.Matrix.Translation * 1000,
                UserFrameRotate = wobj.UserFrame.Matrix.Quaternion,
                ObjectFramePos = wobj.ObjectFrame.Matrix.Translation * 1000,
                ObjectFrameRotate = wobj.ObjectFrame.Matrix.Quaternion
            };
        }
    }
}
