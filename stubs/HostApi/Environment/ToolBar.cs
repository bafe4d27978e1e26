// Stand-in for the host's API (a tool bar of command bar controls in a window), written from the
// add-in's callers. The tool bar shows its controls in a WinForms tool strip: buttons run their
// commands, combo boxes select their entries.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public partial class CommandBarButton
    {
        /// <summary>
        /// Whether the button shows as checked unless the command says otherwise.
        /// </summary>
        public bool DefaultChecked { get; set; }

        /// <summary>
        /// Whether the button shows as checked.
        /// </summary>
        public bool IsChecked
        {
            get { return DefaultChecked; }
        }
    }

    /// <summary>
    /// A caption between the controls of a command bar.
    /// </summary>
    public class CommandBarHeader : CommandBarControl
    {
        /// <summary>
        /// Creates a header.
        /// </summary>
        public CommandBarHeader(string caption)
        {
            Caption = caption;
        }
    }

    /// <summary>
    /// A line between the controls of a command bar.
    /// </summary>
    public class CommandBarSeparator : CommandBarControl
    {
    }

    /// <summary>
    /// The controls of a command bar; tells of each change.
    /// </summary>
    public class CommandBarControlCollection : Collection<CommandBarControl>
    {
        /// <summary>
        /// Raised after a control is added or removed.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Adds controls in order.
        /// </summary>
        public void AddRange(IEnumerable<CommandBarControl> controls)
        {
            foreach (CommandBarControl control in controls)
            {
                Add(control);
            }
        }

        protected override void InsertItem(int index, CommandBarControl item)
        {
            base.InsertItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A row of command bar controls.
    /// </summary>
    public class CommandBar
    {
        private readonly CommandBarControlCollection _controls = new CommandBarControlCollection();

        /// <summary>
        /// The controls.
        /// </summary>
        public CommandBarControlCollection Controls
        {
            get { return _controls; }
        }
    }

    /// <summary>
    /// A tool bar in a window showing a command bar.
    /// </summary>
    public class ToolBarControl : ToolStrip
    {
        private readonly CommandBar _commandBar = new CommandBar();
        private readonly List<Action> _detach = new List<Action>();

        /// <summary>
        /// Creates an empty tool bar.
        /// </summary>
        public ToolBarControl()
        {
            _commandBar.Controls.Changed += (sender, e) => Rebuild();
        }

        /// <summary>
        /// The command bar shown.
        /// </summary>
        public CommandBar CommandBar
        {
            get { return _commandBar; }
        }

        private void Rebuild()
        {
            _detach.ForEach(detach => detach());
            _detach.Clear();
            Items.Clear();
            foreach (CommandBarControl control in _commandBar.Controls)
            {
                Items.Add(ItemFor(control));
            }
        }

        private ToolStripItem ItemFor(CommandBarControl control)
        {
            CommandBarButton button = control as CommandBarButton;
            CommandBarComboBox combo = control as CommandBarComboBox;
            if (button != null)
            {
                ToolStripButton item = new ToolStripButton(button.Caption, button.Image)
                {
                    ToolTipText = button.HelpText,
                    Enabled = button.DefaultEnabled,
                    Checked = button.IsChecked
                };
                item.Click += (sender, e) =>
                {
                    button.Execute();
                    item.Checked = button.IsChecked;
                    item.Image = button.Image;
                };
                return item;
            }
            if (combo != null)
            {
                ToolStripComboBox item = new ToolStripComboBox { ToolTipText = combo.HelpText, DropDownStyle = ComboBoxStyle.DropDownList };
                item.Items.AddRange(combo.Items.ToArray());
                item.SelectedIndex = combo.SelectedIndex;
                item.SelectedIndexChanged += (sender, e) => combo.SelectedIndex = item.SelectedIndex;
                EventHandler follow = (sender, e) => item.SelectedIndex = combo.SelectedIndex;
                combo.SelectionChanged += follow;
                _detach.Add(() => combo.SelectionChanged -= follow);
                return item;
            }
            if (control is CommandBarSeparator)
            {
                return new ToolStripSeparator();
            }
            return new ToolStripLabel(control.Caption);
        }
    }
}
