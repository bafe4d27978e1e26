/*
 * Compensation curve choices, with fixed integer codes 0 and 1.
 */
namespace DRAVEVIO.Robotics.MachiningApplication
{
    public enum PathCompPattern
    {
        Linear=0,//线性
        Parabola=1//抛物线

    }
}
