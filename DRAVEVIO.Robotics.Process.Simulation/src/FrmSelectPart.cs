/*
 * Shows a check-list of station objects that a collision group does not hold yet, and copies the
 * checked ones into a list box owned by the caller. The caller passes in that list box and its
 * Remove button, then calls Init with the group's current members before showing the dialog. OK
 * appends the checked entries, selects the last one and enables Remove. Cancel leaves the list box
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Picks station objects (the tasks' robots and the graphic components) for a group of the
    /// collision set; OK adds the checked ones to the group's list box.
    /// </summary>
    public class FrmSelectPart : Form
    {
        private readonly ListBox _list;
        private readonly Button _removeButton;
        private CheckedListBox m_listParts;
        private Button m_btnOK;
        private Button m_btnCancel;

        /// <summary>
        /// Creates the picker for a group's list box and its Remove button.
        /// </summary>
        public FrmSelectPart(ListBox list, Button removeButton)
        {
            _list = list;
            _removeButton = removeButton;
            InitializeComponent();
            Text = Process.App.Resources.SelectPart;
            m_btnOK.Text = Process.App.Resources.OK;
            m_btnCancel.Text = Process.App.Resources.Cancel;
        }

        /// <summary>
        /// Lists the station's objects that the group does not hold yet.
        /// </summary>
        public void Init(List<GraphicComponent> existing)
        {
            Station station = Station.ActiveStation;
            List<GraphicComponent> candidates = new List<GraphicComponent>();
            foreach (RsIrc5Controller controller in station.Irc5Controllers)
            {
                // Each task contributes its mechanism; a task without one yields null, which the
                // loop below skips.
                controller.Tasks.ForEach(task => candidates.Add(task.Mechanism));
            }
            candidates.AddRange(station.GraphicComponents);
            foreach (GraphicComponent component in candidates)
            {
                // Objects already in the group are left out, so the same object is not added to
                // the group twice.
                if (component != null && !existing.Contains(component))
                {
                    m_listParts.Items.Add(new GraphicComponentItem(component));
                }
            }
        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            foreach (GraphicComponentItem item in m_listParts.CheckedItems)
            {
                _list.Items.Add(item);
            }
            // With nothing checked, the list box keeps its current selection and Remove keeps its
            // state.
            if (m_listParts.CheckedItems.Count > 0)
            {
                // Selects the last entry added, so it is the one shown as current.
                _list.SelectedIndex = _list.Items.Count - 1;
                _removeButton.Enabled = true;
            }
            // Lets a caller of ShowDialog tell OK from Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.m_listParts = new System.Windows.Forms.CheckedListBox();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_listParts
            // 
            this.m_listParts.CheckOnClick = true;
            this.m_listParts.Location = new System.Drawing.Point(12, 12);
            this.m_listParts.Name = "m_listParts";
            this.m_listParts.Size = new System.Drawing.Size(260, 184);
            this.m_listParts.TabIndex = 0;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(112, 206);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(75, 26);
            this.m_btnOK.TabIndex = 1;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(197, 206);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 26);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // FrmSelectPart
            // 
            this.ClientSize = new System.Drawing.Size(284, 242);
            this.Controls.Add(this.m_listParts);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmSelectPart";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select part";
            this.ResumeLayout(false);
        }
    }
}
