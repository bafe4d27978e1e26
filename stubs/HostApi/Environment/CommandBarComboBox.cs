// Stand-in for the host's API (a combo box of a ribbon group or tool bar), written from the add-in's
// callers.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// An entry of a CommandBarComboBox.
    /// </summary>
    public class CommandBarComboBoxItem
    {
        /// <summary>
        /// Creates an entry with its text.
        /// </summary>
        public CommandBarComboBoxItem(string text)
        {
            Text = text;
        }

        /// <summary>
        /// The text shown.
        /// </summary>
        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// A drop-down list of a ribbon group or tool bar; one entry is selected.
    /// </summary>
    public class CommandBarComboBox : CommandBarControl
    {
        private readonly List<CommandBarComboBoxItem> _items = new List<CommandBarComboBoxItem>();
        private int _selectedIndex = -1;

        /// <summary>
        /// Creates an empty combo box.
        /// </summary>
        public CommandBarComboBox(string id)
        {
            Id = id;
            Caption = id;
        }

        /// <summary>
        /// The entries.
        /// </summary>
        public List<CommandBarComboBoxItem> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// The index of the selected entry, -1 for none; a new index raises SelectionChanged.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value < -1 || value >= _items.Count)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    if (SelectionChanged != null)
                    {
                        SelectionChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// The width, pixels.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// The help text.
        /// </summary>
        public string HelpText { get; set; }

        /// <summary>
        /// Raised when another entry is selected.
        /// </summary>
        public event EventHandler SelectionChanged;
    }
}
