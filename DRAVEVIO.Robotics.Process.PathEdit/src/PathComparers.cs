using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// Compare two DataGridViewRow, compare by their 'Tag'.
    /// </summary>
    public class SequenceComparer : IComparer
    {
        public SequenceComparer()
        {
        }

        /// <summary>
        ///  compare two row
        /// </summary>
        /// <param name="x"> type of DataGridViewRow</param>
        /// <param name="y"> type of DataGridViewRow</param>
        /// <returns></returns>
        public int Compare(Object x, Object y)
        {
            int rowNum1 = (int)(x as DataGridViewRow).Tag;
            int rowNum2 = (int)(y as DataGridViewRow).Tag;
            return rowNum1.CompareTo(rowNum2);
        }
    }

    /// <summary>
    /// compare speed infomation of two instructions
    /// </summary>
    public class SpeedInfoComparer : IComparer
    {
        List<RobotInstructionNode> _robotPath;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="robotPath">robot path</param>
        public SpeedInfoComparer(List<RobotInstructionNode> robotPath)
        {
            _robotPath = robotPath;
        }

        /// <summary>
        /// compare two row
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public  int Compare(Object x, Object y)
        {
            int result = 0;
            DataGridViewRow row1 = (DataGridViewRow)x;
            DataGridViewRow row2 = (DataGridViewRow)y;
            RobotInstructionNode inst1 = _robotPath[(int)row1.Tag];
            RobotInstructionNode inst2 = _robotPath[(int)row2.Tag];
            result = inst1.SpeedInfo.TCP.CompareTo(inst2.SpeedInfo.TCP);
            return result;
        }
    }

}
