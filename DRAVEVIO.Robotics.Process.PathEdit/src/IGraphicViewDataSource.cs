using System.Drawing;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// Feeds a LineGraphView: its axes and, per line, the points it draws.
    /// </summary>
    public interface IGraphicViewDataSource
    {
        /// <summary>
        /// The units written at the ends of the x and y axes.
        /// </summary>
        void AxisUnits(LineGraphView graphView, out string xUnit, out string yUnit);

        /// <summary>
        /// The tick labels of the x and y axes, comma-separated; the first and last x labels are
        /// whole numbers.
        /// </summary>
        void AxisInfo(LineGraphView graphView, out string xAxis, out string yAxis);

        /// <summary>
        /// How many lines the graph draws.
        /// </summary>
        int NumberOfLines(LineGraphView graphView);

        /// <summary>
        /// One line: its legend text and pen, and per point its name, x and y values and whether it
        /// is a key node. Pen and flags are not null for a line with points.
        /// </summary>
        void LineInfo(LineGraphView graphView, int line, out string desc, out Pen pen,
            out string[] xNames, out double[] xValues, out double[] yValues, out bool[] keyNodeFlags);
    }
}
