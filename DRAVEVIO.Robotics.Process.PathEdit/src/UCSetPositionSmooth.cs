/*
 * Lets the user bend a run of selected robot targets along one position element (X, Y, Z or a
 * rotation) by setting offsets on a line graph with a slider, then previewing and applying the
 * result. ReloadData pulls a continuous selection from TargetListView. Through the Nodes setter it
 * records each target's matrix in the active work object and resets the per-node offsets, key
 * flags and indexes. A slider change writes an offset at the graph's selected node and marks it as
 * a key node. All other nodes are then linearly interpolated between key nodes, and
 * CalcPreviewMatrix turns the offsets into adjusted matrices for PathEdit to preview. The control
 * is also the graph's data source, so the graph reads its units, axis labels and lines back from
 * this state, and PathEdit and TargetListView must be set before data is loaded.
 */
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class UCSetPositionSmooth : UserControl, IToolWindowCtrl, IGraphicViewDataSource
    {
        public UCSetPositionSmooth()
        {
            // The mask and message label are added before the designer controls, so they come
            // first in z-order and can cover the editor when DisableEdit shows them.
            _maskPanel = new TransparentPanel();
            _maskPanel.Dock = DockStyle.Fill;
            _maskPanel.BackColor = System.Drawing.Color.Black;
            _maskPanel.Alpha = 60;
            this.Controls.Add(_maskPanel);
            _maskPanel.Visible = false;

            _infoLabel = new Label();
            _infoLabel.Dock = DockStyle.Fill;
            _infoLabel.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(_infoLabel);
            _infoLabel.Visible = false;

            InitializeComponent();
            Init();
        }

        private void Init()
        {
            // Selecting the first element raises the combo handler, which sets the unit and slider
            // range; the graph's data source is still null at that point, so that handler skips
            // reloading the graph.
            _elementCombo.SelectedIndex = 0;
            _graphicView.dataSource = this;
            _graphicView.SelectedIndexChanged = GraphicViewSelectedIndexChanged;
            _graphicView.ReloadData();

            label3.Text = App.Resources.MenuSmoothPosition;
            label4.Text = App.Resources.SelectedTargets;
            label1.Text = App.Resources.SmoothElement;
            _dynamicPreviewButton.Text = App.Resources.DynamicPreview;
            _applyButton.Text = App.Resources.Apply;
            _closeButton.Text = App.Resources.Close;
        }

        /// <summary>
        /// Greys out the editor with the semi-transparent mask and shows why editing is blocked;
        /// EnableEdit hides both again.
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

        public const string ID = "SetPositionSmooth";
        public const string CAPTION = "Set Position Smooth";

        private ToolWindow _toolWindow;
        public UCTargetListView TargetListView { get; set; }
        public Action ViewDidClose { get; set; }
        private List<RobotInstructionNode> _nodes;
        private TransparentPanel _maskPanel;
        private Label _infoLabel;
        public PathEdit PathEdit { get; set; }

        /// <summary>
        /// Setting the list records each node's Target1 and then its Target2 matrix in that order,
        /// and CalcPreviewMatrix relies on the same order to pair offsets with matrices. _matrices
        /// is its own list, so later replacing PathEdit.PreviewMatrices leaves the unadjusted
        /// baseline in place. A null or empty list only clears the preview and keeps the previous
        /// baseline.
        /// </summary>
        public List<RobotInstructionNode> Nodes
        {
            get { return _nodes; }
            set
            {
                _nodes = value;
                if (_nodes != null && _nodes.Count > 0)
                {
                    List<Matrix4> matrixList = new List<Matrix4>();
                    foreach (RobotInstructionNode node in _nodes)
                    {
                        if (node.Target1 != null)
                            matrixList.Add(node.Target1.MatInActiveWobj);
                        if (node.Target2 != null)
                            matrixList.Add(node.Target2.MatInActiveWobj);
                    }
                    _matrices = new List<Matrix4>();
                    _matrices.AddRange(matrixList);
                    PathEdit.PreviewMatrices = matrixList;
                }
                else
                {
                    PathEdit.PreviewMatrices = null;
                }
            }
        }

        /// <summary>
        /// Per-node arrays indexed like Nodes: the offset of the chosen element, whether the user
        /// set that node directly, and its x position on the graph.
        /// </summary>
        private double[] _yValues;
        private bool[] _keyNodeFlags;
        private int[] _indexes;

        /// <summary>
        /// Set while the graph selection pushes a value into the slider, so the slider handler does
        /// not treat it as a user edit.
        /// </summary>
        private bool _modifiedByGraphicView = false;

        private List<Matrix4> _matrices;

        /// <summary>
        /// Number of lines the data source reports: 0 while editing is disabled, 1 for the baseline
        /// only, 2 once an offset has been set.
        /// </summary>
        private int _lineCount;
        private string _yUnit;
        private string _yAxis;

        private Button _applyButton;
        private Button _closeButton;
        private Label label3;
        private Label label4;
        private LineGraphView _graphicView;
        private Button _dynamicPreviewButton;
        private Label label1;
        private ComboBox _elementCombo;
        private SliderEx _slider;

        private System.ComponentModel.IContainer components = null;

        private enum PositionElement
        {
            X,
            Y,
            Z,
            Rx,
            Ry,
            Rz
        }

        /// <summary>
        /// Relies on the combo items being listed in the same order as the enum members.
        /// </summary>
        private PositionElement Element
        {
            get { return (PositionElement)_elementCombo.SelectedIndex; }
        }

        /// <summary>
        /// Resets all offsets and key flags, so any unapplied edit is lost. Editing needs at least
        /// three continuous nodes, because the first and last act as interpolation ends; otherwise
        /// _lineCount stays 0 and the graph is not reloaded. Selecting index 1 puts the slider on
        /// the first interior node.
        /// </summary>
        public void ReloadData()
        {
            _lineCount = 0;

            Nodes = TargetListView.GetSelectedInstructionsContinuous();

            int count = Nodes.Count;

            _yValues = new double[count];
            _keyNodeFlags = new bool[count];
            _indexes = new int[count];

            for (int i = 0; i < Nodes.Count; i++)
            {
                _yValues[i] = 0.0;
                _keyNodeFlags[i] = false;
                _indexes[i] = i;
            }

            if (count <= 2)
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

            // The caption names the node only for a single selection, and it is updated even when
            // editing is disabled.
            if (_toolWindow != null)
            {
                if (count == 1)
                    _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, _nodes[0].Name);
                else if (count > 1)
                    _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, "Multiple");
                else
                    _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, "None Selection");
            }
        }

        /// <summary>
        /// Inner and outer limits get the same range, for example -180 to 180 for rotations.
        /// </summary>
        private void SetSliderRange(double min, double max)
        {
            _slider.InnerMinLimit = min;
            _slider.InnerMaxLimit = max;
            _slider.OuterMinLimit = min;
            _slider.OuterMaxLimit = max;
        }

        /// <summary>
        /// Plays back whatever is currently in PathEdit.PreviewMatrices, which the slider handler
        /// keeps up to date.
        /// </summary>
        private void _dynamicPreviewButton_Click(object sender, EventArgs e)
        {
            PathEdit.DynamicPreview(PathEdit.PreviewMatrices);
        }

        private void _applyButton_Click(object sender, EventArgs e)
        {
            // The preview is rebuilt from the current offsets before applying, so the applied
            // matrices match the graph even if no slider change has refreshed them.
            List<RobotTarget> rTargets = PathEdit.GetRobotTargets(Nodes);

            PathEdit.PreviewMatrices = CalcPreviewMatrix();

            PathEdit.ApplyPositionSmoothing(rTargets, PathEdit.PreviewMatrices);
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

        /// <summary>
        /// Removes the window from the environment first, then notifies the owner through
        /// ViewDidClose.
        /// </summary>
        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            UIEnvironment.Windows.Remove(tw);
            if (ViewDidClose != null)
                ViewDidClose();
        }

        /// <summary>
        /// Linear interpolation between two anchors, changing only the nodes strictly between them.
        /// For 0 at index 0 and 10 at index 2, the stride is 5 and node 1 becomes 5. Callers pass
        /// an endIndex greater than startIndex, so the divisor is never zero.
        /// </summary>
        private void SmoothValues(List<RobotInstructionNode> nodes, int startIndex, int endIndex)
        {
            double start = _yValues[startIndex];
            double stride = (_yValues[endIndex] - start) / (double)(endIndex - startIndex);
            for (int i = startIndex + 1; i < endIndex; i++)
            {
                _yValues[i] = start + (i - startIndex) * stride;
            }
        }

        /// <summary>
        /// Switching element clears all offsets, since they belonged to the previous element. The
        /// y-axis labels stay the same; only the unit and the slider range change.
        /// </summary>
        private void _elementCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Nodes != null)
            {
                for (int i = 0; i < Nodes.Count; i++)
                {
                    _yValues[i] = 0.0;
                }
            }

            switch (Element)
            {
                case PositionElement.Rx:
                case PositionElement.Ry:
                case PositionElement.Rz:
                    _yUnit = App.Resources.Degree;
                    _yAxis = "-200, -100, 0, 100, 200";
                    SetSliderRange(-180, 180);
                    break;
                default:
                    _yUnit = App.Resources.mm;
                    _yAxis = "-200, -100, 0, 100, 200";
                    SetSliderRange(-200, 200);
                    break;
            }

            if (_graphicView.dataSource != null)
                _graphicView.ReloadData();
        }

        private void _slider_ValueChanged(object sender, EventArgs e)
        {
            int selectedIndex = _graphicView.SelectedIndex;

            if (selectedIndex < 0)
                return;

            // Example with five nodes at zero and the user setting 10 at index 2. The loop
            // interpolates 0..2, giving node 1 the value 5. The tail call then interpolates 2..4
            // towards node 4's current 0, giving node 3 the value 5, so the offsets become 0, 5,
            // 10, 5, 0. Node 0 is always an anchor whether flagged or not, and the last node
            // anchors the tail with its current value.
            if (!_modifiedByGraphicView)
            {
                _yValues[selectedIndex] = _slider.Value;
                _keyNodeFlags[selectedIndex] = true;
                _lineCount = 2;
                int keyNodeIndex = 0;
                for (int i = 1; i < Nodes.Count; i++)
                {
                    if (_keyNodeFlags[i])
                    {
                        SmoothValues(Nodes, keyNodeIndex, i);
                        keyNodeIndex = i;
                    }
                }

                if (Nodes.Count - 1 - keyNodeIndex > 0)
                    SmoothValues(Nodes, keyNodeIndex, Nodes.Count - 1);

                _graphicView.ReloadData();
            }

            // The preview is rebuilt even when the change came from the graph selection, and the
            // view moves to the first target of the selected node.
            PathEdit.PreviewMatrices = CalcPreviewMatrix();
            PathEdit.Preview(PathEdit.PreviewMatrices, PathEdit.FirstTargetIndex(Nodes, selectedIndex));
        }

        /// <summary>
        /// Translations move along the matrix's own axes. Rotations turn about its own axis through
        /// its own origin, with the value converted from degrees, so 90 becomes π/2.
        /// </summary>
        private Matrix4 GetAdjustedMatrix(Matrix4 mat, double value)
        {
            switch (Element)
            {
                case PositionElement.X:
                    mat.TranslateLocal(value, 0, 0);
                    break;
                case PositionElement.Y:
                    mat.TranslateLocal(0, value, 0);
                    break;
                case PositionElement.Z:
                    mat.TranslateLocal(0, 0, value);
                    break;
                case PositionElement.Rx:
                    mat.Rotate(mat.Translation, mat.GetAxisVector(Axis.X), value * System.Math.PI / 180.0);
                    break;
                case PositionElement.Ry:
                    mat.Rotate(mat.Translation, mat.GetAxisVector(Axis.Y), value * System.Math.PI / 180.0);
                    break;
                case PositionElement.Rz:
                    mat.Rotate(mat.Translation, mat.GetAxisVector(Axis.Z), value * System.Math.PI / 180.0);
                    break;
            }
            return mat;
        }

        /// <summary>
        /// Walks the nodes in the order the Nodes setter used, so mat_i advances in step with
        /// _matrices, and both targets of a node get that node's offset.
        /// </summary>
        private List<Matrix4> CalcPreviewMatrix()
        {
            List<Matrix4> ret = new List<Matrix4>();
            int mat_i = 0;
            for (int i = 0; i < Nodes.Count; i++)
            {
                RobotInstructionNode node = Nodes[i];
                double v = _yValues[i];
                if (node.Target1 != null)
                {
                    ret.Add(GetAdjustedMatrix(_matrices[mat_i], v));
                    mat_i++;
                }
                if (node.Target2 != null)
                {
                    ret.Add(GetAdjustedMatrix(_matrices[mat_i], v));
                    mat_i++;
                }
            }
            return ret;
        }

        /// <summary>
        /// The graph data source callbacks below read the state this control keeps.
        /// </summary>
        public void AxisUnits(LineGraphView graphView, out string xUnit, out string yUnit)
        {
            xUnit = "point";
            yUnit = _yUnit;
        }
        /// <summary>
        /// For 25 nodes, one division gives 2.5 and mul stays 1; rounding up gives 30, which is not
        /// divisible by 4, so the labels are 0,15,30. For 120 nodes, 12 and then 1.2 give mul 2, so
        /// 200 and the labels 0,50,100,150,200. The loop always divides at least once, so the top
        /// label is never below 10.
        /// </summary>
        public void AxisInfo(LineGraphView graphView, out string xAxis, out string yAxis)
        {
            if (_indexes == null || _indexes.Length == 0)
            {
                xAxis = "0,1,2,3,4";
            }
            else
            {
                float maxValue = Nodes.Count;
                int mul = 1;
                while (true)
                {
                    maxValue /= 10;
                    if (maxValue < 10.0f)
                        break;
                    mul++;
                }

                int maxIntValue = (int)System.Math.Ceiling(maxValue) * ((int)System.Math.Pow(10, mul));

                if (maxIntValue % 4 == 0)
                    xAxis = string.Format("0,{0},{1},{2},{3}", maxIntValue / 4, maxIntValue / 2, maxIntValue * 3 / 4, maxIntValue);
                else
                    xAxis = string.Format("0,{0},{1}", maxIntValue / 2, maxIntValue);
            }

            yAxis = _yAxis;
        }

        public int NumberOfLines(LineGraphView graphView)
        {
            return _lineCount;
        }

        public void LineInfo(LineGraphView graphView, int line, out string desc, out System.Drawing.Pen pen, out string[] xNames, out double[] xValues, out double[] yValues, out bool[] keyNodeFlags)
        {
            if (Nodes != null && Nodes.Count > 0)
            {
                int count = Nodes.Count;
                desc = string.Empty;
                pen = null;

                xNames = new string[count];
                xValues = new double[count];
                yValues = new double[count];
                keyNodeFlags = _keyNodeFlags;
                for (int i = 0; i < count; i++)
                {
                    xNames[i] = Nodes[i].Name;
                    xValues[i] = _indexes[i];
                }

                // Original
                if (line == 0)
                {
                    pen = new System.Drawing.Pen(System.Drawing.Color.Green);
                    for (int i = 0; i < count; i++)
                    {
                        yValues[i] = 0.0;
                    }
                    desc = "Current position";
                }
                // Adjusted
                else if (line == 1)
                {
                    pen = new System.Drawing.Pen(System.Drawing.Color.Red);
                    pen.DashPattern = new float[] { 2, 1 };
                    for (int i = 0; i < count; i++)
                    {
                        yValues[i] = _yValues[i];
                    }
                    desc = "Adjusted position";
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

        /// <summary>
        /// Pushes the selected node's offset into the slider with the flag set, so any resulting
        /// slider event only refreshes the preview and does not record a new key node.
        /// </summary>
        private void GraphicViewSelectedIndexChanged()
        {
            int index = _graphicView.SelectedIndex;
            if (index < 0)
                return;

            _modifiedByGraphicView = true;
            if (_yValues != null && _yValues.Length > 0)
                _slider.Value = _yValues[index];
            _modifiedByGraphicView = false;

            // The preview list holds one matrix per target: the node's first target is shown.
            if (PathEdit.PreviewMatrices != null)
                PathEdit.MoveToolPart(PathEdit.PreviewMatrices[PathEdit.FirstTargetIndex(Nodes, index)]);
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
            this._applyButton = new Button();
            this._closeButton = new Button();
            this.label4 = new Label();
            this.label3 = new Label();
            this._dynamicPreviewButton = new Button();
            this.label1 = new Label();
            this._elementCombo = new ComboBox();
            this._graphicView = new LineGraphView();
            this._slider = new SliderEx();
            this.SuspendLayout();
            // 
            // _applyButton
            // 
            this._applyButton.Location = new System.Drawing.Point(172, 378);
            this._applyButton.Name = "_applyButton";
            this._applyButton.Size = new System.Drawing.Size(75, 23);
            this._applyButton.TabIndex = 10;
            this._applyButton.Text = "Apply";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new EventHandler(this._applyButton_Click);
            // 
            // _closeButton
            // 
            this._closeButton.Location = new System.Drawing.Point(253, 378);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(75, 23);
            this._closeButton.TabIndex = 9;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new EventHandler(this._closeButton_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 60);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Selected targets:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 291);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Current element value:";
            // 
            // _dynamicPreviewButton
            // 
            this._dynamicPreviewButton.Location = new System.Drawing.Point(9, 342);
            this._dynamicPreviewButton.Name = "_dynamicPreviewButton";
            this._dynamicPreviewButton.Size = new System.Drawing.Size(319, 23);
            this._dynamicPreviewButton.TabIndex = 12;
            this._dynamicPreviewButton.Text = "Dynamic Preview";
            this._dynamicPreviewButton.UseVisualStyleBackColor = true;
            this._dynamicPreviewButton.Click += new EventHandler(this._dynamicPreviewButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Position element:";
            // 
            // _elementCombo
            // 
            this._elementCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this._elementCombo.FormattingEnabled = true;
            this._elementCombo.Items.AddRange(new object[] { "X", "Y", "Z", "Rx", "Ry", "Rz" });
            this._elementCombo.Location = new System.Drawing.Point(9, 26);
            this._elementCombo.Name = "_elementCombo";
            this._elementCombo.Size = new System.Drawing.Size(318, 21);
            this._elementCombo.TabIndex = 14;
            this._elementCombo.SelectedIndexChanged += new EventHandler(this._elementCombo_SelectedIndexChanged);
            // 
            // _graphicView
            // 
            this._graphicView.dataSource = null;
            this._graphicView.Location = new System.Drawing.Point(9, 76);
            this._graphicView.Name = "_graphicView";
            this._graphicView.SelectedIndexChanged = null;
            this._graphicView.Size = new System.Drawing.Size(319, 207);
            this._graphicView.TabIndex = 11;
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
            this._slider.Location = new System.Drawing.Point(8, 312);
            this._slider.Name = "_slider";
            this._slider.OuterMaxLimit = 100D;
            this._slider.OuterMinLimit = 0D;
            this._slider.RubberBandMode = false;
            this._slider.ShowButtons = true;
            this._slider.ShowLimits = true;
            this._slider.ShowSliderValue = true;
            this._slider.Size = new System.Drawing.Size(319, 18);
            this._slider.SmallDelta = 1D;
            this._slider.TabIndex = 15;
            this._slider.Text = "sliderEx1";
            this._slider.Value = 0D;
            this._slider.ValueChanged += new EventHandler(this._slider_ValueChanged);
            // 
            // UCSetPositionSmooth
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._slider);
            this.Controls.Add(this._elementCombo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._dynamicPreviewButton);
            this.Controls.Add(this._graphicView);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._applyButton);
            this.Controls.Add(this._closeButton);
            this.Name = "UCSetPositionSmooth";
            this.Size = new System.Drawing.Size(336, 413);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
