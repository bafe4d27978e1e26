/*
 * Holds one joint's upper and lower travel limit as WS_Robot reads them from the robot; the editor
 * treats them as radians.
 */
namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public class WS_Joint
    {
        private double _upper = 0;
        private double _lower = 0;

        /// <summary>
        /// Upper comes first, the reverse of the usual lower-then-upper order.
        /// </summary>
        public WS_Joint(double upper, double lower)
        {
            _upper = upper;
            _lower = lower;
        }

        public double Upper
        {
            get { return _upper; }
            set { _upper = value; }
        }

        public double Lower
        {
            get { return _lower; }
            set { _lower = value; }
        }
    }
}
