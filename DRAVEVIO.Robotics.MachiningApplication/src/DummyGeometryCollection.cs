/*
 * Holds the settings of one numbered box of dummy geometries: the geometry and attribute lists,
 * six external-axis values and the safe-plane options. The robot task and work object are kept out
 * of XML and looked up lazily from the active station. The WobjName string carries them instead:
 * its getter builds "task#workobject" and its setter finds both again by name.
 */
using System;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;

using DRAVEVIO.Robotics.RobotStudio.Stations;

using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [Serializable]
    public class DummyGeometryCollection
    {
        /// <summary>
        /// The constructor writes this into all six ExAxisValues slots.
        /// </summary>
        public const double kInvalidValue = 9e9;
        #region Parameters
        public int BoxId 
        {
            get { return _boxId; }
            set { _boxId = value; }
        }

        public List<DummyGeometry> Geometries 
        {
            get { return _geometries; }
            set { _geometries = value; }
        }
        public List<UDEAtt> Attributes
        {
            get { return _attributesList; }
            set { _attributesList = value; }
        }
        
        public double[] ExAxisValues
        {
            get { return _exaxisValues; }
            set { _exaxisValues = value; }
        }

        public bool SafePlaneEnabled
        {
            get { return _safePlaneEnabled; }
            set { _safePlaneEnabled = value; }
        }
        public double SafePlaneHeight
        {
            get { return _safePlaneHeight; }
            set { _safePlaneHeight = value; }
        }
        public double SafePlaneWithdrawDistance
        {
            get { return _safePlaneWithdrawDistance; }
            set { _safePlaneWithdrawDistance = value; }
        }

        [XmlIgnore]
        public RsTask Task 
        {
            get
            {
                // A null field falls back to the station's active task on the next read and is
                // then cached, so later changes of the active task are not picked up.
                if (_task == null)
                    _task = Station.ActiveStation.ActiveTask;
                return _task;
            }

            set { _task = value; }
        }

        [XmlIgnore]
        public RsWorkObject WorkObj
        {
            // A null field becomes the task's active work object on the next read, and this may
            // resolve Task first. That includes a failed name lookup from the WobjName setter.
            get { if (_workObj == null) _workObj = Task.ActiveWorkObject;
                return _workObj;
            }
            set { _workObj = value; }
        }

        public string WobjName 
        {
            get
            {
                // Reading WorkObj here runs the lazy lookups, so with nothing set the result names
                // the active task and its active work object.
                if (WorkObj != null)
                    return string.Format("{0}#{1}", Task.Name, WorkObj.Name);
                else
                    return string.Empty;
            }
            set
            {
                // Null or empty input is ignored, and the current task and work object stay as
                // they were.
                if ((value != null) && (value != ""))
                {
                    if (value.Contains('#'))
                    {
                        string[] wobjName = value.Split(new char[] { '#' });
                        // For example "T_ROB1#wobj1" splits into a task part and a work-object
                        // part. A string with more than one '#' gives three or more parts and
                        // changes nothing.
                        if (wobjName.Length == 2)
                        {
                            Task = RAHelper.GetTask(wobjName[0]);
                            // An unknown task name falls back to the active task, and the work
                            // object is then searched for there.
                            if (Task == null)
                                Task = Station.ActiveStation.ActiveTask;
                            WorkObj = RAHelper.GetWorkObject(Task, wobjName[1]);
                        }
                    }
                    else
                    {
                        Task = Station.ActiveStation.ActiveTask;
                        WorkObj = RAHelper.GetWorkObject(Task, value);
                    }
                }
            }
        }
        #endregion

        private RsTask _task = null;
        private RsWorkObject _workObj = null;

        private int _boxId;
        private List<DummyGeometry> _geometries;
        private List<UDEAtt> _attributesList;
        private double[] _exaxisValues;
        private bool _safePlaneEnabled;
        private double _safePlaneHeight;
        private double _safePlaneWithdrawDistance;

        public DummyGeometryCollection()
        {
            Geometries = new List<DummyGeometry>();
            Attributes = new List<UDEAtt>();
            ExAxisValues = new double[6];

            for (int i = 0; i < ExAxisValues.Length; i++)
                ExAxisValues[i] = kInvalidValue;

            SafePlaneEnabled = false;
        }
    }
}
