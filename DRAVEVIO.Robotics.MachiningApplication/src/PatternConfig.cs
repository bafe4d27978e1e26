/*
 * Two pattern alignment options; the default enum value is AlignTrend.
 */
namespace DRAVEVIO.Robotics.MachiningApplication
{
    public enum PatternConfig
    {
        AlignTrend, AlignFlow
    }
}
