/*
 * Holds one link of a robot arm as a length plus offsets along z and x, which WS_Robot fills from
 * the robot's kinematics.
 */
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public class WS_Arm
    {
        private double _length = 0;
        private double _offset_x = 0;
        private double _offset_z = 0;

        /// <summary>
        /// Takes offset_z before offset_x, the reverse of the field order, so callers must pass the
        /// z offset second.
        /// </summary>
        public WS_Arm(double length, double offset_z, double offset_x)
        {
            _length = length;
            _offset_z = offset_z;
            _offset_x = offset_x;
        }

        public double Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public double Offset_x
        {
            get { return _offset_x; }
            set { _offset_x = value; }
        }

        public double Offset_z
        {
            get { return _offset_z; }
            set { _offset_z = value; }
        }

    }
}
