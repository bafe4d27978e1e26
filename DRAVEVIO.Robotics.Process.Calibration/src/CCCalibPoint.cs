/*
 * Holds one calibration point's name and position, and persists both by handing itself to
 * SerializationHelper in each direction.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    [Serializable]
    public class CCCalibPoint : System.Runtime.Serialization.ISerializable
    {
        private string _name;
     
        private Vector3 _position;

        public CCCalibPoint()
        {

        }

        public CCCalibPoint(string name)
        {
            Name = name;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Vector3 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        #region ISerializable Members
  
        /// <summary>
        /// Writes this point's state through SerializationHelper; the protected constructor below
        /// reads it back the same way, so the two sides must stay symmetric.
        /// </summary>
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializationHelper.GetObjectData(info, null, this);
        }
        #endregion

        /// <summary>
        /// Deserialization constructor that ISerializable requires; it runs instead of the public
        /// constructors, so Name and Position come only from the stored data.
        /// </summary>
        protected CCCalibPoint(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializationHelper.SetObjectData(info, null, this);
        }
    }
}
