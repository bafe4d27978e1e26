/*
 * Lets the user pick one of a supplied list of speed settings and assign it to every node in
 * Nodes. SetSpeedList fills the combo with the names, so a combo index maps directly to the same
 * index in _speedList. Apply writes that entry to each node and then raises DidUpdate. Setting
 * Nodes updates the caption and preselects the first node's speed, but only after
 * BeforeShowToolWindow has stored the tool window.
 */
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class UCSetSpeed : UserControl, IToolWindowCtrl
    {
        public UCSetSpeed()
        {
            InitializeComponent();
            label1.Text = App.Resources.SpeedInfo;
            _applyButton.Text = App.Resources.Apply;
            _closeButton.Text = App.Resources.Close;
        }

        public void SetSpeedList(List<Speedinfo> speedList)
        {
            _speedList = speedList;
            _comboBox.Items.AddRange(speedList.Select(item => item.Name).ToArray());
        }

        /// <summary>
        /// Read from resources once, when the type is initialized, unlike the control texts set in
        /// the constructor.
        /// </summary>
        public static string CAPTION=App.Resources.MenuSetSpeed;
        public const string ID = "SetSpeed";

        private ToolWindow _toolWindow;

        private List<RobotInstructionNode> _nodes;

        /// <summary>
        /// For a single node the caption shows its name. Setting the combo text preselects the
        /// entry matching the first node's speed name; the other nodes' speeds are not compared.
        /// </summary>
        public List<RobotInstructionNode> Nodes
        {
            get { return _nodes; }
            set 
            {
                _nodes = value;
                if (_toolWindow != null)
                {
                    int count = _nodes.Count;
                    if (count > 0)
                    {
                        if (count == 1)
                            _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, _nodes[0].Name);
                        else
                            _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, "Multiple");

                        _comboBox.Text = _nodes[0].SpeedInfo.Name;
                    }
                }
            }
        }
        private List<Speedinfo> _speedList;

        private Button _closeButton;
        private Button _applyButton;
        private ComboBox _comboBox;
        private Label label1;

        private System.ComponentModel.IContainer components = null;

        public Action DidUpdate { get; set; }

        private void _applyButton_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selection; otherwise every node gets the same Speedinfo
            // instance from the list.
            if (_comboBox.SelectedIndex < 0)
                return;
            List<RobotInstructionNode> robotInstructionNodes = Nodes;
            foreach (RobotInstructionNode rIns in robotInstructionNodes)
            {
                rIns.SpeedInfo = _speedList[_comboBox.SelectedIndex];
            }
            if (DidUpdate != null)
                DidUpdate();
        }

        /// <summary>
        /// Looks the window up by ID instead of using the stored _toolWindow.
        /// </summary>
        private void _closeButton_Click(object sender, EventArgs e)
        {
            ToolWindow toolWindow = ToolWindowManager.SearchToolWindow(ID);
            if (toolWindow != null)
            {
                toolWindow.Close(); 
            }
        }

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            _toolWindow = tw;
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            UIEnvironment.Windows.Remove(tw);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._closeButton = new Button();
            this._applyButton = new Button();
            this._comboBox = new ComboBox();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // _closeButton
            // 
            this._closeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._closeButton.Location = new System.Drawing.Point(163, 75);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(75, 23);
            this._closeButton.TabIndex = 5;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new EventHandler(this._closeButton_Click);
            // 
            // _applyButton
            // 
            this._applyButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._applyButton.Location = new System.Drawing.Point(80, 75);
            this._applyButton.Name = "_applyButton";
            this._applyButton.Size = new System.Drawing.Size(75, 23);
            this._applyButton.TabIndex = 6;
            this._applyButton.Text = "Apply";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new EventHandler(this._applyButton_Click);
            // 
            // _comboBox
            // 
            this._comboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboBox.FormattingEnabled = true;
            this._comboBox.Location = new System.Drawing.Point(12, 36);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new System.Drawing.Size(226, 21);
            this._comboBox.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Speed Info";
            // 
            // UCSetSpeed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this._comboBox);
            this.Controls.Add(this._applyButton);
            this.Controls.Add(this._closeButton);
            this.Name = "UCSetSpeed";
            this.Size = new System.Drawing.Size(249, 112);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
