/*
 * Reads G-code text files and turns lines into CL records by matching their words against a loaded
 * rule library. UpdateCNCRuleLibrary must run first, since PreProcess and ParseLine both read
 * _ruleLibrary. PreProcess scans a whole file for TCP mode, axis names and work offsets, and its
 * axis list sets the flag Parse passes to GCStateData. Parse walks the lines and hands each to
 * ParseLine, which strips comments, splits the line into letter-number words and applies matching
 * rules to the shared GCStateData; Parse then asks that state for a CL record. Character ranges of
 * applied words are kept per line in LineIndexRange, and unmatched or rejected words become
 * warnings and errors.
 */
using DRAVEVIO.Robotics.Math;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class GCodeParser : CNCCodeParser
    {
        /// <summary>
        /// Collects the character ranges for the line being parsed; Parse replaces it before each
        /// ParseLine call, and ParseLine appends each range reported by an applied rule.
        /// </summary>
        private IndexRangeCollection _curIndexRangeCollection;
        /// <summary>
        /// Maps 1-based line numbers to their ranges; only lines with at least one range get an
        /// entry, and each Parse call starts a new dictionary.
        /// </summary>
        private Dictionary<int, IndexRangeCollection> _LineIndexRange;
        /// <summary>
        /// Static, so one list is shared by every parser instance.
        /// </summary>
        private static List<ToolHeightCompItem> _toolHeightCompList;

        public Dictionary<int, IndexRangeCollection> LineIndexRange => _LineIndexRange;

        /// <summary>
        /// Matches the first comment marker (percent sign, semicolon or opening parenthesis) with
        /// the whitespace before it; Split with a count of 2 and taking [0] keeps only the code
        /// before it, so "G1 X5 (cut)" becomes "G1 X5".
        /// </summary>
        private Regex   _commentRegex = new Regex(@"\s*[%;(]", RegexOptions.Compiled);
        /// <summary>
        /// Matches one word: a letter, an optional sign and a number with an optional decimal point
        /// or leading dot, not followed by another dot or digit; "G01 X10.5Y-2" gives G 01, X 10.5
        /// and Y -2.
        /// </summary>
        private Regex    _gcodeRegex = new Regex(@"(?<key>[a-zA-Z])(?<value>[\+-]?(?:\d+\.?\d*|\.\d+))(?=[^\.\d]|$)", RegexOptions.Compiled);

        private GcodeRuleLibrary _ruleLibrary = null;
        /// <summary>
        /// Replaced by each PreProcess call; until then its axis list is empty.
        /// </summary>
        private GcodeDigest _digest = new GcodeDigest();
        public GCodeParser()
        {
            // Six work offset slots, index 0 to 5, matching the SubCoord0 to SubCoord5 behavior
            // range; slot 0 starts as used.
            _listSubCoordSys.Clear();
            _listSubCoordSys.Add(new double[] { 0, 0, 0 });
            _listSubCoordSys.Add(new double[] { 0, 0, 0 });
            _listSubCoordSys.Add(new double[] { 0, 0, 0 });
            _listSubCoordSys.Add(new double[] { 0, 0, 0 });
            _listSubCoordSys.Add(new double[] { 0, 0, 0 });
            _listSubCoordSys.Add(new double[] { 0, 0, 0 });
            _listUsedSubCoordIndex.Add(0);
        }
        public static List<ToolHeightCompItem> ToolHeightCompList
        {
            get => _toolHeightCompList;
            set => _toolHeightCompList = value;
        }

        /// <summary>
        /// Returns the value of the first list item with the given number, and 0 when the list is
        /// unset or holds no such number.
        /// </summary>
        public static double GetToolHeightCompByNumber(int number)
        {
            if (ToolHeightCompList != null)
            {
                var item = ToolHeightCompList.Find(delegate (ToolHeightCompItem compItem) { return compItem.Number == number; });
                return item != null ? item.Value : 0;
            }
            else
            {
                return 0;
            }

        }

        /// <summary>
        /// With bCreateNew the builder's library is used directly; otherwise the GcodeRuleLibrary
        /// constructor builds one and deep-copies its rules. On failure the library is set to null
        /// before the exception is rethrown, so later parsing has no library.
        /// </summary>
        public override void UpdateCNCRuleLibrary(string strPath, string strFileName, bool bCreateNew)
        {
            try
            {
                if (bCreateNew)
                    _ruleLibrary = GcodeRuleLibraryBuilder.BuildInitLibrary(strPath, strFileName);
                else
                    _ruleLibrary = new GcodeRuleLibrary(strPath, strFileName);
            }
            catch (Exception ex)
            {
                _ruleLibrary = null;
                throw ex;
            }
        }

        /// <summary>
        /// Scans a file once, changing no parser state but _digest, and records whether a TCP mode
        /// code appears, up to two distinct axis letters and the work offset indexes used. A
        /// missing file or any exception returns the digest as collected so far; this includes a
        /// library with no sub-coordinate rules, where subCoordList[0] throws.
        /// </summary>
        public GcodeDigest PreProcess(string filename)
        {
            _digest = new GcodeDigest();
            try
            {
                if (!File.Exists(filename))
                {
                    return _digest;
                }
                using (StreamReader sr = new StreamReader(filename))
                {
                    var ruleTcpMode = _ruleLibrary.GetTCPModeRule();
                    var kin5AxisNameRule =  _ruleLibrary.GetKin5AxisNameRule();
                    var subCoordList = _ruleLibrary.GetSubCoordRules();
                    var subCoordValueList = new List<string>();
                    foreach (var rule in subCoordList)
                    {
                        subCoordValueList.Add(Convert.ToString(rule._keynumber));
                    }
                    Regex ruleTcpModeRegex = null;
                    if (ruleTcpMode != null)
                        ruleTcpModeRegex = new Regex((ruleTcpMode._keyWord + ruleTcpMode._keynumber).Replace(".", @"\."), RegexOptions.Compiled);
                    // The rule keyword is used as a character class, so each of its letters counts
                    // as an axis name; the word must follow whitespace, so in "G1 X1 A30 B-5" it
                    // finds A and B.
                    Regex axisNamesRegex = kin5AxisNameRule == null ? null : new Regex(string.Format(@"\s+([{0}][\+-]?\d*\.?\d+)", kin5AxisNameRule._keyWord), RegexOptions.Compiled);
                    // All offset codes are matched with the first rule's keyword and an
                    // alternation of the rules' numbers, such as G(54|55) for two rules numbered
                    // 54 and 55.
                    Regex subCoordRegex = new Regex(string.Format(@"{0}({1})", subCoordList[0]._keyWord, string.Join("|", subCoordValueList)), RegexOptions.Compiled);
                    while (!sr.EndOfStream)
                    {
                        // Only the code before a comment marker is read.
                        var line = _commentRegex.Split(sr.ReadLine(), 2)[0];
                        // Once TCP mode is found, later lines are not tested for it.
                        if (!_digest.TcpMode && ruleTcpModeRegex != null)
                        {
                            if(ruleTcpModeRegex.IsMatch(line))
                                _digest.TcpMode = true;
                        }
                        // Axis collection stops for the rest of the file once two distinct letters
                        // have been seen; the break below only ends the current line's matches.
                        if (_digest.AxisList.Count < 2 && axisNamesRegex != null)
                        {
                            var matchAxisNames = axisNamesRegex.Matches(line);
                            foreach (Match match in matchAxisNames)
                            {
                                // The char is stored in the int list as its character code.
                                char axisName = match.Groups[1].Captures[0].Value[0];
                                if (!_digest.AxisList.Contains(axisName))
                                {
                                    _digest.AxisList.Add(axisName);
                                    if (_digest.AxisList.Count >= 2)
                                        break;
                                }
                            }
                        }
                       
                        var matchSubCoords = subCoordRegex.Matches(line);
                        foreach (Match match in matchSubCoords)
                        {
                            // The matched text is parsed and compared with each rule's number as a
                            // decimal, so the first rule with that number supplies the behavior.
                            decimal number = decimal.Parse(match.Groups[1].Captures[0].Value, CultureInfo.InvariantCulture);
                            foreach (var rule in subCoordList)
                            {
                                if (rule._keynumber == number)
                                {
                                    // Maps the rule behavior to a zero-based offset index; this
                                    // assumes the SubCoord0 behavior has the value 22.
                                    int index = (int)rule._behavior - 22;
                                    if (!_digest.SubCoords.Contains(index))
                                    {
                                        _digest.SubCoords.Add(index);                                    
                                    }
                                    break;
                                }
                            }
                            
                        }

                    }
                }
                // Sorting by character code gives alphabetical order, so B then A becomes A, B.
                _digest.AxisList.Sort();
            }
            catch (Exception)
            {
            }
            return _digest;
        }
        
        /// <summary>
        /// Reads the whole file and returns one CL record per line that yields one; line numbers
        /// are 1-based and count blank lines. Progress runs from 0 to 88; an exception stops
        /// parsing, is logged as an error on the current line, and the records made so far are
        /// returned.
        /// </summary>
        public override List<CLBaseInfo> Parse(string strFileName)
        {
            string[] lines = File.ReadAllLines(strFileName);
            int lineindex = 0;
            _LineIndexRange = new Dictionary<int, IndexRangeCollection>();
            List<CLBaseInfo> resultList = new List<CLBaseInfo>();
            // The flag depends on PreProcess having found axis names, so PreProcess should run
            // before Parse.
            var gcMach = new GCStateData(_listSubCoordSys, _digest.AxisList.Count > 0);
            try
            {
                if (lines.Count() == 0)
                {
                    // An empty file reports the final progress value at once, since the loop does
                    // not run.
                    ReportProgress(88);
                }

                for (int i = 0; i < lines.Count();)
                {
                    lineindex++;
                    string line = lines[i];
                    // Blank lines are shown with no ranges and skip parsing and progress
                    // reporting.
                    if (line.Length == 0)
                    {
                        ShowLineText(line, null);
                        i++;
                        continue;
                    }
                    // Must be created before ParseLine, which adds this line's ranges to it.
                    _curIndexRangeCollection = new IndexRangeCollection();

                    gcMach.UDElist.Clear();// 每一行的UDE都需要清空 2018-01-10
                    gcMach.UDEAttList.Clear();

                    ParseLine(lineindex, line, ref gcMach);
                    if (_curIndexRangeCollection.Count > 0)
                    {
                        _LineIndexRange.Add(lineindex, _curIndexRangeCollection);
                    }
                    ShowLineText(line, _curIndexRangeCollection);
                    // Runs after the line's words are applied and before Execute, which builds the
                    // record from the updated state.
                    gcMach.UpdateNoModalState();
                    if (gcMach.SkipFlag)    // when only /(<<skipStart and skipEnd coming also including skipStart/END>> AS A PAIR code blocks in a line) has been parsed, skip this line WITHOUT AddErrorText() or others
                    {
                        i++;
                        continue;
                    }

                    CLBaseInfo clInfo = gcMach.Execute();
                    if (clInfo != null)
                    {
                        // The first nonzero feed becomes the default feed rate; it is only set
                        // while the default is still 0.
                        if (clInfo.Feed != 0 && _defaultFeedRate == 0)
                        {
                            _defaultFeedRate = clInfo.Feed;
                        }
                        // Passes the index this record will take in the list, since it is added
                        // just after.
                        CheckLeadingCircularMove(clInfo, resultList.Count, lineindex);
                        resultList.Add(clInfo);
                    }

                    i++;
                    // Scales lines done to 0-88; after 50 of 200 lines this reports 22.
                    double step = ((double)(i) / (double)lines.Count()) * (88);
                    ReportProgress((int)step);
                }
            }
            catch (Exception ex)
            {
                AddErrorText(lineindex, new List<string>() { ex.Message });
            }
            return resultList;
        }

        /// <summary>
        /// Splits a line into letter-number words in order and returns their count. StartIndex and
        /// LastIndex are inclusive character positions, so in "G01 X10.5" G spans 0 to 2 and X
        /// spans 4 to 8. 65535m marks a word with no value, and ParseLine's warnings print such
        /// words by letter only.
        /// </summary>
        public int ExtructKeyWordFromLine(string line, out CCArrayList<StructKeyword> keywordList)
        {

            keywordList = new CCArrayList<StructKeyword>();
            StringBuilder lineMod = new StringBuilder(line);

            MatchCollection normalMatches = _gcodeRegex.Matches(line);

            foreach (Match match in normalMatches)
            {
                StructKeyword item = new StructKeyword();
                item.Key = char.Parse(match.Groups[1].Captures[0].Value);
                Group keyValue = match.Groups["value"];
                if (keyValue != null && keyValue.Captures[0].Value.Length > 0)
                    item.Decimal = decimal.Parse(keyValue.Captures[0].Value, CultureInfo.InvariantCulture);
                else
                    item.Decimal = 65535m;
                item.StartIndex = match.Index;
                item.LastIndex = match.Index + match.Length - 1;
                keywordList.Add(item);
            }

            return keywordList.Count(); ;
        }



        /// <summary>
        /// Applies each rule that matches the line's words to gcMach, in library order, then
        /// reports what is left. A line with no words returns with no message; when no rule gets
        /// past the gate, all words form one warning, otherwise rejected words become errors and
        /// remaining words become warnings.
        /// </summary>
        private void ParseLine(int lineNo, string line, ref GCStateData gcMach)
        {
            bool bParseError = true;
            gcMach.PrepareNext();

            // Only the code before a comment marker is parsed.
            line = _commentRegex.Split(line, 2)[0];
            CCArrayList<StructKeyword> tempKeywordList = null;
            var intCount = ExtructKeyWordFromLine(line, out tempKeywordList);
            if (intCount <= 0)
            {
                return;
            }
            List<StructKeyword> errorKeywordList = new List<StructKeyword>();
            for (int i = 0; i < tempKeywordList.Count; i++)
            {
                // Only the first N word is removed, so the block number is never reported as an
                // unmatched word.
                if (tempKeywordList[i].Key == 'N')
                {
                    tempKeywordList.RemoveAt(i);
                    break;
                }
            }
            // keywordIndex is a rule index, not a word index: each pass asks searchNextRule for
            // the next rule after the previous one that matches the remaining words, and -1 ends
            // the loop.
            int keywordIndex = -1;
            while (keywordIndex < _ruleLibrary._rules.Count)
            {
                RuleStatus status     = RuleStatus.None;
                keywordIndex++;
                keywordIndex     = GcodeRuleLibraryToolkit.searchNextRule(tempKeywordList, _ruleLibrary, keywordIndex, out status);
                if (keywordIndex == -1)
                {
                    break;
                }

                // When a rule matched only through attributes, a motion rule is kept only if it
                // fits the modal motion mode: after G02, a line holding just X5 Y5 I1 goes to the
                // CW arc rule alone, and with no motion mode set no motion rule is taken. Skipped
                // rules leave bParseError unchanged.
                GcodeRule newRule = _ruleLibrary._rules[keywordIndex];
                //Set Template Parser whether skip some special codes that not to be solved
                if(status == RuleStatus.Attribute && newRule._acceptType == e_acceptType.KeyWordOrAtts)
                {
                    if (gcMach.GetMotionMode == NC_MoveType.None)
                    {
                        if (newRule._behavior == e_CNCBehavior.RAPID || newRule._behavior == e_CNCBehavior.LINEAR || newRule._behavior == e_CNCBehavior.CW_ARC || newRule._behavior == e_CNCBehavior.CCW_ARC)
                        {
                            continue;
                        }
                    }
                    if(gcMach.GetMotionMode == NC_MoveType.Linear)
                    {
                        if (newRule._behavior != e_CNCBehavior.LINEAR)
                            continue;
                    }
                    if (gcMach.GetMotionMode == NC_MoveType.CCW_Arc)
                    {
                        if (newRule._behavior != e_CNCBehavior.CCW_ARC)
                            continue;
                    }
                    if (gcMach.GetMotionMode == NC_MoveType.CW_Arc)
                    {
                        if (newRule._behavior != e_CNCBehavior.CW_ARC)
                            continue;
                    }
                }
                // Set once any rule passes the gate, even if ApplyRule then rejects it, which
                // switches the reporting at the end from the single warning to errors and leftover
                // warnings.
                bParseError = false;
                IndexRangeCollection outIndexRangeCollection = new IndexRangeCollection();

                //Apply Matched Rules To Line
                if (GcodeRuleLibraryToolkit.ApplyRule(ref tempKeywordList, _ruleLibrary._rules[keywordIndex], ref gcMach, ref outIndexRangeCollection, ref errorKeywordList))
                {
                    var behavior = _ruleLibrary._rules[keywordIndex]._behavior;
                    // A successfully applied work offset rule marks its zero-based offset index as
                    // used.
                    if (behavior >= e_CNCBehavior.SubCoord0 && behavior <= e_CNCBehavior.SubCoord5)
                    {
                        UpdateSubCoordIndexList((int)behavior - (int)e_CNCBehavior.SubCoord0);
                    }
                    for (int i = 0; i < outIndexRangeCollection.Count; i++)
                    {
                        _curIndexRangeCollection.Add(outIndexRangeCollection[i]);
                    }
                }
            };
            //End of line parser
            if (true == bParseError) // just when none keyword in the template match any code in GCode line
            {
                // Coordinate and arc-center letters are listed without values and other words with
                // their parsed value, so "X10 M99" gives "X M99 "; decimal parsing drops leading
                // zeros, so G01 prints as G1.
                List<string> outwarntext = new List<string>();
                string warntest = string.Empty;
                int iCountWarn = 0;
                for (int i = 0; i < tempKeywordList.Count; i++)
                {
                    if (tempKeywordList[i].Decimal == 65535m)
                    {
                        warntest = warntest + tempKeywordList[i].Key + " ";
                    }
                    else
                    {
                        switch (tempKeywordList[i].Key)
                        {
                            case 'X':
                            case 'Y':
                            case 'Z':
                            case 'I':
                            case 'J':
                            case 'K':
                            case 'A':
                            case 'B':
                            case 'C':
                                warntest = warntest + tempKeywordList[i].Key + " ";
                                break;
                            default:// NO I J K X Y etc., and at the same time some key words not in the pre parser template 
                                warntest = warntest + tempKeywordList[i].Key + tempKeywordList[i].Decimal.ToString() + " ";
                                break;
                        }
                    }

                    iCountWarn = iCountWarn + tempKeywordList[i].Key;
                };
                outwarntext.Add(warntest);
                AddWarningText(lineNo, outwarntext);
            }
            else
            {
                // Words the rules rejected are errors.
                if (errorKeywordList.Count > 0)
                {
                    List<string> errortext = new List<string>();
                    foreach (var it in errorKeywordList)
                    {
                        errortext.Add(it.Key + it.Decimal.ToString());
                    }
                    AddErrorText(lineNo, errortext);
                }

                // Words still left in tempKeywordList after the rules ran are warned with their
                // values.
                if (tempKeywordList.Count > 0)
                {
                    List<string> warntext = new List<string>();
                    for (int i = 0; i < tempKeywordList.Count; i++)
                    {
                        if (tempKeywordList[i].Decimal == 65535m)
                            warntext.Add(tempKeywordList[i].Key.ToString());
                        else
                            warntext.Add(tempKeywordList[i].Key + tempKeywordList[i].Decimal.ToString());
                    }
                    AddWarningText(lineNo, warntext);
                }
            }
        }

        /// <summary>
        /// Keeps the used offset list free of duplicates and sorted; with [0] and index 2 it
        /// becomes [0, 2].
        /// </summary>
        private void UpdateSubCoordIndexList(int index)
        {
            if (!_listUsedSubCoordIndex.Contains(index))
            {
                _listUsedSubCoordIndex.Add(index);
                _listUsedSubCoordIndex.Sort();
            }
        }

    }
}
