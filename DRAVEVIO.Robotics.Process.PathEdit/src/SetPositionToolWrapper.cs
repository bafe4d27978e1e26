/*
 * Wraps the host application's Set Position tool window. Show opens it by executing the command
 * bar button whose id is kCommandBarButtonIdSetPosition, then finds the window among
 * UIEnvironment.Windows by a HelpId equal to that same id. Position, Orientation and
 * ReferenceCoordSys read their values from controls inside that window. The window reference is
 * shared state set by OnRibbonActivate, Show and Close. Caption, Visible and Dock do nothing while
 * it is null, but the three value getters dereference it, so one of those three methods must run
 * first.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// RobotStudio SetPosition tool window warpper
    /// </summary>
    public class SetPositionToolWrapper
    {
        /// <summary>
        /// Serves both as the command bar button id and as the HelpId that identifies the opened
        /// tool window.
        /// </summary>
        public const string kCommandBarButtonIdSetPosition = "ToolSetPosition";
        /// <summary>
        /// Null until a lookup succeeds, and null again whenever FindSetPositionWindow matches
        /// nothing.
        /// </summary>
        ToolWindow _window;

        public Action OnApply { get; set; }

        /// <summary>
        /// Invoked from _window_VisibleChanged on the first visibility change after Show, whether
        /// the window was shown or hidden.
        /// </summary>
        public Action OnClose { get; set; }

        public SetPositionToolWrapper()
        {
        }

        /// <summary>
        /// Get or set caption
        /// </summary>
        public string Caption
        {
            get
            {
                return null == _window ? null : _window.Caption;
            }
            set
            {
                if (null != _window)
                    _window.Caption = value;
            }
        }

        /// <summary>
        /// Get position
        /// </summary>
        public Vector3 Position
        {
            get
            {
                // The control is found by its fully qualified type name inside the window's
                // control tree; _window must already be resolved.
                PositionControl c = PathEdit.FindControl(_window.Control, "DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl") as PositionControl;
                return c.Value;
            }
        }


        /// <summary>
        /// Get orientation.
        /// </summary>
        public Vector3 Orientation
        {
            get
            {
                OrientationControl c = PathEdit.FindControl(_window.Control, "DRAVEVIO.Robotics.RobotStudio.Stations.Forms.OrientationControl") as OrientationControl;
                return c.Value;
            }
        }

        /// <summary>
        /// Get reference coordinary system
        /// </summary>
        public RefCoordSys ReferenceCoordSys
        {
            get
            {
                ReferenceComboBox r = PathEdit.FindControl(_window.Control, "DRAVEVIO.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox") as ReferenceComboBox;
                return r.RefCoordSys;
            }
        }

        /// <summary>
        /// event when ribbon activate
        /// </summary>
        public void OnRibbonActivate()
        {
            // Re-resolves the window on each activation, which can leave _window null if no
            // matching window is open.
            _window = FindSetPositionWindow();
        }

        /// <summary>
        /// event when rabbon deactivate
        /// </summary>
        public void OnRibbonDeActivate()
        {
            if (_window != null)
            {
                _window.Visible = false;
            }
        }

        /// <summary>
        /// Show the window
        /// </summary>
        public void Show()
        {
            // The window lookup below runs after Execute, so it sees whatever window the button
            // command opened.
            CommandBarButton setPositionBtn = CommandBarButton.FromID(kCommandBarButtonIdSetPosition);
            setPositionBtn.Execute();
            _window = FindSetPositionWindow();
            if (!_window.Visible)
                _window.Visible = true;
            // Removing before adding keeps at most one subscription when Show is called
            // repeatedly. Equal target and method make the new delegate match the old one, and
            // removing an absent handler is a no-op.
            _window.VisibleChanged -= new EventHandler(_window_VisibleChanged);
            _window.VisibleChanged += new EventHandler(_window_VisibleChanged);
        }

        /// <summary>
        /// Close setposition window
        /// </summary>
        public void Close()
        {
            _window = FindSetPositionWindow();
            // Hiding happens before unsubscribing, so a subscribed handler still runs. OnClose
            // therefore fires on a programmatic Close too, and the handler unsubscribes itself
            // before the next line runs.
            if (_window.Visible)
                _window.Visible = false;
            _window.VisibleChanged -= new EventHandler(_window_VisibleChanged);
        }

        /// <summary>
        /// Monitor setposition window visible for user close event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _window_VisibleChanged(object sender, EventArgs e)
        {
            // Uses the sender rather than _window, so the handler unsubscribes from the window
            // that raised the event even if _window was reassigned since.
            ToolWindow _visiableChangedWindow = sender as ToolWindow;
            Logger.AddMessage("Set Position Visible: " + _visiableChangedWindow.Visible);
            if (null != OnClose)
                OnClose();
            // Makes the handler one-shot, so Show must run again before OnClose can fire again.
            _visiableChangedWindow.VisibleChanged -= new EventHandler(_window_VisibleChanged);
        }

        /// <summary>
        /// Get or set the visibility
        /// </summary>
        public bool Visible
        {
            get
            {
                return null == _window ? false : _window.Visible;
            }
            set
            {
                if (null != _window)
                    _window.Visible = value;
            }
        }

        /// <summary>
        /// Dock the window with reference window.
        /// </summary>
        /// <param name="style">dock style</param>
        /// <param name="referenceWindow">reference window</param>
        public void Dock(DockStyle style, ToolWindow referenceWindow)
        {
            if (_window != null)
                _window.Dock(style, referenceWindow);
        }

        /// <summary>
        /// Find SetPosition ToolWindow
        /// </summary>
        /// <returns></returns>
        public ToolWindow FindSetPositionWindow()
        {
            ToolWindow _tmpWindow = null;
            // The first ToolWindow whose HelpId matches wins, and null is returned when none
            // matches.
            foreach (Window w in UIEnvironment.Windows)
            {
                if (w is ToolWindow)
                {
                    if (w is ToolWindow && w.HelpId == kCommandBarButtonIdSetPosition)
                    {
                        _tmpWindow = w as ToolWindow;
                        break;
                    }
                }
            }
            return _tmpWindow;
        }
    }
}
