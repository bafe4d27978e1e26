namespace DRAVEVIO.Robotics.Process.App
{
    /// <summary>
    /// RobotArt 常量
    /// </summary>
    public class RAConstant
    {
        /// <summary>
        /// 选择计算中计算精度值
        /// </summary>
        public static double DistanceTolerance = 0.00001;

    }
}
