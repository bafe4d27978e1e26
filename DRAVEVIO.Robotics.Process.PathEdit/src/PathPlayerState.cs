namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// Where a UCPathPlayer stands: not started, playing, paused or stopped.
    /// </summary>
    public enum PathPlayerState
    {
        Idle,
        Running,
        Paused,
        Stopped
    }
}
