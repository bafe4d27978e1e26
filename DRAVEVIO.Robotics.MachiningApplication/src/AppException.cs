namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Return codes of the add-in's checks.
    /// </summary>
    public static class AppException
    {
        /// <summary>
        /// The check passed (Errors.ERROR_NONE).
        /// </summary>
        public const int RETURN_OK = Errors.ERROR_NONE;
    }
}
