/*
 * Shifts each pose of a machining path along its own local Z axis. The amount depends on the
 * pose's index and follows a linear, left-parabola or right-parabola profile from a start value to
 * an end value. OperationPathCompensator holds one strategy and one collection. CompensatePath
 * passes the collection by ref to the strategy, which changes the poses in place, and then returns
 * the same collection. Each strategy stores its values negated and translates by the negated
 * offset, so the net move has the sign the caller passed. Only the parabola strategies also assign
 * CCSMat to RCSMat.
 */
using System;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;
using System.Linq;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// The poses are changed in place, so calling CompensatePath twice on the same points applies
    /// the profile twice.
    /// </summary>
    class OperationPathCompensator
    {
        private IPathCompensationType _type;
        private PosInfoCollection _points;

        public IPathCompensationType Type
        {
            get { return _type; }
            private set { _type = value; }
        }
        public PosInfoCollection Points
        {
            get { return _points; }
            set { _points = value; }
        }

        public PosInfoCollection CompensatePath()
        {
            _type.Compensate(ref _points);
            return _points;
        }

        public OperationPathCompensator(IPathCompensationType type, PosInfoCollection points)
        {
            _type = type;
            _points = points;
        }
    }

    public class LinearCompensation : IPathCompensationType
    {
        private double _startValue = 0;
        /// <summary>
        /// _start and _end are the first and last pose indices; Compensate resets them on every
        /// call from the collection size.
        /// </summary>
        private double _start = 0;
        private double _endValue = 0;
        private double _end = 0;
        public LinearCompensation(double startValue, double endValue)
        {
            // Stored negated; Compensate negates again through TranslateLocal(-translation), so
            // index 0 moves by +startValue along local Z.
            _startValue = -startValue;
            _endValue = -endValue;
            _start = 0;
            _end = 0;
        }

        public void Compensate(ref PosInfoCollection collection)
        {
            //线性补偿
            if (collection.Count <= 0)
            {
                // An empty collection is returned untouched.
                return;
            }
            this._start = 0;
            this._end = collection.Count - 1;

            // Slope per index step. For 5 poses with startValue 2 and endValue 6: the stored
            // values are -2 and -6, so gradient = (-6+2)/4 = -1 and pose 2 gets offset -4, a move
            // of +4. With one pose the slope is 0 and only the start value applies.
            double gradient = _end > _start ? (_endValue - _startValue) / (_end - _start) : 0;

            double intercept = _startValue - gradient * _start;
            
            for (int i = 0; i < collection.Count; i++)
            {
                double offset = gradient * i + intercept;

                Vector3 translation = new Vector3(0, 0, offset);
                collection[i].CCSMat.TranslateLocal(-translation);
            }
        }
    }

    public class LeftParabolaCompensation : IPathCompensationType
    {
        private double _startValue = 0;
        private double _start = 0;
        private double _endValue = 0;
        private double _end = 0;

        public LeftParabolaCompensation(double startValue, double endValue)
        {
            _startValue = -startValue;
            _endValue = -endValue;
            _start = 0;
            _end = 0;
        }

        //y=a*x^2+b*x+c,a定为+-1,endValue<=startValue，y也为正或者0
        public void Compensate(ref PosInfoCollection collection)
        {
            if (collection.Count <= 0)
            {
                return;
            }
            this._start = 0;
            this._end = collection.Count - 1;

            double a = -1;
            // The sign of a bends the curve away from the end value. endValue > startValue gives a
            // = 1, the reverse gives -1, and equal values give a = 0, which makes the profile a
            // straight line.
            if (_endValue < _startValue)
            {
                a *= -1;
            }
            else if (_endValue == _startValue)
            {
                a = 0;
            }

            double c = _startValue;
            // b is solved so that the curve hits the end value at the last index. For 3 poses with
            // start 0 and end 4: a = 1, _end = 2, b = (-4 - 0 - 4)/2 = -4, giving offsets 0, -3,
            // -4. The moves are 0, 3 and 4, steep at first and flat at the end.
            double b = this._end > 0 ? (this._endValue - c - this._end * this._end * a) / this._end : 0;
            for (int i = 0; i < collection.Count; i++)
            {
                double value = a * i * i + b * i + c;

                Vector3 translation = new Vector3(0, 0, value);
                collection[i].CCSMat.TranslateLocal(-translation);
                // Only after the CCSMat shift is RCSMat set from it, so both frames carry the
                // compensation.
                collection[i].RCSMat = collection[i].CCSMat;
            }
        }
    }

    public class RightParabolaCompensation : IPathCompensationType
    {
        private double _startValue = 0;
        private double _start = 0;
        private double _endValue = 0;
        private double _end = 0;

        public RightParabolaCompensation(double startValue, double endValue)
        {
            _startValue = -startValue;
            _endValue = -endValue;
            _start = 0;
            _end = 0;
        }

        //y=a*x^2+c,endValue<=startValue
        public void Compensate(ref PosInfoCollection collection)
        {
            if (collection.Count <= 0)
            {
                return;
            }
            this._start = 0;
            this._end = collection.Count - 1;

            double c = _startValue;
            // The vertex sits at index 0, so the change is flat at the start and steepest at the
            // end. For 3 poses with start 0 and end 4: a = -4/4 = -1, giving moves of 0, 1 and 4.
            double a = this._end > 0 ? (this._endValue - c) / (this._end * this._end) : 0;
            for (int i = 0; i < collection.Count; i++)
            {
                double value = a * i * i + c;

                Vector3 translation = new Vector3(0, 0, value);
                collection[i].CCSMat.TranslateLocal(-translation);
                collection[i].RCSMat = collection[i].CCSMat;
            }
            
        }
    }
}
