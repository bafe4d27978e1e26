/*
 * Classifies a path shape as convex, concave, linear or unknown.
 */
namespace DRAVEVIO.Robotics.MachiningApplication
{
    public enum PathShapeType
    {
        Convex,Concave,Linear,Unknown
    }
}
