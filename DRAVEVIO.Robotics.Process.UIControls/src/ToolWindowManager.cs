using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// Shows the add-in's controls in the host's tool windows, one window per id, and tells an
    /// <see cref="IToolWindowCtrl"/> control when its window is shown or hidden.
    /// </summary>
    public static class ToolWindowManager
    {
        /// <summary>
        /// Makes a tool window holding a control, docked on a side, and shows it; a window already
        /// open under the id is closed first. The add-in's ribbon tab with the given id, when the
        /// host has it, becomes the active tab.
        /// </summary>
        public static ToolWindow Add(string id, string caption, Control control, DockStyle dockStyle, string tabId)
        {
            ToolWindow old = SearchToolWindow(id);
            if (old != null)
            {
                old.Close();
            }
            ToolWindow tw = new ToolWindow(id, control, caption);
            tw.PreferredSide = dockStyle;
            tw.VisibleChanged += ToolWindow_VisibleChanged;
            IToolWindowCtrl ctrl = control as IToolWindowCtrl;
            if (ctrl != null)
            {
                ctrl.BeforeShowToolWindow(tw);
            }
            UIEnvironment.Windows.Add(tw);
            RibbonTab tab = tabId == null ? null : UIEnvironment.RibbonTabs[tabId];
            if (tab != null)
            {
                UIEnvironment.ActiveRibbonTab = tab;
            }
            return tw;
        }

        /// <summary>
        /// The host's tool window with an id, shown or hidden, or null.
        /// </summary>
        public static ToolWindow SearchToolWindow(string id)
        {
            foreach (Window window in UIEnvironment.Windows)
            {
                ToolWindow tw = window as ToolWindow;
                if (tw != null && tw.Id == id)
                {
                    return tw;
                }
            }
            return null;
        }

        /// <summary>
        /// Hides a tool window; its control is told through AfterHideToolWindow.
        /// </summary>
        public static void Hide(ToolWindow tw)
        {
            tw.Visible = false;
        }

        private static void ToolWindow_VisibleChanged(object sender, EventArgs e)
        {
            ToolWindow tw = (ToolWindow)sender;
            IToolWindowCtrl ctrl = tw.Control as IToolWindowCtrl;
            if (ctrl != null)
            {
                if (tw.Visible)
                {
                    ctrl.BeforeShowToolWindow(tw);
                }
                else
                {
                    ctrl.AfterHideToolWindow(tw);
                }
            }
            if (!tw.Visible && !UIEnvironment.Windows.Contains(tw))
            {
                // Closed for good: the window no longer reports to its control.
                tw.VisibleChanged -= ToolWindow_VisibleChanged;
            }
        }
    }
}
