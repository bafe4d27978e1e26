/*
 * Pairs a PathExtendShrink setting with an offset value, and keeps a list of segment lengths that
 * starts empty.
 */
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public struct PathStartEnd
    {
        public PathExtendShrink Setting { get; set; }
        public double Offset { get; set; }
    }
    public class WireNum
    {
        /// <summary>
        /// 线段长度数组
        /// </summary>
        public System.Collections.Generic.List<double> _wireLengths = new System.Collections.Generic.List<double>();
    }
}
