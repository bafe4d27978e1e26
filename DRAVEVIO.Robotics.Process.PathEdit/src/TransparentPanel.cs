using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// Transparent Panel will not blocking child controls.
    /// </summary>
    public class TransparentPanel : Panel
    {
        private int alpha;

        /// <summary>
        /// Alpha constants
        /// </summary>
        public int Alpha
        {
            get
            {
                return alpha;
            }

            set
            {
                alpha = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public TransparentPanel()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Opaque, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Overridden CreateParams
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams _createParams = base.CreateParams;
                _createParams.ExStyle |= 0x20;
                return _createParams;
            }
        }

        /// <summary>
        /// Override OnPaintBackground to do nothing
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // don't call the base method
        }

        /// <summary>
        /// Paint the background
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Pen pen = new Pen(Color.FromArgb(Alpha, this.BackColor)))
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(Alpha, this.BackColor)))
            {
                g.DrawRectangle(pen, new Rectangle(0,0, this.Size.Width, this.Size.Height));
                g.FillRectangle(brush, 0, 0, this.Size.Width, this.Size.Height);
            }
        }
    }
}
