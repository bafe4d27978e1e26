/*
 * Plays a robot path back point by point on a track bar whose position is the index of the current
 * instruction node. Play starts a one-shot Windows Forms timer, and its tick runs a loop on the UI
 * thread that steps the bar from its current value up to Maximum. The loop pumps messages with
 * Application.DoEvents, so Pause and Stop clicks run inside it and only set a cancellation flag
 * that the loop checks. The shared State value decides whether the play button starts or pauses,
 * and whether the end of a run rewinds the bar. Changes to the bar raise ValueChanged, except when
 * the position is set through Value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Threading;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class UCPathPlayer : UserControl
    {
        private List<RobotInstructionNode> _robotPath = null;//Machining robot path need to play
        /// <summary>
        /// While true, changes to the bar do not raise ValueChanged; it is raised synchronously
        /// inside the assignment, so setting the flag around the assignment covers it.
        /// </summary>
        private bool _forbidRecursive = false;//Forbid recursively calling trace bar's value changed event
        /// <summary>
        /// Set by Pause or Stop while Run's loop is still on the call stack; the loop reads it
        /// after each DoEvents and breaks.
        /// </summary>
        private bool _cancellationPending = false;
        /// <summary>
        /// Created on the first play and reused for every later play.
        /// </summary>
        private System.Windows.Forms.Timer _asyncTimer = null;
        public event Action ValueChanged;//Though those methodology is not recommended to use, it is feasible for internal system.
        public Action<RobotTarget> JumpToTarget;

        private Button _playButton;
        private Button _stopButton;
        private ImageList _playAndPauseImageList;
        private TrackBar _processBar;
        private PictureBox _infoPictureBox;
        private ToolTip _toolTip;
        private IContainer components = null;

        public UCPathPlayer()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            State = PathPlayerState.Idle;
            Minimum = 0;
            Maximum = 100;

            _toolTip.SetToolTip(_infoPictureBox, DRAVEVIO.Robotics.Process.App.Resources.PathEditorTips);

            _toolTip.SetToolTip(_playButton, DRAVEVIO.Robotics.Process.App.Resources.StartSimplePathSimulation);
            _toolTip.SetToolTip(_stopButton, DRAVEVIO.Robotics.Process.App.Resources.Stop);
        }

        //Set Path Data Source
        public List<RobotInstructionNode> RobotPath
        {
            get
            {
                return _robotPath;
            }
            set
            {
                _robotPath = value;
                // The bar range runs over valid node indexes: 5 nodes give 0..4, and a null or
                // empty path gives 0..0.
                if (_robotPath != null && _robotPath.Count > 0)
                {
                    Maximum = _robotPath.Count - 1;
                }
                else
                {
                    Maximum = 0;
                }
                // Keeps the position inside the new range when the new path is shorter than the
                // old one.
                if (_processBar.Value > Maximum) _processBar.Value = Maximum;
            }
        }

        public int Minimum
        {
            get
            {
                return _processBar.Minimum;
            }
            set
            {
                _processBar.Minimum = value;
            }
        }

        public int Maximum
        {
            get
            {
                return _processBar.Maximum;
            }
            set
            {
                _processBar.Maximum = value;
            }
        }

        public int Value
        {
            get
            {
                return _processBar.Value;
            }
            set
            {
                _forbidRecursive = true;//No need to trigger event because Value set from external.
                _processBar.Value = value;
                _forbidRecursive = false;
            }
        }

        private PathPlayerState _state;
        public PathPlayerState State
        {
            get => _state;
            set => _state = value;
        }

        #region Event Handlers
        //Click Play Button, Both Start and Resume function.
        private void _playButton_Click(object sender, EventArgs e)
        {
            // Idle, Paused and Stopped all start playback from the current bar position; only
            // Running switches to pause.
            if (State == PathPlayerState.Idle || State == PathPlayerState.Paused || State == PathPlayerState.Stopped)
            {
                _toolTip.SetToolTip(_playButton, "Pause");
                _playButton.Image = Resources.player_pause;
                // The Tick handler is attached once, so repeated clicks never run Run more than
                // once per tick.
                if (_asyncTimer == null)
                {
                    _asyncTimer = new System.Windows.Forms.Timer();
                    _asyncTimer.Interval = 10;
                    _asyncTimer.Tick += Run;
                }
                // Start returns at once; Run begins on the next tick, about 10 ms later.
                _asyncTimer.Start();
            }
            else if (State == PathPlayerState.Running)
            {
                _toolTip.SetToolTip(_playButton, "Start simple path simulation");
                _playButton.Image = Resources.player_start;
                // Pause only sets flags; the running loop exits on its next pass and leaves the
                // bar where it is, so the next play resumes there.
                Pause();
            }
        }

        //Stop function
        private void _stopButton_Click(object sender, EventArgs e)
        {
            Stop();
        }

        private void _processBar_ValueChanged(object sender, EventArgs e)
        {
            if (!_forbidRecursive)
            {
                if (null != ValueChanged)
                    ValueChanged();
            }
        }
        #endregion


        #region Private methods
        private void Run(object obj, EventArgs args)
        {
            (obj as System.Windows.Forms.Timer).Stop();

            // Cleared here so that a pause or stop from an earlier run does not end this one at
            // once.
            _cancellationPending = false;
            State = PathPlayerState.Running;

            int startValue = _processBar.Value;//Record the start position, so it could resume from the position when user click Pause button.
            int delay = 0;           
            // Paths under 1000 points sleep 100 ms per step, so 50 points play in about 5 seconds;
            // longer paths step with no delay.
            if (Maximum < 1000) delay = 100;
            for (int ix = startValue; ix <= Maximum; ++ix)
            {
                // Lets the play and stop clicks reach Pause and Stop while the loop runs; other UI
                // events can also run here.
                Application.DoEvents();
                if (_cancellationPending)
                {
                    break;
                }
                // With the flag off, every step raises ValueChanged, so listeners follow index ix.
                _processBar.Value = ix;
                GraphicControl.UpdateAll();//force to refresh.
                if (delay > 0)
                    Thread.Sleep(delay);//Simulate a delay
            }

            // A run that reached the end, or was stopped, rewinds to Minimum and goes back to
            // Idle; a pause before the last index keeps its position for resuming.
            if (_processBar.Value == Maximum || State == PathPlayerState.Stopped)
            {
                _processBar.Value = _processBar.Minimum;
                State = PathPlayerState.Idle;
                _playButton.Image = Resources.player_start;
                _toolTip.SetToolTip(_playButton, DRAVEVIO.Robotics.Process.App.Resources.StartSimplePathSimulation);
            }
        }

        private void Pause()
        {
            _cancellationPending = true;
            State = PathPlayerState.Paused;
        }

        public void Stop()
        {
            // While running, Stop only flags the loop, and the loop's end check sees Stopped and
            // rewinds; otherwise it rewinds here directly.
            if (State == PathPlayerState.Running)
            {
                _cancellationPending = true;
            }
            else
            {
                _processBar.Value = _processBar.Minimum;
                _playButton.Image = Resources.player_start;
            }
            State = PathPlayerState.Stopped;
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCPathPlayer));
            this._playAndPauseImageList = new System.Windows.Forms.ImageList(this.components);
            this._processBar = new System.Windows.Forms.TrackBar();
            this._infoPictureBox = new System.Windows.Forms.PictureBox();
            this._stopButton = new System.Windows.Forms.Button();
            this._playButton = new System.Windows.Forms.Button();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._processBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._infoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _playAndPauseImageList
            // 
            this._playAndPauseImageList.Images.AddRange(new System.Drawing.Image[] { Resources.player_start, Resources.player_pause });
            this._playAndPauseImageList.TransparentColor = System.Drawing.Color.Transparent;
            this._playAndPauseImageList.Images.SetKeyName(0, "player_start.png");
            this._playAndPauseImageList.Images.SetKeyName(1, "player_pause.png");
            // 
            // _processBar
            // 
            this._processBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._processBar.Location = new System.Drawing.Point(55, 10);
            this._processBar.Name = "_processBar";
            this._processBar.Size = new System.Drawing.Size(170, 45);
            this._processBar.TabIndex = 0;
            this._processBar.TabStop = false;
            this._processBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this._processBar.ValueChanged += new System.EventHandler(this._processBar_ValueChanged);
            // 
            // _infoPictureBox
            // 
            this._infoPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._infoPictureBox.Image = Resources.info;
            this._infoPictureBox.Location = new System.Drawing.Point(231, 10);
            this._infoPictureBox.Name = "_infoPictureBox";
            this._infoPictureBox.Size = new System.Drawing.Size(20, 20);
            this._infoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._infoPictureBox.TabIndex = 3;
            this._infoPictureBox.TabStop = false;
            // 
            // _stopButton
            // 
            this._stopButton.FlatAppearance.BorderSize = 0;
            this._stopButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._stopButton.Image = Resources.player_stop;
            this._stopButton.Location = new System.Drawing.Point(34, 11);
            this._stopButton.Name = "_stopButton";
            this._stopButton.Size = new System.Drawing.Size(20, 20);
            this._stopButton.TabIndex = 1;
            this._stopButton.UseVisualStyleBackColor = true;
            this._stopButton.Click += new System.EventHandler(this._stopButton_Click);
            // 
            // _playButton
            // 
            this._playButton.FlatAppearance.BorderSize = 0;
            this._playButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._playButton.Image = Resources.player_start;
            this._playButton.Location = new System.Drawing.Point(8, 11);
            this._playButton.Name = "_playButton";
            this._playButton.Size = new System.Drawing.Size(20, 20);
            this._playButton.TabIndex = 0;
            this._playButton.UseVisualStyleBackColor = true;
            this._playButton.Click += new System.EventHandler(this._playButton_Click);
            // 
            // UCPathPlayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._infoPictureBox);
            this.Controls.Add(this._stopButton);
            this.Controls.Add(this._playButton);
            this.Controls.Add(this._processBar);
            this.Name = "UCPathPlayer";
            this.Size = new System.Drawing.Size(259, 41);
            ((System.ComponentModel.ISupportInitialize)(this._processBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._infoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
