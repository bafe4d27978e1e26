/*
 * Builds a linear track's joints from its mechanical unit's logical axes, naming each joint and
 * assigning the axis it moves along from the AxisOfJoint table.
 */
using System;
using System.

Collections.

Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Describe linear track.
    /// </summary>
    public class LinearTrack:ExternalAxis
    {
        // AXIS_OF_JOINT[number of joint, joint no] = value
        public static readonly Axis[,] AxisOfJoint = 
        {
            { Axis.None, Axis.None, Axis.None },  // not support
            { Axis.X, Axis.None, Axis.None },
            { Axis.Y, Axis.X, Axis.None },
            { Axis.Z, Axis.Y, Axis.X },
        };

        protected override void InitJoints()
        {
            // Runs only while Joints is null, so joints already built stay even if MechanicalUnit
            // is later set to another unit.
            if (_unit != null && Joints == null)
            {
                int[] axis = _unit.GetLogicalAxis();
                int numOfJoints = axis.Length;
                Joints = new Joint[numOfJoints];
                for (int i = 0; i < numOfJoints; ++i)
                {
                    Joint joint = new Joint(i, String.Format("{0}:J{1}", MechanismName, 1 + i));
                    // AxisOfJoint has rows for 0 to 3 joints, so a unit with more than three
                    // logical axes throws here; with three, the joints map to Z, Y and X.
                    joint.Axis = AxisOfJoint[numOfJoints, i];
                    Joints[i] = joint;
                }

                if (numOfJoints == 3)
                {
                    //For 3 joints of gantry robot, joint-1 is invert.
                    Joints[1].Reverse = true;
                }
            }
        }
    }
}
