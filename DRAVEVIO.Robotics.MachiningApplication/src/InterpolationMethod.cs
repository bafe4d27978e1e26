/*
 * Names two interpolation modes: Normal and MaxLengthOnly.
 */
namespace DRAVEVIO.Robotics.MachiningApplication
{
    public enum InterpolationMethod
    {
        Normal,MaxLengthOnly
    }
}
