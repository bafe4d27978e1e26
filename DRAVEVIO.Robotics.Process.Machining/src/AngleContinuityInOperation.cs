/*
 * Unwraps a sequence of 0–360 rotary-axis angles into one continuous angle by keeping a count of
 * full turns. Each AdjustAngle call compares the new angle's quadrant with the quadrant from the
 * previous call, so one instance must see the angles in path order.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.App;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class AngleContinuityInOperation
    {
        private double _oldExAngle = 0.0;
        private int _oldQuadrant = -1;
        private int _oldNumOfTurn = 0;

        public AngleContinuityInOperation(double oldExAngle)
        {
            _oldExAngle = oldExAngle;
            // Floor keeps the remainder in 0–360 even for a negative start, so -30 gives turn -1
            // and quadrant 4.
            _oldNumOfTurn = (int)global::System.Math.Floor(_oldExAngle / 360);
            _oldQuadrant = GetAngleQuadrant(_oldExAngle - _oldNumOfTurn * 360);
        }

        public double AdjustAngle(double dExAngle)
        {
            int nExAngle = (int)dExAngle;
            if (nExAngle == 360)
            {
                dExAngle -= 360;
            }
            int q = GetAngleQuadrant(dExAngle);

            if (_oldQuadrant == -1)
            {
                // do nothing the first time
            }
            else if ((4 == _oldQuadrant) && (1 == q))
            {
                // Quadrant 4 to 1 is a forward wrap: after 350, a raw 10 at turn 0 becomes 370.
                // Going back from 1 to 4, a raw 350 after 10 becomes -10.
                _oldNumOfTurn++;
                dExAngle += _oldNumOfTurn * 360;
            }
            else if ((1 == _oldQuadrant) && (4 == q))
            {
                _oldNumOfTurn--;
                dExAngle = dExAngle + _oldNumOfTurn * 360;
            }
            else
            {
                dExAngle = dExAngle + _oldNumOfTurn * 360;
            }

            _oldQuadrant = q;
            _oldExAngle = dExAngle;

            return dExAngle;
        }

        private int GetAngleQuadrant(double angle)
        {
            int angleValue = (int)angle;
            angleValue %= 360;
            int q = angleValue / 90 + 1;
            return q;
        }

    }
}
