/*
 * Lets the user edit tool contact heights for a run of selected robot instruction nodes. The
 * heights are drawn in a line graph: current values are a green line and edited values a red
 * dashed line, and a slider sets the edited value. ReloadData copies heights and key-node flags
 * from the selection into parallel arrays, then either enables editing or covers the control with
 * a message. Each slider change rewrites those arrays, either to one flat value or by
 * interpolating between key nodes, then asks PathEdit to recalculate and preview. PathEdit must be
 * assigned before Nodes or ReloadData is used, since both read it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class UCSetToolContact : UserControl, IToolWindowCtrl, IGraphicViewDataSource
    {
        public UCSetToolContact()
        {
            // The mask and label are added before InitializeComponent adds the designer controls,
            // so they come earlier in Controls and are drawn over the editing controls when shown.
            _maskPanel = new TransparentPanel();
            _maskPanel.Dock = DockStyle.Fill;
            _maskPanel.BackColor = System.Drawing.Color.Black;
            _maskPanel.Alpha = 60;
            this.Controls.Add(_maskPanel);
            _maskPanel.Visible = false;

            _infoLabel = new Label();
            _infoLabel.Dock = DockStyle.Fill;
            _infoLabel.BackColor = Color.Transparent;
            Controls.Add(_infoLabel);
            _infoLabel.Visible = false;

            InitializeComponent();

            // Runs after InitializeComponent because it touches the designer-created graph, combo,
            // labels and buttons.
            Init();
        }

        public UCTargetListView TargetListView { get; set; }
        
        private void Init()
        {
            // The graph pulls its lines through the IGraphicViewDataSource methods below;
            // _lineCount is still 0 here, so this reload draws no lines.
            _graphicView.dataSource = this;
            _graphicView.SelectedIndexChanged = GraphicViewSelectedIndexChanged;
            _graphicView.ReloadData();

            // Index 0 is "Tool Axis"; SelectedIndex == 0 is the flag passed to OnApply and
            // CalcBasedOnHValues.
            _fixedAxisCombo.SelectedIndex = 0;

            _dynamicPreviewButton.Text = App.Resources.DynamicPreview;
            label3.Text = App.Resources.MenuSmoothToolContactHeight;
            label4.Text = App.Resources.SelectedTargets;
            label1.Text = App.Resources.FixedAxis;

            _applyButton.Text = App.Resources.Apply;
            _closeButton.Text = App.Resources.Close;
        }

        /// <summary>
        /// Shows the translucent overlay and the message, leaving the graph and slider visible
        /// beneath it.
        /// </summary>
        private void DisableEdit(string msg)
        {
            _maskPanel.Visible = true;
            _infoLabel.Visible = true;
            _infoLabel.Text = msg;
        }

        private void EnableEdit()
        {
            _maskPanel.Visible = false;
            _infoLabel.Visible = false;
        }

        public bool SmoothMode { get; set; }

        public string Caption { get; set; }

        public Action ViewDidClose { get; set; }

        public Action<List<RobotInstructionNode>, double[], bool> OnApply { get; set; }

        public List<RobotInstructionNode> Nodes
        {
            get
            {
                return _nodes;
            }

            set
            {
                // Preview matrices are rebuilt in node order, so PreviewMatrices[i] belongs to the
                // same node as graph point i. A null or empty list clears them.
                _nodes = value;
                if (_nodes != null && _nodes.Count > 0)
                {
                    List<Matrix4> mats = new List<Matrix4>();
                    foreach (var node in _nodes)
                    {
                        mats.Add(node.Target1.MatInActiveWobj);
                    }
                    PathEdit.PreviewMatrices = mats;
                }
                else
                {
                    PathEdit.PreviewMatrices = null;
                }
            }
        }

        public void ReloadData()
        {
            // Starts with no lines; only the branches that enable editing set a line count again.
            _lineCount = 0;

            Nodes = TargetListView.GetSelectedInstructionsContinuous();

            int nodeCount = Nodes.Count;

            // Three parallel arrays the size of the selection. _indexes is just 0..n-1 and gives
            // the graph x positions.
            _values = new double[nodeCount];
            _keyNodeFlags = new bool[nodeCount];
            _indexes = new int[nodeCount];
            for (int i = 0; i < Nodes.Count; i++)
            {
                RobotInstructionNode node = Nodes[i];
                _values[i] = node.ToolContactHeight;
                _keyNodeFlags[i] = node.KeyNode;
                _indexes[i] = i;
            }
            
            // Smoothing needs at least one interior point between two endpoints, so two or fewer
            // nodes are refused. Editing starts at the second point.
            if (SmoothMode)
            {
                if (nodeCount <= 2)
                {
                    DisableEdit("Please select more than 2 robot instruction nodes!");
                }
                else if (!TargetListView.IsSelectedRowsContinuous())
                {
                    DisableEdit("Please ensure the selected rows are continuous!");
                }
                else
                {
                    EnableEdit();
                    _lineCount = 1;
                    _graphicView.ReloadData();
                    _graphicView.SelectedIndex = 1;
                }
            }
            else
            {
                if (nodeCount == 0)
                {
                    DisableEdit("Please select robot instruction nodes!");
                }
                else
                {
                    EnableEdit();
                    _lineCount = 1;
                    _graphicView.ReloadData();
                    // With one node the graph shows two duplicated points (see LineInfo), so the
                    // index is locked to 0.
                    if (nodeCount == 1)
                    {
                        _graphicView.CanChangeIndex = false;
                        _graphicView.SelectedIndex = 0;
                    }
                    else
                    {
                        _graphicView.CanChangeIndex = true;
                        _graphicView.SelectedIndex = 1;
                    }
                }
            }
            
            // The caption suffix reflects the selection: the single node's name, "Multiple", or
            // "None Selection".
            if (_toolWindow != null)
            {
                if (nodeCount == 1)
                    _toolWindow.Caption = String.Format("{0}: {1}", Caption, _nodes[0].Name);
                else if (nodeCount > 1)
                    _toolWindow.Caption = String.Format("{0}: {1}", Caption, "Multiple");
                else
                    _toolWindow.Caption = String.Format("{0}: {1}", Caption, "None Selection");
            }
        }
        
        /// <summary>
        /// Inner and outer limits are set to the same range, so the slider has no separate outer
        /// band.
        /// </summary>
        private void SetSliderRange(double min, double max)
        {
            _slider.InnerMinLimit = min;
            _slider.InnerMaxLimit = max;

            _slider.OuterMinLimit = min;
            _slider.OuterMaxLimit = max;
        }

        private void _applyButton_Click(object sender, EventArgs e)
        {
            // The handler receives the nodes, the edited heights and the tool-axis flag. The
            // key-node flags gathered while editing are written back to the nodes afterwards.
            if (OnApply != null)
                OnApply(Nodes, _values, _fixedAxisCombo.SelectedIndex == 0);
            
            for (int i = 0; i < _keyNodeFlags.Length; i++)
                Nodes[i].KeyNode = _keyNodeFlags[i];
            // Back to one line: only the current heights are drawn until the slider moves again.
            _lineCount = 1;
            _graphicView.ReloadData();
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            if(_toolWindow != null) ToolWindowManager.Hide(_toolWindow);
        }

        #region IToolWindowCtrl

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            _toolWindow = tw;
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            // Removes the hidden window from the environment's window list before notifying the
            // owner.
            UIEnvironment.Windows.Remove(tw);
            if (ViewDidClose != null)
                ViewDidClose.Invoke();
        }

        #endregion

        #region private var

        private ToolWindow _toolWindow;

        private List<RobotInstructionNode> _nodes;
        
        private TransparentPanel _maskPanel;
        private Label _infoLabel;

        private PathEdit _pathEdit;
        public PathEdit PathEdit
        {
            get
            {
                return _pathEdit;
            }

            set
            {
                _pathEdit = value;
                // Slider range and y-axis ticks both use ToolHLimit scaled by 1000. For example, a
                // limit of 0.03 gives 30, which picks ticks 0..50 in steps of 10. Above 100,
                // _yAxis keeps its earlier value.
                SetSliderRange(0, _pathEdit.ToolHLimit * 1000);

                double limit = _pathEdit.ToolHLimit * 1000;
                if (limit <= 20)
                    _yAxis = "0, 5, 10, 15, 20";
                else if (limit <= 50)
                    _yAxis = "0, 10, 20, 30, 40, 50";
                else if (limit <= 100)
                    _yAxis = "0, 20, 40, 60, 80, 100";
            }
        }
        #endregion

        #region alter calculation

        /// <summary>
        /// Linearly interpolates the points strictly between startIndex and endIndex and leaves
        /// both endpoints as they are. Example: values[2]=1 and values[6]=5 give a step of 1, so
        /// points 3, 4 and 5 become 2, 3 and 4. Callers must pass endIndex &gt; startIndex, or the
        /// step divides by zero.
        /// </summary>
        private void SmoothValues(List<RobotInstructionNode> nodes, int startIndex, int endIndex)
        {
            double startValue = _values[startIndex];
            double deltaValue = (_values[endIndex] - startValue) / (endIndex - startIndex);

            for (int i = startIndex + 1; i < endIndex; i++)
            {
                _values[i] = startValue + (i - startIndex) * deltaValue;
            }
        }

        #endregion

        #region graphic view

        private void _slider_ValueChanged(object sender, EventArgs e)
        {
            int index = _graphicView.SelectedIndex;
            if (index < 0) return;
            // Set while GraphicViewSelectedIndexChanged pushes a stored value into the slider. A
            // ValueChanged raised by that push must not overwrite values, but the preview below
            // still runs.
            if (!_modifiedByGraphicView)
            {
                double value = _slider.Value;
                if (SmoothMode)
                {
                    // The edited point becomes a key node. Each span between consecutive key nodes
                    // is then re-interpolated. Index 0 always anchors the first span, and the last
                    // node anchors the tail. Example with 5 nodes and only index 2 keyed: the
                    // spans are 0–2 and 2–4.
                    _values[index] = value;
                    _keyNodeFlags[index] = true;

                    int startIndex = 0;
                    for (int i = 1; i < Nodes.Count; i++)
                    {
                        if (_keyNodeFlags[i])
                        {
                            SmoothValues(Nodes, startIndex, i);
                            startIndex = i;
                        }
                    }

                    if (Nodes.Count - 1 - startIndex > 0)
                        SmoothValues(Nodes, startIndex, Nodes.Count - 1);
                }
                else
                {
                    // Without smoothing, every node gets the same height.
                    for (int i = 0; i < _values.Length; i++)
                    {
                        _values[i] = value;
                    }
                }

                // Two lines make the graph draw the red adjusted line over the green current one.
                _lineCount = 2;
                _graphicView.ReloadData();
            }

            // Recalculates the preview from the edited heights and shows the selected point, even
            // when only the selection changed.
            PathEdit.CalcBasedOnHValues(Nodes, _values, _fixedAxisCombo.SelectedIndex == 0);
            PathEdit.Preview(PathEdit.PreviewMatrices, index);
        }
        
        public void AxisUnits(LineGraphView graphView, out string xUnit, out string yUnit)
        {
            xUnit = "point";
            yUnit = App.Resources.mm;
        }

        public void AxisInfo(LineGraphView graphView, out string xAxis, out string yAxis)
        {
            if (_indexes == null)
            {
                // Placeholder ticks until ReloadData has filled _indexes.
                xAxis = "0,1,2,3,4";
            }
            else
            {
                if (!SmoothMode && _indexes.Length == 1)
                {
                    // One node without smoothing spans x from its index to index+1, matching the
                    // two points LineInfo returns.
                    xAxis = String.Format("{0},{1}", _indexes[0], _indexes[0] + 1);
                }
                else
                {
                    // Divides the node count by 10 until it drops below 10, then rounds up and
                    // scales back. With 37 nodes: 3.7 becomes 4×10=40, which divides by 4, so the
                    // ticks are 0,10,20,30,40. With 7 nodes: 0.7 becomes 1×10=10, giving 0,5,10.
                    // With 250 nodes: 2.5 becomes 3×100=300, giving 0,75,150,225,300.
                    float max = Nodes.Count;
                    int pos = 1;
                    while (true)
                    {
                        max /= 10;
                        if (max < 10)
                        {
                            break;
                        }
                        else
                        {
                            pos++;
                        }
                    }
                    int maximum = (int)System.Math.Ceiling(max) * (int)System.Math.Pow(10, pos);
                    if (maximum % 4 == 0)
                        xAxis = String.Format("0,{0},{1},{2},{3}", maximum / 4, maximum / 2, maximum * 3 / 4, maximum);
                    else
                        xAxis = String.Format("0,{0},{1}", maximum / 2, maximum);
                }
            }
            yAxis = _yAxis;
        }

        public int NumberOfLines(LineGraphView graphView)
        {
            return _lineCount;
        }

        public void LineInfo(LineGraphView graphView, int line, out string desc, out Pen pen,
            out string[] xNames, out double[] xValues, out double[] yValues, out bool[] keyNodeFlags)
        {
            if (Nodes != null && Nodes.Count > 0)
            {
                int valueCount = Nodes.Count;

                pen = null;
                desc = string.Empty;
                // A single node is duplicated into two points so a flat segment can be drawn. Its
                // key flags are a fresh all-false array.
                if (!SmoothMode && valueCount == 1)
                {
                    xNames = new string[] { Nodes[0].Name, "" };
                    xValues = new double[2] { _indexes[0], _indexes[0] + 1 };
                    yValues = new double[2];
                    keyNodeFlags = new bool[2];

                    if (line == 0)
                    {
                        pen = new Pen(Color.Green);
                        RobotInstructionNode node = Nodes[0];
                        for (int i = 0; i < xValues.Length; i++)
                        {
                            yValues[i] = node.ToolContactHeight;
                        }
                        desc = App.Resources.CurrentContactHeight;
                    }
                    else if (line == 1)
                    {
                        pen = new Pen(Color.Red);
                        pen.DashPattern = new float[] { 4, 2 };
                        for (int i = 0; i < yValues.Length; i++)
                        {
                            yValues[i] = _values[0];
                        }
                        desc = App.Resources.AdjustedContactHeight;
                    }
                }
                else
                {
                    xNames = new string[valueCount];
                    xValues = new double[valueCount];
                    yValues = new double[valueCount];
                    // This is the same _keyNodeFlags array, so later slider edits show up on the
                    // next reload without copying.
                    keyNodeFlags = _keyNodeFlags;

                    for (int i = 0; i < valueCount; i++)
                    {
                        xNames[i] = Nodes[i].Name;
                        xValues[i] = _indexes[i];
                    }
                    if (line == 0)
                    {
                        pen = new Pen(Color.Green);
                        for (int i = 0; i < yValues.Length; i++)
                        {
                            RobotInstructionNode node = Nodes[i];
                            yValues[i] = node.ToolContactHeight;
                        }
                        desc = App.Resources.CurrentContactHeight;
                    }
                    else if (line == 1)
                    {
                        pen = new Pen(Color.Red);
                        pen.DashPattern = new float[] { 4, 2 };
                        for (int i = 0; i < yValues.Length; i++)
                        {
                            yValues[i] = _values[i];
                        }
                        desc = App.Resources.AdjustedContactHeight;
                    }
                }
            }
            else
            {
                desc = string.Empty;
                pen = null;
                xNames = null;
                xValues = null;
                yValues = null;
                keyNodeFlags = null;
            }
        }

        private void GraphicViewSelectedIndexChanged()
        {
            // A negative index means nothing is selected; the slider and tool part stay as they
            // are.
            int index = _graphicView.SelectedIndex;
            if (index < 0) return;
            _modifiedByGraphicView = true;
            if (_values != null && _values.Length > 0)
            {
                // With a single node, only _values[0] exists even though the graph has two points.
                if (!SmoothMode && Nodes.Count == 1)
                    _slider.Value = _values[0];
                else
                    _slider.Value = _values[index];
            }
            _modifiedByGraphicView = false;
            // Moves the tool part to the selected node's preview pose. This relies on
            // PreviewMatrices having one entry per graph point.
            if (PathEdit.PreviewMatrices != null)
                PathEdit.MoveToolPart(PathEdit.PreviewMatrices[index]);
        }

        private bool _modifiedByGraphicView = false;

        private void _dynamicPreviewButton_Click(object sender, EventArgs e)
        {
            // Plays the preview through every stored node pose.
            PathEdit.DynamicPreview(PathEdit.PreviewMatrices);
        }
        #endregion

        #region private var

        /// <summary>
        /// Default y ticks, kept whenever ToolHLimit scaled by 1000 is above 100.
        /// </summary>
        private string _yAxis = "0, 100, 200, 300, 400";

        /// <summary>
        /// Edited heights, key-node flags and x positions, all indexed like Nodes and rebuilt by
        /// ReloadData.
        /// </summary>
        private double[] _values;
        private bool[] _keyNodeFlags;
        private int[] _indexes;
        /// <summary>
        /// Number of lines the graph draws: 0 while editing is disabled, 1 for current heights
        /// only, 2 once a slider edit adds the adjusted line.
        /// </summary>
        private int _lineCount;
        #endregion

        #region designer

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls. The slider starts at 0–100 until the PathEdit setter replaces its
        /// range.
        /// </summary>
        private void InitializeComponent()
        {
            this._applyButton = new System.Windows.Forms.Button();
            this._closeButton = new System.Windows.Forms.Button();
            this._slider = new DRAVEVIO.Robotics.Process.UIControls.SliderEx();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._graphicView = new LineGraphView();
            this._dynamicPreviewButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this._fixedAxisCombo = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _applyButton
            // 
            this._applyButton.Location = new System.Drawing.Point(172, 380);
            this._applyButton.Name = "_applyButton";
            this._applyButton.Size = new System.Drawing.Size(75, 23);
            this._applyButton.TabIndex = 10;
            this._applyButton.Text = "Apply";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new System.EventHandler(this._applyButton_Click);
            // 
            // _closeButton
            // 
            this._closeButton.Location = new System.Drawing.Point(253, 380);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(75, 23);
            this._closeButton.TabIndex = 9;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            // 
            // _slider
            // 
            this._slider.AllowEdit = true;
            this._slider.BackColor = System.Drawing.Color.Transparent;
            this._slider.FineTune = false;
            this._slider.FineTuneDelta = 1D;
            this._slider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this._slider.InnerMaxLimit = 100D;
            this._slider.InnerMinLimit = 0D;
            this._slider.IsExtAxis = false;
            this._slider.LargeDelta = 10D;
            this._slider.Location = new System.Drawing.Point(8, 306);
            this._slider.Name = "_slider";
            this._slider.OuterMaxLimit = 100D;
            this._slider.OuterMinLimit = 0D;
            this._slider.RubberBandMode = false;
            this._slider.ShowButtons = true;
            this._slider.ShowLimits = true;
            this._slider.ShowSliderValue = true;
            this._slider.Size = new System.Drawing.Size(319, 18);
            this._slider.SmallDelta = 1D;
            this._slider.TabIndex = 1;
            this._slider.Text = "sliderEx1";
            this._slider.Value = 0D;
            this._slider.ValueChanged += new System.EventHandler(this._slider_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 62);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Selected targets:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 288);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Target contact height:";
            // 
            // _graphicView
            // 
            this._graphicView.CanChangeIndex = true;
            this._graphicView.dataSource = null;
            this._graphicView.Location = new System.Drawing.Point(9, 78);
            this._graphicView.Name = "_graphicView";
            this._graphicView.SelectedIndex = -1;
            this._graphicView.SelectedIndexChanged = null;
            this._graphicView.Size = new System.Drawing.Size(319, 207);
            this._graphicView.TabIndex = 11;
            // 
            // _dynamicPreviewButton
            // 
            this._dynamicPreviewButton.Location = new System.Drawing.Point(9, 340);
            this._dynamicPreviewButton.Name = "_dynamicPreviewButton";
            this._dynamicPreviewButton.Size = new System.Drawing.Size(319, 23);
            this._dynamicPreviewButton.TabIndex = 12;
            this._dynamicPreviewButton.Text = "Dynamic Preview";
            this._dynamicPreviewButton.UseVisualStyleBackColor = true;
            this._dynamicPreviewButton.Click += new System.EventHandler(this._dynamicPreviewButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "Fixed Axis: ";
            // 
            // _fixedAxisCombo
            // 
            this._fixedAxisCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._fixedAxisCombo.FormattingEnabled = true;
            this._fixedAxisCombo.Items.AddRange(new object[] {
            "Tool Axis",
            "Normal Axis"});
            this._fixedAxisCombo.Location = new System.Drawing.Point(93, 20);
            this._fixedAxisCombo.Name = "_fixedAxisCombo";
            this._fixedAxisCombo.Size = new System.Drawing.Size(234, 21);
            this._fixedAxisCombo.TabIndex = 15;
            // 
            // UCSetToolContact
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._fixedAxisCombo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._dynamicPreviewButton);
            this.Controls.Add(this._graphicView);
            this.Controls.Add(this._slider);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._applyButton);
            this.Controls.Add(this._closeButton);
            this.Name = "UCSetToolContact";
            this.Size = new System.Drawing.Size(336, 412);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button _applyButton;
        private System.Windows.Forms.Button _closeButton;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private DRAVEVIO.Robotics.Process.UIControls.SliderEx _slider;
        private LineGraphView _graphicView;
        private System.Windows.Forms.Button _dynamicPreviewButton;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Item order matters: index 0 is "Tool Axis", so reordering the items would invert the
        /// flag sent to PathEdit and OnApply.
        /// </summary>
        private System.Windows.Forms.ComboBox _fixedAxisCombo;

        #endregion

    }
}
