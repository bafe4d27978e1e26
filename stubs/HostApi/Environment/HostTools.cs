// Stand-in for the host's API (the host's own tools that add-ins use: the graphics window, the Home
// tab's Freehand group and the Set Position command), written from the add-in's callers.
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public partial class Window
    {
        /// <summary>
        /// The id of the host's help page of the window; the host's own tool windows have one.
        /// </summary>
        public string HelpId { get; set; }
    }

    /// <summary>
    /// Puts the host's own tools in place; the host does this when it starts.
    /// </summary>
    public static class HostTools
    {
        public const string HomeTabId = "Home";
        public const string FreehandGroupId = "Freehand";
        public const string SetPositionId = "ToolSetPosition";

        /// <summary>
        /// Adds what is missing: the document window of the graphics view, the Home tab with its
        /// Freehand group (reference frame, Move, Select) and the Set Position command.
        /// </summary>
        public static void Add(GraphicControl graphics)
        {
            if (!UIEnvironment.Windows.Exists(w => w is DocumentWindow && w.Control == graphics))
            {
                UIEnvironment.Windows.Add(new DocumentWindow { Id = "Graphics", Caption = "Station", Control = graphics });
            }
            if (UIEnvironment.RibbonTabs[HomeTabId] == null)
            {
                RibbonTab home = new RibbonTab(HomeTabId, "Home");
                RibbonGroup freehand = new RibbonGroup(FreehandGroupId, "Freehand");
                CommandBarComboBox reference = new CommandBarComboBox("FreehandReference");
                foreach (string frame in new[] { "World", "Local", "UCS", "Active Workobject", "Active Tool" })
                {
                    reference.Items.Add(new CommandBarComboBoxItem(frame));
                }
                reference.SelectedIndex = 0;
                freehand.Controls.Add(reference);
                freehand.Controls.Add(FreehandButton("FreehandMove", "Move", graphics, FreehandMode.FreehandSelection));
                freehand.Controls.Add(FreehandButton("FreehandSelect", "Select", graphics, FreehandMode.None));
                home.Groups.Add(freehand);
                UIEnvironment.RibbonTabs.Insert(0, home);
            }
            if (CommandBarButton.FromID(SetPositionId) == null)
            {
                new CommandBarButton(SetPositionId, "Set Position").ExecuteCommand += (sender, e) => ShowSetPosition();
            }
        }

        private static CommandBarButton FreehandButton(string id, string caption, GraphicControl graphics, FreehandMode mode)
        {
            CommandBarButton button = new CommandBarButton(id, caption);
            button.ExecuteCommand += (sender, e) => graphics.Picker.FreehandMode = mode;
            return button;
        }

        /// <summary>
        /// Shows the Set Position tool window, making it the first time, with the selected
        /// target's pose.
        /// </summary>
        private static void ShowSetPosition()
        {
            ToolWindow window = (ToolWindow)UIEnvironment.Windows.Find(w => w is ToolWindow && w.HelpId == SetPositionId);
            if (window == null)
            {
                window = new ToolWindow(SetPositionId, new SetPositionPanel(), "Set Position") { HelpId = SetPositionId };
                window.PreferredSide = DockStyle.Left;
                UIEnvironment.Windows.Add(window);
            }
            window.Visible = true;
            ((SetPositionPanel)window.Control).ShowSelected();
        }
    }
}
