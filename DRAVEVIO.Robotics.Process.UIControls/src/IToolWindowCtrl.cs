using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// A control shown in a tool window by <see cref="ToolWindowManager"/>, told when its window is
    /// shown and hidden.
    /// </summary>
    public interface IToolWindowCtrl
    {
        /// <summary>
        /// Called when the window holding the control is added or shown again.
        /// </summary>
        void BeforeShowToolWindow(ToolWindow tw);

        /// <summary>
        /// Called when the window holding the control has been hidden or closed.
        /// </summary>
        void AfterHideToolWindow(ToolWindow tw);
    }
}
