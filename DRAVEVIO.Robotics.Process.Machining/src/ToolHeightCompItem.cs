/*
 * Serializable record of one tool height compensation entry, with a number, a value and a comment,
 * which can be filled from a grid row.
 */
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class ToolHeightCompItem
    {
        private int _axisNum;
        private double _offsetDis;
        private string _comment;

        /// <summary>
        /// \u8f74\u53f7
        /// </summary>
        public int Number { get { return _axisNum; } set { _axisNum = value; } }

        /// <summary>
        /// \u8865\u507f\u7684\u5927\u5c0f
        /// </summary>
        public double Value { get { return _offsetDis; } set { _offsetDis = value; } }

        public string Comment { get { return _comment; } set { _comment = value; } }

        /// <summary>
        /// \u9ed8\u8ba4\u6784\u9020\u51fd\u6570
        /// </summary>
        public ToolHeightCompItem(){}
        
        /// <summary>
        /// \u5e26\u53c2\u6570\u7684\u6784\u9020\u51fd\u6570
        /// </summary>
        public ToolHeightCompItem(int number, double value, string comment)
        {
            this.Number = number;
            this.Value = value;
            this.Comment = comment;
        }

        /// <summary>
        /// Same as the three-argument constructor with an empty comment.
        /// </summary>
        public ToolHeightCompItem(int number, double value) : this(number, value, string.Empty) { }

        /// <summary>
        /// \u4f20\u5165\u4e00\u884c\uff0c\u83b7\u5f97\u4e00\u4e2a\u8865\u507f\u7684Item
        /// </summary>
        public void SetData(DataGridViewRow row)
        {
            // Cells 0 and 1 must hold values whose text parses as int and double in the current
            // culture; a null or non-numeric value there throws. A null comment cell becomes an
            // empty string.
            Number = int.Parse(row.Cells[0].Value.ToString());
            Value = double.Parse(row.Cells[1].Value.ToString());
            if (row.Cells[2].Value != null)
                Comment = row.Cells[2].Value.ToString();
            else
                Comment = string.Empty;
        }
    }
}
