//工件加工路径数据类，这里采用了Iso库的结构：
//1) 工具（应当独立划分存储，这里偷懒简化存储了）
//2) 部件（这里使用了工艺树中的工作目录）
//3) 操作（这里使用了NC程序名）
//4) 程序（这里使用了操作段内的操作集）
//ps: 以上1 2 3 4与工艺树结构一一对应
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 按Program分组的数据
    /// </summary>
    public class NcProgramGroupData : List<NcOperationData>
    {
        /// <summary>
        /// A tag without a leading "T" gets one, so "5" becomes "T5" while "T5" is kept. Only the
        /// cutter tag is exposed; the other arguments are simply stored.
        /// </summary>
        public NcProgramGroupData(string cutterTag, string fileName, string zeroShift, bool fanuc3_2)
        {
            if (cutterTag.StartsWith("T")) _cutterTag = cutterTag; else _cutterTag = "T" + cutterTag;
            _fileName = fileName;
            _zeroShift = zeroShift;
            _fanuc3_2 = fanuc3_2;
        }

        /// <summary>
        /// Appends the last operation's points to the one before it and removes the last. With
        /// three operations of 10, 20 and 3 points, the result is two operations of 10 and 23
        /// points. Fewer than two operations leave the list unchanged.
        /// </summary>
        public void MergeLastOperation()
        {
            int count = Count;
            if (count < 2) return;
            this[count - 2].ToolPath.AddRange(this[count - 1].ToolPath);
            this.RemoveAt(count - 1);
        }

        public string CutterTag { get { return _cutterTag; } }
        private string _cutterTag;
        private string _fileName;
        private string _zeroShift;
        private bool _fanuc3_2;
    }

    /// <summary>
    /// 同一个时间段的操作
    /// </summary>
    public class NcOperationData
    {
        public NcOperationData(string name)
        {
            _name = name;
        }

        public List<TargetInfo> ToolPath { get { return this._toolPath; } }
        private string _name;
        private List<TargetInfo> _toolPath = new List<TargetInfo>();
    }
    /// <summary>
    /// 各部件各操作各路径数据东东
    /// </summary>
    public class NcPathGroupData : PathGroupInterface
    {
        public NcPathGroupData()
        {
            _programGroupList = new List<NcProgramGroupData>();
            _currentFileName = string.Empty;
        }
        /// <summary>
        /// 路径集合-内含一个程序集
        /// </summary>
        public List<NcProgramGroupData> PathCollectionList
        {
            get
            {
                return this._programGroupList;
            }
        }
        /// <summary>
        /// 所有程序组中的操作数量和
        /// </summary>
        public int PathCount
        {
            // Counts operations, not points.
            get
            {
                int count = 0;
                foreach (NcProgramGroupData pcd in this._programGroupList)
                {
                    count += pcd.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// 变化文件名(记下)
        /// </summary>
        public void SetFileName(string fileName)
        {
            // Only the file name part is kept, and it is recorded in every group created
            // afterwards.
            _currentFileName = System.IO.Path.GetFileName(fileName);
        }

        #region 改变刀具和轴系
        /// <summary>
        /// 换刀具和更换新轴系（由程序段调用，自动换行）
        /// </summary>
        private void ChangeProgramGroup()
        {
            // The new group captures the current tool, file, zero shift and 3+2 state.
            this.PathCollectionList.Add(new NcProgramGroupData(_toolName, _currentFileName, _zeroShift, _plane3_2));
        }
        /// <summary>
        /// 换刀具操作（由程序段和目标点调用）
        /// </summary>
        private void ChangeOperation()
        {
            //在以下代码出现前，必定调用了ChangeProgramGroup()
            if (this.PathCollectionList.Count == 0) ChangeProgramGroup();
            // Operations are always added to the last group.
            this.PathCollectionList.Last().Add(new NcOperationData(_operationName));
        }
        /// <summary>
        /// 改变刀具和轴系或换刀具操作
        /// </summary>
        public void ChangeProgramGroupAndOperation(List<PathAttribute> attrs)
        {
            // Reset on every call, so 3+2 applies only to a group created in the same call.
            this._plane3_2 = false;
            bool toChangePg = false;//切换Pg:刀具或轴系
            bool toChangeOp = false;//切换Op:刀具路径
            foreach (PathAttribute attr in attrs)
            {
                if (attr.NeedChangeOperation)
                {//刀具路径切换
                    toChangeOp = true;
                    //记下新操作名
                    this._operationName = attr.param;
                }
                else
                {//刀具或轴系切换
                    // Any attribute that does not change the operation forces a new group, even
                    // one whose type matches none of the three. A later attribute of the same kind
                    // overrides an earlier one.
                    toChangePg = true;
                    if (attr.type == 1)//刀具
                        this._toolName = attr.param;
                    else if (attr.type == 2)//轴系
                        this._zeroShift = attr.param;
                    else if (attr.type == 3)//3+2
                        this._plane3_2 = true;
                }
            }
            //先切换Pg，再切换Op
            if (toChangePg) ChangeProgramGroup();
            // The group is created first, so the new operation lands in the new group. A group
            // created without an operation is given one named "Unknown" by AddTargetInfo.
            if (toChangeOp)
            {
                ChangeOperation();
            }
        }
        #endregion

        /// <summary>
        /// 加点--需要特殊处理
        /// </summary>
        /// <param name="targetInfo"></param>
        public void AddTargetInfo(TargetInfo targetInfo)
        {
            // A point that arrives before any operation exists goes into an operation named
            // "Unknown". The name stays in effect until an operation-change attribute replaces it.
            if (this.PathCollectionList.Count == 0 || this.PathCollectionList.Last().Count == 0)
            {//需要对没有换刀具的情况进行处理
                this._operationName = "Unknown";
                this.ChangeOperation();
            }
            this.PathCollectionList.Last().Last().ToolPath.Add(targetInfo);
        }

        //如果最后一个操作段不是太长的话，合并到前面的操作段里面。
        //用户选择了操作合并，程序才进行处理，否则像InsertService那样，
        //一行行处理保留代码顺序。
        public void CheckTheLastProgramGroup()
        {
            var items = _programGroupList;
            // Merges only when merging is enabled, the last group holds at least two operations,
            // and its last operation has fewer points than OperationData.MinPointCount. For
            // example, with a minimum of 5, an operation of 3 points is merged into the operation
            // before it.
            if (items.Count > 0 && items.Last().Count > 1 && OperationData.MergeOperationEnabled && items.Last().Last().ToolPath.Count < OperationData.MinPointCount)
            {
                items.Last().MergeLastOperation();
            }
        }

        //返回所有程序组中出现的刀具刀号值列表（不重复）
        public List<string> GetToolTagList()
        {
            // Tags appear in the order of first use, and repeats are dropped.
            List<string> toolList = new List<string>();
            foreach (NcProgramGroupData pgd in this._programGroupList)
            {
                if (!toolList.Contains(pgd.CutterTag))
                {
                    toolList.Add(pgd.CutterTag);
                }
            }
            return toolList;
        }

        //刀具和轴系切换
        private List<NcProgramGroupData> _programGroupList;
        /// <summary>
        /// Defaults used until path attributes replace them.
        /// </summary>
        private string _toolName = "T0";
        private string _zeroShift = "G54";
        private bool _plane3_2 = false;
        //刀具路径切换
        private string _operationName = "G0";
        //文件切换记下
        private string _currentFileName;
    }
}
