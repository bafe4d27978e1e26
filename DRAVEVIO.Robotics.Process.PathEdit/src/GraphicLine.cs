/*
 * Holds the data for one drawn line. The constructor sets the arrays of x names, x values and y
 * values; the points, key-node flags, description and pen are set afterwards.
 */
using System.Drawing;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class GraphicLine
    {
        public string[] XNames { get; set; }

        public double[] XValues { get; set; }

        public double[] YValues { get; set; }

        public PointF[] Points { get; set; }

        public bool[] KeyNodeFlags { get; set; }

        public string Desc { get; set; }

        public Pen Pen { get; set; }

        public GraphicLine(string[] xNames, double[] xValues, double[] yValues)
        {
            this.XNames = xNames;
            this.XValues = xValues;
            this.YValues = yValues;
        }

        public bool IsKeyPoint(int index)
        {
            // KeyNodeFlags is not set by the constructor, so it has to be assigned before this
            // call, and index must lie within that array.
            bool flag = KeyNodeFlags[index];
            return flag;
        }
    }
}
