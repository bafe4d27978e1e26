/*
 * Stores a robot home position as a pose matrix, four configuration values and six robot and six
 * external joint values, and keeps track of which programs share it. A Source position collects
 * the ids of subscribed programs; a Subscriber takes its data from a source through
 * CloneFromSource and then cannot take new subscriptions. CopyData fills the pose and
 * configuration from a station target, and ResetToZero returns an instance to its freshly built
 * state while keeping its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public class HomePosition
    {
        public enum PosType { Source, Subscriber };

        /// <summary>
        /// Shared by all instances and increased by each constructor call, so names run HP_0, HP_1
        /// and so on; nothing here lowers it.
        /// </summary>
        public static int hpCount = 0;
        /// <summary>
        /// The all-zero matrix that both the constructor and ResetToZero assign to Pos.
        /// </summary>
        public static Matrix4 MatrixWithZeros = new Matrix4(new Vector3(0.0, 0.0, 0.0), new Vector3(0.0, 0.0, 0.0), new Vector3(0.0, 0.0, 0.0), new Vector3(0.0, 0.0, 0.0));
        private Matrix4 _hP;
        private short[] _config;
        private string _name;
        private double[] _joints;
        private double[] _externalJoints;
        private PosType _posType;
        private List<int> _subscriberList;

        /// <summary>
        /// Store user input home position. It's not equal to the actual target.
        /// There is an offset between them.
        /// </summary>
        public Matrix4 Pos
        {
            get { return _hP; }
            set { _hP = value; }
        }

        public short[] Config
        {
            get { return _config; }
            set { _config = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// used to restore the robot rotation axis angle
        /// </summary>
        public double[] Joints
        {
            get { return _joints; }
            set { _joints = value; }
        }

        /// <summary>
        /// used to restore the external axis angles
        /// </summary>
        public double[] ExternalJoints
        {
            get { return _externalJoints; }
            set { _externalJoints = value; }
        }
        public PosType Type
        {
            get { return _posType; }
            set { _posType = value; }
        }

        public List<int> SubscriberList
        {
            get { return _subscriberList; }
            set { _subscriberList = value; }
        }

        /// <summary>
        /// The name is taken before the counter is increased, so the first instance is HP_0; Config
        /// is given four entries because CopyData writes indexes 0 to 3.
        /// </summary>
        public HomePosition()
        {
            Pos = MatrixWithZeros;
            Config = new short[4];
            Name = "HP_" + hpCount;
            Type = PosType.Source;
            SubscriberList = new List<int>();
            Joints = new double[6];
            ExternalJoints = new double[6];
            hpCount++;

        }

        /// <summary>
        /// Copy position, configuration and joint values from another home position.
        /// </summary>
        /// <param name="hp"></param>
        public void CloneFrom(HomePosition hp)
        {
            // Config, Joints and ExternalJoints are copied into new arrays, so a later CopyData on
            // either instance leaves the other as it is. The loops need at least six entries in
            // hp's arrays; Name, Type and SubscriberList are left unchanged.
            Pos = hp.Pos;
            Config = (short[])hp.Config.Clone();

            Joints = new double[6];
            for (int i = 0; i < 6; i++)
            {
                Joints[i] = hp.Joints[i];
            }
            ExternalJoints = new double[6];
            for (int i = 0; i < 6; i++)
            {
                ExternalJoints[i] = hp.ExternalJoints[i];
            }
        }

        /// <summary>
        /// Subscriber ids from hp are appended to the existing list, not put in its place, so an id
        /// held by both ends up listed twice; Type is copied too, but Name is not.
        /// </summary>
        public void Clone(HomePosition hp)
        {
            if (SubscriberList == null)
            {
                SubscriberList = new List<int>();
            }
            for (int i = 0; i < hp.SubscriberList.Count; i++)
            {
                SubscriberList.Add(hp.SubscriberList[i]);
            }

            CloneFrom(hp);
            Type = hp.Type;
        }

        public void CloneFromSource(HomePosition hp)
        {
            CloneFrom(hp);

            // Marking the copy as Subscriber makes AddProgramToSubscribeList refuse ids it does
            // not already hold.
            Type = PosType.Subscriber;
        }

        public void CopyData(RsTarget rt)
        {
           
            Matrix4 t = rt.Transform.GlobalMatrix;
            Pos = t;
            // Cf1, Cf4, Cf6 and Cfx go to indexes 0 to 3 of the existing Config array, which must
            // therefore hold at least four entries.
            Config[0] = (short)rt.RobTarget.ConfigurationData.Cf1;
            Config[1] = (short)rt.RobTarget.ConfigurationData.Cf4;
            Config[2] = (short)rt.RobTarget.ConfigurationData.Cf6;
            Config[3] = (short)rt.RobTarget.ConfigurationData.Cfx;
            
        }

        /// <summary>
        /// Avoid repeat subscription
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool AddProgramToSubscribeList(int id)
        {
            for (int i = 0; i < SubscriberList.Count; i++)
            {
                if (id == SubscriberList[i])
                {
                    return true;
                }
            }
            if (Type == PosType.Source)
            {
                SubscriberList.Add(id);
                return true;
            }
            else
            {
                return false;
            }

        }
        public bool RemoveProgramFromSubscribeList(int id)
        {
            // Removes only the first match, which matters when Clone has left duplicates; returns
            // false when id is absent.
            return SubscriberList.Remove(id);
        }

        public bool IsType(PosType type)
        {
            if (Type == type)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Always returns true; the subscriber list is left as it is.
        /// </summary>
        public bool SetType(PosType type)
        {
            Type = type;
            return true;
        }

        /// <summary>
        /// New arrays and a new list are created; Name and hpCount are not touched.
        /// </summary>
        public void ResetToZero()
        {
            Pos = MatrixWithZeros;
            Config = new short[4];
            Type = PosType.Source;
            SubscriberList = new List<int>();
            Joints = new double[6];
            ExternalJoints = new double[6];
        }

    }

}
