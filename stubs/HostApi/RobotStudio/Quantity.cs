// Stand-in for the host's API (the kinds of quantity that values are shown in), written from the
// add-in's callers.
namespace DRAVEVIO.Robotics.RobotStudio
{
    /// <summary>
    /// A kind of quantity, which sets the unit a value is shown in.
    /// </summary>
    public enum Quantity
    {
        Length,
        Angle
    }
}
