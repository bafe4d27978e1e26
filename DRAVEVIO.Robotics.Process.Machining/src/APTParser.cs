/*
 * Reads an APT-style cutter-location text file line by line and turns its motion statements into a
 * list of CLBaseInfo moves of linear, joint (rapid) or circular type. Parse drives the loop: lines
 * containing "$$" are only echoed, an END line stops reading, and every other line goes to
 * ParseLine. ParseLine tries a stand-alone modifier, then a keyword followed by a slash, and
 * otherwise reports the first word as a warning. ProcessStatement updates shared modal state
 * (position, direction, feed, tool number, rapid flag, pending circle) and returns a new move only
 * for GOTO or CIRCLE. A CIRCLE is completed by the next GOTO, after which TryFitCircle may merge
 * it with earlier arcs on the same circle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using DRAVEVIO.Robotics.Math;
using System.Text.RegularExpressions;
using System.Globalization;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class APTParser : CNCCodeParser
    {
        /// <summary>
        /// Besides being the starting unit, this is the only unit whose feed values are converted
        /// and stored by SetFeedRate.
        /// </summary>
        private const String DefaultFeedUnit = "MMPM";
        /// <summary>
        /// Matched only when the word stands alone on its line; RAPID sets the rapid flag, while
        /// END-OF-PATH is recognized but reaches the default case and changes nothing.
        /// </summary>
        private static readonly String[] Modifiers = { "RAPID", "END-OF-PATH" };
        /// <summary>
        /// LOAD does not shadow LOADTL: for "LOADTL/1" the regex alternation backtracks when LOAD
        /// is not followed by a slash and then tries LOADTL.
        /// </summary>
        private static readonly String[] Keywords = { "TOOL PATH", "LOAD", "LOADTL", "GOTO", "CIRCLE", "FEDRAT", "SPINDL", "MSYS"};
        /// <summary>
        /// Compared after trimming and upper-casing, by IsSpindleDirection.
        /// </summary>
        private static readonly String[] SpindleDirections = {"CLW", "CCLW"};
        /// <summary>
        /// Searched as substrings of the upper-cased FEDRAT parameter text.
        /// </summary>
        private static readonly String[] FeedUnits = { "MMPM" };

        //Regular Expressions
        private static readonly Regex ModifierRegex = CreateModifiersRegex();
        /// <summary>
        /// Group 1 is the keyword and group 2 is everything after the slash.
        /// </summary>
        private static readonly Regex KeywordRegex = CreateKeywordsRegex();
        /// <summary>
        /// Captures the leading run of letters, digits or underscores; it is used only to build the
        /// warning for an unrecognized line.
        /// </summary>
        private static readonly Regex FirstWordRegex = new Regex(@"^\s*([\d\w]+)\/?.*\s*$", RegexOptions.Compiled);
        /// <summary>
        /// Takes the first run of digits and dots; a sign is not captured.
        /// </summary>
        private static readonly Regex DecimalRegex = new Regex(@"([\d\.]+)", RegexOptions.Compiled);
        /// <summary>
        /// Takes the first run of digits, used for tool numbers.
        /// </summary>
        private static readonly Regex IntegerRegex = new Regex(@"(\d+)", RegexOptions.Compiled);
        private static readonly Regex ParamsRegex = new Regex(@"(?<key>\w*)(?<value>[\+\-, \.0-9]*)", RegexOptions.Compiled);

        /// <summary>
        /// Holds a spindle speed only when the SPINDL unit is RPM.
        /// </summary>
        private double _spindle = 0;
        /// <summary>
        /// Nine values taken from an MSYS statement; Init replaces them with zeros.
        /// </summary>
        private double[] _subCoordnates;
        /// <summary>
        /// ProcessStatement reads the last entry of this list for CIRCLE and for a GOTO that
        /// completes a circle, so it must be the list being built by Parse.
        /// </summary>
        private List<CLBaseInfo> _listCL = new List<CLBaseInfo>();
        //current state
        private bool _rapid = false;
        /// <summary>
        /// Stored as value / 60 for MMPM and copied into the Feed of every emitted move.
        /// </summary>
        private float _feedrate = 0f;
        /// <summary>
        /// Not reset by Init, so a unit set by FEDRAT stays in force for later FEDRAT lines without
        /// a unit.
        /// </summary>
        private String _feedUnit = DefaultFeedUnit;
        private bool _isSetSpindle = false;
        /// <summary>
        /// Modal: a GOTO with only three values keeps the previous direction, and after a CIRCLE
        /// this holds the circle center until the next GOTO.
        /// </summary>
        private Vector3 _position = Vector3.ZeroVector;
        private Vector3 _direction = Vector3.ZVector;
        /// <summary>
        /// True right after a CIRCLE, so that the next GOTO gives that arc its end point instead of
        /// adding a move.
        /// </summary>
        private bool _circleWaitingForGoto = false;
        private bool _newPath = false;
        /// <summary>
        /// Init sets 0, so the first emitted move of a parse gets a tool change to 0 unless LOAD or
        /// LOADTL set a number; -1 means no change is pending.
        /// </summary>
        private int _newToolNumber = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        public APTParser()
        {
            Init();
        }

        /// <summary>
        /// Init member variables
        /// </summary>
        private void Init()
        {
            _rapid = false;
            _feedrate = 0f;
            _isSetSpindle = false;
            _spindle = 0;
            _newPath = false;
            _newToolNumber = 0;
            _circleWaitingForGoto = false;
            // A fresh nine-value array, so MSYS values from a previous parse are dropped.
            _subCoordnates = new double[9];
            for (int i = 0; i < _subCoordnates.Length; i++)
                _subCoordnates[i] = 0;
        }

        /// <summary>
        /// Returns true when the line matched the modifier or keyword pattern, even if it produced
        /// no move; cl is non-null only for a CIRCLE or for a GOTO that does not complete a circle.
        /// Exceptions from parsing are reported as error text and leave the line unrecognized.
        /// </summary>
        public bool ParseLine(int lineNo, string line, out CLBaseInfo cl)
        {
            bool recognized = false;
            cl = null;

            try
            {
                Match match = ModifierRegex.Match(line);
                if (match.Success)
                {
                    string keyword = match.Groups[1].Captures[0].Value;
                    ProcessStatement(keyword, null);
                    recognized = true;
                }
                else
                {
                    match = KeywordRegex.Match(line);
                    if (match.Success)
                    {
                        string keyword = match.Groups[1].Captures[0].Value;
                        string param = match.Groups[2].Captures[0].Value;
                        cl = ProcessStatement(keyword, param);
                        recognized = true;
                    }
                    else
                    {
                        match = FirstWordRegex.Match(line);
                        if (match.Success)
                        {
                            // The line still counts as unrecognized; a blank line matches nothing
                            // here and yields no warning.
                            AddWarningText(lineNo, new List<string>() { match.Groups[1].Captures[0].Value });
                        }
                    }

                    // Clearing here makes RAPID apply only to the very next line: "RAPID", then a
                    // blank line, then "GOTO/1,2,3" gives a Linear move, not a Joint one.
                    _rapid = false;
                }
            }
            catch (Exception e)
            {
                // A failing statement drops any pending circle, so the next GOTO adds its own
                // move.
                if (_circleWaitingForGoto)
                    _circleWaitingForGoto = false;

                AddErrorText(lineNo, new List<string>() { e.Message });

            }
            return recognized;
        }
        public override List<CLBaseInfo> Parse(string filename)
        {
            // Init does not reset the feed unit, the position or the direction, so these carry
            // over from a previous Parse call.
            Init();
            string[] strall = File.ReadAllLines(filename);

            Regex regSubstract = new Regex("\\s*(\\${2})", RegexOptions.Compiled);
            Regex regEnd = new Regex(@"^\s*END\s*$", RegexOptions.Compiled);
            _listCL = new List<CLBaseInfo>();
            int nlinecounter = 0;
            // With no lines the loop never reports progress, so the final value of 88 is sent
            // directly.
            if (strall.Count() == 0)
            {
                ReportProgress(88);
            }
            for (int i = 0; i < strall.Count(); i++)
            {
                nlinecounter++;
                string strOneline = strall[i];
                if (regSubstract.IsMatch(strOneline))
                {
                    // These lines are echoed as unconverted and are not counted toward progress.
                    ShowLineText(nlinecounter, strOneline, false);
                }
                else if (regEnd.IsMatch(strOneline))
                {
                    ShowLineText(nlinecounter, strOneline, false);
                    // Lines after END are neither shown nor parsed.
                    break;
                }
                else
                {
                    CLBaseInfo cl = null;
                    if (ParseLine(nlinecounter, strOneline, out cl))
                    {
                        if (cl != null)
                        {
                            // Called with both the zero-based array index and the one-based line
                            // number.
                            CheckLeadingCircularMove(cl, i, nlinecounter);
                            // Only returned moves are added; a GOTO that completes a circle
                            // returns null and instead updates the circle already in the list.
                            _listCL.Add(cl);
                        }
                        ShowLineText(nlinecounter, strOneline, true);
                    }
                    else
                    {
                        ShowLineText(nlinecounter, strOneline, false);
                    }
  
                    double progress = ((double)(i + 1) / (double)strall.Count()) * 88;
                    ReportProgress((int)progress);
                }
            }
            return _listCL;
        }

        // only for unit test, get the CL result
        public List<CLBaseInfo> ListCL
        {
            get
            {
                return _listCL;
            }
        }

        protected void ShowLineText(int lineNo, string line, bool converted)
        {
            if (CurrentShowLineTextHandler != null)
            {
                string text = string.Format("Line{0,-5}{1}", lineNo, line);
                if (converted)
                {
                    IndexRangeCollection indexs = new IndexRangeCollection();
                    indexs.Add(new IndexRangeData(9, text.Length - 1));
                    CurrentShowLineTextHandler(text, indexs);
                }
                else
                    CurrentShowLineTextHandler(text, null);
            }
        }
        

        private static Regex CreateModifiersRegex()
        {
            string modifiers = string.Join("|", Modifiers);
            // Anchored at both ends, so a modifier must be the only word on its line.
            return new Regex(string.Format(@"^\s*({0})\s*$", modifiers), RegexOptions.Compiled);
        }

        private static Regex CreateKeywordsRegex()
        {
            string keywords = string.Join("|", Keywords);
            // Allows spaces around the slash; the greedy last group also takes any trailing
            // spaces.
            return new Regex(string.Format(@"^\s*({0})\s*\/\s*(.*)\s*$", keywords), RegexOptions.Compiled);
        }

        /// <summary>
        /// Starting from the last entry when it is a circle, walks back over earlier circular
        /// entries with the same center (each computed as its predecessor's position plus its IJK
        /// offset), normal and radius, compared with ==. If one of them starts where the last arc
        /// ends, all arcs in between are removed and the last arc's offset is recomputed from the
        /// remaining predecessor. Example: [L at A, C1 to B, C2 to C, C3 to A] becomes [L at A,
        /// C3]. Any exception leaves the method silently.
        /// </summary>
        private void TryFitCircle(List<CLBaseInfo> listCL)
        {
            bool isQualified = false;
            int nIndex = 0;
            try
            {
                if (listCL.Last().Type == CL_MoveType.Circular)
                {
                    CLCircleInfo lastCircleCL = listCL.Last() as CLCircleInfo;
                    Vector3 realToCenter = listCL[listCL.Count - 2].Position + lastCircleCL.IJKOffset;
                    nIndex = listCL.Count - 2;
                    while (nIndex > 0)
                    {
                        if (listCL[nIndex].Type == CL_MoveType.Circular)
                        {
                            CLCircleInfo preCircleCL = listCL[nIndex] as CLCircleInfo;
                            if ((listCL[nIndex - 1].Position + preCircleCL.IJKOffset) == realToCenter &&
                                preCircleCL.RefNormal == lastCircleCL.RefNormal &&
                                preCircleCL.Radius == lastCircleCL.Radius)
                            {
                                // An arc with the same circle but a different start point does not
                                // stop the walk; only a non-matching or non-circular entry does.
                                if (listCL[nIndex - 1].Position == lastCircleCL.Position)
                                {
                                    isQualified = true;
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }

                        nIndex = nIndex - 1;
                    }

                    if (isQualified)
                    {
                        // Removes entries nIndex through Count - 2, keeping the start-point entry
                        // at nIndex - 1 and the last circle.
                        listCL.RemoveRange(nIndex, listCL.Count - 2 - nIndex + 1);
                        lastCircleCL.IJKOffset = realToCenter - listCL[listCL.Count - 2].Position;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Tries a full invariant-culture parse first; on failure it keeps the text up to the first
        /// character other than a sign, dot, space or digit, so "12.5MM" gives 12.5. When nothing
        /// is cut off, the empty string makes double.Parse throw, and ParseLine reports that line
        /// as an error.
        /// </summary>
        private double ParseDouble(string doubleString)
        {
            double result = 0;
            if (!double.TryParse(doubleString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
            {
                int lastIndexOfValidChar = 0;
                for (int i = 0; i < doubleString.Length; i++)
                {
                    char ch = doubleString[i];
                    if (!(ch == '+' || ch == '-' || ch == '.' || ch == ' ' || (ch >= '0' && ch <= '9')))
                    {
                        lastIndexOfValidChar = i;
                        break;
                    }
                }
                result = double.Parse(doubleString.Substring(0, lastIndexOfValidChar), CultureInfo.InvariantCulture);
            }
            return result;
        }

        /// <summary>
        /// parse one line of cmd, to trim everything to execute one command
        /// </summary>
        private CLBaseInfo ProcessStatement(string keyword, string param)
        {
            CLBaseInfo cl = null;
            string[] items = null;
            Match matchDecimal = null;

            // param is null only for modifiers, which reach just the RAPID case or the default
            // one.
            switch (keyword)
            {
                case "RAPID":
                    _rapid = true;
                    break;

                case "TOOL PATH":
                    _newPath = true;
                    break;

                case "LOAD":
                    // Only LOAD parameters containing "TOOL" set a tool, taking the first digit
                    // run, so "TOOL,5" gives 5.
                    if (param.Contains("TOOL"))
                    {
                        matchDecimal = IntegerRegex.Match(param);
                        if (matchDecimal.Success)
                            _newToolNumber = int.Parse(matchDecimal.Groups[1].Captures[0].Value);
                    }
                    break;

                case "LOADTL":
                    // The first digit run is taken, so "LOADTL/12,1" gives tool 12.
                    matchDecimal = IntegerRegex.Match(param);
                    if (matchDecimal.Success)
                        _newToolNumber = int.Parse(matchDecimal.Groups[1].Value);
                    break;
                                    
                case "GOTO":
                    // Fewer than three values keeps the old position but still emits a move; four
                    // or five values update the position only, and exactly six, as in
                    // "GOTO/10,20,30,0,0,1", update the direction too.
                    items = param.Split(',');

                    if (items.Length >= 3)
                    {
                        _position.x = ParseDouble(items[0]);
                        _position.y = ParseDouble(items[1]);
                        _position.z = ParseDouble(items[2]);
                    }

                    if (items.Length == 6)
                    {
                        _direction.x = ParseDouble(items[3]);
                        _direction.y = ParseDouble(items[4]);
                        _direction.z = ParseDouble(items[5]);
                    }
                                      
                    if (_circleWaitingForGoto)
                    {
                        // The GOTO's point and direction become the end of the pending arc; no new
                        // move is returned, so feed and attributes are not applied again.
                        CLCircleInfo circleCL = _listCL.Last() as CLCircleInfo;
                        circleCL.Position = _position;
                        circleCL.Direction = _direction;

                        TryFitCircle(_listCL);
                    }
                    else
                    {
                        cl = new CLBaseInfo();
                        cl.Position = _position;
                        cl.Direction = _direction;                        
                        // A preceding RAPID line makes this a Joint move.
                        cl.Type = _rapid ? CL_MoveType.Joint : CL_MoveType.Linear;
                    }

                    break;
                case "CIRCLE":
                    {
                        CLCircleInfo tmpCl = new CLCircleInfo();
                        Vector3 refNormal = new Vector3();
                        items = param.Split(',');
                        // The first three values are the circle center, stored into _position, and
                        // the next three the axis. With fewer than seven values, items[6] throws,
                        // and ParseLine reports the line as an error.
                        if (items.Length >= 7)
                        {
                            _position.x = ParseDouble(items[0]);
                            _position.y = ParseDouble(items[1]);
                            _position.z = ParseDouble(items[2]);
                            refNormal.x = ParseDouble(items[3]);
                            refNormal.y = ParseDouble(items[4]);
                            refNormal.z = ParseDouble(items[5]);
                        }
                        tmpCl.Radius = ParseDouble(items[6]);
                        tmpCl.IsIJKFlag = true;
                        // Offset from the last move to the center: previous point (10,0,0) and
                        // center (0,0,0) give (-10,0,0). With an empty list, Last() throws.
                        tmpCl.IJKOffset = _position - _listCL.Last().Position;
                        // Survives the flag reset at the end of this method, because the keyword
                        // is CIRCLE.
                        _circleWaitingForGoto = true;
                        // The arc runs counterclockwise about the circle axis (i,j,k).
                        tmpCl.IsClockwise = false;
                        tmpCl.RefNormal = refNormal;

                        cl = tmpCl;
                    }
                    break;
                
                case "FEDRAT":
                    {
                        // For "FEDRAT/MMPM,1500" the number is 1500 and the unit MMPM, so the
                        // stored feed is 25.
                        matchDecimal = DecimalRegex.Match(param);
                        if (matchDecimal.Success)
                        {
                            double value = Double.Parse(matchDecimal.Groups[1].Captures[0].Value, CultureInfo.InvariantCulture);
                            string unit = null;
                            param = param.ToUpper();
                            foreach (var feedUnit in FeedUnits)
                            {
                                if (param.Contains(feedUnit))
                                {
                                    unit = feedUnit;
                                    break;
                                }
                            }
                            // A unit that is not listed is kept too, so its value is not read as MMPM.
                            if (unit == null)
                                unit = param.Split(',').Select(item => item.Trim()).FirstOrDefault(item => Regex.IsMatch(item, "^[A-Z]+$"));
                            // For "FEDRAT/20,IPM" the unit found by the fallback is IPM, so the
                            // unit changes but the feed value does not.
                            SetFeedRate(unit, value); 
                        }
                    }
                    break;

                case "SPINDL":
                    {
                        items = param.Split(',');
                        // Only three-item forms are handled; the middle item is always the speed,
                        // and the direction may be first or last, as in "RPM,3000,CLW" or
                        // "CLW,3000,RPM".
                        if (items.Length == 3)
                        {
                            if (IsSpindleDirection(items[2]))
                            {
                                SetSpindle(items[0], Double.Parse(items[1], CultureInfo.InvariantCulture), items[2]);
                            }
                            else if (IsSpindleDirection(items[0]))
                            {
                                SetSpindle(items[2], Double.Parse(items[1], CultureInfo.InvariantCulture), items[0]);
                            }
                        }
                        break;
                    }
                case "MSYS":
                    {
                        items = param.Split(',');
                        // Requires at least nine values and stores only the first nine.
                        if (items.Length >= 9)
                        {
                            for (int j = 0; j < System.Math.Min(_subCoordnates.Length, items.Length); j++)
                                _subCoordnates[j] = Double.Parse(items[j], CultureInfo.InvariantCulture);
                        }
                    }
                    break;
                default:
                    break;
            }


            // Any other statement, such as a FEDRAT between a CIRCLE and its GOTO, cancels the
            // pending circle, so that GOTO becomes a separate move; the GOTO itself clears the
            // flag after using it.
            if (!keyword.Equals("CIRCLE"))
                _circleWaitingForGoto = false;

            if (cl != null)
            {
                // Feed and attributes go only on emitted moves, using the state at the time of
                // emission.
                cl.Feed = _feedrate;

                //append new attribute
                if (_newToolNumber >= 0)
                {
                    cl.AddPathAttr(PathAttribute.toolChange(_newToolNumber));
                    _newToolNumber = -1;
                }

                if (_newPath)
                {
                    // A TOOL PATH statement marks the next emitted move with a rapid-move
                    // attribute.
                    cl.AddPathAttr(PathAttribute.rapidMove());
                    _newPath = false;
                }
            }
            return cl;
        }

        /// <summary>
        /// set new feedrate
        /// </summary>
        private void SetFeedRate(string unit, double value)
        {
            // A null or empty unit keeps the previous unit.
            if (!String.IsNullOrEmpty(unit))
            {
                _feedUnit = unit;
            }

            // Values in any unit other than MMPM leave the current feed unchanged.
            if (_feedUnit.Equals(DefaultFeedUnit))
            {
                _feedrate = (float)value / 60;
                // The first MMPM feed becomes the default feed while that field is still zero.
                if (_defaultFeedRate == 0)
                {
                    _defaultFeedRate = _feedrate;
                }
            }            
        }

        /// <summary>
        /// Set new spindle speed
        /// </summary>
        private void SetSpindle(string unit, double value, string dir)
        {
            // Marked as set even when the unit is not RPM and no speed is stored.
            _isSetSpindle = true;
            unit = unit.Trim().ToUpper();
            dir = dir.Trim().ToUpper();

            if (unit.Equals("RPM"))
            {
                _spindle = value;
            }

            if (dir.Equals("CLW"))
            {
            }
        }

        private bool IsSpindleDirection(string str)
        {
            bool result = false;
            // Case-insensitive exact match after trimming, so " clw " counts but "CLW1" does not.
            str = str.Trim().ToUpper();
            foreach(var dir in SpindleDirections)
            {
                if (str.Equals(dir))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

    }
}
