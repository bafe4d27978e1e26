// Stand-in for the host's API (the host's options), written from the add-in's callers.
namespace DRAVEVIO.Robotics.RobotStudio
{
    /// <summary>
    /// The host's options by category and name.
    /// </summary>
    public static class Options
    {
        /// <summary>
        /// The value of an option, or null when it is not set; the example host sets none.
        /// </summary>
        public static object GetValue(string category, string name)
        {
            return null;
        }
    }
}
