/*
 * A small user control showing a coloured block next to a text label, sized to fit its text.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public partial class InfoView : UserControl
    {
        public InfoView(Color color)
        {
            this.InitializeComponent();
            
            this.BackColor = Color.Transparent;
        	this._block.BackColor = color;
            this.DoubleBuffered = true;
        }

        public string LabelString
        {
            get { return _label.Text; }
            set
            {
                _label.Text = value;
                using (Graphics g = this.CreateGraphics())
                {
                    SizeF size = g.MeasureString(_label.Text, _label.Font);
                    // The label and control widths follow the measured text: with the designer's
                    // label X of 21 and text 40 pixels wide, the control becomes 63 pixels wide.
                    _label.Width = (int)size.Width;
                    this.Width = _label.Location.X + _label.Width + 2;
                }
            }
        }
       
    }
}
