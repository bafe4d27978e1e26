// Stand-in for the host's API (a control that shows and edits a position), written from the add-in's
// callers.
using System;
using System.Globalization;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    /// <summary>
    /// Shows a position as x, y and z in boxes (millimetres for a length); a number typed in a box
    /// sets the value when the box is left or Enter is pressed.
    /// </summary>
    public class PositionControl : UserControl
    {
        private readonly Label _label = new Label();
        private readonly TextBox[] _boxes = new TextBox[3];
        private Vector3 _value;
        private bool _showLabel = true;
        private bool _verticalLayout;
        private int _numTextBoxes = 3;

        /// <summary>
        /// Creates the control with its label and three boxes.
        /// </summary>
        public PositionControl()
        {
            SuspendLayout();
            Controls.Add(_label);
            for (int i = 0; i < _boxes.Length; i++)
            {
                TextBox box = new TextBox();
                box.Leave += (sender, e) => ReadBoxes();
                box.KeyDown += (sender, e) =>
                {
                    if (e.KeyCode == Keys.Enter)
                    {
                        ReadBoxes();
                    }
                };
                _boxes[i] = box;
                Controls.Add(box);
            }
            ShowValue();
            ResumeLayout();
        }

        /// <summary>
        /// Raised when the value changes, set by code or typed.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// The position, metres.
        /// </summary>
        public Vector3 Value
        {
            get { return _value; }
            set
            {
                _value = value;
                ShowValue();
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The label's text.
        /// </summary>
        public string LabelText
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }

        /// <summary>
        /// The quantity shown: a length is shown in millimetres, an angle in degrees.
        /// </summary>
        public BuiltinQuantity LabelQuantity { get; set; }

        /// <summary>
        /// Shows the error texts of the boxes, or null.
        /// </summary>
        public ErrorProvider ErrorProviderControl { get; set; }

        /// <summary>
        /// Shown by the error provider when a box does not hold a number.
        /// </summary>
        public string ExpressionErrorString { get; set; }

        /// <summary>
        /// Text for a value above a maximum; the add-in sets no limits.
        /// </summary>
        public string MaxValueErrorString { get; set; }

        /// <summary>
        /// Text for a value below a minimum; the add-in sets no limits.
        /// </summary>
        public string MinValueErrorString { get; set; }

        /// <summary>
        /// How many of x, y and z are shown.
        /// </summary>
        public int NumTextBoxes
        {
            get { return _numTextBoxes; }
            set
            {
                _numTextBoxes = value;
                PerformLayout();
            }
        }

        /// <summary>
        /// Whether the boxes refuse typing.
        /// </summary>
        public bool ReadOnly
        {
            get { return _boxes[0].ReadOnly; }
            set
            {
                foreach (TextBox box in _boxes)
                {
                    box.ReadOnly = value;
                }
            }
        }

        /// <summary>
        /// The frame the value is given in; null for the world, the only one the add-in uses.
        /// </summary>
        public Transform RefCoordSys { get; set; }

        /// <summary>
        /// Whether the label is shown.
        /// </summary>
        public bool ShowLabel
        {
            get { return _showLabel; }
            set
            {
                _showLabel = value;
                PerformLayout();
            }
        }

        /// <summary>
        /// Whether the label and boxes stand one under another.
        /// </summary>
        public bool VerticalLayout
        {
            get { return _verticalLayout; }
            set
            {
                _verticalLayout = value;
                PerformLayout();
            }
        }

        private double UnitScale
        {
            get { return LabelQuantity == BuiltinQuantity.Length ? 1000 : LabelQuantity == BuiltinQuantity.Angle ? 180 / System.Math.PI : 1; }
        }

        private void ShowValue()
        {
            double[] values = { _value.x, _value.y, _value.z };
            for (int i = 0; i < _boxes.Length; i++)
            {
                _boxes[i].Text = (values[i] * UnitScale).ToString("0.###", CultureInfo.CurrentCulture);
            }
        }

        private void ReadBoxes()
        {
            double[] values = { _value.x, _value.y, _value.z };
            for (int i = 0; i < _numTextBoxes; i++)
            {
                double number;
                bool ok = double.TryParse(_boxes[i].Text, NumberStyles.Float, CultureInfo.CurrentCulture, out number);
                if (ErrorProviderControl != null)
                {
                    ErrorProviderControl.SetError(_boxes[i], ok ? string.Empty : ExpressionErrorString);
                }
                if (!ok)
                {
                    return;
                }
                values[i] = number / UnitScale;
            }
            Vector3 typed = new Vector3(values[0], values[1], values[2]);
            if (typed.x != _value.x || typed.y != _value.y || typed.z != _value.z)
            {
                Value = typed;
            }
        }

        /// <summary>
        /// Places the label and the shown boxes in a row, or one under another.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            const int height = 20;
            int labelWidth = _showLabel && !_verticalLayout ? 70 : 0;
            int top = _showLabel && _verticalLayout ? height : 0;
            _label.Visible = _showLabel;
            _label.SetBounds(0, 0, _verticalLayout ? Width : labelWidth, height);
            int width = _verticalLayout ? Width : (Width - labelWidth) / System.Math.Max(_numTextBoxes, 1);
            for (int i = 0; i < _boxes.Length; i++)
            {
                _boxes[i].Visible = i < _numTextBoxes;
                if (_verticalLayout)
                {
                    _boxes[i].SetBounds(0, top + i * height, width, height);
                }
                else
                {
                    _boxes[i].SetBounds(labelWidth + i * width, 0, width - 2, height);
                }
            }
        }
    }
}
