// Stand-in for the host's API (ribbon, commands and windows), written from the add-in's callers.
// The objects hold the add-in's commands and windows; the host program shows them in WinForms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// Arguments of a command's execution.
    /// </summary>
    public class ExecuteCommandEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a command id.
        /// </summary>
        public ExecuteCommandEventArgs(string id)
        {
            Id = id;
        }

        /// <summary>
        /// The command's id.
        /// </summary>
        public string Id { get; private set; }
    }

    /// <summary>
    /// Handles a command's execution.
    /// </summary>
    public delegate void ExecuteCommandEventHandler(object sender, ExecuteCommandEventArgs e);

    /// <summary>
    /// A control of a ribbon group or command bar.
    /// </summary>
    public class CommandBarControl
    {
        /// <summary>
        /// The id.
        /// </summary>
        public string Id { get; protected set; }

        /// <summary>
        /// The caption.
        /// </summary>
        public string Caption { get; set; }
    }

    /// <summary>
    /// A button that runs a command.
    /// </summary>
    public partial class CommandBarButton : CommandBarControl
    {
        private static readonly Dictionary<string, CommandBarButton> _byId = new Dictionary<string, CommandBarButton>();

        /// <summary>
        /// Creates a button; the id doubles as the caption until one is set.
        /// </summary>
        public CommandBarButton(string id)
            : this(id, id)
        {
        }

        /// <summary>
        /// Creates a button with a caption.
        /// </summary>
        public CommandBarButton(string id, string caption)
        {
            Id = id;
            Caption = caption;
            DefaultEnabled = true;
            _byId[id] = this;
        }

        /// <summary>
        /// Raised when the user clicks the button.
        /// </summary>
        public event ExecuteCommandEventHandler ExecuteCommand;

        /// <summary>
        /// The small image.
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// The large image.
        /// </summary>
        public Image LargeImage { get; set; }

        /// <summary>
        /// The help text.
        /// </summary>
        public string HelpText { get; set; }

        /// <summary>
        /// Whether the button can be clicked.
        /// </summary>
        public bool DefaultEnabled { get; set; }

        /// <summary>
        /// The last button made with an id, or null.
        /// </summary>
        public static CommandBarButton FromID(string id)
        {
            CommandBarButton button;
            return _byId.TryGetValue(id, out button) ? button : null;
        }

        /// <summary>
        /// Runs the command, as a click does.
        /// </summary>
        public void Execute()
        {
            if (ExecuteCommand != null)
            {
                ExecuteCommand(this, new ExecuteCommandEventArgs(Id));
            }
        }
    }

    /// <summary>
    /// Items kept by id: the indexer gives null for an unknown id.
    /// </summary>
    public class IdCollection<T> : List<T> where T : class
    {
        private readonly Func<T, string> _id;

        internal IdCollection(Func<T, string> id)
        {
            _id = id;
        }

        /// <summary>
        /// The item with an id, or null.
        /// </summary>
        public T this[string id]
        {
            get { return Find(item => _id(item) == id); }
        }
    }

    /// <summary>
    /// A group of controls on a ribbon tab.
    /// </summary>
    public class RibbonGroup
    {
        private readonly IdCollection<CommandBarControl> _controls = new IdCollection<CommandBarControl>(c => c.Id);

        /// <summary>
        /// Creates a group.
        /// </summary>
        public RibbonGroup(string id, string caption)
        {
            Id = id;
            Caption = caption;
        }

        /// <summary>
        /// The id.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// The caption.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// The controls.
        /// </summary>
        public IdCollection<CommandBarControl> Controls
        {
            get { return _controls; }
        }
    }

    /// <summary>
    /// A tab of the ribbon.
    /// </summary>
    public class RibbonTab
    {
        private readonly IdCollection<RibbonGroup> _groups = new IdCollection<RibbonGroup>(g => g.Id);

        /// <summary>
        /// Creates a tab.
        /// </summary>
        public RibbonTab(string id, string caption)
        {
            Id = id;
            Caption = caption;
        }

        /// <summary>
        /// The id.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// The caption.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// The groups.
        /// </summary>
        public IdCollection<RibbonGroup> Groups
        {
            get { return _groups; }
        }
    }

    /// <summary>
    /// A window of the host.
    /// </summary>
    public partial class Window
    {
        private bool _visible = true;

        /// <summary>
        /// The id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The caption.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// The control shown.
        /// </summary>
        public Control Control { get; set; }

        /// <summary>
        /// Whether it is shown.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    if (VisibleChanged != null)
                    {
                        VisibleChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Raised when Visible changes.
        /// </summary>
        public event EventHandler VisibleChanged;
    }

    /// <summary>
    /// A window docked beside the graphics.
    /// </summary>
    public class ToolWindow : Window
    {
        private bool _activeTab;

        /// <summary>
        /// Creates a tool window.
        /// </summary>
        public ToolWindow(string id, Control control, string caption)
        {
            Id = id;
            Control = control;
            Caption = caption;
        }

        /// <summary>
        /// Where it docks.
        /// </summary>
        public DockStyle PreferredSide { get; set; }

        /// <summary>
        /// Docks it on a side of a reference window; the example host shows all tool windows in
        /// one place, so only the side is kept.
        /// </summary>
        public void Dock(DockStyle style, ToolWindow referenceWindow)
        {
            PreferredSide = style;
        }

        /// <summary>
        /// Setting it true brings it to the front of the tool windows; reads the last value set.
        /// </summary>
        public bool ActiveTab
        {
            get { return _activeTab; }
            set
            {
                _activeTab = value;
                if (value && Activated != null)
                {
                    Activated(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raised when it is brought to the front.
        /// </summary>
        public event EventHandler Activated;

        /// <summary>
        /// Closes it: hides it and removes it from the host's windows.
        /// </summary>
        public void Close()
        {
            UIEnvironment.Windows.Remove(this);
        }
    }

    /// <summary>
    /// A window in the document area, such as a graphics view.
    /// </summary>
    public class DocumentWindow : Window
    {
    }

    /// <summary>
    /// The host's windows; tells the host window of each one added or removed.
    /// </summary>
    public class WindowCollection : List<Window>
    {
        /// <summary>
        /// Raised after a window is added.
        /// </summary>
        public event Action<Window> Added;

        /// <summary>
        /// Raised after a window is removed.
        /// </summary>
        public event Action<Window> Removed;

        /// <summary>
        /// Adds and shows a window.
        /// </summary>
        public new void Add(Window window)
        {
            base.Add(window);
            if (Added != null)
            {
                Added(window);
            }
        }

        /// <summary>
        /// Removes a window; null or an unknown window does nothing.
        /// </summary>
        public new bool Remove(Window window)
        {
            if (window == null || !base.Remove(window))
            {
                return false;
            }
            window.Visible = false;
            if (Removed != null)
            {
                Removed(window);
            }
            return true;
        }
    }

    /// <summary>
    /// The host's user interface: ribbon tabs and windows.
    /// </summary>
    public static class UIEnvironment
    {
        private static readonly IdCollection<RibbonTab> _ribbonTabs = new IdCollection<RibbonTab>(t => t.Id);
        private static readonly WindowCollection _windows = new WindowCollection();

        /// <summary>
        /// The ribbon tabs.
        /// </summary>
        public static IdCollection<RibbonTab> RibbonTabs
        {
            get { return _ribbonTabs; }
        }

        private static RibbonTab _activeRibbonTab;

        /// <summary>
        /// The tab shown; showing another one raises ActiveRibbonTabChanged.
        /// </summary>
        public static RibbonTab ActiveRibbonTab
        {
            get { return _activeRibbonTab; }
            set
            {
                if (_activeRibbonTab != value)
                {
                    _activeRibbonTab = value;
                    if (ActiveRibbonTabChanged != null)
                    {
                        ActiveRibbonTabChanged(null, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Raised when another ribbon tab is shown.
        /// </summary>
        public static event EventHandler ActiveRibbonTabChanged;

        /// <summary>
        /// The windows.
        /// </summary>
        public static WindowCollection Windows
        {
            get { return _windows; }
        }

        /// <summary>
        /// The host's main window.
        /// </summary>
        public static IWin32Window MainWindow { get; set; }
    }
}
