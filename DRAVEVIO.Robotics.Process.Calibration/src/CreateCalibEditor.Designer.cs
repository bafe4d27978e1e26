namespace DRAVEVIO.Robotics.Process.Calibration
{
    partial class CreateCalibEditor
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateCalibEditor));
            this._gbName = new System.Windows.Forms.GroupBox();
            this._tbName = new System.Windows.Forms.TextBox();
            this._btnCreate = new System.Windows.Forms.Button();
            this._btnClose = new System.Windows.Forms.Button();
            this._positonZone = new System.Windows.Forms.GroupBox();
            this._pt5 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._pt4 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._pt3 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._pt2 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._pt1 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._gbwobjs = new System.Windows.Forms.GroupBox();
            this._wobjListBox = new System.Windows.Forms.CheckedListBox();
            this._gbName.SuspendLayout();
            this._positonZone.SuspendLayout();
            this._gbwobjs.SuspendLayout();
            this.SuspendLayout();
            // 
            // _gbName
            // 
            resources.ApplyResources(this._gbName, "_gbName");
            this._gbName.Controls.Add(this._tbName);
            this._gbName.Name = "_gbName";
            this._gbName.TabStop = false;
            // 
            // _tbName
            // 
            resources.ApplyResources(this._tbName, "_tbName");
            this._tbName.Name = "_tbName";
            // 
            // _btnCreate
            // 
            resources.ApplyResources(this._btnCreate, "_btnCreate");
            this._btnCreate.Name = "_btnCreate";
            this._btnCreate.UseVisualStyleBackColor = true;
            this._btnCreate.Click += new System.EventHandler(this._btnCreate_Click);
            // 
            // _btnClose
            // 
            resources.ApplyResources(this._btnClose, "_btnClose");
            this._btnClose.Name = "_btnClose";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // _positonZone
            // 
            resources.ApplyResources(this._positonZone, "_positonZone");
            this._positonZone.Controls.Add(this._pt5);
            this._positonZone.Controls.Add(this._pt4);
            this._positonZone.Controls.Add(this._pt3);
            this._positonZone.Controls.Add(this._pt2);
            this._positonZone.Controls.Add(this._pt1);
            this._positonZone.Name = "_positonZone";
            this._positonZone.TabStop = false;
            // 
            // _pt5
            // 
            resources.ApplyResources(this._pt5, "_pt5");
            this._pt5.ErrorProviderControl = null;
            this._pt5.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt5.Name = "_pt5";
            this._pt5.NumTextBoxes = 3;
            this._pt5.ReadOnly = false;
            this._pt5.RefCoordSys = null;
            this._pt5.ShowLabel = true;
            this._pt5.VerticalLayout = false;
            this._pt5.ValueChanged += new System.EventHandler(this.PositionControl_ValueChanged);
            this._pt5.Enter += new System.EventHandler(this.PositionControl_Enter);
            this._pt5.Leave += new System.EventHandler(this.PositionControl_Leave);
            // 
            // _pt4
            // 
            resources.ApplyResources(this._pt4, "_pt4");
            this._pt4.ErrorProviderControl = null;
            this._pt4.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt4.Name = "_pt4";
            this._pt4.NumTextBoxes = 3;
            this._pt4.ReadOnly = false;
            this._pt4.RefCoordSys = null;
            this._pt4.ShowLabel = true;
            this._pt4.VerticalLayout = false;
            this._pt4.ValueChanged += new System.EventHandler(this.PositionControl_ValueChanged);
            this._pt4.Enter += new System.EventHandler(this.PositionControl_Enter);
            this._pt4.Leave += new System.EventHandler(this.PositionControl_Leave);
            // 
            // _pt3
            // 
            resources.ApplyResources(this._pt3, "_pt3");
            this._pt3.ErrorProviderControl = null;
            this._pt3.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt3.Name = "_pt3";
            this._pt3.NumTextBoxes = 3;
            this._pt3.ReadOnly = false;
            this._pt3.RefCoordSys = null;
            this._pt3.ShowLabel = true;
            this._pt3.VerticalLayout = false;
            this._pt3.ValueChanged += new System.EventHandler(this.PositionControl_ValueChanged);
            this._pt3.Enter += new System.EventHandler(this.PositionControl_Enter);
            this._pt3.Leave += new System.EventHandler(this.PositionControl_Leave);
            // 
            // _pt2
            // 
            resources.ApplyResources(this._pt2, "_pt2");
            this._pt2.ErrorProviderControl = null;
            this._pt2.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt2.Name = "_pt2";
            this._pt2.NumTextBoxes = 3;
            this._pt2.ReadOnly = false;
            this._pt2.RefCoordSys = null;
            this._pt2.ShowLabel = true;
            this._pt2.VerticalLayout = false;
            this._pt2.ValueChanged += new System.EventHandler(this.PositionControl_ValueChanged);
            this._pt2.Enter += new System.EventHandler(this.PositionControl_Enter);
            this._pt2.Leave += new System.EventHandler(this.PositionControl_Leave);
            // 
            // _pt1
            // 
            resources.ApplyResources(this._pt1, "_pt1");
            this._pt1.ErrorProviderControl = null;
            this._pt1.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt1.Name = "_pt1";
            this._pt1.NumTextBoxes = 3;
            this._pt1.ReadOnly = false;
            this._pt1.RefCoordSys = null;
            this._pt1.ShowLabel = true;
            this._pt1.VerticalLayout = false;
            this._pt1.ValueChanged += new System.EventHandler(this.PositionControl_ValueChanged);
            this._pt1.Enter += new System.EventHandler(this.PositionControl_Enter);
            this._pt1.Leave += new System.EventHandler(this.PositionControl_Leave);
            // 
            // _gbwobjs
            // 
            resources.ApplyResources(this._gbwobjs, "_gbwobjs");
            this._gbwobjs.Controls.Add(this._wobjListBox);
            this._gbwobjs.Name = "_gbwobjs";
            this._gbwobjs.TabStop = false;
            // 
            // _wobjListBox
            // 
            resources.ApplyResources(this._wobjListBox, "_wobjListBox");
            this._wobjListBox.CheckOnClick = true;
            this._wobjListBox.FormattingEnabled = true;
            this._wobjListBox.Name = "_wobjListBox";
            this._wobjListBox.SelectedIndexChanged += new System.EventHandler(this.EnableCreate);
            // 
            // CreateCalibEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScrollMinSize = this.Size;
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._btnCreate);
            this.Controls.Add(this._gbwobjs);
            this.Controls.Add(this._positonZone);
            this.Controls.Add(this._gbName);
            this.Name = "CreateCalibEditor";
            this._gbName.ResumeLayout(false);
            this._gbName.PerformLayout();
            this._positonZone.ResumeLayout(false);
            this._gbwobjs.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox _gbName;
        private System.Windows.Forms.TextBox _tbName;
        private System.Windows.Forms.Button _btnClose;
        private System.Windows.Forms.GroupBox _positonZone;
        private RobotStudio.Stations.Forms.PositionControl _pt3;
        private RobotStudio.Stations.Forms.PositionControl _pt2;
        private RobotStudio.Stations.Forms.PositionControl _pt1;
        private System.Windows.Forms.CheckedListBox _wobjListBox;
        private System.Windows.Forms.GroupBox _gbwobjs;
        private RobotStudio.Stations.Forms.PositionControl _pt4;
        private RobotStudio.Stations.Forms.PositionControl _pt5;
        public System.Windows.Forms.Button _btnCreate;


    }
}
