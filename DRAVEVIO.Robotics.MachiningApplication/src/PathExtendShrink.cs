/*
 * Chooses to leave a path as it is, shrink it, or extend it.
 */
namespace DRAVEVIO.Robotics.MachiningApplication
{
    public enum PathExtendShrink
    {
        None,Shrink,Extend
    }
}
