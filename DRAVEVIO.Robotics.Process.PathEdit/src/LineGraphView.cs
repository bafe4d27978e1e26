/*
 * Plots several polylines supplied by an IGraphicViewDataSource. The user picks an x position by
 * clicking or dragging with the left mouse button, or with the left and right arrow keys, and each
 * line's y value at that position is interpolated and shown. Nothing is plotted until ReloadData
 * runs. It parses the axis strings, computes pixel scales, converts each line to screen points,
 * rebuilds one InfoView per line, and renders the axis, grid, curves, key-node circles and legend
 * into a cached bitmap. OnPaint then only draws that bitmap and overlays the parts that change
 * with the selection. SelectedIndex connects the two halves, and right-clicking a key-node circle
 * arms a menu that clears that node and reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class LineGraphView : Control
    {
        // Constant values
        private const int kMarginLeft = 15;
        private const int kMarginRight = 15;
        private const int kMarginTop = 35;
        private const int kMarginBottom = 40;
        private const int kXMarginLeft = 14;
        private const int kContentMarginTop = 5;
        /// <summary>
        /// Radius of a key-node circle. It is used both to draw the circle and as the half-size of
        /// its square right-click hit box, so a hit box is 8 by 8 pixels.
        /// </summary>
        private const int kRadius = 4;
        private const int kPointViewWidth = 10;
        private const int kPointViewHeight = 12;
        private const int kInfoViewWidth = 200;
        private const int kInfoViewHeight = 15;
        private const int kDescMarginToXAxis = 3;

        // number of lines
        int _numberOfLines;
        // value of lines
        List<GraphicLine> _lines;
        // steps of x axis
        int _xSteps;
        // steps of y axis
        int _ySteps;
        // number of points of per span of x axis
        float _xPointsPerSpan;
        // number of points of per span of y axis
        float _yPointsPerSpan;
        // color of the reference line
        Color _refLineColor;

        /// <summary>
        /// Queried only by ReloadData, which reads units, line count, axis tick strings and
        /// per-line data, in that order.
        /// </summary>
        IGraphicViewDataSource _dataSource;
        /// <summary>
        /// Set by a press of any mouse button and cleared on release. OnMouseMove only moves the
        /// selection while it is set and the left button is held.
        /// </summary>
        bool _mouseDown = false;

        /// <summary>
        /// Tick label strings split from the comma-separated axis info. The x axis gets
        /// _xAxis.Length - 1 equal spans, and the first and last x entries give the integer x
        /// range.
        /// </summary>
        string[] _xAxis;
        string[] _yAxis;

        /// <summary>
        /// _xBase and _xMax are the x values at the left and right ends of the axis, and _yBase is
        /// the y value at the bottom. _xPointMax is the largest of the lines' last x values,
        /// truncated to int, and caps how far right a selection may go.
        /// </summary>
        int _xBase;
        int _xMax;
        int _yBase;
        int _xPointMax;

        Color _xValuesColor;
        Color _yValuesColor;

        string _xUnit;
        string _yUnit;

        /// <summary>
        /// Screen x of the dashed reference line, set from SelectedIndex.
        /// </summary>
        float _refLineX;

        /// <summary>
        /// Top-left corner and size of the plotting area in pixels, recomputed by ReloadData from
        /// the current control size.
        /// </summary>
        float _axisX;
        float _axisY;
        float _axisWidth;
        float _axisHeight;

        /// <summary>
        /// -1 means nothing is selected. In that case UpdateInfoViews does nothing and OnPaint
        /// draws no x name.
        /// </summary>
        int _selectedIndex;
        /// <summary>
        /// Holds one InfoView per entry of _lines at the same index, including entries for null
        /// lines.
        /// </summary>
        List<InfoView> _infoViews;

        /// <summary>
        /// Recorded by a right-click hit on a key node and read by the delete menu item.
        /// </summary>
        GraphicLine _selectedLine;
        int _selectedPoint;

        /// <summary>
        /// Off-screen image of the static part of the plot, redrawn only in ReloadData.
        /// </summary>
        Bitmap _image;

        private Label _xLabel;
        private ContextMenuStrip _contextMenuStrip;
        private ToolStripMenuItem deleteKeyNodeToolStripMenuItem;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public LineGraphView()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Data source for the graphic view
        /// </summary>
        public IGraphicViewDataSource dataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                _dataSource = value;
            }
        }

        /// <summary>
        /// Selected index changed event
        /// </summary>
        public Action SelectedIndexChanged { get; set; }

        /// <summary>
        /// Determine whether the selected index can be changed
        /// </summary>
        public bool CanChangeIndex { get; set; }

        /// <summary>
        /// Width reserved at the right of the plot for the info views. It right-aligns them, and
        /// the x name is placed to its left.
        /// </summary>
        public int InfoViewWidth
        {
            get
            {
                return _infoViewWidth;
            }
            set
            {
                _infoViewWidth = value;
            }
        }
        
                int _infoViewWidth = 70;

        /// <summary>
        /// Selected index
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // No range check is done here; the mouse and arrow-key paths check bounds before
                // assigning. The setter does not call Invalidate, so callers do. For example, with
                // _axisX 29 and 3.4 pixels per unit, index 10 puts the line at x 63 and the label
                // shows _xBase + 10.
                _selectedIndex = value;
                _refLineX = _axisX + _selectedIndex * _xPointsPerSpan;
                _xLabel.Text = string.Format("{0}", _xBase + _selectedIndex);

                // The event fires before the info views are refreshed, so handlers see the new
                // index while the info texts still hold the old values.
                if (SelectedIndexChanged != null)
                    SelectedIndexChanged();

                UpdateInfoViews();
            }
        }

        /// <summary>
        /// Intergration initilization.
        /// </summary>
        private void Init()
        {
            _xValuesColor = Color.FromArgb(0x20, 0x20, 0x20);
            _yValuesColor = Color.FromArgb(0x20, 0x20, 0x20);
            _lines = new List<GraphicLine>();
            _xUnit = "";
            _yUnit = "";
            _refLineX = 0;
            _refLineColor = Color.Black;

            // Needs _xLabel, so Init must run after InitializeComponent. This places the label
            // just below the x axis at the construction-time height; OnPaint moves it again on
            // every paint.
            _xLabel.Location = new Point(_xLabel.Location.X, Height - kMarginBottom + kDescMarginToXAxis);
            _infoViews = new List<InfoView>();
            DoubleBuffered = true;

            // Starts with no selection.
            _selectedIndex = -1;
            CanChangeIndex = true;
        }

        /// <summary>
        /// Update the control shown on the info view.
        /// </summary>
        private void UpdateInfoViews()
        {
            // nothing selected yet
            if (_selectedIndex < 0)
                return;

            // Relies on ReloadData having built one info view per line in the same order.
            for (int i = 0; i < _lines.Count; i++)
            {
                GraphicLine line = _lines[i];
                InfoView infoView = _infoViews[i];

                // Sentinel meaning no segment contains the selected x; it is shown as NULL.
                double val = -65535;
                if (line != null)
                {
                    double[] xval = line.XValues;
                    int cur = _xBase + _selectedIndex;
                    // one-by-one search
                    for (int j = 0; j < line.Points.Length - 1; j++)
                    {
                        // Accepts segments whose x values run in either direction, and the first
                        // segment containing cur wins. Example: x 0 to 10 with y 2 to 6 and cur 5
                        // gives 2 + 4 * 5 / 10 = 4.
                        if ((cur >= xval[j] && cur <= xval[j + 1]) || (cur >= xval[j + 1] && cur <= xval[j]))
                        {
                            val = line.YValues[j] + (line.YValues[j + 1] - line.YValues[j]) * (cur - xval[j]) / (xval[j + 1] - xval[j]);
                            break;
                        }
                    }
                }

                if (val != -65535)
                    infoView.LabelString = string.Format("{0:F2} {1}", val, _yUnit);
                else
                    infoView.LabelString = "NULL";
            }

            // Realigns every view to the plot's right edge, since the plot width or InfoViewWidth
            // may have changed since the views were created.
            foreach (InfoView view in _infoViews)
            {
                view.Location = new Point((int)(_axisX + _axisWidth - InfoViewWidth), view.Location.Y);
            }
        }

        /// <summary>
        /// Draw axis.
        /// </summary>
        /// <param name="g"></param>
        private void DrawAxis(Graphics g)
        {
            Pen p = new Pen(Color.Gray);
            // Only the x axis is drawn solid. Its right end, _axisX + _axisWidth, equals Width -
            // kMarginRight, the same end the grid lines use.
            g.DrawLine(p, _axisX, Height - kMarginBottom,
                _axisX + _axisWidth, Height - kMarginBottom);

            Pen grayPen = new Pen(Color.FromArgb(0xbb, 0xdd, 0xdd, 0xdd));
            grayPen.DashPattern = new float[] { 4, 2 };
            // Grid lines start at i = 1 because the axis line already covers the baseline.
            for (int i = 1; i <= _ySteps; ++i)
            {
                // Uses integer division on Height. Example: Height 275 with 5 steps gives an area
                // of 200 and a spacing of 40, so i = 1 lands at y 195.
                float y = Height - kMarginBottom - i * (Height - kMarginTop - kMarginBottom) / _ySteps;
                g.DrawLine(grayPen, _axisX, y, Width - kMarginRight, y);
            }
            p.Dispose();
            grayPen.Dispose();
        }

        /// <summary>
        /// Draw axis description.
        /// </summary>
        /// <param name="g"></param>
        private void DrawAxisDesc(Graphics g)
        {
            float height = Height;

            Font font = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);
            Font unitFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);

            Brush brush = new SolidBrush(_xValuesColor);

            float x = 0;
            float y = height - kMarginBottom + kDescMarginToXAxis;

            if (_xSteps > 0)
            {
                // Tick labels are centered on evenly spaced ticks. They are placed by index, not
                // by their parsed values.
                for (int i = 0; i <= _xSteps; ++i)
                {
                    x = _axisX + i * _axisWidth / _xSteps;

                    string desc = _xAxis[i].ToString();
                    SizeF s1 = g.MeasureString(desc, font);
                    
                    g.DrawString(desc, font, brush, new RectangleF(x - s1.Width / 2, y, s1.Width, s1.Height));
                }

                // The x unit is right-aligned just above the right end of the axis.
                if (!string.IsNullOrEmpty(_xUnit))
                {
                    SizeF s = g.MeasureString(_xUnit, unitFont);

                    x = _axisX + _axisWidth;
                    y = height - kMarginBottom - s.Height - kContentMarginTop;

                    g.DrawString(_xUnit, unitFont, brush, new RectangleF(x - s.Width, y, s.Width, s.Height));
                }
            }
            

            if (_ySteps > 0)
            {
                Brush yBrush = new SolidBrush(_yValuesColor);

                // Y tick labels are right-aligned to a fixed x of 24 pixels and vertically
                // centered on their grid lines. The y unit is placed at the top of the control.
                x = 24;
                
                for (int i = 0; i <= _ySteps; ++i)
                {
                    SizeF s = g.MeasureString(_yAxis[i], font);

                    y = height - kMarginBottom - i * (height - kMarginTop - kMarginBottom) / _ySteps - s.Height / 2;

                    g.DrawString(_yAxis[i], font, yBrush, new RectangleF(x - s.Width, y, s.Width, s.Height));

                }

                if (!string.IsNullOrEmpty(_yUnit))
                {
                    SizeF size = g.MeasureString(_yUnit, unitFont);

                    g.DrawString(_yUnit, unitFont, yBrush, new RectangleF(x - size.Width,
                        kContentMarginTop, size.Width, size.Height));
                }
                yBrush.Dispose();
            }

            font.Dispose();
            unitFont.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Draw the reference line at the selected position.
        /// </summary>
        /// <param name="g"></param>
        private void DrawRefLine(Graphics g)
        {
            Pen p = new Pen(_refLineColor);
            p.DashPattern = new float[] { 4, 2 };
            g.DrawLine(p, _refLineX, kMarginTop - 30, _refLineX, Height - kMarginBottom);
            p.Dispose();
        }

        /// <summary>
        /// Draws the cached bitmap first, then the overlays that depend on the selection. A
        /// selection change therefore needs only Invalidate, not ReloadData.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
                        
            // draw page
            if (_image != null)
                g.DrawImage(_image, 0, 0);

            // The x name is taken from the first line only. It is drawn at y 9, just left of the
            // info view column.
            if (_lines.Count > 0 && _lines[0] != null && SelectedIndex >= 0 && (_lines[0].XNames != null) && (_lines[0].XNames.Length > SelectedIndex))
            {
                string label = _lines[0].XNames[SelectedIndex];
                Font labelFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);
                SizeF labelSize = g.MeasureString(label, labelFont);
                g.DrawString(label, labelFont, Brushes.Black, _axisX + _axisWidth - InfoViewWidth - labelSize.Width - 5, 9);
                labelFont.Dispose();
            }

            // draw reference line
            if (_numberOfLines > 0)
            {
                // Before any selection, _refLineX is still 0, so the line is drawn at the left
                // edge.
                DrawRefLine(g);
            }

            if (_xLabel.Visible)
            {
                // Every paint resizes the red label to its text width plus 2 pixels and centers it
                // on the reference line.
                float width = g.MeasureString(_xLabel.Text, _xLabel.Font).Width + 2;
                _xLabel.Location = new Point((int)(_refLineX - width / 2), Height - kMarginBottom + 3);
                _xLabel.Size = new Size((int)width, _xLabel.Height);
            }

            // draw label description
            DrawAxisDesc(g);
        }

        /// <summary>
        /// Snaps a mouse x to the nearest whole x unit, because _xPointsPerSpan is pixels per data
        /// unit, not per tick. Example: _axisX 29, 3.4 pixels per unit and x 50 give round(6.18) =
        /// 6. The index must fall within both the axis range and the furthest line data. The zero
        /// check also skips this before the first ReloadData.
        /// </summary>
        private void DetermineSelectedIndex(float x)
        {
            if (_xPointsPerSpan > 0 && CanChangeIndex)
            {
                int i = (int)System.Math.Round((x - _axisX) / _xPointsPerSpan);
                if (i >= 0 && i < _xMax - _xBase + 1 && i <= _xPointMax - _xBase)
                {
                    SelectedIndex = i;
                }
            }
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking focus lets PreProcessMessage receive the arrow keys.
            Focus();

            _mouseDown = true;

            if (e.Button == MouseButtons.Left)
            {
                DetermineSelectedIndex(e.X);
                Invalidate();
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Cleared first so a right click away from any key node shows no menu.
                ContextMenuStrip = null;
                // Curves are searched from last to first, matching draw order, so the curve drawn
                // on top wins. The outer loop stops once a hit has attached the menu.
                for (int j = _lines.Count - 1; j >= 0 && ContextMenuStrip == null; j--)
                {
                    GraphicLine line = _lines[j];
                    if (line != null)
                    {
                        for (int i = 0; i < line.Points.Length; i++)
                        {
                            if (line.KeyNodeFlags[i])
                            {
                                // Only flagged nodes can be hit, matching the circles ReloadData
                                // draws. The hit box is the circle's bounding square.
                                RectangleF rc = new RectangleF(line.Points[i].X - kRadius, line.Points[i].Y - kRadius, kRadius * 2, kRadius * 2);

                                if (rc.Contains(e.Location))
                                {
                                    _selectedLine = line;
                                    _selectedPoint = i;
                                    ContextMenuStrip = _contextMenuStrip;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Dragging reuses the click logic, so the selection follows the cursor within the same
            // bounds.
            if (_numberOfLines > 0 && _mouseDown && e.Button == MouseButtons.Left)
            {
                DetermineSelectedIndex(e.X);
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _mouseDown = false;
        }


        public override bool PreProcessMessage(ref Message msg)
        {
            int key = (int)msg.WParam;
            // 0x0100 is WM_KEYDOWN, and 37 and 39 are the Windows virtual-key codes for the left
            // and right arrows.
            if ((int)msg.Msg == 0x0100)
            {
                if (key == 37 || key == 39)
                {
                    int k = SelectedIndex;
                    if (key == 37)
                        k--;
                    else
                        k++;
                    
                    // Arrow keys use the same bounds and the same CanChangeIndex lock as mouse
                    // selection.
                    if (CanChangeIndex && k >= 0 && k < _xMax - _xBase + 1 && k <= _xPointMax - _xBase)
                    {
                        SelectedIndex = k;
                        Invalidate();
                    }

                    // The arrow key is consumed even when the move is blocked at a bound or by
                    // CanChangeIndex.
                    return true;
                }
            }
            
            return base.PreProcessMessage(ref msg);
        }

        public void ReloadData()
        {
            // The bitmap is kept while the size is unchanged. A zero-size control keeps its old
            // bitmap.
            if (_image == null || (Width > 0 && Height > 0 && (_image.Width != Width || _image.Height != Height)))
            {
                // The bitmap is recreated whenever the control size has changed.
                if (_image != null)
                    _image.Dispose();
                _image = new Bitmap(Width, Height);
            }
            int width = Width;
            int height = Height;

            float _width = (float)width;
            float _height = (float)height;

            _dataSource.AxisUnits(this, out _xUnit, out _yUnit);
            _numberOfLines = _dataSource.NumberOfLines(this);

            string xAxis;
            string yAxis;
            _dataSource.AxisInfo(this, out xAxis, out yAxis);
            // Example: "0,10,20,30" gives 3 steps, _xBase 0 and _xMax 30. X ticks and the first y
            // tick are parsed with int.Parse, while the last y tick is parsed as an en-US float,
            // so it may be decimal, for example "1.5".
            _xAxis = xAxis.Split(',');

            _xSteps = _xAxis.Length - 1;

            _yAxis = yAxis.Split(',');
            _ySteps = _yAxis.Length - 1;

            _xBase = int.Parse(_xAxis[0]);
            _xMax = int.Parse(_xAxis.Last());
            _yBase = int.Parse(_yAxis[0]);

            _xPointMax = 0;

            _axisX = kMarginLeft + kXMarginLeft;
            _axisY = kMarginTop;
            _axisWidth = _width - kMarginLeft - kMarginRight - kXMarginLeft;
            _axisHeight = _height - kMarginTop - kMarginBottom;

            // Pixels per data unit on each axis. Example: width 384 gives _axisWidth 384 - 15 - 15
            // - 14 = 340, so an x range of 0 to 100 gives 3.4. Height 275 gives 200, so a y range
            // of 0 to 50 gives 4.
            _xPointsPerSpan = _axisWidth / (_xMax - _xBase);
            _yPointsPerSpan = _axisHeight / (float.Parse(_yAxis.Last(), new CultureInfo("en-US").NumberFormat) - _yBase);

            // Lines and info views are rebuilt from scratch on every reload. Old views are removed
            // from Controls and disposed.
            _lines.Clear();

            // clear info view
            foreach (InfoView view in _infoViews)
            {
                Controls.Remove(view);
                view.Dispose();
            }
            _infoViews.Clear();

            // find the max x value
            for (int line = 0; line < _numberOfLines; line++)
            {
                double[] xvals = null;
                double[] yvals = null;
                string[] xnames = null;

                string lineDesc;
                Pen linePen;
                bool[] flags;
                _dataSource.LineInfo(this, line, out lineDesc, out linePen, out xnames, out xvals, out yvals, out flags);

                GraphicLine graphicLine = null;
                // A line without values stays in _lines as null, so indexes still match the data
                // source and the info views. It still gets an info view, which shows NULL.
                if (xvals != null && yvals != null)
                {
                    // adapt line
                    int count = System.Math.Min(xvals.Length, yvals.Length);
                    graphicLine = new GraphicLine(xnames, xvals, yvals);

                    PointF[] points = new PointF[count];
                    for (int i = 0; i < count; i++)
                    {
                        // Screen y is flipped so larger values go up. Using the numbers above, the
                        // point x 25, y 10 maps to (29 + 85, 35 + 200 - 40) = (114, 195).
                        points[i] = new PointF(_axisX + (float)(xvals[i] - _xBase) * _xPointsPerSpan,
                            _axisY + _axisHeight - (float)(yvals[i] - _yBase) * _yPointsPerSpan);
                    }
                    graphicLine.Points = points;
                    // The flags array is stored as given, not copied. The delete menu item writes
                    // into this same array.
                    graphicLine.KeyNodeFlags = flags;

                    // set pen color
                    graphicLine.Pen = linePen;
                    // set line description
                    graphicLine.Desc = lineDesc;

                    // find max xvalue of the points
                    if (_xPointMax < xvals.Last())
                        _xPointMax = (int)xvals.Last();
                }

                _lines.Add(graphicLine);


                // create and add info view
                InfoView infoView = new InfoView(linePen.Color);
                // Info views stack down from kContentMarginTop, one row per line index.
                infoView.Location = new Point((int)(_axisX + _axisWidth - InfoViewWidth), kContentMarginTop + infoView.Height * line);
                infoView.LabelString = "NULL";
                Controls.Add(infoView);
                _infoViews.Add(infoView);
            }

            // draw values to bitmap
            Graphics g = Graphics.FromImage(_image);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Clears the whole bitmap, because the same bitmap is reused across reloads.
            g.FillRectangle(Brushes.White, ClientRectangle);
            // Draw axis
            DrawAxis(g);

            // Draw lines
            if (_xAxis != null && _xAxis.Length > 0)
            {
                for (int line = 0; line < _numberOfLines; line++)
                {
                    GraphicLine graphicLine = _lines[line];
                    if (graphicLine != null)
                    {
                        g.DrawLines(graphicLine.Pen, graphicLine.Points);

                        for (int i = 0; i < graphicLine.Points.Length; i++)
                        {
                            if (graphicLine.KeyNodeFlags[i])
                                g.DrawArc(graphicLine.Pen, graphicLine.Points[i].X - kRadius, graphicLine.Points[i].Y - kRadius, 2 * kRadius, 2 * kRadius, 0, 360);
                        }
                    }

                }
            }

            // draw labels
            if (_numberOfLines > 0)
            {
                // Legend entries share one width based on the longest description and are centered
                // along the bottom, clamped at x 0. Example: width 384, two lines and a longest
                // text of 60 give entries of 75 pixels starting at (384 - 150) / 2 = 117.
                Font labelFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);
                int colorSize = 8;
                int margin = 2;
                int maxLabelWidth = 0;

                foreach (GraphicLine graphicLine in _lines)
                {
                    if (graphicLine == null)
                        continue;
                    SizeF size = g.MeasureString(graphicLine.Desc, labelFont);
                    if (size.Width > maxLabelWidth)
                        maxLabelWidth = (int)size.Width;
                }
                int labelWidth = colorSize + margin + maxLabelWidth + 5;

                int x = (int)(Width - labelWidth * _numberOfLines) / 2;
                if (x < 0)
                    x = 0;
                int y = Height - 18;
                foreach (GraphicLine graphicLine in _lines)
                {
                    if (graphicLine == null)
                        continue;
                    using (SolidBrush colorBrush = new SolidBrush(graphicLine.Pen.Color))
                        g.FillRectangle(colorBrush, x, y + margin + 3, colorSize, 4);
                    g.DrawString(graphicLine.Desc, labelFont, Brushes.Black, x + colorSize + margin, y);
                    x += labelWidth;
                }
                labelFont.Dispose();
            }

            g.Dispose();

            // SelectedIndex survives the reload unchanged, and its info texts are recomputed
            // against the new data.
            UpdateInfoViews();
            Invalidate();
        }

        private void deleteKeyNodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts on the node recorded by the last right-click hit. The menu is attached to the
            // control only after such a hit.
            _selectedLine.KeyNodeFlags[_selectedPoint] = false;

            ReloadData();
        }

        private void _xLabel_MouseDown(object sender, MouseEventArgs e)
        {
            // A mouse press on the red label detaches the menu, so a right click there shows none.
            ContextMenuStrip = null;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Repaints when focus changes.
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the red x label and the one-item menu. The menu is not attached to the control
        /// here; OnMouseDown attaches it on a key-node hit.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._xLabel = new System.Windows.Forms.Label();
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteKeyNodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _xLabel
            // 
            this._xLabel.AutoSize = true;
            this._xLabel.BackColor = System.Drawing.Color.Red;
            this._xLabel.ForeColor = System.Drawing.Color.White;
            this._xLabel.Location = new System.Drawing.Point(306, 218);
            this._xLabel.Name = "_xLabel";
            this._xLabel.Size = new System.Drawing.Size(44, 13);
            this._xLabel.TabIndex = 0;
            this._xLabel.Text = "_xLabel";
            this._xLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._xLabel_MouseDown);
            // 
            // _contextMenuStrip
            // 
            this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteKeyNodeToolStripMenuItem});
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.Size = new System.Drawing.Size(162, 26);
            // 
            // deleteKeyNodeToolStripMenuItem
            // 
            this.deleteKeyNodeToolStripMenuItem.Name = "deleteKeyNodeToolStripMenuItem";
            this.deleteKeyNodeToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.deleteKeyNodeToolStripMenuItem.Text = "Delete Key Node";
            this.deleteKeyNodeToolStripMenuItem.Click += new System.EventHandler(this.deleteKeyNodeToolStripMenuItem_Click);
            // 
            // LineGraphView
            // 
            this.Controls.Add(this._xLabel);
            this.Name = "LineGraphView";
            this.Size = new System.Drawing.Size(384, 275);
            this._contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
