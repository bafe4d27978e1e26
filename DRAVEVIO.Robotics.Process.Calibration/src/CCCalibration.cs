/*
 * Holds a named calibration set: an array of points and the work objects they calibrate. Work
 * objects are live station objects and are not serialized. Their names are copied out when saving
 * and looked up again in the active task when loading, or when WorkObjects is first read.
 * WobjNames is the persisted side of that list and WorkObjects the live side.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    [Serializable]
    public class CCCalibration : System.Runtime.Serialization.ISerializable
    {
        [NonSerialized]
        private List<RsWorkObject> _workObjects;

        private List<string> _workObjectNames;

        public string Name { get; set; }

        public CCCalibPoint[] CalibPoints { get; set; }

        public CCCalibration()
        {
    
        }

        public CCCalibration(string name)
        {
            Name = name;
            // Creates five empty slots; every entry stays null until a point is assigned, and the
            // collection's name check skips null entries.
            CalibPoints = new CCCalibPoint[5];
        }

        #region ISerializable Members

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Rebuilds the names from the live objects just before writing, so the current station
            // names are saved; if there is no live list, the stored names are kept (or an empty list).
            if (_workObjects != null || _workObjectNames == null)
            {
                _workObjectNames = new List<string>();
            }
            if (_workObjects != null)
            {
                foreach (RsWorkObject wobj in _workObjects)
                {
                    _workObjectNames.Add(wobj.Name);
                }
            }
              
            SerializationHelper.GetObjectData(info, null, this);
        }
        #endregion

        protected CCCalibration(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializationHelper.SetObjectData(info, null, this);
            // Must run after SetObjectData has filled _workObjectNames, and needs an active
            // station and task.
            RestoreWobjs();
        }

        private void RestoreWobjs()
        {
            _workObjects = new List<RsWorkObject>();
            if (_workObjectNames != null)
            {
                RsWorkObject wobj1;
                foreach (string strWorkObjectName in _workObjectNames)
                {
                    // Scans the task's work object declarations for each name; the first match
                    // wins and an unmatched name is dropped, so the list can be shorter than the
                    // names.
                    foreach (RsDataDeclaration dd in Station.ActiveStation.ActiveTask.FindDataDeclarationsByType(typeof(RsWorkObject)))
                    {
                        wobj1 = (RsWorkObject)dd;
                        if (wobj1.Name == strWorkObjectName)
                        {
                            _workObjects.Add(wobj1);
                            break;
                        }
                    }
                    

                }
            }
        }

        public List<string> WobjNames
        {
            get
            {
                // When live objects exist, they override any names assigned earlier through the
                // setter.
                if (_workObjects != null)
                {
                    _workObjectNames = new List<string>();
                    foreach (RsWorkObject wobj in _workObjects)
                    {
                        _workObjectNames.Add(wobj.Name);
                    }
                }
                return _workObjectNames;
            }
            set
            {
                _workObjectNames = value;
            }
        }

        [XmlIgnore]
        public List<RsWorkObject> WorkObjects
        {
            get
            {
                // A null list is rebuilt from the stored names on first read; RestoreWobjs always
                // assigns a new list, so this never returns null.
                if (_workObjects == null)
                {
                    RestoreWobjs();
                }

                return _workObjects;
            }
            set
            {
                _workObjects = value;
            }
        }
    }
}
