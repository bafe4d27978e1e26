/*
 * Static checks for user-entered names. CheckDuplicateName and CheckName look for clashes within a
 * list. Check validates one string against the rules for its InputType: InternalCheck returns an
 * InputErrorType code, and Check turns it into a resource message, with an empty string meaning
 * the input passed. The character tests accept ASCII digits, letters after lower-casing, and
 * underscore or space depending on the type.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Pairs a name with a label for the kind of item; CheckDuplicateName compares the label text
    /// for its special cases.
    /// </summary>
    public struct NameType
    {
        public string Type;
        public string Name;

        /// <summary>
        /// The parameters come as name then type, the reverse of the field order.
        /// </summary>
        public NameType(string name, string type)
        {
            Type = type;
            Name = name;
        }
    }

    public class RASyntaxChecker
    {
        private static string[] _rapidKeyword = { "Test" };

        /// <summary>
        /// Visits every ordered pair and returns the message for the first clash found. Returns an
        /// empty string when there is no clash or the list is empty. Names are compared after
        /// ToLower, so case is ignored.
        /// </summary>
        public static string CheckDuplicateName(List<NameType> nameList)
        {
            if (nameList.Count == 0)
                return string.Empty;

            string err = string.Empty;

            for (int i = 0; i < nameList.Count; i++)
            {
                for (int j = 0; j < nameList.Count; j++)
                {
                    //\u4e0d\u8981\u548c\u81ea\u5df1\u6bd4\u8f83
                    if (i == j)
                        continue;

                    //\u5982\u679c\u540d\u5b57\u53c2\u6570\u4e3a\u52a0\u5de5\u8def\u5f84\u548c\u52a0\u5de5\u7f16\u7ec4\uff0c\u8981\u4e0d\u540d\u5b57\u5404\u81ea\u5f00\u5934\u90fd\u5728\u6bd4\u8f83\u4e4b\u5185
                    if ((nameList[i].Type == "Path") || (nameList[i].Type == "Group"))
                    {
                        // A Path or Group entry acts as a prefix: any other entry whose name
                        // begins with it fails. Example: a Path named "Path_" and a Target named
                        // "path_12" give an error. Exact matches against such an entry are also
                        // prefix matches, so they are caught here.
                        if (nameList[j].Name.ToLower().StartsWith(nameList[i].Name.ToLower()))
                        {
                            err = "The name of " + nameList[j].Type + " should not be start with \"Path_\" or \"Group_\"";
                            return err;
                        }
                        continue;
                    }

                    //\u5de5\u5177\u5750\u6807\u7cfb\u548c\u4efb\u52a1\u6587\u4ef6\u7684\u540d\u5b57\u662f\u5b8c\u5168\u4e00\u6837\u7684\uff0c\u6240\u4ee5\u8981\u5c24\u5176\u6ce8\u610f\u663e\u8457\u7684\u9519\u8bef\uff1a"tool0" and "tool0.rapid"
                    if ((nameList[i].Type == "Tool Data") && (nameList[j].Type == "Tool Data"))                    
                        continue;

                    //\u505a\u975e\u5927\u5c0f\u5199\u654f\u611f\u7684\u6bd4\u8f83
                    if (nameList[i].Name.ToLower() == nameList[j].Name.ToLower())
                    {
                        // Both orders of each pair are visited, so the message names the pair in
                        // the order the loops reach it first.
                        err = "The name of " + nameList[i].Type + " \"" + nameList[i].Name + "\" is duplicated with "
                        + nameList[j].Type + " \"" + nameList[j].Name + "\".";
                        return err;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns an empty string for valid input; otherwise returns the resource text for the
        /// error code.
        /// </summary>
        public static string Check(InputType inputtype, string inputtext)
        {
            InputErrorType error = InternalCheck(inputtype, inputtext);
            if (error == InputErrorType.OK)
                return string.Empty;

            string msgstr = string.Empty;
            switch (error)
            {
                case InputErrorType.FormatError:
                    msgstr = Resources.TXT_INVALIDINPUTERROR_FORMATERROR;
                    break;
                case InputErrorType.InvalidCharacter1:
                    msgstr = Resources.TXT_INVALIDINPUTERROR_INVALIDCHAR;
                    break;
                case InputErrorType.InvalidCharecter2:
                    msgstr = Resources.TXT_INVALIDINPUTERROR_INVALIDCHAR1;
                    break;
                case InputErrorType.LengthTooLong:
                    msgstr = Resources.TXT_INVALIDINPUTERROR_TOOLONG;
                    break;
                case InputErrorType.EmptyString:
                    msgstr = Resources.TXT_INVALIDINPUTERROR_EMPTYSTRING;
                    break;
                case InputErrorType.UnknownError:
                    msgstr = Resources.TXT_INVALIDINPUTERROR_UNKNOWN;
                    break;
                case InputErrorType.InvalidRapidName:
                    msgstr = Resources.TXT_INVALIDINPUTERROR_INVALID_RAPID_NAME;
                    break;
            }

            return msgstr;
        }

        /// <summary>
        /// Limits per input type: 16 for most names, 8 for station and tool names, 80 for
        /// descriptions, and 99999 for general strings and any unlisted type. InternalCheck does
        /// not call this method and uses its own limit of 32 for station, tool, mould and program
        /// names.
        /// </summary>
        public static int GetPermittedInputLength(InputType type)
        {
            if ((type == InputType.GripperName) || (type == InputType.MouldName) || (type == InputType.PositionName))
                return 16; 
            if (type == InputType.PathName)
                return 16;
            if (type == InputType.ProgramDescription)
                return 80;
            if (type == InputType.CycleName)
                return 16;
            if (type == InputType.ProgramName)
                return 16;
            if ((type == InputType.StationName) || (type == InputType.ToolName))
                return 8;
            if (type == InputType.GeneralString)
                return 99999;
            return 99999;
        }

        /// <summary>
        /// Runs only after the local character and format rules have passed.
        /// </summary>
        private static bool _isValidRapidName(string input)
        {
            bool sucess = RsTask.IsValidRapidName(input);

            return sucess;
        }

        /// <summary>
        /// Rules run in a fixed order and the first failure is returned. Example: "3a b" as a
        /// ProgramName fails the character test before the leading-digit test. Any type not listed
        /// gives UnknownError.
        /// </summary>
        private static InputErrorType InternalCheck(InputType type, string input)
        {
            if ((type == InputType.StationName) || (type == InputType.ToolName) || (type == InputType.MouldName) || (type == InputType.ProgramName))
            {
                if (input.Trim() == string.Empty)
                    return InputErrorType.EmptyString;

                if (!IsDigitAlphabetAnd_(input))
                    return InputErrorType.InvalidCharacter1;

                // A leading digit or underscore is a format error, not a character error. Example:
                // "9axis" gives FormatError, while "axis-9" gives InvalidCharacter1.
                if (input[0] >= '0' && input[0] <= '9')
                    return InputErrorType.FormatError;

                if (input[0] =='_')
                    return InputErrorType.FormatError;

                if (input.Length > 32)
                    return InputErrorType.LengthTooLong;

                if (!_isValidRapidName(input))
                    return InputErrorType.InvalidRapidName;

                else
                    return InputErrorType.OK;
            }
            else if ((type == InputType.GripperName) || (type == InputType.PositionName))
            {
                // Gripper and position names have no empty check, so an empty string passes the
                // character loop and is OK.
                if (!IsDigitAlphabetAnd_(input))
                    return InputErrorType.InvalidCharacter1;
                else
                    return InputErrorType.OK;
            }
            else if (type == InputType.PathName)
            {
                if (input.Trim() == string.Empty)
                    return InputErrorType.EmptyString;

                if (!IsDigitAlphabetAnd_(input))
                    return InputErrorType.InvalidCharacter1;
                else
                    return InputErrorType.OK;
            }
            else if (type == InputType.ProgramDescription)
            {
                // Descriptions may contain any characters; only an empty value or a length over 80
                // is rejected.
                if (input.Trim() == string.Empty)
                    return InputErrorType.EmptyString;

                if (input.Length > 80)
                    return InputErrorType.LengthTooLong;

                else
                    return InputErrorType.OK;
            }
            else if (type == InputType.CycleName)
            {
                if (input.Trim() == string.Empty)
                    return InputErrorType.EmptyString;

                if (!IsDigitAlphabetAndBlank(input))
                    return InputErrorType.InvalidCharecter2;

                else
                    return InputErrorType.OK;
            }
            else if (type == InputType.GeneralString)
            {
                return InputErrorType.OK;
            }
            else
                return InputErrorType.UnknownError;
        }

        /// <summary>
        /// True when every character is an ASCII digit or letter after lower-casing; an empty
        /// string gives true.
        /// </summary>
        private static bool IsDigitAndAlphabet(string str)
        {
            string temstr = str.ToLower();
            foreach (char c in temstr)
            {
                if ((c < '0' || c > '9') && (c < 'a' || c > 'z'))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// \u68c0\u67e5\u540d\u5b57\u65f6\u4ee5\u4e0b\u5b57\u7b26\u5728rapid\u4e2d\u90fd\u4e0d\u53ef\u4f7f\u7528\uff0c\u53ef\u4ee5\u4f7f\u7528'_'\u4ee3\u66ff\u3002
        /// comma, ?, $, {}, [], newline, /, exclamamtion mark, ##, ???
        /// </summary>
        private static bool IsDigitAlphabetAnd_(string str)
        {
            // Lower-casing first lets a single a-to-z test cover both cases. An empty string gives
            // true, which is why callers test for empty input first.
            string temstr = str.ToLower();

            foreach (char c in temstr)
            {
                if ((c < '0' || c > '9') &&
                    (c < 'a' || c > 'z') &&
                    c != '_')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Add for Cycle Name check
        /// </summary>
        private static bool IsDigitAlphabetAndBlank(string str)
        {
            // Same rule as IsDigitAlphabetAnd_, but a space is allowed instead of an underscore.
            string temstr = str.ToLower();
            foreach (char c in temstr)
            {
                if ((c < '0' || c > '9') && (c < 'a' || c > 'z') && (c != ' '))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// \u68c0\u67e5\u4f20\u5165\u7684\u8def\u5f84\u540d\u79f0\u5217\u8868\u662f\u5426\u542b\u6709\u76f8\u5e76\u7684\u540d\u79f0\uff0c\u3010\u6ce8\u610f\u3011\u8fd9\u91cc\u9700\u8981\u8003\u8651\u540d\u5b57\u7684\u5927\u5c0f\u5199\u4e0d\u654f\u611f\u3002
        /// </summary>
        public static bool CheckName(List<string> list)
        {
            //\u9010\u4e2a\u6838\u5bf9\u901a\u8fc7
            for(int i=0; i<list.Count-1; i++)
            {
                // Only pairs with j after i are compared, so each pair is checked once, and a list
                // of zero or one name returns true. The comparison is ordinal and ignores case, so
                // "Path1" and "PATH1" count as equal.
                for (int j = i + 1; j < list.Count; j++)
                {
                    //\u5982\u679c\u5b58\u5728\u76f8\u5e76\u7684\u540d\u5b57\uff0c\u5219\u518d\u6b21Check
                    if (String.Equals(list[i], list[j], StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
