using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// A slider with two thumbs that choose a range within MinLimit..MaxLimit. The thumbs stay at
    /// least MinGap apart: a thumb that is moved pushes the other one, so the properties can be set
    /// in any order. Values are rounded to Precision decimals; with Symetry the range stays centred
    /// on the middle of the limits.
    /// </summary>
    public class RangeSlider : Control
    {
        private const int kThumbWidth = 6;

        private double _minLimit;
        private double _maxLimit = 100;
        private double _minValue;
        private double _maxValue = 100;
        private double _minGap;
        private int _precision;
        private bool _symetry;
        private Color _blockColor = SystemColors.Highlight;
        private bool _draggingMin;
        private bool _draggingMax;

        /// <summary>
        /// Creates a slider over 0..100 with the whole range chosen.
        /// </summary>
        public RangeSlider()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// The left end of the scale.
        /// </summary>
        public double MinLimit
        {
            get { return _minLimit; }
            set { _minLimit = value; SetRange(_minValue, _maxValue, true); }
        }

        /// <summary>
        /// The right end of the scale.
        /// </summary>
        public double MaxLimit
        {
            get { return _maxLimit; }
            set { _maxLimit = value; SetRange(_minValue, _maxValue, false); }
        }

        /// <summary>
        /// The low end of the range.
        /// </summary>
        public double MinValue
        {
            get { return _minValue; }
            set { SetRange(value, _maxValue, true); }
        }

        /// <summary>
        /// The high end of the range.
        /// </summary>
        public double MaxValue
        {
            get { return _maxValue; }
            set { SetRange(_minValue, value, false); }
        }

        /// <summary>
        /// The least width of the range.
        /// </summary>
        public double MinGap
        {
            get { return _minGap; }
            set { _minGap = value; SetRange(_minValue, _maxValue, true); }
        }

        /// <summary>
        /// The number of decimals the values are rounded to.
        /// </summary>
        public int Precision
        {
            get { return _precision; }
            set { _precision = value; SetRange(_minValue, _maxValue, true); }
        }

        /// <summary>
        /// Whether the range stays centred on the middle of the limits.
        /// </summary>
        public bool Symetry
        {
            get { return _symetry; }
            set { _symetry = value; SetRange(_minValue, _maxValue, true); }
        }

        /// <summary>
        /// The colour of the chosen range.
        /// </summary>
        public Color BlockColor
        {
            get { return _blockColor; }
            set { _blockColor = value; Invalidate(); }
        }

        private static double Clamp(double value, double low, double high)
        {
            return System.Math.Max(low, System.Math.Min(high, value));
        }

        /// <summary>
        /// Sets both ends: the end that was moved is kept within the limits, then the other one
        /// follows it to keep the gap.
        /// </summary>
        private void SetRange(double min, double max, bool minMoved)
        {
            min = System.Math.Round(min, _precision);
            max = System.Math.Round(max, _precision);
            double middle = (_minLimit + _maxLimit) / 2;
            if (_symetry && minMoved)
            {
                min = System.Math.Min(min, middle - _minGap / 2);
                max = 2 * middle - min;
            }
            else if (_symetry)
            {
                max = System.Math.Max(max, middle + _minGap / 2);
                min = 2 * middle - max;
            }
            if (minMoved)
            {
                min = Clamp(min, _minLimit, _maxLimit - _minGap);
                max = Clamp(max, min + _minGap, _maxLimit);
            }
            else
            {
                max = Clamp(max, _minLimit + _minGap, _maxLimit);
                min = Clamp(min, _minLimit, max - _minGap);
            }
            _minValue = min;
            _maxValue = max;
            Invalidate();
        }

        private int ValueToX(double value)
        {
            double span = _maxLimit - _minLimit;
            double t = span == 0 ? 0 : Clamp((value - _minLimit) / span, 0, 1);
            return kThumbWidth / 2 + (int)System.Math.Round(t * (Width - kThumbWidth));
        }

        private double XToValue(int x)
        {
            return _minLimit + (x - kThumbWidth / 2) * (_maxLimit - _minLimit) / System.Math.Max(1, Width - kThumbWidth);
        }

        /// <summary>
        /// Draws the scale, the chosen range and its values.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int top = 2;
            int height = System.Math.Max(4, Height / 2 - 2);
            int left = ValueToX(_minValue);
            int right = ValueToX(_maxValue);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, kThumbWidth / 2, top + height / 3, Width - kThumbWidth, height / 3);
            using (Brush block = new SolidBrush(Enabled ? _blockColor : SystemColors.ControlDark))
            {
                e.Graphics.FillRectangle(block, left, top + height / 3, right - left, height / 3);
            }
            e.Graphics.FillRectangle(SystemBrushes.ControlDarkDark, left - kThumbWidth / 2, top, kThumbWidth, height);
            e.Graphics.FillRectangle(SystemBrushes.ControlDarkDark, right - kThumbWidth / 2, top, kThumbWidth, height);
            string format = "F" + System.Math.Max(0, _precision);
            TextRenderer.DrawText(e.Graphics, _minValue.ToString(format, CultureInfo.CurrentCulture), Font,
                new Rectangle(0, top + height, Width, Height - top - height), ForeColor, TextFormatFlags.Left);
            TextRenderer.DrawText(e.Graphics, _maxValue.ToString(format, CultureInfo.CurrentCulture), Font,
                new Rectangle(0, top + height, Width, Height - top - height), ForeColor, TextFormatFlags.Right);
        }

        /// <summary>
        /// Takes the thumb nearer the pointer and moves it there.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                _draggingMin = System.Math.Abs(e.X - ValueToX(_minValue)) <= System.Math.Abs(e.X - ValueToX(_maxValue));
                _draggingMax = !_draggingMin;
                Drag(e.X);
            }
        }

        /// <summary>
        /// Drags the thumb taken.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Drag(e.X);
        }

        private void Drag(int x)
        {
            if (_draggingMin)
            {
                SetRange(XToValue(x), _maxValue, true);
            }
            else if (_draggingMax)
            {
                SetRange(_minValue, XToValue(x), false);
            }
        }

        /// <summary>
        /// Lets the thumb go.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _draggingMin = false;
            _draggingMax = false;
        }
    }
}
