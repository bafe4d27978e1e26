/*
 * Draws three horizontal status bars, for targets, interpolation and collisions, that colour each
 * point of an EditPoint list by its error flags. The constructor gives each PictureBox a bitmap
 * and a Graphics that draws into it. Init must then be called with the points: it builds the pens,
 * paints every bar gray and draws each point through DrawLine. DrawLine maps a point to pixels in
 * one of two ways. It uses a slice of the bar width, or, when points outnumber pixels, a pixel
 * column whose points InitLinePoints has grouped. DrawError then draws that segment on all three
 * bitmaps, each bar with the pen GetPenForLine picks after masking the flags for that bar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Controllers;
using System.Security.Cryptography;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class UCTargetBar : UserControl
    {
        /// <summary>
        /// Line index passed to getcurlineerror and GetPenForLine for the target bar; the
        /// interpolation and collision bars use the literals 2 and 3.
        /// </summary>
        private const int _barindex = 1;

        private enum ToolTipType
        {
            TARGET_LINE_TOOLTIP = 0,
            INTERPOLATION_LINE_TOOLTIP = 1,
            COLLISION_LINE_TOOLTIP = 2,
        };

        /// <summary>
        /// Each Graphics draws into the bitmap of its PictureBox. All three are created in the
        /// constructor and disposed in Dispose, which sets _targetGraphics to null as the sign that
        /// drawing must stop.
        /// </summary>
        private Graphics _targetGraphics;
        private Graphics _interpolationGraphics;
        private Graphics _collisionGraphics;

        /// <summary>
        /// Pens are null until Init runs InitGraphicsLine, which disposes and recreates them, so
        /// GetPenForLine and DrawLine need Init first.
        /// </summary>
        private Pen pGreen;
        private Pen pRed;
        private Pen pGray;
        private Pen pYellow;
        private Pen pBlue;

        /// <summary>
        /// _pointcount is copied from the list in Init and drives all scaling; _line holds one
        /// LinePoint per pixel column and is built only when there are more points than pixels.
        /// </summary>
        private List<EditPoint> _points;
        private int _pointcount;
        private List<LinePoint> _line;

        private Label m_lblCollision;
        private Label m_lblInterpolate;
        private Label m_lblTarget;
        private PictureBox _interpolationLine;
        private PictureBox _collisionLine;
        private PictureBox _targetLine;
        private ToolTip m_toolTip;
        private System.ComponentModel.IContainer components = null;

        public UCTargetBar()
        {
            InitializeComponent();

            m_lblTarget.Text = DRAVEVIO.Robotics.Process.App.Resources.TargetStatus;
            m_lblInterpolate.Text = DRAVEVIO.Robotics.Process.App.Resources.Interpolation;
            m_lblCollision.Text = DRAVEVIO.Robotics.Process.App.Resources.Collision;

           
            // The bitmaps take the size the boxes have at this moment and are drawn into directly;
            // the boxes only display them.
            _targetLine.Image = new Bitmap(_targetLine.Width, _targetLine.Height);
           _interpolationLine.Image = new Bitmap(_interpolationLine.Width, _interpolationLine.Height);
            _collisionLine.Image = new Bitmap(_collisionLine.Width, _collisionLine.Height);

            // Create Canvas
            _targetGraphics = Graphics.FromImage(_targetLine.Image);
            _interpolationGraphics = Graphics.FromImage(_interpolationLine.Image);
            _collisionGraphics = Graphics.FromImage(_collisionLine.Image);

            m_toolTip.SetToolTip(_interpolationLine, GetToolTipText(ToolTipType.INTERPOLATION_LINE_TOOLTIP));
            m_toolTip.SetToolTip(_targetLine, GetToolTipText(ToolTipType.TARGET_LINE_TOOLTIP));
            m_toolTip.SetToolTip(_collisionLine, GetToolTipText(ToolTipType.COLLISION_LINE_TOOLTIP));

        }

        /// <summary>
        /// Builds the legend shown when hovering over a bar; any type other than the first two
        /// falls through to the collision legend.
        /// </summary>
        private string GetToolTipText(ToolTipType type)
        {
            string ToolTipText = string.Empty;

            switch (type)
            {
                case ToolTipType.TARGET_LINE_TOOLTIP:
                    ToolTipText += "Red: Sigularity/Out of Reach/Out of Range robot target.\n";
                    ToolTipText += "Yellow: Tentative robot target.\n";
                    ToolTipText += "Green: OK.\n";
                    break;
                case ToolTipType.INTERPOLATION_LINE_TOOLTIP:
                    ToolTipText += "Red: Sigularity/Out of Reach/Out of Range robot target.\n";
                    ToolTipText += "Yellow: Tentative interpolation target.\n";
                    ToolTipText += "Grey: Not ready.\n";
                    ToolTipText += "Green: OK.\n";
                    break;
                case ToolTipType.COLLISION_LINE_TOOLTIP:
                default:
                    ToolTipText += "Blue: Collision robot target.\n";
                    ToolTipText += "Grey: Not ready.\n";
                    ToolTipText += "Green: OK.\n";
                    break;
            }


            return ToolTipText;
        }

        /// <summary>
        /// Setting this replaces the list without updating _pointcount or the column buckets; Init
        /// does both.
        /// </summary>
        public List<EditPoint> Points
        {
            get { return _points; }
            set { _points = value; }
        }

        /// <summary>
        /// Bucketing is used when points outnumber pixels. With the 766-pixel bars, 768 or more
        /// points build the buckets (767 &lt; count), while 767 or fewer are spread as slices.
        /// </summary>
        public void Init(List<EditPoint> points)
        {
            _points = points;
            _pointcount = points.Count;

            if (_targetLine.Width + 1 < _pointcount)
                InitLinePoints();

            InitGraphicsLine();
        }

        private void InitGraphicsLine()
        {
            // A pen is centred on its path, so a line along y = 0 with twice the bar height leaves
            // its lower half, one full bar height, inside the bitmap, and the upper half is
            // clipped.
            int width = _targetLine.Height * 2; // because scaling of graphics is doubled

            // Disposing first lets Init be called again with a new point list without leaving the
            // previous pens undisposed.
            DisposePens();
            pGreen = new Pen(Color.Green, width);
            pGray = new Pen(Color.LightGray, width);
            pRed = new Pen(Color.Red, width);
            pYellow = new Pen(Color.Yellow, width);
            pBlue = new Pen(Color.Blue, width);

            // Each bar is painted fully gray before any point is drawn, so columns that no point
            // reaches stay gray.
            _targetGraphics.DrawLine(pGray, Point.Empty,
                new Point(_targetLine.Image.Width, 0));
          _interpolationGraphics.DrawLine(pGray, Point.Empty,
                new Point(_interpolationLine.Image.Width, 0));

            _collisionGraphics.DrawLine(pGray, Point.Empty,
                new Point(_collisionLine.Image.Width, 0));

            for (int x = 0; x < _points.Count; x++)
                DrawLine(x);

            NotifyRedraw();
        }

        /// <summary>
        /// Keeps only the flags the given bar shows. Bar 1 drops collisions and every Inter flag,
        /// and a point left with only NotReady counts as OK there; InterCollision|NotReady becomes
        /// None. Bar 2 drops both collisions and plain Other, LargeJointChange and WristFlip,
        /// keeping the other Inter flags and plain Singularity, OutOfRange and OutsideReach. Bar 3
        /// keeps both collisions plus plain Singularity, OutOfRange, OutsideReach and NotReady. On
        /// bars 2 and 3, a point with nothing left that is not ready becomes NotReady. Any other
        /// index returns the flags unchanged.
        /// </summary>
        private ErrorType getcurlineerror(bool isready, ErrorType type, int lineIndex)
        {
            ErrorType ret = type;

            switch (lineIndex)
            { 
                case _barindex:
                    ret &= ~ErrorType.InterCollision;
                    ret &= ~ErrorType.Collision;
                    ret &= ~ErrorType.InterOther;
                    ret &= ~ErrorType.InterLargeJointChange;
                    ret &= ~ErrorType.InterOutOfRange;
                    ret &= ~ErrorType.InterOutsideReach;
                    ret &= ~ErrorType.InterWristFlip;
                    ret &= ~ErrorType.InterSingularity;

                    if (ret == ErrorType.NotReady)
                        ret = ErrorType.None;
                    break;

                case 2:
                    ret &= ~ErrorType.InterCollision;
                    ret &= ~ErrorType.Collision;
                    ret &= ~ErrorType.Other;
                    ret &= ~ErrorType.LargeJointChange;
                    ret &= ~ErrorType.WristFlip;

                    if (ret == ErrorType.None && !isready)
                        ret = ErrorType.NotReady;

                    break;
                case 3:
                    ret &= ~ErrorType.InterOther;
                    ret &= ~ErrorType.InterLargeJointChange;
                    ret &= ~ErrorType.InterOutOfRange;
                    ret &= ~ErrorType.InterOutsideReach;
                    ret &= ~ErrorType.InterWristFlip;
                    ret &= ~ErrorType.InterSingularity;
                    ret &= ~ErrorType.Other;
                    ret &= ~ErrorType.LargeJointChange;
                    ret &= ~ErrorType.WristFlip;

                    if (ret == ErrorType.None && !isready)
                        ret = ErrorType.NotReady;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Masks the flags for the bar, lets SimulationGlobal.GetPriorityType reduce them, and maps
        /// the result to a colour. Joint-change, wrist-flip and other faults are yellow;
        /// singularity, reach and range faults are red; collisions are blue; None is green and
        /// NotReady is gray. A value matching no case also yields gray.
        /// </summary>
        public Pen GetPenForLine(bool isready, ErrorType type, int lineIndex)
        {
            Pen ret = pGray;
            ErrorType tmptype = getcurlineerror(isready, type, lineIndex);


            ErrorType errorType = SimulationGlobal.GetPriorityType(tmptype);

            switch (errorType)
            {
                case ErrorType.NotReady:
                    ret = pGray;
                    break;
                case ErrorType.None:
                    ret = pGreen;
                    break;
                case ErrorType.Other:
                case ErrorType.LargeJointChange:
                case ErrorType.WristFlip:
                    ret = pYellow;
                    break;
                case ErrorType.Singularity:
                case ErrorType.OutOfRange:
                case ErrorType.OutsideReach:
                    ret = pRed;
                    break;
                case ErrorType.Collision:
                    ret = pBlue;
                    break;
                case ErrorType.InterOther:
                case ErrorType.InterLargeJointChange:
                case ErrorType.InterWristFlip:
                    ret = pYellow;
                    break;
                case ErrorType.InterSingularity:
                case ErrorType.InterOutOfRange:
                case ErrorType.InterOutsideReach:
                    ret = pRed;
                    break;
                case ErrorType.InterCollision:
                    ret = pBlue;
                    break;
            }

            return ret;
        }

        private void DrawError(bool isready, ErrorType errorType, Point p1, Point p2)
        {
            // A run that is closed mid-way still reports its last points after Dispose.
            if (_targetGraphics == null)
                return;
            // The same segment is drawn on all three bars; only the pen differs, chosen per bar
            // from the same flags.
            _targetGraphics.DrawLine(GetPenForLine(isready, errorType, _barindex), p1, p2);
            _interpolationGraphics.DrawLine(GetPenForLine(isready, errorType, 2), p1, p2);
            _collisionGraphics.DrawLine(GetPenForLine(isready, errorType, 3), p1, p2);
        }

        /// <summary>
        /// Drawing goes into the bitmaps only, and DrawLine does not call this, so the boxes show
        /// new segments once they are invalidated here.
        /// </summary>
        public void NotifyRedraw()
        {
            _targetLine.Invalidate();
            _interpolationLine.Invalidate();
            _collisionLine.Invalidate();
        }

        /// <summary>
        /// Redraws the point at curindex on all three bars. The first branch runs when points
        /// outnumber pixels; its test equals the one in Init that builds _line.
        /// </summary>
        public void DrawLine(int curindex) 
        {
            if (_targetLine.Width < _pointcount - 1)
            {
                try
                {
                    // Example: 1534 points on a 766-pixel bar give scale 1534 / 767 = 2, so point
                    // 5 falls in column 2 (5 / 2 = 2.5, truncated), which holds points 4 and 5.
                    float scale = _pointcount / (float)(_targetLine.Width + 1);
                    ErrorType lineerror = ErrorType.None;
                    int lineindex = (int)(curindex / scale);

                    // The column's colour comes from the OR of every point in its bucket, so one
                    // faulty point marks the whole column.
                    for (int x = _line[lineindex].from; x <= _line[lineindex].to; x++)
                    {
                        lineerror |= _points[x].mError;
                    }

                    // NotReady survives only as the sole flag in the column; next to any other
                    // flag it is dropped so the real error decides the colour.
                    if (lineerror != ErrorType.NotReady)
                    {
                        lineerror &= ~ErrorType.NotReady;
                    }
                    _line[lineindex].error = (int)lineerror;
                    // Readiness is taken from the point being redrawn, not from the rest of its
                    // column.
                    DrawError(_points[curindex].IsReady,
                        lineerror,
                        new Point(lineindex, 0),
                        new Point(lineindex + 1, 0));
                }
                catch
                {
                }
            }
            else
            {
                // A single point fills the whole bar width.
                if (_pointcount == 1)
                {
                    DrawError(_points[curindex].IsReady,
                        _points[curindex].mError,
                        new Point(0, 0),
                        new Point(_targetLine.Width, 0));
                }
                else
                {
                    // Each point gets a slice one scale wide centred on it. For 3 points on 766
                    // pixels, scale is 383, so point 1 spans 191 to 574 and point 0 spans -191 to
                    // 191, with its left half clipped.
                    float scale = (float)(_targetLine.Width) / (float)(_pointcount - 1);
                    DrawError(_points[curindex].IsReady,
                        _points[curindex].mError, 
                        new Point((int)(curindex * scale - scale / 2), 0),
                        new Point((int)(curindex * scale + scale / 2), 0));
                }
            }
        }

        /// <summary>
        /// Splits the points into one bucket per pixel column, with inclusive from and to indices;
        /// scale is points per column. Example: 10 points on a 3-pixel bar (4 columns, counting
        /// width + 1) give scale 2.5, so the columns hold points 0-2, 3-4, 5-7 and 8-9.
        /// </summary>
        public void InitLinePoints()
        {
            float scale = (float)_pointcount / (float)(_targetLine.Width + 1);

            if (_line == null)
                _line = new List<LinePoint>();
            else
                _line.Clear();

            for (int x = 0; x < _pointcount; x++)
            {
                int lineIndex = (int)(x / scale);

                // Columns are appended as the index grows, so the list ends with one entry per
                // column reached.
                while (lineIndex >= _line.Count)
                {
                    _line.Add(new LinePoint());
                }

                {
                    // A point starts a column when the previous point fell in a lower column; it
                    // ends one when the next point falls in a higher column or when it is the last
                    // point.
                    if (x == 0 || (int)((x - 1) / scale) < lineIndex)
                    {
                        _line[lineIndex].from = x;
                    }

                    if (x + 1 == _points.Count || (int)((x + 1) / scale) > lineIndex)
                    {
                        _line[lineIndex].to = x;
                    }
                }
            }
        }

        /// <summary>
        /// Setting _targetGraphics to null keeps a second call from disposing again and makes
        /// DrawError ignore later drawing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing && _targetGraphics != null)
            {
                DisposePens();
                _targetGraphics.Dispose();
                _interpolationGraphics.Dispose();
                _collisionGraphics.Dispose();
                _targetLine.Image.Dispose();
                _interpolationLine.Image.Dispose();
                _collisionLine.Image.Dispose();
                _targetGraphics = null;
            }
            base.Dispose(disposing);
        }

        private void DisposePens()
        {
            if (pGreen != null) pGreen.Dispose();
            if (pGray != null) pGray.Dispose();
            if (pRed != null) pRed.Dispose();
            if (pYellow != null) pYellow.Dispose();
            if (pBlue != null) pBlue.Dispose();
        }

        /// <summary>
        /// Lays out three 766 by 18 bars stacked at y 10, 32 and 53, each with its label to the
        /// left.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_lblCollision = new Label();
            this.m_lblInterpolate = new Label();
            this.m_lblTarget = new Label();
            this._interpolationLine = new PictureBox();
            this._collisionLine = new PictureBox();
            this._targetLine = new PictureBox();
            this.m_toolTip = new ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._interpolationLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._collisionLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._targetLine)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblCollision
            // 
            this.m_lblCollision.AutoSize = true;
            this.m_lblCollision.Location = new Point(3, 55);
            this.m_lblCollision.Margin = new Padding(2, 0, 2, 0);
            this.m_lblCollision.Name = "m_lblCollision";
            this.m_lblCollision.Size = new Size(45, 13);
            this.m_lblCollision.TabIndex = 11;
            this.m_lblCollision.Text = "Collision";
            // 
            // m_lblInterpolate
            // 
            this.m_lblInterpolate.AutoSize = true;
            this.m_lblInterpolate.Location = new Point(3, 34);
            this.m_lblInterpolate.Margin = new Padding(2, 0, 2, 0);
            this.m_lblInterpolate.Name = "m_lblInterpolate";
            this.m_lblInterpolate.Size = new Size(65, 13);
            this.m_lblInterpolate.TabIndex = 12;
            this.m_lblInterpolate.Text = "Interpolation";
            // 
            // m_lblTarget
            // 
            this.m_lblTarget.AutoSize = true;
            this.m_lblTarget.Location = new Point(3, 13);
            this.m_lblTarget.Margin = new Padding(2, 0, 2, 0);
            this.m_lblTarget.Name = "m_lblTarget";
            this.m_lblTarget.Size = new Size(71, 13);
            this.m_lblTarget.TabIndex = 13;
            this.m_lblTarget.Text = "Target Status";
            // 
            // _interpolationLine
            // 
            this._interpolationLine.Location = new Point(93, 32);
            this._interpolationLine.Margin = new Padding(2);
            this._interpolationLine.Name = "_interpolationLine";
            this._interpolationLine.Size = new Size(766, 18);
            this._interpolationLine.TabIndex = 16;
            this._interpolationLine.TabStop = false;
            // 
            // _collisionLine
            // 
            this._collisionLine.Location = new Point(93, 53);
            this._collisionLine.Margin = new Padding(2);
            this._collisionLine.Name = "_collisionLine";
            this._collisionLine.Size = new Size(766, 18);
            this._collisionLine.TabIndex = 15;
            this._collisionLine.TabStop = false;
            // 
            // _targetLine
            // 
            this._targetLine.BackColor = SystemColors.GradientInactiveCaption;
            this._targetLine.Location = new Point(93, 10);
            this._targetLine.Margin = new Padding(2);
            this._targetLine.Name = "_targetLine";
            this._targetLine.Size = new Size(766, 18);
            this._targetLine.TabIndex = 14;
            this._targetLine.TabStop = false;
            // 
            // m_toolTip
            // 
            this.m_toolTip.AutoPopDelay = 10000;
            this.m_toolTip.InitialDelay = 500;
            this.m_toolTip.IsBalloon = true;
            this.m_toolTip.ReshowDelay = 100;
            // 
            // UCTargetBar
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_lblCollision);
            this.Controls.Add(this.m_lblInterpolate);
            this.Controls.Add(this.m_lblTarget);
            this.Controls.Add(this._interpolationLine);
            this.Controls.Add(this._collisionLine);
            this.Controls.Add(this._targetLine);
            this.Name = "UCTargetBar";
            this.Size = new Size(860, 80);
            ((System.ComponentModel.ISupportInitialize)(this._interpolationLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._collisionLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._targetLine)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// One pixel column of the bar: from and to are the inclusive indices of its points, and error
    /// holds the OR-ed flags DrawLine last drew there, or -1 until then.
    /// </summary>
    public class LinePoint
    {
        public int error;
        public int from = 0;
        public int to = 0;
        public LinePoint()
        {
            error = -1;
        }
    }

}
