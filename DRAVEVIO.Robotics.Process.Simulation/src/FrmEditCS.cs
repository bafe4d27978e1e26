/*
 * Settings dialog that edits the station's collision set, which is made of two groups of parts.
 * The constructor fetches the set from SimulationGlobal and copies each group into a list box as
 * GraphicComponentItem wrappers. The Add buttons open FrmSelectPart. Selecting an entry previews
 * it in the matching 3D view, and Remove deletes the selected entry. OK rewrites both groups of
 * that same set object from the list contents and passes it to SimulationGlobal.ResetCollisionSet.
 * Cancel only closes the dialog. The tolerance is not written into the set here; it is only
 * exposed through the Tolerance property for the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// FrmEditCS form.
    /// </summary>
    public class FrmEditCS : Form
    {
        /// <summary>
        /// The collision set is fetched once in the constructor and changed in place only by
        /// AcceptCollisionSet, so cancelling leaves its groups as they were.
        /// </summary>
        private CollisionSet _cs;
        private System.Windows.Forms.GroupBox m_grpCollisionSet;
        private System.Windows.Forms.Button m_btnCollisionBRemove;
        private System.Windows.Forms.Button m_btnCollisionBAdd;
        private System.Windows.Forms.Button m_btnCollisionARemove;
        private System.Windows.Forms.Button m_btnCollisionAAdd;
        private System.Windows.Forms.Label m_lblGroup2;
        private System.Windows.Forms.Label m_lblGroup1;
        private System.Windows.Forms.ListBox m_listCollisionBList;
        private System.Windows.Forms.ListBox m_listCollisionAList;
        private DRAVEVIO.Robotics.Process.UIControls.UC3DView m_3dCollisionBView;
        private DRAVEVIO.Robotics.Process.UIControls.UC3DView m_3dCollisionAView;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.GroupBox m_grpTolerance;
        private System.Windows.Forms.Label m_lblTolerance;
        private System.Windows.Forms.NumericUpDown m_numTolerance;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the FrmEditCS class.
        /// </summary>
        public FrmEditCS()
        {
            InitializeComponent();
            Text = Process.App.Resources.SimulationSetting;
            m_grpCollisionSet.Text = Process.App.Resources.CollisionSet;
            m_lblGroup1.Text = Process.App.Resources.CollisionGroup1;
            m_lblGroup2.Text = Process.App.Resources.CollisionGroup2;
            m_grpTolerance.Text = Process.App.Resources.CollisionCheckTolerance;
            m_lblTolerance.Text = Process.App.Resources.Tolerancemm;
            m_btnOK.Text = Process.App.Resources.OK;
            m_btnCancel.Text = Process.App.Resources.Cancel;
            // Both views are activated before the lists are filled. Updata3DView later writes to
            // their GraphicCtrl whenever a selection changes.
            m_3dCollisionAView.ActivateControl();
            m_3dCollisionBView.ActivateControl();
            // The lists show the groups as they were when the dialog opened. Later changes made
            // elsewhere are not picked up.
            _cs = SimulationGlobal.GetStationCollisionSet();
            initList(_cs);
        }

        /// <summary>
        /// Gets or sets the collision check tolerance.
        /// </summary>
        public double Tolerance
        {
            get
            {
                // The decimal value is converted to double. The control has DecimalPlaces set to
                // 3, so three decimal places are shown.
                return (double)m_numTolerance.Value;
            }
            set
            {
                // NumericUpDown throws when the value lies outside its Minimum and Maximum. Those
                // are left at their defaults of 0 and 100, so setting 150 throws. The decimal cast
                // also throws for NaN or infinity.
                m_numTolerance.Value = (decimal)value;
            }
        }

        /// <summary>
        /// Initialize the list.
        /// </summary>
        /// <param name="cs">Collision Set</param>
        private void initList(CollisionSet cs)
        {
            // Each wrapper keeps its GraphicComponent so that GetComponentsFromListBox can recover
            // it later. The first group goes into the A list and the second into the B list.
            foreach (GraphicComponent comp in cs.FirstGroup)
            {
                m_listCollisionAList.Items.Add(new GraphicComponentItem(comp));
            }
            foreach (GraphicComponent comp in cs.SecondGroup)
            {
                m_listCollisionBList.Items.Add(new GraphicComponentItem(comp));
            }
        }

        /// <summary>
        /// Get List of GraphicComponent from the list box.
        /// </summary>
        /// <param name="lbx">ListBox</param>
        /// <returns>List of GraphicComponent</returns>
        private List<GraphicComponent> GetComponentsFromListBox(ListBox lbx)
        {
            // The result is an empty list, never null, when the list box is null.
            var list = new List<GraphicComponent>();
            if (null != lbx)
            {
                // The typed foreach casts every item, so every entry must be a
                // GraphicComponentItem or an InvalidCastException is thrown. Null entries are
                // skipped.
                foreach (GraphicComponentItem item in lbx.Items)
                {
                    if (null == item)
                        continue;
                    list.Add(item.Component);
                }
            }
            return list;
        }

        /// <summary>
        /// Update clear button state.
        /// </summary>
        private void UpdateRemoveButtonsState()
        {
            // Remove is enabled only when its list has items and one of them is selected.
            m_btnCollisionARemove.Enabled = (m_listCollisionAList.Items.Count > 0) && (m_listCollisionAList.SelectedItem != null);
            m_btnCollisionBRemove.Enabled = (m_listCollisionBList.Items.Count > 0) && (m_listCollisionBList.SelectedItem != null);
        }

        /// <summary>
        /// Show the FrmSelectPart to add components for the list.
        /// </summary>
        /// <param name="list">List</param>
        /// <param name="RemoveBtn">RemoveButton</param>
        private void ShowAdd(ListBox list, Button RemoveBtn)
        {
            // The current contents are passed to the picker, and the picker receives the list box
            // and its Remove button themselves. Nothing is read back here after the modal dialog
            // closes.
            var listcomp = GetComponentsFromListBox(list);
            using (var frm = new FrmSelectPart(list, RemoveBtn))
            {
                frm.Init(listcomp);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// RemoveCollision.
        /// </summary>
        /// <param name="list">List</param>
        /// <param name="UpdataBtn">UpdataBtn</param>
        private void RemoveCollision(ListBox list, Button UpdataBtn)
        {
            // With nothing to remove, the only effect is that the Remove button is disabled.
            if (list.Items.Count == 0)
            {
                UpdataBtn.Enabled = false;
                return;
            }
            // When nothing is selected, the first entry is removed. After removal the index is
            // clamped to the new last entry. For example, with three items and index 2 selected,
            // the count drops to 2, the index becomes 1, and the new last item is selected.
            var index = list.SelectedIndex < 0 ? 0 : list.SelectedIndex;
            list.Items.RemoveAt(index);
            if (list.Items.Count > 0)
            {
                if (index >= list.Items.Count) index = list.Items.Count - 1;
                // Changing the selection raises SelectedIndexChanged, which refreshes the preview
                // and the Remove button through Updata3DView.
                list.SelectedIndex = index;
            }
            else
            {
                // The list is now empty, so the button is disabled directly.
                UpdataBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Updata3DView
        /// </summary>
        /// <param name="list">List</param>
        /// <param name="view">UC3DView</param>
        private void Updata3DView(ListBox list, UC3DView view)
        {
            // With no valid selection, the preview is cleared by removing its root object.
            if (list.SelectedIndex < 0 || list.SelectedIndex >= list.Items.Count)
            {
                view.GraphicCtrl.RootObject = null;
                return;
            }
            var item = list.SelectedItem as GraphicComponentItem;
            if (null == item)
            {
                view.GraphicCtrl.RootObject = null;
                return;
            }
            // The wrapped component is drawn into the view's graphic control. The button state is
            // refreshed only on this path.
            item.ShowInGraphicCtrl(view.GraphicCtrl);
            UpdateRemoveButtonsState();
        }

        /// <summary>
        /// Add First Group List.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">EventArgs.</param>
        private void m_btnCollisionAAdd_Click(object sender, EventArgs e)
        {
            // The A handlers pass the A list and its controls. The B handlers mirror them with the
            // B ones.
            ShowAdd(m_listCollisionAList, m_btnCollisionARemove);
        }

        /// <summary>
        /// Remove First Group List.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">EventArgs.</param>
        private void m_btnCollisionARemove_Click(object sender, EventArgs e)
        {
            RemoveCollision(m_listCollisionAList, m_btnCollisionARemove);
        }

        /// <summary>
        /// Set CollisionA 3DView.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">EventArgs.</param>
        private void m_listCollisionAList_SelectedIndexChanged(object sender, EventArgs e)
        {
            Updata3DView(m_listCollisionAList, m_3dCollisionAView);
        }

        /// <summary>
        /// Add Second Group List.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">EventArgs.</param>
        private void m_btnCollisionBAdd_Click(object sender, EventArgs e)
        {
            ShowAdd(m_listCollisionBList, m_btnCollisionBRemove);
        }

        /// <summary>
        /// Remove  Second Group List.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">EventArgs.</param>
        private void m_btnCollisionBRemove_Click(object sender, EventArgs e)
        {
            RemoveCollision(m_listCollisionBList, m_btnCollisionBRemove);
        }

        /// <summary>
        /// Set CollisionB 3DView.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">EventArgs.</param>
        private void m_listCollisionBList_SelectedIndexChanged(object sender, EventArgs e)
        {
            Updata3DView(m_listCollisionBList, m_3dCollisionBView);
        }

        /// <summary>
        /// COllisionset
        /// </summary>
        private CollisionSet AcceptCollisionSet()
        {
            // Both groups are rebuilt from the list boxes in display order. The returned object is
            // _cs itself.
            var list1 = GetComponentsFromListBox(m_listCollisionAList);
            ResetCollisionGroup(_cs.FirstGroup, list1);
            var list2 = GetComponentsFromListBox(m_listCollisionBList);
            ResetCollisionGroup(_cs.SecondGroup, list2);
            return _cs;
        }

        /// <summary>
        /// ResetCollisionGroup
        /// </summary>
        /// <param name="group">CollisionObjectCollection</param>
        /// <param name="listComp">List of GraphicComponent</param>
        private void ResetCollisionGroup(CollisionObjectCollection group, List<GraphicComponent> listComp)
        {
            // Removing from the end keeps the lower indices valid while deleting. For example, a
            // count of 3 removes [2], then [1], then [0]. After that the components are added in
            // list order.
            for (int i = group.Count - 1; i >= 0; i--)
            {
                group.Remove(group[i]);
            }
            foreach (var comp in listComp)
            {
                group.Add(comp);
            }
        }

        /// <summary>
        /// OK button Click event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">EventArgs.</param>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            // The return value is ignored because _cs has already been updated in place.
            AcceptCollisionSet();
            SimulationGlobal.ResetCollisionSet(_cs);
            // The dialog result is set first, so the caller sees OK once the form closes.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Cancel button Click event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">EventArgs.</param>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // The collision set is left untouched because AcceptCollisionSet is not called.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #region Dispose and InitializeComponent

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing. The base class disposes the
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This is InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            this.m_grpCollisionSet = new System.Windows.Forms.GroupBox();
            this.m_btnCollisionBRemove = new System.Windows.Forms.Button();
            this.m_btnCollisionBAdd = new System.Windows.Forms.Button();
            this.m_btnCollisionARemove = new System.Windows.Forms.Button();
            this.m_btnCollisionAAdd = new System.Windows.Forms.Button();
            this.m_lblGroup2 = new System.Windows.Forms.Label();
            this.m_lblGroup1 = new System.Windows.Forms.Label();
            this.m_listCollisionBList = new System.Windows.Forms.ListBox();
            this.m_listCollisionAList = new System.Windows.Forms.ListBox();
            this.m_3dCollisionBView = new DRAVEVIO.Robotics.Process.UIControls.UC3DView();
            this.m_3dCollisionAView = new DRAVEVIO.Robotics.Process.UIControls.UC3DView();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_grpTolerance = new System.Windows.Forms.GroupBox();
            this.m_lblTolerance = new System.Windows.Forms.Label();
            this.m_numTolerance = new System.Windows.Forms.NumericUpDown();
            this.m_grpCollisionSet.SuspendLayout();
            this.m_grpTolerance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numTolerance)).BeginInit();
            this.SuspendLayout();
            // 
            // m_grpCollisionSet
            // 
            this.m_grpCollisionSet.Controls.Add(this.m_btnCollisionBRemove);
            this.m_grpCollisionSet.Controls.Add(this.m_btnCollisionBAdd);
            this.m_grpCollisionSet.Controls.Add(this.m_btnCollisionARemove);
            this.m_grpCollisionSet.Controls.Add(this.m_btnCollisionAAdd);
            this.m_grpCollisionSet.Controls.Add(this.m_lblGroup2);
            this.m_grpCollisionSet.Controls.Add(this.m_lblGroup1);
            this.m_grpCollisionSet.Controls.Add(this.m_listCollisionBList);
            this.m_grpCollisionSet.Controls.Add(this.m_listCollisionAList);
            this.m_grpCollisionSet.Controls.Add(this.m_3dCollisionBView);
            this.m_grpCollisionSet.Controls.Add(this.m_3dCollisionAView);
            this.m_grpCollisionSet.Location = new System.Drawing.Point(9, 10);
            this.m_grpCollisionSet.Margin = new System.Windows.Forms.Padding(2);
            this.m_grpCollisionSet.Name = "m_grpCollisionSet";
            this.m_grpCollisionSet.Padding = new System.Windows.Forms.Padding(2);
            this.m_grpCollisionSet.Size = new System.Drawing.Size(442, 262);
            this.m_grpCollisionSet.TabIndex = 1;
            this.m_grpCollisionSet.TabStop = false;
            this.m_grpCollisionSet.Text = "Collision set";
            // 
            // m_btnCollisionBRemove
            // 
            this.m_btnCollisionBRemove.Image = global::DRAVEVIO.Robotics.Process.Simulation.Resources.Remove;
            this.m_btnCollisionBRemove.Location = new System.Drawing.Point(378, 19);
            this.m_btnCollisionBRemove.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnCollisionBRemove.Name = "m_btnCollisionBRemove";
            this.m_btnCollisionBRemove.Size = new System.Drawing.Size(32, 33);
            this.m_btnCollisionBRemove.TabIndex = 9;
            this.m_btnCollisionBRemove.UseVisualStyleBackColor = true;
            this.m_btnCollisionBRemove.Click += new System.EventHandler(this.m_btnCollisionBRemove_Click);
            // 
            // m_btnCollisionBAdd
            // 
            this.m_btnCollisionBAdd.Image = global::DRAVEVIO.Robotics.Process.Simulation.Resources.Add;
            this.m_btnCollisionBAdd.Location = new System.Drawing.Point(322, 19);
            this.m_btnCollisionBAdd.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnCollisionBAdd.Name = "m_btnCollisionBAdd";
            this.m_btnCollisionBAdd.Size = new System.Drawing.Size(31, 33);
            this.m_btnCollisionBAdd.TabIndex = 8;
            this.m_btnCollisionBAdd.UseVisualStyleBackColor = true;
            this.m_btnCollisionBAdd.Click += new System.EventHandler(this.m_btnCollisionBAdd_Click);
            // 
            // m_btnCollisionARemove
            // 
            this.m_btnCollisionARemove.Image = global::DRAVEVIO.Robotics.Process.Simulation.Resources.Remove;
            this.m_btnCollisionARemove.Location = new System.Drawing.Point(158, 19);
            this.m_btnCollisionARemove.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnCollisionARemove.Name = "m_btnCollisionARemove";
            this.m_btnCollisionARemove.Size = new System.Drawing.Size(32, 33);
            this.m_btnCollisionARemove.TabIndex = 7;
            this.m_btnCollisionARemove.UseVisualStyleBackColor = true;
            this.m_btnCollisionARemove.Click += new System.EventHandler(this.m_btnCollisionARemove_Click);
            // 
            // m_btnCollisionAAdd
            // 
            this.m_btnCollisionAAdd.Image = global::DRAVEVIO.Robotics.Process.Simulation.Resources.Add;
            this.m_btnCollisionAAdd.Location = new System.Drawing.Point(102, 19);
            this.m_btnCollisionAAdd.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnCollisionAAdd.Name = "m_btnCollisionAAdd";
            this.m_btnCollisionAAdd.Size = new System.Drawing.Size(31, 33);
            this.m_btnCollisionAAdd.TabIndex = 6;
            this.m_btnCollisionAAdd.UseVisualStyleBackColor = true;
            this.m_btnCollisionAAdd.Click += new System.EventHandler(this.m_btnCollisionAAdd_Click);
            // 
            // m_lblGroup2
            // 
            this.m_lblGroup2.AutoSize = true;
            this.m_lblGroup2.Location = new System.Drawing.Point(234, 25);
            this.m_lblGroup2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_lblGroup2.Name = "m_lblGroup2";
            this.m_lblGroup2.Size = new System.Drawing.Size(50, 13);
            this.m_lblGroup2.TabIndex = 5;
            this.m_lblGroup2.Text = "ObjectsB";
            // 
            // m_lblGroup1
            // 
            this.m_lblGroup1.AutoSize = true;
            this.m_lblGroup1.Location = new System.Drawing.Point(10, 25);
            this.m_lblGroup1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_lblGroup1.Name = "m_lblGroup1";
            this.m_lblGroup1.Size = new System.Drawing.Size(50, 13);
            this.m_lblGroup1.TabIndex = 4;
            this.m_lblGroup1.Text = "ObjectsA";
            // 
            // m_listCollisionBList
            // 
            this.m_listCollisionBList.FormattingEnabled = true;
            this.m_listCollisionBList.Location = new System.Drawing.Point(236, 57);
            this.m_listCollisionBList.Margin = new System.Windows.Forms.Padding(2);
            this.m_listCollisionBList.Name = "m_listCollisionBList";
            this.m_listCollisionBList.Size = new System.Drawing.Size(194, 82);
            this.m_listCollisionBList.TabIndex = 3;
            this.m_listCollisionBList.SelectedIndexChanged += new System.EventHandler(this.m_listCollisionBList_SelectedIndexChanged);
            // 
            // m_listCollisionAList
            // 
            this.m_listCollisionAList.FormattingEnabled = true;
            this.m_listCollisionAList.Location = new System.Drawing.Point(12, 57);
            this.m_listCollisionAList.Margin = new System.Windows.Forms.Padding(2);
            this.m_listCollisionAList.Name = "m_listCollisionAList";
            this.m_listCollisionAList.Size = new System.Drawing.Size(195, 82);
            this.m_listCollisionAList.TabIndex = 2;
            this.m_listCollisionAList.SelectedIndexChanged += new System.EventHandler(this.m_listCollisionAList_SelectedIndexChanged);
            // 
            // m_3dCollisionBView
            // 
            this.m_3dCollisionBView.ControlHeaderText = null;
            this.m_3dCollisionBView.ControlVisibleFlag = true;
            this.m_3dCollisionBView.GraphicCtrl = null;
            this.m_3dCollisionBView.HelpTopic = null;
            this.m_3dCollisionBView.LastWindowPosition = new System.Drawing.Point(0, 0);
            this.m_3dCollisionBView.LastWindowSize = new System.Drawing.Size(0, 0);
            this.m_3dCollisionBView.Location = new System.Drawing.Point(236, 143);
            this.m_3dCollisionBView.Margin = new System.Windows.Forms.Padding(2);
            this.m_3dCollisionBView.Name = "m_3dCollisionBView";
            this.m_3dCollisionBView.ParentObject = null;
            this.m_3dCollisionBView.Size = new System.Drawing.Size(194, 107);
            this.m_3dCollisionBView.TabIndex = 1;
            this.m_3dCollisionBView.UcDataChanged = false;
            this.m_3dCollisionBView.UcSizable = true;
            this.m_3dCollisionBView.UndoStepName = null;
            // 
            // m_3dCollisionAView
            // 
            this.m_3dCollisionAView.ControlHeaderText = null;
            this.m_3dCollisionAView.ControlVisibleFlag = true;
            this.m_3dCollisionAView.GraphicCtrl = null;
            this.m_3dCollisionAView.HelpTopic = null;
            this.m_3dCollisionAView.LastWindowPosition = new System.Drawing.Point(0, 0);
            this.m_3dCollisionAView.LastWindowSize = new System.Drawing.Size(0, 0);
            this.m_3dCollisionAView.Location = new System.Drawing.Point(12, 143);
            this.m_3dCollisionAView.Margin = new System.Windows.Forms.Padding(2);
            this.m_3dCollisionAView.Name = "m_3dCollisionAView";
            this.m_3dCollisionAView.ParentObject = null;
            this.m_3dCollisionAView.Size = new System.Drawing.Size(194, 107);
            this.m_3dCollisionAView.TabIndex = 0;
            this.m_3dCollisionAView.UcDataChanged = false;
            this.m_3dCollisionAView.UcSizable = true;
            this.m_3dCollisionAView.UndoStepName = null;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.Location = new System.Drawing.Point(283, 332);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(79, 26);
            this.m_btnOK.TabIndex = 2;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.Location = new System.Drawing.Point(372, 332);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(79, 26);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_grpTolerance
            // 
            this.m_grpTolerance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grpTolerance.Controls.Add(this.m_lblTolerance);
            this.m_grpTolerance.Controls.Add(this.m_numTolerance);
            this.m_grpTolerance.Location = new System.Drawing.Point(9, 274);
            this.m_grpTolerance.Name = "m_grpTolerance";
            this.m_grpTolerance.Size = new System.Drawing.Size(442, 53);
            this.m_grpTolerance.TabIndex = 4;
            this.m_grpTolerance.TabStop = false;
            this.m_grpTolerance.Text = "Collision check tolerance";
            // 
            // m_lblTolerance
            // 
            this.m_lblTolerance.AutoSize = true;
            this.m_lblTolerance.Location = new System.Drawing.Point(9, 21);
            this.m_lblTolerance.Name = "m_lblTolerance";
            this.m_lblTolerance.Size = new System.Drawing.Size(80, 13);
            this.m_lblTolerance.TabIndex = 1;
            this.m_lblTolerance.Text = "Tolerance (mm)";
            // 
            // m_numTolerance
            // 
            this.m_numTolerance.DecimalPlaces = 3;
            this.m_numTolerance.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.m_numTolerance.Location = new System.Drawing.Point(117, 19);
            this.m_numTolerance.Name = "m_numTolerance";
            this.m_numTolerance.Size = new System.Drawing.Size(90, 20);
            this.m_numTolerance.TabIndex = 0;
            this.m_numTolerance.Value = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            // 
            // FrmEditCS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(458, 361);
            this.Controls.Add(this.m_grpTolerance);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_grpCollisionSet);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FrmEditCS";
            this.Text = "Simulation Setting";
            this.m_grpCollisionSet.ResumeLayout(false);
            this.m_grpCollisionSet.PerformLayout();
            this.m_grpTolerance.ResumeLayout(false);
            this.m_grpTolerance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numTolerance)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Dispose and InitializeComponent
    }
}
