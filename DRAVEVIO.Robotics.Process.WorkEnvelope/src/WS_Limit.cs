/*
 * Carries the user's reach restrictions: whether axis 1 is confined to a range and which wrist
 * orientation to assume. The editor fills every property from its controls before each build, so
 * the defaults apply only to a fresh instance.
 */
namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public class WS_Limit
    {
        private bool _axis1Limited = false;
        private double _axis1Upper = 180;
        private double _axis1Lower = -180;

        private bool _wristDown = false;
        private bool _wristHorizontal = true;

        public WS_Limit()
        {
        }

        public bool Axis1Limited
        {
            get { return _axis1Limited; }
            set { _axis1Limited = value; }
        }

        /// <summary>
        /// The editor writes the slider minimum here, in radians.
        /// </summary>
        public double Axis1Start
        {
            get { return _axis1Upper; }
            set { _axis1Upper = value; }
        }

        public double Axis1End
        {
            get { return _axis1Lower; }
            set { _axis1Lower = value; }
        }

        public bool WristDown
        {
            get { return _wristDown; }
            set { _wristDown = value; }
        }

        public bool WristHorizontal
        {
            get { return _wristHorizontal; }
            set { _wristHorizontal = value; }
        }
    }
}
