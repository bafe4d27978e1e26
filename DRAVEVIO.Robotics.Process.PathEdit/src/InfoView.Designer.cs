namespace DRAVEVIO.Robotics.Process.PathEdit
{
    partial class InfoView
    {
        private System.Windows.Forms.Panel _block;
        private System.Windows.Forms.Label _label;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._block = new System.Windows.Forms.Panel();
            this._label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _block
            // 
            this._block.Location = new System.Drawing.Point(5, 10);
            this._block.Name = "_block";
            this._block.Size = new System.Drawing.Size(8, 4);
            this._block.TabIndex = 0;
            // 
            // _label
            // 
            this._label.AutoSize = true;
            this._label.Location = new System.Drawing.Point(21, 6);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(35, 13);
            this._label.TabIndex = 1;
            this._label.Text = "label1";
            // 
            // InfoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._label);
            this.Controls.Add(this._block);
            this.Name = "InfoView";
            this.Size = new System.Drawing.Size(69, 25);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
