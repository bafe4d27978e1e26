using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// The operations of one program group, in program order.
    /// </summary>
    public class ProgramGroupData : List<OperationData>
    {
        /// <summary>
        /// The operations: this list itself.
        /// </summary>
        public List<OperationData> OperationDataList
        {
            get { return this; }
        }

        /// <summary>
        /// The number of tool path points of all operations.
        /// </summary>
        public int PointCount
        {
            get { return this.Sum(operation => operation.ToolPath.Count); }
        }
    }
}
