using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// A slider over a double value: the outer limits are the ends of the scale, the inner limits
    /// bound the value. The user drags the thumb, clicks the - and + buttons, uses the arrow and
    /// page keys or types into the value box; each change of Value raises ValueChanged.
    /// </summary>
    public class SliderEx : UserControl
    {
        private const int kButtonWidth = 18;
        private const int kValueBoxWidth = 50;
        private const int kThumbWidth = 8;

        private readonly Button _minusButton;
        private readonly Button _plusButton;
        private readonly TextBox _valueBox;
        private double _value;
        private double _innerMinLimit;
        private double _innerMaxLimit = 100;
        private double _outerMinLimit;
        private double _outerMaxLimit = 100;
        private bool _showButtons = true;
        private bool _showSliderValue = true;
        private bool _showLimits = true;
        private bool _dragging;

        /// <summary>
        /// Creates a slider over 0..100 with the buttons and the value box shown.
        /// </summary>
        public SliderEx()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            SmallDelta = 1;
            LargeDelta = 10;
            FineTuneDelta = 1;
            _minusButton = new Button { Text = "-", Dock = DockStyle.Left, Width = kButtonWidth, TabStop = false };
            _plusButton = new Button { Text = "+", Dock = DockStyle.Right, Width = kButtonWidth, TabStop = false };
            _valueBox = new TextBox { Dock = DockStyle.Right, Width = kValueBoxWidth, AutoSize = false, TextAlign = HorizontalAlignment.Right };
            _minusButton.Click += (sender, e) => Value -= StepDelta;
            _plusButton.Click += (sender, e) => Value += StepDelta;
            _valueBox.Leave += (sender, e) => CommitValueBox();
            _valueBox.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    CommitValueBox();
                }
            };
            Controls.Add(_minusButton);
            Controls.Add(_plusButton);
            Controls.Add(_valueBox);
            ShowValue();
        }

        /// <summary>
        /// Raised after Value changes, by the user or by code.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// The value, kept within the inner limits.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                double clamped = System.Math.Max(_innerMinLimit, System.Math.Min(_innerMaxLimit, value));
                if (clamped == _value)
                {
                    return;
                }
                _value = clamped;
                ShowValue();
                Invalidate();
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The lowest value allowed.
        /// </summary>
        public double InnerMinLimit
        {
            get { return _innerMinLimit; }
            set { _innerMinLimit = value; LimitsChanged(); }
        }

        /// <summary>
        /// The highest value allowed.
        /// </summary>
        public double InnerMaxLimit
        {
            get { return _innerMaxLimit; }
            set { _innerMaxLimit = value; LimitsChanged(); }
        }

        /// <summary>
        /// The value at the left end of the scale.
        /// </summary>
        public double OuterMinLimit
        {
            get { return _outerMinLimit; }
            set { _outerMinLimit = value; LimitsChanged(); }
        }

        /// <summary>
        /// The value at the right end of the scale.
        /// </summary>
        public double OuterMaxLimit
        {
            get { return _outerMaxLimit; }
            set { _outerMaxLimit = value; LimitsChanged(); }
        }

        /// <summary>
        /// The step of the buttons, the arrow keys and dragging.
        /// </summary>
        public double SmallDelta { get; set; }

        /// <summary>
        /// The step of the page keys.
        /// </summary>
        public double LargeDelta { get; set; }

        /// <summary>
        /// Whether the buttons, the arrow keys and dragging step by FineTuneDelta instead of SmallDelta.
        /// </summary>
        public bool FineTune { get; set; }

        /// <summary>
        /// The step used in fine-tune mode.
        /// </summary>
        public double FineTuneDelta { get; set; }

        /// <summary>
        /// Whether the user can type a value into the value box.
        /// </summary>
        public bool AllowEdit
        {
            get { return !_valueBox.ReadOnly; }
            set { _valueBox.ReadOnly = !value; }
        }

        /// <summary>
        /// Whether the - and + buttons are shown.
        /// </summary>
        public bool ShowButtons
        {
            get { return _showButtons; }
            set
            {
                _showButtons = value;
                _minusButton.Visible = value;
                _plusButton.Visible = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Whether the value box is shown.
        /// </summary>
        public bool ShowSliderValue
        {
            get { return _showSliderValue; }
            set
            {
                _showSliderValue = value;
                _valueBox.Visible = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Whether the inner limits are marked on the scale.
        /// </summary>
        public bool ShowLimits
        {
            get { return _showLimits; }
            set { _showLimits = value; Invalidate(); }
        }

        /// <summary>
        /// Set by the designers; the slider keeps it and does not act on it.
        /// </summary>
        public bool IsExtAxis { get; set; }

        /// <summary>
        /// Set by the designers; the slider keeps it and does not act on it.
        /// </summary>
        public bool RubberBandMode { get; set; }

        private double StepDelta
        {
            get { return FineTune ? FineTuneDelta : SmallDelta; }
        }

        private Rectangle TrackBounds
        {
            get
            {
                int left = (_showButtons ? kButtonWidth : 0) + kThumbWidth / 2;
                int right = Width - (_showButtons ? kButtonWidth : 0) - (_showSliderValue ? kValueBoxWidth : 0) - kThumbWidth / 2;
                return new Rectangle(left, 0, System.Math.Max(1, right - left), Height);
            }
        }

        private void LimitsChanged()
        {
            Value = _value;
            Invalidate();
        }

        private void ShowValue()
        {
            _valueBox.Text = _value.ToString("0.###", CultureInfo.CurrentCulture);
        }

        private void CommitValueBox()
        {
            double value;
            if (double.TryParse(_valueBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                Value = value;
            }
            ShowValue();
        }

        private int ValueToX(double value)
        {
            Rectangle track = TrackBounds;
            double span = _outerMaxLimit - _outerMinLimit;
            double t = span == 0 ? 0 : (value - _outerMinLimit) / span;
            return track.Left + (int)System.Math.Round(System.Math.Max(0, System.Math.Min(1, t)) * track.Width);
        }

        private double XToValue(int x)
        {
            Rectangle track = TrackBounds;
            double value = _outerMinLimit + (x - track.Left) * (_outerMaxLimit - _outerMinLimit) / track.Width;
            double step = StepDelta;
            return step > 0 ? _outerMinLimit + System.Math.Round((value - _outerMinLimit) / step) * step : value;
        }

        /// <summary>
        /// Draws the scale, the inner limits and the thumb.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle track = TrackBounds;
            int middle = Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, track.Left, middle, track.Right, middle);
            if (_showLimits)
            {
                foreach (double limit in new[] { _innerMinLimit, _innerMaxLimit })
                {
                    int x = ValueToX(limit);
                    e.Graphics.DrawLine(Pens.Red, x, middle - 4, x, middle + 4);
                }
            }
            Rectangle thumb = new Rectangle(ValueToX(_value) - kThumbWidth / 2, 1, kThumbWidth, Height - 2);
            e.Graphics.FillRectangle(Enabled ? SystemBrushes.Highlight : SystemBrushes.ControlDark, thumb);
        }

        /// <summary>
        /// Moves the thumb to the pointer and starts dragging.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                Focus();
                _dragging = true;
                Value = XToValue(e.X);
            }
        }

        /// <summary>
        /// Drags the thumb.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragging)
            {
                Value = XToValue(e.X);
            }
        }

        /// <summary>
        /// Ends dragging.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragging = false;
        }

        /// <summary>
        /// The arrow keys reach the slider.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Left || keyData == Keys.Right || base.IsInputKey(keyData);
        }

        /// <summary>
        /// Steps the value: arrows by the small (or fine) step, page keys by the large step.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.KeyCode)
            {
                case Keys.Left:
                    Value -= StepDelta;
                    break;
                case Keys.Right:
                    Value += StepDelta;
                    break;
                case Keys.PageDown:
                    Value -= LargeDelta;
                    break;
                case Keys.PageUp:
                    Value += LargeDelta;
                    break;
            }
        }
    }
}
