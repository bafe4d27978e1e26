namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    partial class UCControllerTask
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this._cbTask = new System.Windows.Forms.ComboBox();
            this._lbTask = new System.Windows.Forms.Label();
            this._lbController = new System.Windows.Forms.Label();
            this._cbController = new System.Windows.Forms.ComboBox();
            this._btnRefresh = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _cbTask
            // 
            this._cbTask.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._cbTask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbTask.FormattingEnabled = true;
            this._cbTask.Location = new System.Drawing.Point(79, 48);
            this._cbTask.Margin = new System.Windows.Forms.Padding(4);
            this._cbTask.Name = "_cbTask";
            this._cbTask.Size = new System.Drawing.Size(166, 24);
            this._cbTask.TabIndex = 3;
            this._cbTask.SelectedIndexChanged += new System.EventHandler(this._cbTask_SelectedIndexChanged);
            // 
            // _lbTask
            // 
            this._lbTask.AutoSize = true;
            this._lbTask.Location = new System.Drawing.Point(1, 51);
            this._lbTask.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbTask.Name = "_lbTask";
            this._lbTask.Size = new System.Drawing.Size(39, 17);
            this._lbTask.TabIndex = 2;
            this._lbTask.Text = "Task";
            // 
            // _lbController
            // 
            this._lbController.AutoSize = true;
            this._lbController.Location = new System.Drawing.Point(1, 7);
            this._lbController.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbController.Name = "_lbController";
            this._lbController.Size = new System.Drawing.Size(69, 17);
            this._lbController.TabIndex = 0;
            this._lbController.Text = "Controller";
            // 
            // _cbController
            // 
            this._cbController.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._cbController.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbController.FormattingEnabled = true;
            this._cbController.Location = new System.Drawing.Point(79, 2);
            this._cbController.Margin = new System.Windows.Forms.Padding(4);
            this._cbController.Name = "_cbController";
            this._cbController.Size = new System.Drawing.Size(166, 24);
            this._cbController.TabIndex = 1;
            this._cbController.SelectedIndexChanged += new System.EventHandler(this._cbController_SelectedIndexChanged);
            // 
            // _btnRefresh
            // 
            this._btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnRefresh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._btnRefresh.Image = Resource.refresh;
            this._btnRefresh.Location = new System.Drawing.Point(248, 2);
            this._btnRefresh.Margin = new System.Windows.Forms.Padding(4);
            this._btnRefresh.Name = "_btnRefresh";
            this._btnRefresh.Size = new System.Drawing.Size(72, 74);
            this._btnRefresh.TabIndex = 4;
            this._btnRefresh.UseVisualStyleBackColor = true;
            this._btnRefresh.Click += new System.EventHandler(this._btnRefresh_Click);
            // 
            // UCControllerTask
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._btnRefresh);
            this.Controls.Add(this._cbTask);
            this.Controls.Add(this._lbTask);
            this.Controls.Add(this._lbController);
            this.Controls.Add(this._cbController);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UCControllerTask";
            this.Size = new System.Drawing.Size(320, 76);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button _btnRefresh;
        private System.Windows.Forms.ComboBox _cbTask;
        private System.Windows.Forms.Label _lbTask;
        private System.Windows.Forms.Label _lbController;
        private System.Windows.Forms.ComboBox _cbController;
    }
}
