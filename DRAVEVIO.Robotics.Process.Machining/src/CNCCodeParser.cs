/*
 * Abstract base for CNC program readers: a subclass turns a file into CLBaseInfo cutter-location
 * records through Parse. ParseSingleFile fills leading zero feeds and passes the records to
 * ConvertTarget, which turns each one into TargetInfo frames on a PathGroupInterface.
 * ConvertTarget looks one record ahead, so a straight move is oriented along the direction to the
 * next point, while a circular successor is expanded into start, via and end frames. The previous
 * frame matrix is carried from step to step. Progress goes to an optional BackgroundWorker, and
 * text, errors and warnings go to optional delegates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public abstract class CNCCodeParser
    {
        /// <summary>
        /// The four progress shares add up to 100: 3 + 3 + 88 + 6. ConvertTarget reports inside the
        /// band from FILE_READ_PERCENTAGE (88) up to just under 94.
        /// </summary>
        public const int ERROR_PERCENTAGE = 3;          //\u9519\u8bef\u4fe1\u606f\u68c0\u67e5\u5360\u4e86\u8f6c\u6362\u8fdb\u5ea6\u505a\u4e48\u4e00\u70b9
        public const int WARNING_PERCENTAGE = 3;        //\u8b66\u544a\u4fe1\u606f\u68c0\u67e5\u4e5f\u5360\u8f6c\u6362\u8fdb\u5ea6\u505a\u4e48\u4e00\u70b9
        public const int FILE_READ_PERCENTAGE = 88;
        public const int TARGET_INFO_CONVERT_PERCENTAGE = 6; //\u8f93\u51faTargetInfo\u7684\u65f6\u95f4\u5360\u4e86\u8fdb\u5ea6\u7684\u4e00\u70b9

        /// <summary>
        /// Sub-coordinate-system offsets, indexed 0 to 5, each entry holding the three values
        /// copied in by SetSubCoordSys.
        /// </summary>
        protected List<double[]> _listSubCoordSys = new List<double[]>();

        /// <summary>
        /// Empty until InitUsedSubCoordIndexList or the ListUsedSubCoordIndex setter runs; after
        /// either one, index 0 is the first entry.
        /// </summary>
        protected List<int> _listUsedSubCoordIndex = new List<int>();

        protected float _defaultFeedRate = 0.0f;

        private BackgroundWorker _worker;

        public BackgroundWorker BWorker { get { return this._worker; } set { this._worker = value;  } }

        /// <summary>
        /// Each delegate is called only when it is non-null, through ShowLineText, AddErrorText and
        /// AddWarningText.
        /// </summary>
        public ShowLineTextHandler CurrentShowLineTextHandler = null;

        public AddErrorTextHandler CurrentAddErrorTextHandler = null;

        public AddWarningTextHandler CurrentAddWarningTextHandler = null;

        /// <summary>
        /// Must return the records in program order, because ConvertTarget reads each record
        /// together with the next one. Circular records must be CLCircleInfo instances, since
        /// ConvertTarget casts them to that type.
        /// </summary>
        public abstract List<CLBaseInfo> Parse(string filename);
        
        /// <summary> 
        /// \u7528\u6765\u8bbe\u9019\u4e2a\u5b50\u5750\u6807\u7cfb\u7684\u504f\u5dee, \u53c2\u6570index\u5e94\u5728[0, 5]\u8303\u56f4\u5185,\u53c2\u6570offset\u7684\u957f\u5ea6\u5e94\u5927\u4e8e\u7b49\u4e8e3
        /// </summary> 
        public bool SetSubCoordSys(int index, double[] offset)
        {
            // Rejects an index outside 0 to 5, a null offset, or an offset with fewer than three
            // values; values past the third are ignored.
            if (index < 0 || index > 5 || offset == null || offset.Length < 3)
                return false;
            else
            {
                // The values are copied into a new array, so later changes to the caller's array
                // do not reach the stored offset. The indexer replaces an entry and does not
                // append, so the list must already hold at least index + 1 entries.
                _listSubCoordSys[index] = new double[] { offset[0], offset[1], offset[2] };
                return true;
            }
        }

        
        /// <summary>
        /// The setter resets the list to just 0, then appends each value not yet present, so 0
        /// always comes first and there are no duplicates. Example: setting {2, 0, 2, 5} stores {0,
        /// 2, 5}, and setting null stores {0}. The getter returns the internal list itself.
        /// </summary>
        public List<int> ListUsedSubCoordIndex
        {
            set
            {
                InitUsedSubCoordIndexList();

                if (value != null)
                {
                    foreach (int index in value)
                    {
                        if (!_listUsedSubCoordIndex.Contains(index))
                        {
                            _listUsedSubCoordIndex.Add(index);
                        }
                    }
                }
            }

            get
            {
                return _listUsedSubCoordIndex;
            }
        }

        public void InitUsedSubCoordIndexList()
        {
            _listUsedSubCoordIndex.Clear();
            _listUsedSubCoordIndex.Add(0);
        }

        protected void ShowLineText(string line, IndexRangeCollection indexRange)
        {
            if (this.CurrentShowLineTextHandler != null)
                this.CurrentShowLineTextHandler(line, indexRange);
        }

        protected void AddErrorText(int lineNo, List<string> errorStrings)
        {
            if (CurrentAddErrorTextHandler != null)
                CurrentAddErrorTextHandler(lineNo, errorStrings);
        }

        protected void AddWarningText(int lineNo, List<string> warningStrings)
        {
            if (this.CurrentAddWarningTextHandler != null)
                this.CurrentAddWarningTextHandler(lineNo, warningStrings);
        }

        /// <summary>
        /// Only circular records are checked. The first error fires when the record is first in the
        /// program, because ConvertTarget builds each arc from the record before it. The second
        /// fires when the record carries path attributes. Both can be raised for the same record.
        /// </summary>
        protected void CheckLeadingCircularMove(CLBaseInfo cl, int clIndex, int lineNo)
        {
            if (cl.Type == CL_MoveType.Circular)
            {
                if (clIndex == 0)
                {
                    this.AddErrorText(lineNo, new List<string>(new string[] { "Don't start program with circular motion" }));
                }

                if (cl.pathAttrs != null && cl.pathAttrs.Count > 0)
                {
                    this.AddErrorText(lineNo, new List<string>(new string[] { "Don't use tool change instruction or other program change instruction before cirular motion" }));
                }
            }
        }
        

        public virtual void UpdateCNCRuleLibrary(string strPath, string strFileName, bool bCreateNew) 
        {
        }

        /// <summary>
        /// The circle's attributes are applied before its via frame is added, then cleared. This
        /// way the main loop does not apply them again when it reaches the circle record. The
        /// record in the caller's list is changed.
        /// </summary>
        private void HandleCircleBaseInfoAttrs(PathGroupInterface pathInfo, CLBaseInfo cirCLInfo)
        {
            if (cirCLInfo.pathAttrs != null && cirCLInfo.pathAttrs.Count > 0)
            {
                pathInfo.ChangeProgramGroupAndOperation(cirCLInfo.pathAttrs);
                cirCLInfo.pathAttrs.Clear();
            }
        }

        /// <summary>
        /// True when any attribute asks for a program-group change; false for null or empty
        /// attributes. ConvertTarget uses it to keep a zero-length move that it would otherwise
        /// drop.
        /// </summary>
        private bool NeedChangeProgramGroup(CLBaseInfo baseInfo)
        {
            bool bRet = false;
            if (baseInfo.pathAttrs != null)
            {
                foreach (PathAttribute attr in baseInfo.pathAttrs)
                {
                    if (attr.NeedChangeProgramGroup)
                    {
                        bRet = true;
                        break;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Rewritten, in respect of Coordinate Conversion.
        /// </summary>
        protected bool ConvertTarget(List<CLBaseInfo> listCutterInfo, string fileName, PathGroupInterface pathInfo)
        {
            // The file name is set before the empty check, so an empty list still names the path
            // group before the method returns false.
            pathInfo.SetFileName(fileName);

            if (listCutterInfo.Count == 0)
                return false;

            // GetMatrix and GetArcInfo take lastMat by ref and build each new orientation from it,
            // so each frame follows on from the previous target.
            Matrix4 lastMat = Matrix4.Identity;    //src mat
            Matrix4 toMat = Matrix4.Identity;
           
            //lastVec \u662f\u4e0a\u4e00\u5757\u8ddd\u79bb\u7684\u77e2\u91cf\u65b9\u5411\uff1b toVec \u662f\u5f53\u524d\u8865\u5145\u961f\u5217\u6700\u540e\u4e00\u4e2a\u7684\u65b9\u5411 
            Vector3 lastVec = Vector3.XVector;  
            int count = listCutterInfo.Count;

            if (count == 0)
                ReportProgress(94);

            // Each pass adds targets for record i and looks at record i + 1. If that record is
            // circular, this pass adds the arc's start and via frames. Otherwise, record i is
            // oriented toward the next point.
            for (int i = 0; i < count; i++)
            {
                CLBaseInfo curCLInfo = listCutterInfo[i];
                if (curCLInfo.pathAttrs != null && curCLInfo.pathAttrs.Count > 0)
                {
                    pathInfo.ChangeProgramGroupAndOperation(curCLInfo.pathAttrs);
                }

                // The last record has no successor, so its orientation reuses lastVec, the moving
                // direction of the previous step. The path group then gets its closing
                // CheckTheLastProgramGroup call.
                if (i == count - 1)
                {
                    CLBaseInfo curInfo = listCutterInfo[i];
   
                    toMat = MathHelper.GetMatrix(curInfo.Direction, lastVec, curInfo.Position, ref lastMat);
   
                    TargetInfo tInfo = new TargetInfo(toMat, true, CalcMotionType(curInfo.Type), curInfo.Feed);
                    tInfo.AddUDEs(curInfo.UDElist);
                    tInfo.AddUDEAtts(curInfo.UDEAttList);

                    pathInfo.AddTargetInfo(tInfo);
                    pathInfo.CheckTheLastProgramGroup();
                    break;
                }

                if (listCutterInfo[i + 1].Type == CL_MoveType.Circular)
                {
                    CLCircleInfo circleInfo = listCutterInfo[i + 1] as CLCircleInfo;

                    Vector3 pos = listCutterInfo[i].Position;
                    Vector3 cpos = circleInfo.Position;

                    // Start and end coincide, so this is a full circle. It can only be built from
                    // an IJK centre; without one, this pass adds nothing for record i.
                    if (pos.AlmostEquals(cpos))
                    {
                        if (!circleInfo.IsIJKFlag)
                        {
                            continue;
                        }

                        // calc is the centre and by is the point opposite the start. Example:
                        // start (0,0,0) with IJK (5,0,0) gives centre (5,0,0) and by (10,0,0). The
                        // circle becomes two half arcs, start to by and by back to the end. The
                        // tool direction at by is the normalized mean of the two end directions.
                        Vector3 calc = pos + circleInfo.IJKOffset;

                        Vector3 by = pos + 2 * circleInfo.IJKOffset;
                        Vector3 dir = (listCutterInfo[i].Direction + circleInfo.Direction) * 0.5;
                        dir.Normalize();

                        double angle = 0;
                        // lst[0] is the start frame, added with record i's own motion type. lst[1]
                        // is the via frame, and lst[2] is the frame at by, added as Circular.
                        List<Matrix4> lst = MathHelper.GetArcInfo(listCutterInfo[i].Position, listCutterInfo[i].Direction, by, dir, calc, circleInfo.IsClockwise, ref circleInfo.RefNormal, ref lastMat, out angle);

                        TargetInfo tInfo = new TargetInfo(lst[0], true, CalcMotionType(listCutterInfo[i].Type), listCutterInfo[i].Feed);
                        tInfo.AddUDEs(listCutterInfo[i].UDElist);
                        tInfo.AddUDEAtts(listCutterInfo[i].UDEAttList);

                        pathInfo.AddTargetInfo(tInfo);

                        this.HandleCircleBaseInfoAttrs(pathInfo, circleInfo);

                        tInfo = new TargetInfo(lst[1], true, e_MotionType.CircularVia, circleInfo.Feed);
                        tInfo.AddUDEs(circleInfo.UDElist);
                        tInfo.AddUDEAtts(circleInfo.UDEAttList);
                        pathInfo.AddTargetInfo(tInfo);

                        tInfo = new TargetInfo(lst[2], true, e_MotionType.Circular, circleInfo.Feed);
                        tInfo.AddUDEs(circleInfo.UDElist);
                        tInfo.AddUDEAtts(circleInfo.UDEAttList);
                        pathInfo.AddTargetInfo(tInfo);

                        lst.Clear();

                        // The second half starts from tInfo.Mat, the frame at by, and only its via
                        // frame is added. The end point is added by the pass that has the circle
                        // record as its current item; that record's Circular type maps to
                        // e_MotionType.Circular.
                        lst = MathHelper.GetArcInfo(by, dir, circleInfo.Position, circleInfo.Direction, calc, circleInfo.IsClockwise, ref circleInfo.RefNormal, ref tInfo.Mat, out angle);
                        tInfo = new TargetInfo(lst[1], true, e_MotionType.CircularVia, circleInfo.Feed);
                        tInfo.AddUDEs(circleInfo.UDElist);
                        tInfo.AddUDEAtts(circleInfo.UDEAttList);
                        pathInfo.AddTargetInfo(tInfo);

                        lastMat = lst[2];
                        lastVec = lst[2].GetAxisVector(Axis.X);
                    }
                    else
                    {
                        // Start and end differ. The centre comes from the IJK offset when one is
                        // given, otherwise from GetCenterPoint using the radius, the normal and
                        // the direction. If no centre is found, record i gets no target.
                        Vector3 calc = Vector3.ZeroVector;

                        if (circleInfo.IsIJKFlag)
                        {
                            calc = pos + circleInfo.IJKOffset;
                        }
                        else
                        {
                            if (!MathHelper.GetCenterPoint(pos, cpos, circleInfo.RefNormal, circleInfo.Radius, circleInfo.IsClockwise, out calc))
                            {
                                continue;
                            }
                        }

                        double angle = 0.0;
                        List<Matrix4> lst = MathHelper.GetArcInfo(pos, listCutterInfo[i].Direction, cpos, circleInfo.Direction, calc, circleInfo.IsClockwise, ref circleInfo.RefNormal, ref lastMat, out angle);
                        // An arc below π radians becomes a start frame plus one via frame. A sweep
                        // of π or more is split at lst[1] of this first result and rebuilt as two
                        // arcs, each with its own via frame.
                        if (angle < System.Math.PI)
                        {
                            TargetInfo tInfo = new TargetInfo(lst[0], true, CalcMotionType(listCutterInfo[i].Type), listCutterInfo[i].Feed);
                            tInfo.AddUDEs(listCutterInfo[i].UDElist);
                            tInfo.AddUDEAtts(listCutterInfo[i].UDEAttList);
                            pathInfo.AddTargetInfo(tInfo);

                            this.HandleCircleBaseInfoAttrs(pathInfo, circleInfo);

                            tInfo = new TargetInfo(lst[1], true, e_MotionType.CircularVia, circleInfo.Feed);
                            tInfo.AddUDEs(circleInfo.UDElist);
                            tInfo.AddUDEAtts(circleInfo.UDEAttList);
                            pathInfo.AddTargetInfo(tInfo);

                            lastMat = lst[2];
                            lastVec = lst[2].GetAxisVector(Axis.X);
                        }
                        else
                        {
                            Matrix4 mat = lst[1];
                            lst.Clear();
                            // The first piece runs from the start to the split point, using the Z
                            // axis of the split frame as the tool direction there. All three of
                            // its frames are added, the last as Circular.
                            lst = MathHelper.GetArcInfo(listCutterInfo[i].Position, listCutterInfo[i].Direction, mat.Translation, mat.GetAxisVector(Axis.Z), calc, circleInfo.IsClockwise, ref circleInfo.RefNormal, ref lastMat, out angle);
                            TargetInfo tInfo = new TargetInfo(lst[0], true, CalcMotionType(listCutterInfo[i].Type), listCutterInfo[i].Feed);
                            tInfo.AddUDEs(listCutterInfo[i].UDElist);
                            tInfo.AddUDEAtts(listCutterInfo[i].UDEAttList);
                            pathInfo.AddTargetInfo(tInfo);

                            this.HandleCircleBaseInfoAttrs(pathInfo, circleInfo);

                            tInfo = new TargetInfo(lst[1], true, e_MotionType.CircularVia, circleInfo.Feed);
                            tInfo.AddUDEs(circleInfo.UDElist);
                            tInfo.AddUDEAtts(circleInfo.UDEAttList);
                            pathInfo.AddTargetInfo(tInfo);

                            tInfo = new TargetInfo(lst[2], true, e_MotionType.Circular, circleInfo.Feed);
                            tInfo.AddUDEs(circleInfo.UDElist);
                            tInfo.AddUDEAtts(circleInfo.UDEAttList);
                            pathInfo.AddTargetInfo(tInfo);

                            lst.Clear();

                            // The second piece starts from the frame just added. As with the full
                            // circle, only its via frame is added.
                            lst = MathHelper.GetArcInfo(mat.Translation, mat.GetAxisVector(Axis.Z), circleInfo.Position, circleInfo.Direction, calc, circleInfo.IsClockwise, ref circleInfo.RefNormal, ref tInfo.Mat, out angle);
                            tInfo = new TargetInfo(lst[1], true, e_MotionType.CircularVia, circleInfo.Feed);
                            tInfo.AddUDEs(circleInfo.UDElist);
                            tInfo.AddUDEAtts(circleInfo.UDEAttList);
                            pathInfo.AddTargetInfo(tInfo);

                            lastMat = lst[2];
                            lastVec = lst[2].GetAxisVector(Axis.X);
                        }
                    }
                }
                else
                {
                    int index = i + 1;
                    Vector3 movingDirection = listCutterInfo[index].Position - listCutterInfo[i].Position;
                    // A record at the same place as the next one gives no direction, so it is
                    // dropped unless the next record needs a program-group change. Example: for
                    // two records at (1,2,3) where the second has no such attribute, the first
                    // adds nothing.
                    if (movingDirection.AlmostEquals(Vector3.ZeroVector) && !NeedChangeProgramGroup(listCutterInfo[index]))
                        continue;
                    
                    movingDirection.Normalize();

                    toMat = MathHelper.GetMatrix(listCutterInfo[i].Direction, movingDirection, listCutterInfo[i].Position, ref lastMat);
                    TargetInfo tInfo = new TargetInfo(toMat, true, CalcMotionType(listCutterInfo[i].Type), listCutterInfo[i].Feed);
                    tInfo.AddUDEs(listCutterInfo[i].UDElist);
                    tInfo.AddUDEAtts(listCutterInfo[i].UDEAttList);

                    pathInfo.AddTargetInfo(tInfo);
                    lastMat = toMat;
                    lastVec = movingDirection;
                }

                // Example: with count 200 and i 100, progress is 0.5 * 6 + 88 = 91. Passes left by
                // continue, and the last record, report nothing.
                double progress = ((double)i / (double)count) * TARGET_INFO_CONVERT_PERCENTAGE + FILE_READ_PERCENTAGE;
                ReportProgress((int)progress);
            }

            return true;
        }

        /// <summary>
        /// Any CL_MoveType other than the three listed maps to Joint.
        /// </summary>
        private e_MotionType CalcMotionType(CL_MoveType type)
        {
            e_MotionType newType = e_MotionType.Joint;
            switch (type)
            {
                case CL_MoveType.Joint:
                    newType = e_MotionType.Joint;
                    break;
                case CL_MoveType.Linear:
                    newType = e_MotionType.Linear;
                    break;
                case CL_MoveType.Circular:
                    newType = e_MotionType.Circular;
                    break;
            }
            return newType;
        }

        /// <summary>
        /// Sets the thread culture to en-US so number text follows en-US rules during Parse.
        /// Returns true whenever no exception occurs, even when ConvertTarget returns false for an
        /// empty list. Any exception from parsing, conversion or progress reporting is caught and
        /// gives false.
        /// </summary>
        public virtual bool ParseSingleFile(string strFileName, PathGroupInterface pathInfo)
        {           
            bool bRet = false;
            try
            {
                //\u53c2\u6570CL\u8f93\u5165\u65f6\u4ee5\u82f1\u5236\u4e3a\u51c6
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                //\u8bfb\u53d6\u6587\u4ef6\u5185\u5bb9
                List<CLBaseInfo> cutterInfo = this.Parse(strFileName);
                // Only the leading run of zero-feed records gets the default; the loop stops at
                // the first record with a feed. Example: feeds 0, 0, 500, 0 become d, d, 500, 0,
                // where d is _defaultFeedRate.
                foreach(CLBaseInfo info in cutterInfo)
                {
                    if (info.Feed == 0.0f)
                    {
                        info.Feed = this._defaultFeedRate;
                    }
                    else
                    {
                        break;
                    }
                }

                //\u8f6c\u6362\u4e3aTargetInfo \u5e76\u4e14\u8f93\u51faRapid\u4ee3\u7801
                this.ConvertTarget(cutterInfo, strFileName, pathInfo);

                bRet = true;
            }
            catch
            {
            }

            return bRet;
        }

        /// <summary>
        /// Does nothing without a worker. BackgroundWorker.ReportProgress throws
        /// InvalidOperationException when WorkerReportsProgress is false; ParseSingleFile would
        /// catch that and return false.
        /// </summary>
        protected void ReportProgress(int percentProgress)
        {
            if (this._worker != null)
                this._worker.ReportProgress(percentProgress);
        }
    }
}
