// Example host (stand-in for the host program): shows the ribbon, tool windows and log.
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace ExampleHost
{
    /// <summary>
    /// The host's main window: ribbon tabs above, tool windows on the left, graphics and log on the right.
    /// </summary>
    public class HostForm : Form
    {
        private readonly TabControl _ribbon = new TabControl { Dock = DockStyle.Top, Height = 70 };
        private readonly TabControl _toolWindows = new TabControl { Dock = DockStyle.Fill };
        private readonly ListBox _log = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };

        /// <summary>
        /// Opens the window, then runs the add-in's start.
        /// </summary>
        public HostForm(Action start)
        {
            Text = "Example host";
            Size = new Size(1200, 800);
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
            SplitContainer right = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            GraphicControl graphics = new GraphicControl { Dock = DockStyle.Fill, BackColor = Color.LightSteelBlue };
            GraphicControl.ActiveGraphicControl = graphics;
            HostTools.Add(graphics);
            right.Panel1.Controls.Add(graphics);
            right.Panel2.Controls.Add(_log);
            split.Panel1.Controls.Add(_toolWindows);
            split.Panel2.Controls.Add(right);
            Controls.Add(split);
            Controls.Add(_ribbon);
            UIEnvironment.MainWindow = this;
            UIEnvironment.Windows.Added += ShowWindow;
            UIEnvironment.Windows.Removed += HideWindow;
            _ribbon.SelectedIndexChanged += (sender, e) =>
                UIEnvironment.ActiveRibbonTab = _ribbon.SelectedTab == null ? null : UIEnvironment.RibbonTabs[_ribbon.SelectedTab.Name];
            Logger.MessageAdded += message => BeginInvokeIfReady(() => _log.Items.Add(message.ToString()));
            Load += (sender, e) =>
            {
                split.SplitterDistance = 450;
                right.SplitterDistance = 480;
                foreach (LogMessage message in Logger.Messages)
                {
                    _log.Items.Add(message.ToString());
                }
                start();
                ShowRibbon();
            };
        }

        private void BeginInvokeIfReady(Action action)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(action);
            }
        }

        /// <summary>
        /// Shows each ribbon tab as a page with a button for each command.
        /// </summary>
        public void ShowRibbon()
        {
            _ribbon.TabPages.Clear();
            foreach (RibbonTab tab in UIEnvironment.RibbonTabs)
            {
                TabPage page = new TabPage(tab.Caption) { Name = tab.Id };
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill };
                foreach (RibbonGroup group in tab.Groups)
                {
                    foreach (CommandBarControl control in group.Controls)
                    {
                        CommandBarButton command = control as CommandBarButton;
                        if (command != null)
                        {
                            Button button = new Button { Text = command.Caption, AutoSize = true, Enabled = command.DefaultEnabled };
                            button.Click += (sender, e) => command.Execute();
                            buttons.Controls.Add(button);
                        }
                    }
                }
                page.Controls.Add(buttons);
                _ribbon.TabPages.Add(page);
            }
            if (UIEnvironment.RibbonTabs.Count > 0)
            {
                UIEnvironment.ActiveRibbonTab = UIEnvironment.RibbonTabs[UIEnvironment.RibbonTabs.Count - 1];
                _ribbon.SelectedIndex = _ribbon.TabPages.Count - 1;
            }
        }

        private void ShowWindow(Window window)
        {
            if (window is DocumentWindow)
            {
                return;
            }
            window.VisibleChanged -= WindowVisibleChanged;
            window.VisibleChanged += WindowVisibleChanged;
            ToolWindow toolWindow = window as ToolWindow;
            if (toolWindow != null)
            {
                toolWindow.Activated -= WindowActivated;
                toolWindow.Activated += WindowActivated;
            }
            TabPage page = new TabPage(window.Caption) { Tag = window };
            window.Control.Dock = DockStyle.Fill;
            page.Controls.Add(window.Control);
            _toolWindows.TabPages.Add(page);
            _toolWindows.SelectedTab = page;
        }

        private void WindowVisibleChanged(object sender, EventArgs e)
        {
            Window window = (Window)sender;
            HideWindow(window);
            if (window.Visible)
            {
                ShowWindow(window);
            }
        }

        private void WindowActivated(object sender, EventArgs e)
        {
            foreach (TabPage page in _toolWindows.TabPages)
            {
                if (page.Tag == sender)
                {
                    _toolWindows.SelectedTab = page;
                }
            }
        }

        private void HideWindow(Window window)
        {
            foreach (TabPage page in _toolWindows.TabPages)
            {
                if (page.Tag == window)
                {
                    page.Controls.Clear();
                    _toolWindows.TabPages.Remove(page);
                    break;
                }
            }
        }
    }
}
