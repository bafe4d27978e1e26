// Stand-in for the host's API (the quantities a control shows values in), written from the add-in's
// callers.
namespace DRAVEVIO.Robotics.RobotStudio
{
    /// <summary>
    /// A quantity built into the host, which sets the unit a value is shown in.
    /// </summary>
    public enum BuiltinQuantity
    {
        Length,
        Angle
    }
}
