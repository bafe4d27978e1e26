/*
 * Declares two enums: a serialized format choice and the result codes of a version check.
 */
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.App
{
    public enum SerializedFormat
    {
        Binary,
        Document,
    }

    public enum VersionCheckResult : int
    {
        None = 0,
        Succeed = 1,
        Cancelled = 2,
        Timeout = 3,
    }
}
