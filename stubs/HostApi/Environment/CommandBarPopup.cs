// Stand-in for the host's API (a popup menu of commands), written from the add-in's callers.
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// Whether a popup can be opened.
    /// </summary>
    public enum CommandBarPopupEnableMode
    {
        Enabled,
        Disabled
    }

    /// <summary>
    /// A popup menu whose entries run commands.
    /// </summary>
    public class CommandBarPopup : CommandBarControl
    {
        private readonly IdCollection<CommandBarControl> _controls = new IdCollection<CommandBarControl>(c => c.Id);

        /// <summary>
        /// Creates a popup.
        /// </summary>
        public CommandBarPopup(string id, string caption)
        {
            Id = id;
            Caption = caption;
        }

        /// <summary>
        /// Whether it can be opened.
        /// </summary>
        public CommandBarPopupEnableMode Enabled { get; set; }

        /// <summary>
        /// The help text.
        /// </summary>
        public string HelpText { get; set; }

        /// <summary>
        /// The entries; ids may repeat.
        /// </summary>
        public IdCollection<CommandBarControl> Controls
        {
            get { return _controls; }
        }

        /// <summary>
        /// Opens the menu at a point of the screen; choosing an entry runs its command.
        /// </summary>
        public void Show(int x, int y)
        {
            if (Enabled != CommandBarPopupEnableMode.Enabled)
            {
                return;
            }
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (CommandBarControl control in _controls)
            {
                CommandBarButton button = control as CommandBarButton;
                if (button != null)
                {
                    ToolStripItem item = menu.Items.Add(button.Caption, button.Image, (sender, e) => button.Execute());
                    item.Enabled = button.DefaultEnabled;
                }
            }
            menu.Show(x, y);
        }
    }
}
