/*
 * Reads a station robot's kinematics into six arm segments, taken from the base transform, the
 * Denavit-Hartenberg parameters and the flange offset, and into one limit pair per joint. All of
 * this work happens in the constructor. A null mechanism leaves empty lists and an identity
 * Location.
 */
using System;
using System.Collections.Generic;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public class WS_Robot
    {
        private Mechanism _robot = null;

        private bool axis12_exist_offset = false;
        private string name = string.Empty;
        private List<WS_Arm> arms = new List<WS_Arm>();
        private List<WS_Joint> joints = new List<WS_Joint>();

        public bool Axis12_Exist_offset
        {
            get { return axis12_exist_offset; }
            set { axis12_exist_offset = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public List<WS_Arm> Arms
        {
            get { return arms; }
            set { arms = value; }
        }

        public List<WS_Joint> Joints
        {
            get { return joints; }
            set { joints = value; }
        }

        /// <summary>
        /// location of the robot in world coordinate system.
        /// </summary>
        public Matrix4 Location
        {
            get
            {
                // Without a mechanism the world origin is assumed.
                if (_robot != null)
                    return _robot.Transform.GlobalMatrix;
                return Matrix4.Identity;
            }
        }

        public WS_Robot(Mechanism robot)
        {
            _robot = robot;
            if (_robot != null)
            {
                arms.Clear();
                joints.Clear();

                name = _robot.Name;
                // Mechanisms that are not robots are rejected before any kinematics is read.
                if (_robot.MechanismType != MechanismType.Robot)
                {
                    throw new ArgumentException("Mechanism is not a robot");
                }



                Matrix4 joint0_transform = _robot.GetJointTransform(0);
                // Sets 1 to 3 are read below, so the robot must supply at least four parameter
                // sets.
                DenavitHartenbergParameters[] dhp = _robot.GetDenavitHartenbergParameters();
                arms.Add(new WS_Arm(joint0_transform.t[2], 0, 0));
                // A of set 1 becomes the x offset, which is the constructor's third argument.
                arms.Add(new WS_Arm(dhp[2].A, 0, dhp[1].A));
                if (dhp[1].A != 0)
                    axis12_exist_offset = true;
                else
                    axis12_exist_offset = false;

                // Forearm length is D of set 3 and its z offset is A of set 3; two zero-length
                // segments follow.
                arms.Add(new WS_Arm(dhp[3].D, dhp[3].A, 0));
                arms.Add(new WS_Arm(0, 0, 0));
                arms.Add(new WS_Arm(0, 0, 0));

                // Needs at least one flange.
                double flange_z = _robot.GetFlanges()[0].Offset.Translation.x;
                // Flange offset minus the forearm length and the axis-1/2 offset, rounded to 5
                // decimals: flange 1.0, D 0.8 and A 0.15 give 0.05.
                double temp_z = System.Math.Round(flange_z - dhp[3].D - dhp[1].A, 5);
                arms.Add(new WS_Arm(temp_z, 0, 0));


                double[] lowers, uppers;
                _robot.GetJointLimits(out lowers, out uppers);
                for (int i = 0; i < lowers.Length; i++)
                {
                    // WS_Joint takes upper first.
                    joints.Add(new WS_Joint(uppers[i], lowers[i]));
                }


            }
        }
    }
}
