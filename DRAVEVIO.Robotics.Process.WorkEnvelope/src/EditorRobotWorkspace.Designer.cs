using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    partial class EditorRobotWorkspace
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        System.Windows.Forms.GroupBox _gbRobotWorkspace;
        System.Windows.Forms.ComboBox _cbRobot;
        System.Windows.Forms.Button _btnCreateRobobFwdWorkspace;

        System.Windows.Forms.Button _btnSetWorkspaceColor;

        System.Windows.Forms.ComboBox _cbTCP;
        System.Windows.Forms.Label _lbTCP;
        System.Windows.Forms.Label _lbRobot;
        UCControllerTask _ucControllerTask;
        System.Windows.Forms.GroupBox _groupBoxAxis5;
        System.Windows.Forms.RadioButton _rbtnWristDown;
        System.Windows.Forms.RadioButton _rbtnWristHorizontal;

        DRAVEVIO.Robotics.Process.UIControls.SliderEx _sliderOpacity;
        Label _lbColor;
        Label _lbOpacity;
        GroupBox _groupBoxAppreance;
        DRAVEVIO.Robotics.Process.UIControls.RangeSlider _rangeSlider1;
        CheckBox _ckbAxis1Limit;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._gbRobotWorkspace = new System.Windows.Forms.GroupBox();
            this._rangeSlider1 = new DRAVEVIO.Robotics.Process.UIControls.RangeSlider();
            this._ucControllerTask = new DRAVEVIO.Robotics.Process.WorkEnvelope.UCControllerTask();
            this._ckbAxis1Limit = new System.Windows.Forms.CheckBox();
            this._groupBoxAxis5 = new System.Windows.Forms.GroupBox();
            this._rbtnWristDown = new System.Windows.Forms.RadioButton();
            this._rbtnWristHorizontal = new System.Windows.Forms.RadioButton();
            this._lbRobot = new System.Windows.Forms.Label();
            this._cbTCP = new System.Windows.Forms.ComboBox();
            this._lbTCP = new System.Windows.Forms.Label();
            this._btnCreateRobobFwdWorkspace = new System.Windows.Forms.Button();
            this._cbRobot = new System.Windows.Forms.ComboBox();
            this._groupBoxAppreance = new System.Windows.Forms.GroupBox();
            this._lbOpacity = new System.Windows.Forms.Label();
            this._sliderOpacity = new DRAVEVIO.Robotics.Process.UIControls.SliderEx();
            this._btnSetWorkspaceColor = new System.Windows.Forms.Button();
            this._lbColor = new System.Windows.Forms.Label();
            this._gbRobotWorkspace.SuspendLayout();
            this._groupBoxAxis5.SuspendLayout();
            this._groupBoxAppreance.SuspendLayout();
            this.SuspendLayout();
            // 
            // _gbRobotWorkspace
            // 
            this._gbRobotWorkspace.Controls.Add(this._rangeSlider1);
            this._gbRobotWorkspace.Controls.Add(this._ucControllerTask);
            this._gbRobotWorkspace.Controls.Add(this._ckbAxis1Limit);
            this._gbRobotWorkspace.Controls.Add(this._groupBoxAxis5);
            this._gbRobotWorkspace.Controls.Add(this._lbRobot);
            this._gbRobotWorkspace.Controls.Add(this._cbTCP);
            this._gbRobotWorkspace.Controls.Add(this._lbTCP);
            this._gbRobotWorkspace.Controls.Add(this._btnCreateRobobFwdWorkspace);
            this._gbRobotWorkspace.Controls.Add(this._cbRobot);
            this._gbRobotWorkspace.Location = new System.Drawing.Point(4, 4);
            this._gbRobotWorkspace.Margin = new System.Windows.Forms.Padding(4);
            this._gbRobotWorkspace.Name = "_gbRobotWorkspace";
            this._gbRobotWorkspace.Padding = new System.Windows.Forms.Padding(4);
            this._gbRobotWorkspace.Size = new System.Drawing.Size(388, 393);
            this._gbRobotWorkspace.TabIndex = 1;
            this._gbRobotWorkspace.TabStop = false;
            this._gbRobotWorkspace.Text = "Create Robot Workspace";
            // 
            // _rangeSlider1
            // 
            this._rangeSlider1.BackColor = System.Drawing.Color.LightGreen;
            this._rangeSlider1.BlockColor = System.Drawing.Color.DarkOrange;
            this._rangeSlider1.Location = new System.Drawing.Point(95, 225);
            this._rangeSlider1.MaxLimit = 180;
            this._rangeSlider1.MaxValue = 60;
            this._rangeSlider1.MinGap = 40;
            this._rangeSlider1.MinLimit = -180;
            this._rangeSlider1.MinValue = -60;
            this._rangeSlider1.Name = "_rangeSlider1";
            this._rangeSlider1.Precision = 0;
            this._rangeSlider1.Size = new System.Drawing.Size(284, 29);
            this._rangeSlider1.Symetry = false;
            this._rangeSlider1.TabIndex = 2;
            // 
            // _ucControllerTask
            // 
            this._ucControllerTask.Location = new System.Drawing.Point(16, 24);
            this._ucControllerTask.Margin = new System.Windows.Forms.Padding(5);
            this._ucControllerTask.Name = "_ucControllerTask";
            this._ucControllerTask.Size = new System.Drawing.Size(363, 74);
            this._ucControllerTask.TabIndex = 0;
            this._ucControllerTask.RsTaskSelectedIndexChanged += new DRAVEVIO.Robotics.Process.WorkEnvelope.UCControllerTask.RsTaskSelectedChanged(this._ucControllerTask_RsTaskSelectedIndexChanged);
            // 
            // _ckbAxis1Limit
            // 
            this._ckbAxis1Limit.AutoSize = true;
            this._ckbAxis1Limit.Location = new System.Drawing.Point(16, 197);
            this._ckbAxis1Limit.Margin = new System.Windows.Forms.Padding(4);
            this._ckbAxis1Limit.Name = "_ckbAxis1Limit";
            this._ckbAxis1Limit.Size = new System.Drawing.Size(132, 21);
            this._ckbAxis1Limit.TabIndex = 0;
            this._ckbAxis1Limit.Text = "Axis1 Limit(Deg)";
            this._ckbAxis1Limit.UseVisualStyleBackColor = true;
            this._ckbAxis1Limit.CheckedChanged += new System.EventHandler(this._ckbAxis1Limit_CheckedChanged);
            // 
            // _groupBoxAxis5
            // 
            this._groupBoxAxis5.Controls.Add(this._rbtnWristDown);
            this._groupBoxAxis5.Controls.Add(this._rbtnWristHorizontal);
            this._groupBoxAxis5.Location = new System.Drawing.Point(8, 270);
            this._groupBoxAxis5.Margin = new System.Windows.Forms.Padding(4);
            this._groupBoxAxis5.Name = "_groupBoxAxis5";
            this._groupBoxAxis5.Padding = new System.Windows.Forms.Padding(4);
            this._groupBoxAxis5.Size = new System.Drawing.Size(371, 59);
            this._groupBoxAxis5.TabIndex = 5;
            this._groupBoxAxis5.TabStop = false;
            this._groupBoxAxis5.Text = "Wrist Settings";
            // 
            // _rbtnWristDown
            // 
            this._rbtnWristDown.AutoSize = true;
            this._rbtnWristDown.Location = new System.Drawing.Point(240, 23);
            this._rbtnWristDown.Margin = new System.Windows.Forms.Padding(4);
            this._rbtnWristDown.Name = "_rbtnWristDown";
            this._rbtnWristDown.Size = new System.Drawing.Size(100, 21);
            this._rbtnWristDown.TabIndex = 1;
            this._rbtnWristDown.Text = "Wrist Down";
            this._rbtnWristDown.UseVisualStyleBackColor = true;
            // 
            // _rbtnWristHorizontal
            // 
            this._rbtnWristHorizontal.AutoSize = true;
            this._rbtnWristHorizontal.Checked = true;
            this._rbtnWristHorizontal.Location = new System.Drawing.Point(45, 23);
            this._rbtnWristHorizontal.Margin = new System.Windows.Forms.Padding(4);
            this._rbtnWristHorizontal.Name = "_rbtnWristHorizontal";
            this._rbtnWristHorizontal.Size = new System.Drawing.Size(129, 21);
            this._rbtnWristHorizontal.TabIndex = 0;
            this._rbtnWristHorizontal.TabStop = true;
            this._rbtnWristHorizontal.Text = "Wrist Horizontal";
            this._rbtnWristHorizontal.UseVisualStyleBackColor = true;
            // 
            // _lbRobot
            // 
            this._lbRobot.AutoSize = true;
            this._lbRobot.Location = new System.Drawing.Point(16, 112);
            this._lbRobot.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbRobot.Name = "_lbRobot";
            this._lbRobot.Size = new System.Drawing.Size(46, 17);
            this._lbRobot.TabIndex = 0;
            this._lbRobot.Text = "Robot";
            // 
            // _cbTCP
            // 
            this._cbTCP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbTCP.FormattingEnabled = true;
            this._cbTCP.Location = new System.Drawing.Point(95, 151);
            this._cbTCP.Margin = new System.Windows.Forms.Padding(4);
            this._cbTCP.Name = "_cbTCP";
            this._cbTCP.Size = new System.Drawing.Size(284, 24);
            this._cbTCP.TabIndex = 3;
            // 
            // _lbTCP
            // 
            this._lbTCP.AutoSize = true;
            this._lbTCP.Location = new System.Drawing.Point(19, 154);
            this._lbTCP.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbTCP.Name = "_lbTCP";
            this._lbTCP.Size = new System.Drawing.Size(35, 17);
            this._lbTCP.TabIndex = 2;
            this._lbTCP.Text = "TCP";
            // 
            // _btnCreateRobobFwdWorkspace
            // 
            this._btnCreateRobobFwdWorkspace.Location = new System.Drawing.Point(95, 337);
            this._btnCreateRobobFwdWorkspace.Margin = new System.Windows.Forms.Padding(4);
            this._btnCreateRobobFwdWorkspace.Name = "_btnCreateRobobFwdWorkspace";
            this._btnCreateRobobFwdWorkspace.Size = new System.Drawing.Size(183, 36);
            this._btnCreateRobobFwdWorkspace.TabIndex = 10;
            this._btnCreateRobobFwdWorkspace.Text = "Create Workspace";
            this._btnCreateRobobFwdWorkspace.UseVisualStyleBackColor = true;
            this._btnCreateRobobFwdWorkspace.Click += new System.EventHandler(this._btnCreateRobotFwdWorkspace_Click);
            // 
            // _cbRobot
            // 
            this._cbRobot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbRobot.FormattingEnabled = true;
            this._cbRobot.Location = new System.Drawing.Point(95, 112);
            this._cbRobot.Margin = new System.Windows.Forms.Padding(4);
            this._cbRobot.Name = "_cbRobot";
            this._cbRobot.Size = new System.Drawing.Size(284, 24);
            this._cbRobot.TabIndex = 1;
            this._cbRobot.SelectedIndexChanged += new System.EventHandler(this._cbRobot_SelectedIndexChanged);
            // 
            // _groupBoxAppreance
            // 
            this._groupBoxAppreance.Controls.Add(this._lbOpacity);
            this._groupBoxAppreance.Controls.Add(this._sliderOpacity);
            this._groupBoxAppreance.Controls.Add(this._btnSetWorkspaceColor);
            this._groupBoxAppreance.Controls.Add(this._lbColor);
            this._groupBoxAppreance.Location = new System.Drawing.Point(4, 416);
            this._groupBoxAppreance.Name = "_groupBoxAppreance";
            this._groupBoxAppreance.Size = new System.Drawing.Size(388, 111);
            this._groupBoxAppreance.TabIndex = 13;
            this._groupBoxAppreance.TabStop = false;
            this._groupBoxAppreance.Text = "Change Appreance";
            // 
            // _lbOpacity
            // 
            this._lbOpacity.AutoSize = true;
            this._lbOpacity.Enabled = false;
            this._lbOpacity.Location = new System.Drawing.Point(13, 37);
            this._lbOpacity.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbOpacity.Name = "_lbOpacity";
            this._lbOpacity.Size = new System.Drawing.Size(56, 17);
            this._lbOpacity.TabIndex = 6;
            this._lbOpacity.Text = "Opacity";
            // 
            // _sliderOpacity
            // 
            this._sliderOpacity.AllowEdit = true;
            this._sliderOpacity.BackColor = System.Drawing.Color.Transparent;
            this._sliderOpacity.FineTune = false;
            this._sliderOpacity.FineTuneDelta = 1;
            this._sliderOpacity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this._sliderOpacity.InnerMaxLimit = 100;
            this._sliderOpacity.InnerMinLimit = 0;
            this._sliderOpacity.IsExtAxis = false;
            this._sliderOpacity.LargeDelta = 10;
            this._sliderOpacity.Location = new System.Drawing.Point(95, 36);
            this._sliderOpacity.Margin = new System.Windows.Forms.Padding(4);
            this._sliderOpacity.Name = "_sliderOpacity";
            this._sliderOpacity.OuterMaxLimit = 100;
            this._sliderOpacity.OuterMinLimit = 0;
            this._sliderOpacity.RubberBandMode = false;
            this._sliderOpacity.ShowButtons = true;
            this._sliderOpacity.ShowLimits = true;
            this._sliderOpacity.ShowSliderValue = true;
            this._sliderOpacity.Size = new System.Drawing.Size(284, 18);
            this._sliderOpacity.SmallDelta = 1;
            this._sliderOpacity.TabIndex = 7;
            this._sliderOpacity.Text = "Opacity";
            this._sliderOpacity.Value = 50;
            this._sliderOpacity.ValueChanged += new System.EventHandler(this._sliderOpacity_ValueChanged);
            // 
            // _btnSetWorkspaceColor
            // 
            this._btnSetWorkspaceColor.BackColor = System.Drawing.Color.Lime;
            this._btnSetWorkspaceColor.Location = new System.Drawing.Point(95, 74);
            this._btnSetWorkspaceColor.Margin = new System.Windows.Forms.Padding(4);
            this._btnSetWorkspaceColor.Name = "_btnSetWorkspaceColor";
            this._btnSetWorkspaceColor.Size = new System.Drawing.Size(53, 26);
            this._btnSetWorkspaceColor.TabIndex = 9;
            this._btnSetWorkspaceColor.UseVisualStyleBackColor = false;
            this._btnSetWorkspaceColor.MouseDown += new System.Windows.Forms.MouseEventHandler(this._btnSetWorkspaceColor_MouseDown);
            // 
            // _lbColor
            // 
            this._lbColor.AutoSize = true;
            this._lbColor.Enabled = false;
            this._lbColor.Location = new System.Drawing.Point(13, 79);
            this._lbColor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbColor.Name = "_lbColor";
            this._lbColor.Size = new System.Drawing.Size(41, 17);
            this._lbColor.TabIndex = 8;
            this._lbColor.Text = "Color";
            // 
            // EditorRobotWorkspace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this._groupBoxAppreance);
            this.Controls.Add(this._gbRobotWorkspace);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "EditorRobotWorkspace";
            this.Size = new System.Drawing.Size(395, 566);
            this._gbRobotWorkspace.ResumeLayout(false);
            this._gbRobotWorkspace.PerformLayout();
            this._groupBoxAxis5.ResumeLayout(false);
            this._groupBoxAxis5.PerformLayout();
            this._groupBoxAppreance.ResumeLayout(false);
            this._groupBoxAppreance.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
