/*
 * A toolbar-and-slider control that drives a robot-path simulation held in a Simulation object.
 * InitToolStrip builds a command bar with a fixed front part (mode combo, start, stop) and a
 * mode-dependent tail that is swapped when the mode changes. Each command button routes through
 * cmd_ExecuteCommand by its id string. SetSimulate must run before any button, combo change or
 * slider move, because those handlers dereference Simulate. The slider value is an index into
 * Simulate.Data.ShowPoints, and the _passive flag stops programmatic slider moves from jumping the
 * quick simulator again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.Simulation
{
	/// <summary>
	/// Summary description for UCProcessBar.
	/// </summary>
	public class UCProcessBar : System.Windows.Forms.UserControl, IToolWindowCtrl
	{
		// identifiers for command bar buttons; need to be distinct from any manifest-generated ids
		private const string kSimStartId = "Start";
		private const string kSimStopId = "Stop";
		private const string kSimRecalId = "Recalculate";
		private const string kSimHelpId = "Simulation Parameters";
		private const string kSimCloseId = "Close Simulation";
		private const string kSimTcpTraceId = "Enable TCP trace";
		private const string kSimPreviewId = "Show preview";
		private const string kSimCollisionStopId = "Stop when collision";
		private const int kActionBarHeight = 24;

		/// <summary>
		/// Invoked by OnSimulationClose after Simulate.Stop, both from the Close command and when
		/// the tool window is hidden.
		/// </summary>
		public Action OnClose;
		private EventHandler _recalculate;
		private Action<int,int> _run;
		private Action<bool> _action;
		private Action<bool> _previewCheckChanged;

		// 	Event notifying when Simulation has stopped.
		//	Might be fired at arbitrary times; it is raised on the main thread.
		public Action SimulationStopped;
		/// <summary>
		/// Hosts the command bar; InitToolStrip docks it at the top with a fixed height of
		/// kActionBarHeight.
		/// </summary>
		private RobotStudio.Environment.ToolBarControl _toolStrip;
		private RobotStudio.Environment.CommandBarComboBox _speedCombo;
		private RobotStudio.Environment.CommandBarButton _startButton;
		private RobotStudio.Environment.CommandBarComboBox _simModeCombo;
		private RobotStudio.Environment.CommandBarButton _tcpTraceButton;
		private RobotStudio.Environment.CommandBarButton _previewButton;
		private RobotStudio.Environment.CommandBarButton _collisionStopButton;

		public event EventHandler Recalculate
		{
			add { _recalculate += value; }
			remove { _recalculate -= value; }
		}
		/// <summary>
		/// The mode-dependent tail of the command bar; kept so a mode switch can remove exactly
		/// these controls before adding the other set.
		/// </summary>
		private List<CommandBarControl> _commandBarControls = new List<CommandBarControl>();
		/// <summary>
		/// Number of slider positions; InitProcessBar sets the slider Maximum to this minus one.
		/// </summary>
		private int _pointcount;
		private int _pathcount;
		/// <summary>
		/// Raised with a path index and an instruction index when the slider settles on a point
		/// while not running, or when a running simulation is paused; null handlers are ignored on
		/// add.
		/// </summary>
		public event Action<int,int> TrackBarUpdated
		{
			add
			{
				if (value != null)
					_run += value;
			}
			remove
			{
				if (_run != null)
					_run -= value;
			}
		}

		public event Action<bool> SimRunOrPause
		{
			add
			{
				_action += value;
			}
			remove
			{
				if (_action != null)
					_action -= value;
			}
		}

		public event Action<bool> PreviewCheckChanged
		{
			add
			{
				_previewCheckChanged += value;
			}
			remove
			{
				if (_previewCheckChanged != null)
					_previewCheckChanged -= value;
			}
		}
		/// <summary>
		/// Backing field for RunState; true while a simulation run is in progress.
		/// </summary>
		private bool _runstate = false;
		private string _addinid;
		private System.Windows.Forms.TrackBar m_trackbarProcess;
		private System.Windows.Forms.Label m_labPointindex;

		public string AddinID
		{
			set
			{
				this._addinid = value;
			}
			get
			{
				return this._addinid;
			}
		}

		private Simulation _simulate;
		public Simulation Simulate
		{
			get
			{
				return _simulate;
			}
		}
		private UCTargetBar _targetBar;
		private System.Windows.Forms.Panel _quickSimPanel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label _zoneLabel;
		private System.Windows.Forms.Label m_lblTip;
		private System.Windows.Forms.GroupBox _vcSimGroup;
		private System.Windows.Forms.Panel _vcSimPanel;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// True while code moves the slider itself, so m_trackbarProcess_ValueChanged skips its own
		/// JumpTo of the quick simulator.
		/// </summary>
		private bool _passive = false;
		private System.Windows.Forms.PictureBox _iconCollision;
		private System.Windows.Forms.GroupBox _collisionGroup;
		private System.Windows.Forms.Label _collisionLabel;
		/// <summary>
		/// Setting this notifies SimRunOrPause subscribers first, then locks the slider and shows
		/// the pause icon while running, or unlocks it and shows the start icon when stopped.
		/// </summary>
		public bool RunState
		{
			get
			{
				return _runstate;
			}
			set
			{
				_runstate = value;

				if (_action != null)
				{
					_action(_runstate);
				}

				if (_runstate)
				{
					m_trackbarProcess.Enabled = false;
					_startButton.Image = Resources.Rbn16_Pause;
				}
				else
				{
					m_trackbarProcess.Enabled = true;
					_startButton.Image = Resources.Rbn16_Start;
				}
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public UCProcessBar(int index)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            _vcSimGroup.Text = Process.App.Resources.SimulationParameters;
            m_lblTip.Text = Process.App.Resources.SimulationParametersTip;

            InitToolStrip();

            // Both panels share the same location and size, so only one is shown; the
            // quick-simulation panel matches the mode combo's default index 0.
            _vcSimPanel.Visible = false;

			// Add any constructor code after InitializeComponent call
			m_trackbarProcess.MouseDown += ProcessBar_MouseDown;
		}

		/// <summary>
		/// Mode-dependent controls for quick simulation; the preview and collision toggles are the
		/// shared instances, while the recalculate and close buttons are created anew on every
		/// call.
		/// </summary>
		private List<CommandBarControl> CreateCommandBarControlsForQuickSimulation()
		{
            List<CommandBarControl> list = new List<CommandBarControl>
			{
				_previewButton,
                new CommandBarHeader(Process.App.Resources.ShowPreview),
                new CommandBarSeparator(),
				
				_collisionStopButton,
                new CommandBarHeader(Process.App.Resources.StopWhenCollision),
                new CommandBarSeparator(),

				_speedCombo,
				new CommandBarSeparator(),

				CreateCommandBarButton(kSimRecalId, Process.App.Resources.Recalculate, Resources.Rbn16_Recal),
                new CommandBarHeader(Process.App.Resources.Recalculate),

				CreateCommandBarButton(kSimCloseId, Process.App.Resources.CloseSimulation, Resources.Rbn16_Close),
                new CommandBarHeader(Process.App.Resources.Close),
			};

			return list;
		}

		/// <summary>
		/// Mode-dependent controls for virtual-controller simulation; same as the quick set but
		/// with the TCP trace toggle in place of the speed combo.
		/// </summary>
		private List<CommandBarControl> CreateCommandBarControlsForVCSimulation()
		{
            List<CommandBarControl> list = new List<CommandBarControl>
			{
				_previewButton,
                new CommandBarHeader(Process.App.Resources.ShowPreview),
                new CommandBarSeparator(),
				
				_collisionStopButton,
                new CommandBarHeader(Process.App.Resources.StopWhenCollision),
                new CommandBarSeparator(),
				
				_tcpTraceButton,
                new CommandBarHeader(Process.App.Resources.EnableTCPTrace),
				new CommandBarSeparator(),

				CreateCommandBarButton(kSimRecalId, Process.App.Resources.Recalculate, Resources.Rbn16_Recal),
                new CommandBarHeader(Process.App.Resources.Recalculate),

                CreateCommandBarButton(kSimCloseId, Process.App.Resources.CloseSimulation, Resources.Rbn16_Close),
                new CommandBarHeader(Process.App.Resources.Close),
			};

			return list;
		}

		/// <summary>
		/// Builds the toggle buttons first because both mode-dependent lists reference them, then
		/// adds the fixed front controls, a separator and the quick-simulation tail.
		/// </summary>
		private void InitToolStrip()
		{
			_toolStrip = new RobotStudio.Environment.ToolBarControl();

			RobotStudio.Environment.CommandBar tstrip = this._toolStrip.CommandBar;

			_previewButton = CreateCommandBarButton(kSimPreviewId, Process.App.Resources.ShowPreview, Resources.Rbn16_Preview);
			_tcpTraceButton = CreateCommandBarButton(kSimTcpTraceId, Process.App.Resources.EnableTCPTrace, Resources.Rbn16_TCPTrace);
			_collisionStopButton = CreateCommandBarButton(kSimCollisionStopId, Process.App.Resources.StopWhenCollision, Resources.Rbn16_Collision);

			//tspd combobox
			_speedCombo = new RobotStudio.Environment.CommandBarComboBox(Process.App.Resources.Speed);
			_speedCombo.Width = 75;
            _speedCombo.Items.Add(new RobotStudio.Environment.CommandBarComboBoxItem(Process.App.Resources.SpeedSlowest));
            _speedCombo.Items.Add(new RobotStudio.Environment.CommandBarComboBoxItem(Process.App.Resources.SpeedSlow));
            _speedCombo.Items.Add(new RobotStudio.Environment.CommandBarComboBoxItem(Process.App.Resources.SpeedNormal));
            _speedCombo.Items.Add(new RobotStudio.Environment.CommandBarComboBoxItem(Process.App.Resources.SpeedFast));
            _speedCombo.Items.Add(new RobotStudio.Environment.CommandBarComboBoxItem(Process.App.Resources.SpeedFastest));
			// Index 2 is the third of the five entries, the normal speed; the index is written
			// directly to QuickSimulator.RunSpeed, so entry order defines the speed scale 0 to 4.
			_speedCombo.SelectedIndex = 2;
            _speedCombo.Caption = Process.App.Resources.Speed;
            _speedCombo.HelpText = Process.App.Resources.QuickSimulationSpeed;
			// The handler is attached after the initial index is set, so no handler reads
			// Simulate, which is still null at construction time.
			_speedCombo.SelectionChanged += _speedCombo_SelectionChanged;


			_simModeCombo = new RobotStudio.Environment.CommandBarComboBox(Process.App.Resources.SimulationMode);
            _simModeCombo.Width = 100;
            _simModeCombo.Items.Add(new RobotStudio.Environment.CommandBarComboBoxItem(Process.App.Resources.QuickSimulation));
            _simModeCombo.Items.Add(new RobotStudio.Environment.CommandBarComboBoxItem(Process.App.Resources.VCSimulation));
            _simModeCombo.SelectedIndex = 0;
            _simModeCombo.HelpText = Process.App.Resources.SimulationMode;
			_simModeCombo.SelectionChanged += _simModeCombo_SelectionChanged;

			tstrip.Controls.Add(this._simModeCombo);

			//start button
            _startButton = CreateCommandBarButton(kSimStartId, Process.App.Resources.StartSimulation, Resources.Rbn16_Start);
			tstrip.Controls.Add(this._startButton);
			//stop button
            tstrip.Controls.Add(CreateCommandBarButton(kSimStopId, Process.App.Resources.StopSimulation, Resources.Rbn16_Stop));

			// separator between process buttons and close button
			tstrip.Controls.Add(new CommandBarSeparator());

			_commandBarControls = CreateCommandBarControlsForQuickSimulation();

			tstrip.Controls.AddRange(_commandBarControls);

			this.Controls.Add(this._toolStrip);

			this._toolStrip.Location = new System.Drawing.Point(0, 0);
			this._toolStrip.Size = new Size(this.Width, kActionBarHeight);
			this._toolStrip.Dock = DockStyle.Top;
		}
		/// <summary>
		/// Mode 0 turns the quick simulator on; any other index turns it off. The old tail is
		/// removed control by control and the new one appended, so the fixed front controls keep
		/// their place.
		/// </summary>
		private void _simModeCombo_SelectionChanged(object sender, EventArgs e)
		{
			this.Simulate.IsQuickSimulatorOn = _simModeCombo.SelectedIndex == 0;

			foreach (CommandBarControl barControl in this._commandBarControls)
			{
				this._toolStrip.CommandBar.Controls.Remove(barControl);
			}

			if (this.Simulate.IsQuickSimulatorOn)
			{
				_quickSimPanel.Visible = true;
				_vcSimPanel.Visible = false;
				_commandBarControls = CreateCommandBarControlsForQuickSimulation();
			}
			else
			{
				_quickSimPanel.Visible = false;
				_vcSimPanel.Visible = true;
				_commandBarControls = CreateCommandBarControlsForVCSimulation();
			}

			this._toolStrip.CommandBar.Controls.AddRange(_commandBarControls);
		}

		private void _speedCombo_SelectionChanged(object sender, EventArgs e)
		{
			// Passes the combo index 0 to 4 straight through as the run speed.
			this.Simulate.QuickSimulator.RunSpeed = _speedCombo.SelectedIndex;
		}

		private CommandBarButton CreateCommandBarButton(
			string id, string helpText, Image image)
		{
			CommandBarButton button = new CommandBarButton(id);
			button.HelpText = helpText;
			// The caption is the id rather than the help text, so the id strings double as visible
			// captions.
			button.Caption = id;
			button.Image = image;
			button.DefaultEnabled = true;

			// Every button shares one dispatcher, which tells them apart by the id passed to the
			// constructor.
			button.ExecuteCommand += new
				ExecuteCommandEventHandler(cmd_ExecuteCommand);

			return button;
		}

		/// <summary>
		/// Exceptions from any command are logged with their message and not rethrown, so a failing
		/// command leaves the bar usable.
		/// </summary>
		private void cmd_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			try
			{
				switch (e.Id)
				{
					case UCProcessBar.kSimStartId:
						m_btnRun_Click(null, null);
						break;
					case UCProcessBar.kSimStopId:
						m_btnStop_Click(null, null);
						break;
					case UCProcessBar.kSimRecalId:
						recalButton_Click(null, null);
						break;
					case UCProcessBar.kSimTcpTraceId:
						// Toggle buttons flip their stored checked state from the current one; the
						// TCP trace toggle also pushes the new state to the quick simulator at
						// once.
						_tcpTraceButton.DefaultChecked = !_tcpTraceButton.IsChecked;
						Simulate.QuickSimulator.Trace = _tcpTraceButton.IsChecked;
						break;
					case UCProcessBar.kSimPreviewId:
						_previewButton.DefaultChecked = !_previewButton.IsChecked;
						if (_previewCheckChanged != null)
						{
							_previewCheckChanged(_previewButton.IsChecked);
						}
						break;
					// The collision toggle only records state here; m_btnRun_Click reads it on
					// each start and pushes it to both simulators.
					case UCProcessBar.kSimCollisionStopId:
						_collisionStopButton.DefaultChecked = !_collisionStopButton.IsChecked;
						break;						
					case UCProcessBar.kSimHelpId:
						//show simulation parameter
						break;
					case UCProcessBar.kSimCloseId:
						// Stops the simulation and notifies OnClose before the tool window
						// registered under this id string is removed.
						OnSimulationClose();
						// close tool window
						UIEnvironment.Windows.Remove(ToolWindowManager.SearchToolWindow("SimulationWindowStringId"));
						break;
				}
			}
			catch (Exception ex)
			{
				Process.App.RALogger.Error("Simulation Error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Moves the slider straight to the clicked position instead of stepping. Example: a click
		/// at x=395 on the 790-pixel bar with Maximum 15 gives 395/790*15 = 7.5, truncated to 7.
		/// </summary>
		private void ProcessBar_MouseDown(object sender, MouseEventArgs e)
		{
			var point = (e.X * 1.0) / (m_trackbarProcess.Size.Width * 1.0) * m_trackbarProcess.Maximum;
			m_trackbarProcess.Value = (int)point;
		}

		/// <summary>
		/// Hooks the simulation's update and stop callbacks to this control, then copies the
		/// simulator's trace, collision and speed settings onto the controls; preview always starts
		/// checked.
		/// </summary>
		public void SetSimulate(Simulation sim)
		{
			this._simulate = sim;
			Simulate.OnUpdate = OnSimulationUpdate;
			Simulate.OnStop = OnSimulationStop;

			// init control to the same as the quiksim side
			_tcpTraceButton.DefaultChecked = Simulate.QuickSimulator.Trace;
			_collisionStopButton.DefaultChecked = Simulate.QuickSimulator.CollisionStop;
			_previewButton.DefaultChecked = true;

			// This runs the mode handler, which swaps the command bar tail and shows the matching
			// panel.
			_simModeCombo.SelectedIndex = Simulate.IsQuickSimulatorOn ? 0 : 1;

			_speedCombo.SelectedIndex = Simulate.QuickSimulator.RunSpeed;
		}
		/// <summary>
		/// 更新界面元素
		/// </summary>
		public void RefreshUI()
		{
			// Suppresses the quick-simulator jump in the ValueChanged handler, since this method
			// performs the jump after remapping CurrentIndex.
			_passive = true;
			m_trackbarProcess.Value = Simulate.Data.InPoints[Simulate.Data.CurrentIndex].EditPoint.totalIndex;
			var endpoint = Simulate.Data.ShowPoints[m_trackbarProcess.Value];
			Simulate.Data.CurrentIndex = Simulate.Data.InPoints.IndexOf(endpoint.OpPoint);
			Simulate.QuickSimulator.JumpTo(endpoint.OpPoint);
			_passive = false;
			RunState = false;
		}

		/// <summary>
		/// Must follow SetSimulate, since the target bar is filled from Simulate.Data.ShowPoints.
		/// </summary>
		public void SetControl(int pointcount, int pathcount)
		{
			_pointcount = pointcount;
			_pathcount = pathcount;

			InitProcessBar();

			// also initialize target bar
			_targetBar.Init(Simulate.Data.ShowPoints);
		}

		public void UpdatePoint(EditPoint point)
		{
			_targetBar.DrawLine(point.totalIndex);
			_targetBar.NotifyRedraw();
		}

		public void OnSimulationUpdate(EditPoint from, EditPoint to)
		{
			_passive = true;
			m_trackbarProcess.Value = to.totalIndex;
			_passive = false;

			// update target bar as well
			for (int i = from.totalIndex; i <= to.totalIndex; ++i)
				_targetBar.DrawLine(i);
			_targetBar.NotifyRedraw();
		}

		public void ForceUpdate(EditPoint point)
		{
			_targetBar.DrawLine(point.totalIndex);
			_targetBar.NotifyRedraw();
		}

		/// <summary>
		/// Can be re-entered once on the UI thread through BeginInvoke; only that second pass
		/// changes state.
		/// </summary>
		public void OnSimulationStop()
		{
			// RunState is cleared first, which re-enables the slider and restores the start icon,
			// before SimulationStopped subscribers run. OnStop can arrive off the main thread, so
			// the call is passed on to the UI thread first.
			if (InvokeRequired)
			{
				BeginInvoke(new Action(OnSimulationStop));
				return;
			}
			RunState = false;

			if (SimulationStopped != null)
				SimulationStopped();
		}
		/// <summary>
		/// Close the process bar.
		/// </summary>
		private void OnSimulationClose()
		{
			Simulate.Stop();
			if (OnClose != null)
				OnClose();
		}
		/// <summary>
		/// 初始化进度条
		/// </summary>
		private void InitProcessBar()
		{
			m_trackbarProcess.Maximum = _pointcount - 1;
			m_labPointindex.Text = (m_trackbarProcess.Value + 1).ToString() + "/" + (m_trackbarProcess.Maximum + 1).ToString();
		}

		public void setProcessBar(EditPoint point)
		{
			m_trackbarProcess.Value = point.totalIndex;
		}

		// ----- event handling code

		private void m_btnRun_Click(object sender, EventArgs e)
		{
			// While running, the start button acts as pause: the simulation pauses and
			// TrackBarUpdated receives the path and instruction of the point under the slider.
			if (RunState)
			{
				Simulate.Pause();
				int id = m_trackbarProcess.Value;
				if (id < Simulate.Data.ShowPoints.Count)
				{
					var curpoint = Simulate.Data.ShowPoints[id];
					_run(curpoint.pathindex, curpoint.instructionindex);
				}
			}
			else
			{
				// The collision setting and callbacks are pushed to both simulators on every
				// start, so a mode change between runs still uses the current button state. Prepare
				// makes the virtual-controller simulator, or points it at the controller again.
				Simulate.Prepare();
				Simulate.QuickSimulator.CollisionStop = this._collisionStopButton.IsChecked;
				Simulate.VCSimulator.SetStopWhenHaveCollision = this._collisionStopButton.IsChecked;
				Simulate.VCSimulator.ShowCollisionIcon = this.ShowCollisionIcon;
				Simulate.VCSimulator.ResetCollisionIcon = this.ResetCollisionNumber;

				// hack
				Simulate.IsQuickSimulatorOn = _simModeCombo.SelectedIndex == 0;

				if (Simulate.NeedRecalculation)
				{
					System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(
                        "The robot path is out of date and needs to be recalculated, do you want to recalculate robot path first?",
                        "Simulation",
						System.Windows.Forms.MessageBoxButtons.YesNo,
						System.Windows.Forms.MessageBoxIcon.None,
						System.Windows.Forms.MessageBoxDefaultButton.Button1
						);
					// Yes raises Recalculate before the run starts; No starts the run on the
					// existing path.
					if (result == DialogResult.Yes)
					{
						if (_recalculate != null)
						{
							_recalculate(this, EventArgs.Empty);
						}
					}
				}
				// RunState is set before Start, so the slider is locked and subscribers are told a
				// run begins before the simulation moves.
				RunState = true;
				Simulate.Start();
				// Draws every show point on the target bar before any update from the run arrives.
				Simulate.Data.ShowPoints.ForEach(ForceUpdate);
			}
		}

		private void m_btnStop_Click(object sender, EventArgs e)
		{
			Simulate.Stop();
		}

		/// <summary>
		/// Runs for user drags, clicks and programmatic moves alike. Positions past the last show
		/// point are ignored, e.g. the designer Maximum of 15 with only 10 show points makes values
		/// 10 to 15 do nothing.
		/// </summary>
		private void m_trackbarProcess_ValueChanged(object sender, EventArgs e)
		{
			int id = m_trackbarProcess.Value;
			if (id > Simulate.Data.ShowPoints.Count - 1)
				return;

			EditPoint curpoint = Simulate.Data.ShowPoints[id];

			if (!_passive)
			{
				// fix update problem in out-of-date tcp-trace
				Simulate.Data.CurrentIndex = Simulate.Data.InPoints.IndexOf(curpoint.OpPoint);
				Simulate.QuickSimulator.JumpTo(curpoint.OpPoint);
			}

			m_labPointindex.Text = (id + 1).ToString() + "/" + (m_trackbarProcess.Maximum + 1).ToString();

			// Subscribers hear about slider moves only while stopped; during a run the position
			// comes from OnSimulationUpdate.
			if (!RunState)
				_run(curpoint.pathindex, curpoint.instructionindex);
		}

		/// <summary>
		/// Hiding the tool window ends the simulation and removes the window, just like the Close
		/// command.
		/// </summary>
		void DRAVEVIO.Robotics.Process.UIControls.IToolWindowCtrl.AfterHideToolWindow(RobotStudio.Environment.ToolWindow tw)
		{
			OnSimulationClose();

			RobotStudio.Environment.UIEnvironment.Windows.Remove(tw);
		}

		/// <summary>
		/// Re-announces the current preview state each time the window is about to be shown.
		/// </summary>
		void DRAVEVIO.Robotics.Process.UIControls.IToolWindowCtrl.BeforeShowToolWindow(RobotStudio.Environment.ToolWindow tw)
		{
			if (_previewCheckChanged != null)
			{
				_previewCheckChanged(this._previewButton.IsChecked);
			}
		}




		/// <summary>
		/// Ignored during a run or when no one handles Recalculate. Afterwards the slider range and
		/// position are rebuilt and RunState is cleared through RefreshUI.
		/// </summary>
		private void recalButton_Click(object sender, EventArgs e)
		{
			if (RunState || _recalculate == null)
				return;

			_recalculate(sender, EventArgs.Empty);

			InitProcessBar();
			RefreshUI();
		}

		/// <summary>
		/// Maps a show-point index to its totalIndex and moves the slider; the move is not passive,
		/// so the quick simulator jumps to that point.
		/// </summary>
		public void PathEditSelectHandler(int targetIndex)
		{
            m_trackbarProcess.Value = Simulate.Data.ShowPoints[targetIndex].totalIndex;
		}



		#region Icon Display



		public void UpdateVCSimParam(string speedName, string speedData, string zoneName, string zoneData)
		{
			// Only the zone name reaches the display; the zone label is the sole parameter field
			// on the virtual-controller panel.
			_zoneLabel.Text = zoneName;

		}

		/// <summary>
		/// Passed to the virtual-controller simulator as its show-collision callback on each start;
		/// reveals the collision group and reports success.
		/// </summary>
		public bool ShowCollisionIcon()
		{
			_collisionGroup.Visible = true;

			return true;
		}

		/// <summary>
		/// Passed to the virtual-controller simulator as its reset callback; hides the collision
		/// group again.
		/// </summary>
		public bool ResetCollisionNumber()
		{
			_collisionGroup.Visible = false;

			return true;
		}

        private void label2_Click(object sender, EventArgs e)
        {

        }

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the tool strip and command bar
			// controls are owned by this control's Controls collection.
			if (disposing && components != null)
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
			this.m_labPointindex = new System.Windows.Forms.Label();
			this.m_trackbarProcess = new System.Windows.Forms.TrackBar();
			this._quickSimPanel = new System.Windows.Forms.Panel();
			this._vcSimPanel = new System.Windows.Forms.Panel();
			this._collisionGroup = new System.Windows.Forms.GroupBox();
			this._collisionLabel = new System.Windows.Forms.Label();
			this._iconCollision = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.m_lblTip = new System.Windows.Forms.Label();
			this._vcSimGroup = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this._zoneLabel = new System.Windows.Forms.Label();
			this._targetBar = new UCTargetBar();
			((System.ComponentModel.ISupportInitialize)(this.m_trackbarProcess)).BeginInit();
			this._quickSimPanel.SuspendLayout();
			this._vcSimPanel.SuspendLayout();
			this._collisionGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._iconCollision)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this._vcSimGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_labPointindex
			// 
			this.m_labPointindex.AutoSize = true;
			this.m_labPointindex.Location = new System.Drawing.Point(12, 11);
			this.m_labPointindex.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.m_labPointindex.Name = "m_labPointindex";
			this.m_labPointindex.Size = new System.Drawing.Size(35, 13);
			this.m_labPointindex.TabIndex = 8;
			this.m_labPointindex.Text = "label1";
			// 
			// m_trackbarProcess
			// 
			this.m_trackbarProcess.Location = new System.Drawing.Point(86, 4);
			this.m_trackbarProcess.Margin = new System.Windows.Forms.Padding(2);
			this.m_trackbarProcess.Maximum = 15;
			this.m_trackbarProcess.Name = "m_trackbarProcess";
			this.m_trackbarProcess.Size = new System.Drawing.Size(790, 45);
			this.m_trackbarProcess.TabIndex = 1;
			this.m_trackbarProcess.ValueChanged += new System.EventHandler(this.m_trackbarProcess_ValueChanged);
			// 
			// _quickSimPanel
			// 
			this._quickSimPanel.Controls.Add(this.m_trackbarProcess);
			this._quickSimPanel.Controls.Add(this.m_labPointindex);
			this._quickSimPanel.Controls.Add(this._targetBar);
			this._quickSimPanel.Location = new System.Drawing.Point(5, 38);
			this._quickSimPanel.Name = "_quickSimPanel";
			this._quickSimPanel.Size = new System.Drawing.Size(884, 130);
			this._quickSimPanel.TabIndex = 9;
			// 
			// _vcSimPanel
			// 
			this._vcSimPanel.Controls.Add(this._collisionGroup);
			this._vcSimPanel.Controls.Add(this.pictureBox1);
			this._vcSimPanel.Controls.Add(this.m_lblTip);
			this._vcSimPanel.Controls.Add(this._vcSimGroup);
			this._vcSimPanel.Location = new System.Drawing.Point(5, 38);
			this._vcSimPanel.Name = "_vcSimPanel";
			this._vcSimPanel.Size = new System.Drawing.Size(884, 130);
			this._vcSimPanel.TabIndex = 9;
			// 
			// _collisionGroup
			// 
			this._collisionGroup.Controls.Add(this._collisionLabel);
			this._collisionGroup.Controls.Add(this._iconCollision);
			this._collisionGroup.Location = new System.Drawing.Point(362, 11);
			this._collisionGroup.Name = "_collisionGroup";
			this._collisionGroup.Size = new System.Drawing.Size(200, 63);
			this._collisionGroup.TabIndex = 8;
			this._collisionGroup.TabStop = false;
			this._collisionGroup.Text = "Collision";
			this._collisionGroup.Visible = false;
			// 
			// _collisionLabel
			// 
			this._collisionLabel.AutoSize = true;
			this._collisionLabel.Location = new System.Drawing.Point(6, 28);
			this._collisionLabel.Name = "_collisionLabel";
			this._collisionLabel.Size = new System.Drawing.Size(48, 13);
			this._collisionLabel.TabIndex = 8;
			this._collisionLabel.Text = "Collision:";
			this._collisionLabel.Click += new System.EventHandler(this.label2_Click);
			// 
			// _iconCollision
			// 
			this._iconCollision.Image = Resources.exclamation_alert;
			this._iconCollision.Location = new System.Drawing.Point(73, 13);
			this._iconCollision.Name = "_iconCollision";
			this._iconCollision.Size = new System.Drawing.Size(46, 44);
			this._iconCollision.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this._iconCollision.TabIndex = 7;
			this._iconCollision.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = Resources.Rbn16_Info;
			this.pictureBox1.Location = new System.Drawing.Point(16, 83);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.TabIndex = 6;
			this.pictureBox1.TabStop = false;
			// 
			// m_lblTip
			// 
			this.m_lblTip.AutoSize = true;
			this.m_lblTip.BackColor = System.Drawing.Color.White;
			this.m_lblTip.Location = new System.Drawing.Point(37, 84);
			this.m_lblTip.Name = "m_lblTip";
			this.m_lblTip.Size = new System.Drawing.Size(225, 13);
			this.m_lblTip.TabIndex = 4;
			this.m_lblTip.Text = "These parameters can be set in Export Setting";
			// 
			// _vcSimGroup
			// 
			this._vcSimGroup.Controls.Add(this.label1);
			this._vcSimGroup.Controls.Add(this._zoneLabel);
			this._vcSimGroup.Location = new System.Drawing.Point(15, 11);
			this._vcSimGroup.Name = "_vcSimGroup";
			this._vcSimGroup.Size = new System.Drawing.Size(325, 63);
			this._vcSimGroup.TabIndex = 5;
			this._vcSimGroup.TabStop = false;
			this._vcSimGroup.Text = "Simulation parameters";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Zone:";
			// 
			// _zoneLabel
			// 
			this._zoneLabel.AutoSize = true;
			this._zoneLabel.Location = new System.Drawing.Point(61, 26);
			this._zoneLabel.Name = "_zoneLabel";
			this._zoneLabel.Size = new System.Drawing.Size(32, 13);
			this._zoneLabel.TabIndex = 2;
			this._zoneLabel.Text = "Zone";
			// 
			// _targetBar
			// 
			this._targetBar.Location = new System.Drawing.Point(4, 39);
			this._targetBar.Margin = new System.Windows.Forms.Padding(4);
			this._targetBar.Name = "_targetBar";
			this._targetBar.Points = null;
			this._targetBar.Size = new System.Drawing.Size(860, 80);
			this._targetBar.TabIndex = 8;
			// 
			// UCProcessBar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this._vcSimPanel);
			this.Controls.Add(this._quickSimPanel);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "UCProcessBar";
			this.Size = new System.Drawing.Size(900, 174);
			((System.ComponentModel.ISupportInitialize)(this.m_trackbarProcess)).EndInit();
			this._quickSimPanel.ResumeLayout(false);
			this._quickSimPanel.PerformLayout();
			this._vcSimPanel.ResumeLayout(false);
			this._vcSimPanel.PerformLayout();
			this._collisionGroup.ResumeLayout(false);
			this._collisionGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._iconCollision)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this._vcSimGroup.ResumeLayout(false);
			this._vcSimGroup.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
