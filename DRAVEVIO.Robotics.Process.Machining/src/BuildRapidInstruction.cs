/*
 * Turns robot instruction nodes into lines of robot program text by filling the templates of
 * export rules taken from an ExportRuleLibrary. SearchRuleByMotionType picks a rule from the
 * node's motion type and process phase. CreateMoveInstuctionLines fills each of that rule's
 * instructions through CreateMoveInstrucionLine, which substitutes move parameters, UDE attribute
 * values and whole UDE actions for their %placeholders. CreateNonMoveInstructionLines writes, as
 * separate lines, only the UDE actions the move rule does not already hold inline, so an action is
 * not written both ways. CreateTargetDefLines writes declaration lines for each of the node's
 * targets.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using System.Runtime.ConstrainedExecution;
using System.Diagnostics;
using DRAVEVIO.Robotics.Process.Motion;
using System.IO.Ports;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Extension methods with no fields of their own, so each result depends only on the node or
    /// target and the rule library passed in.
    /// </summary>
    public static class BuildRapidInstruction
    {
        #region non move lines
        /// <summary>
        /// Returns the separate lines for the node's UDE actions. The list is empty when the node
        /// has no UDEs or none of them has a UDE rule.
        /// </summary>
        public static List<String> CreateNonMoveInstructionLines(this RobotInstructionNode inst, ExportRuleLibrary _ruleLibrary)
        {
            List<String> instructionTextList = new List<string>();
            // The move rule is looked up only to find which actions its templates already carry
            // inline.
            ExportRule rule = inst.SearchRuleByMotionType(_ruleLibrary);

            if ((inst.UDElist != null) && (inst.UDElist.Count != 0))
            {
                foreach (UDE u in inst.UDElist)
                {
                    // Matches the action name as a whole word right after %, so a shorter name
                    // does not match inside a longer one. For example, %SetDo does not match
                    // %SetDoTool.
                    var regex = new Regex(@"%\b" + u._UDEbehavior + @"\b");//处理旧模型的对动作名匹配不精准问题
                    // Actions already embedded in the move line are written by
                    // CreateMoveInstrucionLine, so they are skipped here to keep them from
                    // appearing twice.
                    if (rule != null && rule._instructions.Any(item => regex.IsMatch(item._Instruction)))
                    {
                        // rule has setDo tool
                        continue;
                    }
                    ExportRule udeRule = _ruleLibrary.SearchUDERules(u._UDEbehavior);

                    // An action with no UDE rule produces no lines.
                    if (null == udeRule)
                        continue;
                    foreach (ExportInstruction i in udeRule._UDEinstructions)
                    {
                        string t = i._Instruction;
                        foreach (InstructionPara para in i._udeparas)
                        {
                            // Every occurrence of the parameter token is replaced with this UDE's
                            // value for that behavior.
                            t = t.Replace(para._paraStr, ExportHelper.getValue(u, para._behavior));
                        }
                        // Each template line of the UDE rule becomes its own output line, in rule
                        // order.
                        instructionTextList.Add(t);
                    }
                }
            }
            return instructionTextList;
        }
        #endregion

        /// <summary>
        /// Create instruction lines for a input robotinstructionnode;  without UDE，只基于规则。
        /// </summary>
        /// <param name="node">robot instructionnode</param>
        /// <param name="_ruleLibrary">instuctiuon rule lib</param>
        /// <param name="operationData">The data of the operation that is exporting.</param>
        /// <returns>if the instruction founds no rule, return an empty list.</returns>
        public static List<String> CreateMoveInstuctionLines(this RobotInstructionNode node, ExportRuleLibrary _ruleLibrary, OperationData operationData, MoveInstAtts moveInstAtts)
        {
            List<String> instructionTextList = new List<string>();
            // Gives one output line per template instruction of the rule, in rule order. A node
            // whose motion type finds no rule gives an empty list.
            ExportRule rule = node.SearchRuleByMotionType(_ruleLibrary);
            if (rule != null)
                rule._instructions.ForEach(Instruction => instructionTextList.Add(CreateMoveInstrucionLine(node, _ruleLibrary, operationData, moveInstAtts, Instruction)));
            return instructionTextList;
        }

        /// <summary>
        /// create instruction line for a UDE Instruction by the Regular Espression
        /// </summary>
        /// <param name="node"></param>
        /// <param name="_ruleLibrary"></param>
        /// <param name="Instruction"></param>
        /// <returns></returns>
        private static string CreateMoveInstrucionLine(this RobotInstructionNode node, ExportRuleLibrary _ruleLibrary, OperationData operationData, MoveInstAtts settings, ExportInstruction Instruction)//根据规则替换相应参数；返回规则替换后的一行exportmove
        {
            // The order of substitution matters. Move parameters go first, then node-level UDE
            // attributes, then whole UDE actions. Only after that does the cleanup erase any
            // %token still left. Cleaning earlier would delete placeholders before they are
            // filled.
            String outputLine = Instruction._Instruction;
            // Plain string replacement, so every occurrence of the parameter token in the template
            // is replaced with the formatted move value.
            foreach (InstructionPara para in Instruction._paras)
                outputLine = outputLine.Replace(para._paraStr, WriteRapidFiles.FormatMovecode(node, para._paraStr, settings));

            // These UDE parameters are filled from the node's UDE attribute list rather than from
            // any single UDE.
            foreach (InstructionPara para in Instruction._udeparas)
                outputLine = outputLine.Replace(para._paraStr, ExportHelper.getValue(node.UDEAttList, para._behavior));

            if ((node.UDElist != null))
            {
                foreach (UDE u in node.UDElist)
                {
                    string udeLine = String.Empty;
                    //get the Instruction, and replace the para
                    ExportRule udeRule = _ruleLibrary.SearchUDERules(u._UDEbehavior);
                    // An action without a UDE rule leaves its %placeholder in the line for the
                    // cleanup below to remove.
                    if (null == udeRule)
                        continue;
                    // All template lines of the action's rule are concatenated without separators,
                    // because they are spliced into a single output line.
                    foreach (ExportInstruction i in udeRule._UDEinstructions)//一行一行
                    {
                        string outputudeLine = i._Instruction;

                        foreach (InstructionPara para in i._udeparas)
                        {
                            outputudeLine = outputudeLine.Replace(para._paraStr, ExportHelper.getValue(u, para._behavior));
                            //para的值
                        }
                        udeLine += outputudeLine;

                    }
                    //replace the %behavior% with the line
                    string ss = u._UDEbehavior;//behavior
                    // Each whole-word %behavior placeholder becomes a space followed by the action
                    // text. If the action's rule has no instructions, the placeholder becomes a
                    // lone space.
                    outputLine = Regex.Replace(outputLine, @"%\b" + ss + @"\b", " " + udeLine);
                }
            }
            // Removes each remaining % together with the run of characters after it that are not
            // %, whitespace or punctuation. For example, "MoveL %pos, %speed;" with nothing filled
            // becomes "MoveL , ;".
            outputLine = Regex.Replace(outputLine, @"%[^% \s \p{P}]+", "");//清理% 及前面的不用字符

            return outputLine;
        }

        /// <summary>
        /// search a rule by a move isntructionNode
        /// </summary>
        /// <param name="node"></param>
        /// <param name="_ruleLibrary"></param>
        /// <returns></returns>
        private static ExportRule SearchRuleByMotionType(this RobotInstructionNode node, ExportRuleLibrary _ruleLibrary)
        {
            //call this function right after export acc to the relative type in inctructions
            ExportRule rule = null;
            // Joint, Linear and Circular moves first try the rule for their process phase:
            // process, approach or depart, each at start, via or end. They fall back to the
            // generic rule of their motion type when the phase rule is missing or the phase is
            // none of these nine.
            switch (node.MotionType)
            {
                case MoveType.Joint:
                    if (node.ProcessType == ProcessType.ProcStart)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSSTARTRAPID);
                    else if (node.ProcessType == ProcessType.ProcVia)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSVIARAPID);
                    else if (node.ProcessType == ProcessType.ProcEnd)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSENDRAPID);
                    else if (node.ProcessType == ProcessType.ApproachStart)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROSTARTRAPID);
                    else if (node.ProcessType == ProcessType.ApproachVia)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROVIARAPID);
                    else if (node.ProcessType == ProcessType.ApproachEnd)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROENDRAPID);
                    else if (node.ProcessType == ProcessType.DepartStart)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTSTARTRAPID);
                    else if (node.ProcessType == ProcessType.DepartVia)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTVIARAPID);
                    else if (node.ProcessType == ProcessType.DepartEnd)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTENDRAPID);
                    if (rule == null)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.RAPID);
                    break;

                case MoveType.AbsJoint:
                    // Absolute-joint moves ignore the process phase. The rule is still null at
                    // this point, so lookup always goes to the ABSJ rule.
                    if (rule == null)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.ABSJ);
                    break;

                case MoveType.Linear:
                    if (node.ProcessType == ProcessType.ProcStart)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSSTARTLINEAR);
                    else if (node.ProcessType == ProcessType.ProcVia)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSVIALINEAR);
                    else if (node.ProcessType == ProcessType.ProcEnd)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSENDLINEAR);
                    else if (node.ProcessType == ProcessType.ApproachStart)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROSTARTLINEAR);
                    else if (node.ProcessType == ProcessType.ApproachVia)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROVIALINEAR);
                    else if (node.ProcessType == ProcessType.ApproachEnd)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROENDLINEAR);
                    else if (node.ProcessType == ProcessType.DepartStart)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTSTARTLINEAR);
                    else if (node.ProcessType == ProcessType.DepartVia)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTVIALINEAR);
                    else if (node.ProcessType == ProcessType.DepartEnd)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTENDLINEAR);
                    if (rule == null)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.LINEAR);
                    break;

                case MoveType.Circular:
                    if (node.ProcessType == ProcessType.ProcStart)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSSTARTARC);
                    else if (node.ProcessType == ProcessType.ProcVia)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSVIAARC);
                    else if (node.ProcessType == ProcessType.ProcEnd)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.PROCESSENDARC);
                    else if (node.ProcessType == ProcessType.ApproachStart)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROSTARTARC);
                    else if (node.ProcessType == ProcessType.ApproachVia)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROVIAARC);
                    else if (node.ProcessType == ProcessType.ApproachEnd)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.APPROENDARC);
                    else if (node.ProcessType == ProcessType.DepartStart)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTSTARTARC);
                    else if (node.ProcessType == ProcessType.DepartVia)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTVIAARC);
                    else if (node.ProcessType == ProcessType.DepartEnd)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.DEPARTENDARC);
                    if (rule == null)
                        rule = _ruleLibrary.SearchRules(e_CNCBehavior.ARC);
                    break;
            }

            // Null for any motion type outside the four cases, and also when even the fallback
            // rule is missing.
            return rule;
        }

        /// <summary>
        /// Create instruction line for a target by a  robotinstructionnode acc to robot program name
        /// </summary>
        /// <param name="inst"></param>
        /// <param name="_ruleLibrary"></param>
        /// <param name="operationData"></param>
        /// <returns></returns>
        public static List<String> CreateTargetDefLines(this RobotInstructionNode inst, ExportRuleLibrary _ruleLibrary, OperationData operationData)
        {
            List<String> targetDefList = new List<string>();
            // Absolute-joint nodes use the joint-value declaration rule; all other nodes use the
            // target declaration rule.
            ExportRule targetRule = null;
            //get the rule
            if (inst.MotionType == MoveType.AbsJoint)
            {
                targetRule = _ruleLibrary.SearchRules(e_CNCBehavior.ABSJTARGETDEF);
            }
            else
            {
                targetRule = _ruleLibrary.SearchRules(e_CNCBehavior.TARGETDEF);
            }
            List<RobotTarget> targetlist = inst.Targets;
            // The output holds one line per target per template instruction, grouped by target.
            // With no rule it is empty even when the node has targets.
            foreach (RobotTarget t in targetlist)
            {
                if (targetRule != null)
                    targetRule._instructions.ForEach(Instruction => targetDefList.Add(t.CreateTargetDefLine(_ruleLibrary, Instruction, operationData.ExportName)));
            }
            return targetDefList;

        }

        private static string CreateTargetDefLine(this RobotTarget target, ExportRuleLibrary _ruleLibrary, ExportInstruction Instruction, String operationName)
        {
            String defLine = Instruction._Instruction;

            foreach (InstructionPara para in Instruction._paras)
            {
                // The branch follows the motion type of the instruction that owns the target, not
                // the rule. A target is written as joint values only when its own instruction is
                // an absolute-joint move.
                if (target.Instruction.MotionType == MoveType.AbsJoint)
                {
                    defLine = defLine.Replace(para._paraStr, WriteRapidFiles.FormateTargetIntoJoints(target, para._paraStr, operationName));
                }
                else
                {
                    defLine = defLine.Replace(para._paraStr, WriteRapidFiles.FormateTargetDefcode(target, para._paraStr, operationName, 1));
                }
            }
            return defLine;
        }
    }
}
