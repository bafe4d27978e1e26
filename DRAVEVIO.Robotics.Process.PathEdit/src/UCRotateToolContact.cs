using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.PathEdit;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class UCRotateToolContact : UserControl, IToolWindowCtrl, IGraphicViewDataSource
    {
        /// <summary>
        /// Given by the host just before the window is shown; used for the caption and for hiding
        /// the window.
        /// </summary>
        private ToolWindow _toolWindow;
        private List<RobotInstructionNode> _nodes;

        private TransparentPanel _maskPanel;
        private Label _infoLabel;

        /// <summary>
        /// True while a graph selection pushes its value into the slider, so the slider handler
        /// refreshes the preview without rewriting the values.
        /// </summary>
        private bool _modifiedByGraphicView = false;

        private Button _applyButton;
        private Button _closeButton;
        private Label label3;
        private Label label4;
        private SliderEx _slider;
        private LineGraphView _graphicView;
        private Button _dynamicPreviewButton;
        private System.ComponentModel.IContainer components = null;

        public UCTargetListView TargetListView { get; set; }
        private PathEdit _pathEdit;
        public Action ViewDidClose { get; set; }
        public PathEdit PathEdit
        {
            get
            {
                return _pathEdit;
            }
            set
            {
                _pathEdit = value;
            }
        }

        public UCRotateToolContact()
        {
            // The mask and label are added before the designer controls, so they sit at the front
            // of the z-order and cover the editors when made visible.
            _maskPanel = new TransparentPanel();
            _maskPanel.Dock = DockStyle.Fill;
            _maskPanel.BackColor = Color.Black;
            _maskPanel.Alpha = 60;
            Controls.Add(_maskPanel);
            _maskPanel.Visible = false;//default is invisible, so it can edit.

            _infoLabel = new Label();
            _infoLabel.Dock = DockStyle.Fill;
            _infoLabel.BackColor = Color.Transparent;
            Controls.Add(_infoLabel);
            _infoLabel.Visible = false;

            InitializeComponent();

            Init();
        }

        private void Init()
        {
            // Replaces the designer's 0..100 range with -180..180 degrees, and the inner and outer
            // limits are equal.
            SetSliderRange(-180, 180);
            _yAxis = "-200, -100, 0, 100, 200";
            // Set before any selection is read: _lineCount is 0 and _indexes is null, so the first
            // reload draws no lines over the placeholder x axis.
            _graphicView.dataSource = this;
            _graphicView.SelectedIndexChanged = GraphicViewSelectedIndexChanged;
            _graphicView.ReloadData();
            _dynamicPreviewButton.Text = DRAVEVIO.Robotics.Process.App.Resources.DynamicPreview;
            label3.Text = DRAVEVIO.Robotics.Process.App.Resources.MenuSmoothRotationAroundToolContact;
            label4.Text = DRAVEVIO.Robotics.Process.App.Resources.SelectedTargets;
            _applyButton.Text = DRAVEVIO.Robotics.Process.App.Resources.Apply;
            _closeButton.Text = DRAVEVIO.Robotics.Process.App.Resources.Close;
        }

        /// <summary>
        /// Covers the editors with the semi-transparent mask and shows the reason; EnableEdit hides
        /// both again.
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

        public List<RobotInstructionNode> Nodes
        {
            get
            {
                return _nodes;
            }
            set
            {
                // Preview matrices come only from nodes that have Target1, so the matrix list is
                // shorter than Nodes when some nodes have none.
                _nodes = value;
                if (_nodes != null && _nodes.Count > 0)
                {
                    List<DRAVEVIO.Robotics.Math.Matrix4> matrices = new List<DRAVEVIO.Robotics.Math.Matrix4>();
                    foreach (RobotInstructionNode node in _nodes)
                    {
                        if (node.Target1 != null)//Not all nodes contain robot target.
                            matrices.Add(node.Target1.MatInActiveWobj);                        
                    }
                    PathEdit.PreviewMatrices = matrices;
                }
                else
                {
                    PathEdit.PreviewMatrices = null;
                }
            }
        }

        /// <summary>
        /// Inner and outer limits are set to the same pair.
        /// </summary>
        private void SetSliderRange(double min, double max)
        {
            _slider.InnerMinLimit = min;
            _slider.InnerMaxLimit = max;
            _slider.OuterMinLimit = min;
            _slider.OuterMaxLimit = max;
        }

        /// <summary>
        /// Graph x positions, one per node, 0..count-1.
        /// </summary>
        private int[] _indexes = null;
        /// <summary>
        /// Number of lines the graph draws: 0 none, 1 current angles only, 2 current and adjusted.
        /// </summary>
        private int _lineCount = 0;
        private string _yAxis;

        //Reload data when data source changed
        public void ReloadData()
        {
            // Starts at zero so the graph stays empty unless a branch below accepts the selection.
            _lineCount = 0;

            Nodes = TargetListView.GetSelectedInstructionsContinuous();
            int count = Nodes.Count;

            _values = new double[count];
            _keyNodeFlags = new bool[count];
            _indexes = new int[count];

            for (int ix = 0; ix < Nodes.Count; ++ix)
            {
                RobotInstructionNode node = Nodes[ix];
                // Node angles are in radians; the copies here are in degrees for the slider and
                // graph, and the nodes stay unchanged until Apply.
                _values[ix] = Math.Globals.RadToDeg(node.ToolContactAngle);
                _keyNodeFlags[ix] = node.KeyNode;
                _indexes[ix] = ix;
            }

            //To automatically adjust UI based on rotase around tool contact need or not
            if (SmoothMode)
            {
                // Interpolation needs points on both sides of an edited point, so smooth mode
                // needs at least 3 contiguous rows; selecting index 1 starts on the first inner
                // point.
                if (count <= 2)
                {
                    DisableEdit("Please select more than 2 robot instruction nodes!");
                }
                else
                {
                    if (!TargetListView.IsSelectedRowsContinuous())
                    {
                        DisableEdit("Please ensure the selected rows are continuous!");
                    }
                    else
                    {
                        EnableEdit();
                        _lineCount = 1;
                        _graphicView.ReloadData();
                        //To rotate around tool contact, so the selected nodes must more than 2.
                        _graphicView.SelectedIndex = 1;
                    }
                }
            }
            else
            {
                if (count == 0)
                {
                    DisableEdit("Please select robot instruction nodes!");
                }
                else
                {
                    EnableEdit();
                    _lineCount = 1;
                    _graphicView.ReloadData();
                    // With one node the selection is locked to index 0, and LineInfo draws that
                    // node as two points at x and x+1.
                    if (count == 1)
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

            //To display node's name on Tool Window's Caption bar.
            if (_toolWindow != null)
            {
                if (count == 1)
                    _toolWindow.Caption = string.Format("{0}: {1}", Caption, _nodes[0].Name);
                else if (count > 1)
                    _toolWindow.Caption = string.Format("{0}: {1}", Caption, "Multiple");
                else//count = 0;
                    _toolWindow.Caption = string.Format("{0}: {1}", Caption, "None Selection");
            }
        }

        /// <summary>
        /// Adjusted angles in degrees, one per node, the same length as Nodes after ReloadData.
        /// </summary>
        private double[] _values;
        /// <summary>
        /// In smooth mode, marks nodes whose value stays fixed while the others are interpolated.
        /// </summary>
        private bool[] _keyNodeFlags;    

        //To convert double[] from degree to radian
        private double[] ConvertToRad(double[] angles)
        {
            // Reads _values, not the argument, so the result always has one radian value per node.
            double[] ret = new double[_values.Length];
            for (int ix = 0; ix < ret.Length; ++ix)
                ret[ix] = Math.Globals.DegToRad(_values[ix]);
            return ret;
        }

        #region Event handlers
        private void _applyButton_Click(object sender, EventArgs e)
        {
            // Writes the adjusted angles and the key flags to the nodes, then draws only the
            // current line, which now shows the applied angles.
            PathEdit.ApplyRotationSmoothing(Nodes, ConvertToRad(_values));
            for (int ix = 0; ix < _keyNodeFlags.Length; ++ix)
                Nodes[ix].KeyNode = _keyNodeFlags[ix];
            _lineCount = 1;
            _graphicView.ReloadData();
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            if (_toolWindow != null)
                ToolWindowManager.Hide(_toolWindow);
        }

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            _toolWindow = tw;
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            // Removes the hidden window from the environment, then lets the owner react through
            // ViewDidClose.
            RobotStudio.Environment.UIEnvironment.Windows.Remove(tw);
            if (null != ViewDidClose) ViewDidClose();
        }

        private void SmoothValues(List<RobotInstructionNode> nodes, int startIndex, int endIndex)
        {
            // Fills the points strictly between two anchors by linear interpolation: anchors 2 at
            // 10 deg and 6 at 30 deg give a step of 5, so points 3, 4 and 5 become 15, 20 and 25.
            double startValue = _values[startIndex];
            double delta = (_values[endIndex] - startValue) / (endIndex - startIndex);
            for (int ix = startIndex + 1; ix < endIndex; ++ix)
            {
                _values[ix] = startValue + ((ix - startIndex) * delta);
            }
        }

        private void _slider_ValueChanged(object sender, EventArgs e)
        {
            int index = _graphicView.SelectedIndex;

            // -1 means no point is selected, so there is nothing to edit.
            if (index < 0)
                return;

            if (!_modifiedByGraphicView)
            {
                double newValue = _slider.Value;
                //To adjust all values according to Rotate around tool contact need or not.
                if (SmoothMode)
                {
                    //To update the key node value so we can recalcualate the whole path
                    _values[index] = newValue;
                    // Marking the edited point as a key keeps its new value fixed in the
                    // interpolation below.
                    _keyNodeFlags[index] = true;
                    //To smooth between each key node, abandon user's value except key node.
                    int start = 0;
                    // Each key node closes a segment that starts at the previous key or at index
                    // 0: with 5 nodes and a key at 2 only, points 0..2 and then the tail 2..4 are
                    // interpolated, so points 1 and 3 change and 0 and 4 keep their values.
                    for (int ix = 1; ix < Nodes.Count; ++ix)
                    {
                        if (_keyNodeFlags[ix])
                        {
                            SmoothValues(Nodes, start, ix);
                            start = ix;
                        }
                    }
                    if (Nodes.Count - 1 - start > 0) SmoothValues(Nodes, start, Nodes.Count - 1);
                }
                else
                {
                    // Uniform mode gives every selected node the same angle.
                    for (int ix = 0; ix < _values.Length; ++ix)
                    {
                        _values[ix] = newValue;
                    }
                }
                // Shows the adjusted line next to the current one.
                _lineCount = 2;
                _graphicView.ReloadData();
            }

            //To recalculate and refresh view.
            PathEdit.CalcBasedOnRotation(Nodes, ConvertToRad(_values));
            // Runs for slider changes from the user and from graph selections, so the preview
            // always matches _values at the selected point.
            PathEdit.Preview(PathEdit.PreviewMatrices, index);
        }

        #region The following methods were copied from IGraphicViewDataSource
        public void AxisUnits(LineGraphView graphView, out string xUnit, out string yUnit)
        {
            xUnit = "point";
            yUnit = "deg";//The property of rotate around tool contact angle.
        }

        public void AxisInfo(LineGraphView graphView, out string xAxis, out string yAxis)
        {
            if (_indexes == null)//Null reference was ignored.
            {
                // Placeholder labels before the first ReloadData.
                xAxis = "0,1,2,3,4";
            }
            else
            {
                //To ignore the situation of only one node selected.
                if (!SmoothMode && _indexes.Length == 1)
                {
                    // A single node is drawn as a span of one unit starting at its index.
                    xAxis = string.Format("{0},{1}", _indexes[0], _indexes[0] + 1);
                }
                else
                {                    
                    // Rounds the node count up to a round axis end: 37 gives 3.7 and 40
                    // (0,10,20,30,40); 250 gives 2.5 at tenths 2 and 300 (0,75,150,225,300); 7
                    // gives 10, which is not divisible by 4, so 0,5,10.
                    float tmp = Nodes.Count;
                    int tenths = 1;//1 represent (*10)^1.                  
                    while (true)
                    {
                        tmp = tmp / 10f;
                        if (tmp < 10)
                        {
                            break;
                        }
                        tenths++;
                    }                    
                    int xAsixCeiling = (int)System.Math.Ceiling(tmp) * (int)System.Math.Pow(10, tenths);//Multiply the tenths to restore                    
                    if (xAsixCeiling % 4 == 0)
                        xAxis = string.Format("0,{0},{1},{2},{3}", xAsixCeiling / 4, xAsixCeiling / 2, xAsixCeiling * 3 / 4, xAsixCeiling);
                    else
                        xAxis = string.Format("0,{0},{1}", xAsixCeiling / 2, xAsixCeiling);
                }
            }
            yAxis = _yAxis;
        }

        public int NumberOfLines(LineGraphView graphView)
        {
            // Set by ReloadData, the slider handler and Apply.
            return _lineCount;
        }

        public void LineInfo(LineGraphView graphView, int line,
            out string desc, out System.Drawing.Pen pen, out string[] xNames, out double[] xValues, out double[] yValues, out bool[] keyNodeFlags)
        {
            desc = string.Empty;
            if (Nodes != null && Nodes.Count > 0)
            {
                int count = Nodes.Count;
                pen = null;
                #region To ignore the situation of only one node selected.
                // The single node is repeated at both x positions so the graph has a segment to
                // draw.
                if (!SmoothMode && count == 1)
                {
                    xNames = new string[2] { Nodes[0].Name, "" };
                    xValues = new double[2] { _indexes[0], _indexes[0] + 1 };
                    yValues = new double[2];
                    keyNodeFlags = new bool[2];
                    if (line == 0)
                    {
                        pen = new Pen(Color.Green);
                        RobotInstructionNode node = Nodes[0];
                        for (int ix = 0; ix < xValues.Length; ++ix)
                        {
                            yValues[ix] = Math.Globals.RadToDeg(node.ToolContactAngle);
                        }
                        desc = "Current angle";
                    }
                    else if (line == 1)
                    {
                        pen = new Pen(Color.Red);
                        pen.DashPattern = new float[2] { 4.0F, 2.0F };
                        for (int ix = 0; ix < yValues.Length; ++ix)
                        {
                            yValues[ix] = _values[0];
                        }
                        desc = "Adjusted angle";
                    }
                }
                else
                #endregion
                {
                    xNames = new string[count];
                    xValues = new double[count];
                    yValues = new double[count];
                    // Passes the flag array itself rather than a copy, so the graph sees key flags
                    // set later by the slider.
                    keyNodeFlags = _keyNodeFlags;
                    for (int ix = 0; ix < count; ++ix)
                    {
                        xNames[ix] = Nodes[ix].Name;
                        xValues[ix] = _indexes[ix];
                    }

                    if (line == 0)
                    {
                        pen = new Pen(Color.Green);
                        for (int ix = 0; ix < yValues.Length; ++ix)
                        {
                            RobotInstructionNode node = Nodes[ix];
                            yValues[ix] = Math.Globals.RadToDeg(node.ToolContactAngle);
                        }
                        desc = "Current angle";
                    }
                    else if (line == 1)
                    {
                        pen = new Pen(Color.Red);
                        pen.DashPattern = new float[2] { 4.0F, 2.0F };
                        for (int ix = 0; ix < yValues.Length; ++ix)
                        {
                            yValues[ix] = _values[ix];
                        }
                        desc = "Adjusted angle";
                    }
                }
            }
            else
            {
                // With no nodes, all outputs are null.
                pen = null;
                xNames = null;
                xValues = null;
                yValues = null;
                keyNodeFlags = null;
            }
        }
        #endregion

        private void GraphicViewSelectedIndexChanged()
        {
            int index = _graphicView.SelectedIndex;
            if (index < 0)
                return;

            // Raised so the slider change below does not rewrite the values.
            _modifiedByGraphicView = true;
            if (_values != null && _values.Length > 0)
            {
                // In single-node uniform mode the graph has two points, but both stand for
                // _values[0].
                if (!SmoothMode && Nodes.Count == 1)
                    _slider.Value = _values[0];
                else
                    _slider.Value = _values[index];
            }
            _modifiedByGraphicView = false;

            // Moves the tool to the matrix at the selected index to show that point.
            int nodeIndex = System.Math.Min(index, Nodes.Count - 1);
            if (PathEdit.PreviewMatrices != null && Nodes[nodeIndex].Target1 != null)
                PathEdit.MoveToolPart(PathEdit.PreviewMatrices[Nodes.Take(nodeIndex).Count(n => n.Target1 != null)]);
        }

        private void _dynamicPreviewButton_Click(object sender, EventArgs e)
        {
            // Plays all preview matrices, which follow the last CalcBasedOnRotation.
            PathEdit.DynamicPreview(PathEdit.PreviewMatrices);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; Init then replaces the texts and slider limits set here.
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
            this.SuspendLayout();
            // 
            // _applyButton
            // 
            this._applyButton.Location = new System.Drawing.Point(172, 329);
            this._applyButton.Name = "_applyButton";
            this._applyButton.Size = new System.Drawing.Size(75, 23);
            this._applyButton.TabIndex = 10;
            this._applyButton.Text = "Apply";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new System.EventHandler(this._applyButton_Click);
            // 
            // _closeButton
            // 
            this._closeButton.Location = new System.Drawing.Point(253, 329);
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
            this._slider.Location = new System.Drawing.Point(8, 255);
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
            this.label4.Location = new System.Drawing.Point(5, 11);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Selected targets:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 237);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Rotate angle:";
            // 
            // _graphicView
            // 
            this._graphicView.dataSource = null;
            this._graphicView.Location = new System.Drawing.Point(9, 27);
            this._graphicView.Name = "_graphicView";
            this._graphicView.SelectedIndex = -1;
            this._graphicView.SelectedIndexChanged = null;
            this._graphicView.Size = new System.Drawing.Size(319, 207);
            this._graphicView.TabIndex = 11;
            // 
            // _dynamicPreviewButton
            // 
            this._dynamicPreviewButton.Location = new System.Drawing.Point(9, 293);
            this._dynamicPreviewButton.Name = "_dynamicPreviewButton";
            this._dynamicPreviewButton.Size = new System.Drawing.Size(318, 23);
            this._dynamicPreviewButton.TabIndex = 12;
            this._dynamicPreviewButton.Text = "Dynamic Preview";
            this._dynamicPreviewButton.UseVisualStyleBackColor = true;
            this._dynamicPreviewButton.Click += new System.EventHandler(this._dynamicPreviewButton_Click);
            // 
            // UCRotateToolContact
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._dynamicPreviewButton);
            this.Controls.Add(this._graphicView);
            this.Controls.Add(this._slider);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._applyButton);
            this.Controls.Add(this._closeButton);
            this.Name = "UCRotateToolContactSmooth";
            this.Size = new System.Drawing.Size(336, 367);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
