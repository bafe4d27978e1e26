/*
 * Holds one row of numbers. The row is parsed from a tab-separated line, or given as an x, z pair
 * or as a list. RobotWorkspace stores its contour points this way, and RangeInfoCollection keeps
 * them in order.
 */
using System.Collections.Generic;
namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public class RangeInfo
    {
        readonly List<double> _paraValues = new List<double>();
        /// <summary>
        /// Only the token at index 1 is divided: with axisSpdRatio 2, tokens 5, 10 and 3 give 5, 5
        /// and 3. A null or empty line leaves no values, and a token that does not parse makes
        /// double.Parse throw.
        /// </summary>
        public RangeInfo(string line, double axisSpdRatio)
        {
            if (string.IsNullOrEmpty(line)) return;
            _paraValues.Clear();
            var tokens = line.Split('\t');
            for (var i = 0; i < tokens.Length; i++)
            {
                if (i == 1)
                    _paraValues.Add(double.Parse(tokens[i]) / axisSpdRatio);
                else
                    _paraValues.Add(double.Parse(tokens[i]));
            }
        }
        public RangeInfo(string lineContent)
        {
            if (string.IsNullOrEmpty(lineContent)) return;
            _paraValues.Clear();
            var tokens = lineContent.Split('\t');
            for (var i = 0; i < tokens.Length; i++)
            {
                _paraValues.Add(double.Parse(tokens[i]));
            }
        }

        public RangeInfo(double offset_x, double offset_z)
        {
            _paraValues.Clear();
            _paraValues.Add(offset_x);
            _paraValues.Add(offset_z);
        }

        public RangeInfo(List<double> values)
        {
            _paraValues.AddRange(values.ToArray());
        }
        public List<double> ParaValues { get { return _paraValues; } }
        /// <summary>
        /// Count minus one, so an x, z pair reports 1 and an empty row reports -1.
        /// </summary>
        public int ParaCount { get { return _paraValues.Count - 1; } }

    }
}
