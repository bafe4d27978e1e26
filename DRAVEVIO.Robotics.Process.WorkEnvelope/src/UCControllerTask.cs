/*
 * Lets the user pick a controller of the active station and one of its tasks from two drop-down
 * lists. RefreshUI or the refresh button fills the controller list and selects its first entry.
 * That selection change fills the task list from the chosen controller and selects its first task.
 * Listeners learn of changes through two events and then read SelectedRsController and
 * SelectedRsTask. The lists stay empty until a refresh is requested.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    /// <summary>
    /// Controller & Task selector
    /// </summary>
    public partial class UCControllerTask : UserControl
    {
        /// <summary>
        /// Both events are raised with a null sender and an empty EventArgs, so handlers must query
        /// the selection properties rather than the arguments.
        /// </summary>
        public delegate void RsControllerSelectedChanged(object obj, EventArgs eArgs);
        public event RsControllerSelectedChanged RsControllerSelectedIndexChanged;

        public delegate void RsTaskSelectedChanged(object obj, EventArgs eArgs);
        public event RsTaskSelectedChanged RsTaskSelectedIndexChanged;

        ToolTip _toolTip = null;
        #region UCRSControllerTask

        /// <summary>
        /// Constructor 
        /// </summary>
        public UCControllerTask()
        {
            InitializeComponent();

            // BuildControls uses _btnRefresh, which InitializeComponent creates, so this order
            // must hold.
            BuildControls();
        }

        /// <summary>
        /// Get the current active project
        /// </summary>
        public Station CurrentStation
        {
            get
            {
                Station station = Project.ActiveProject as Station;
                return station;
            }
        }

        /// <summary>
        /// Get selected RsController
        /// </summary>
        public RsIrc5Controller SelectedRsController
        {
            get
            {
                RsIrc5Controller rsIRC5Controller = null;

                Station station = CurrentStation;
                if (station != null && _cbController.SelectedIndex >= 0)
                {
                    // Relies on the combo box listing the station's controllers in the same order
                    // as Irc5Controllers, as UpdateContolller fills them; list index 1 maps to the
                    // station's second controller.
                    rsIRC5Controller = station.Irc5Controllers[_cbController.SelectedIndex] as RsIrc5Controller;
                }

                return rsIRC5Controller;
            }
        }

        /// <summary>
        /// Get selected RsTask
        /// </summary>
        public RsTask SelectedRsTask
        {
            get
            {
                RsTask task = null;

                if (_cbTask.SelectedItem != null)
                {
                    // Items are RsTask objects added by UpdateRsTask, so the cast yields null only
                    // when nothing is selected.
                    task = _cbTask.SelectedItem as RsTask;
                }

                return task;
            }
        }
        #endregion UCRSControllerTask

        /// <summary>
        /// UI Setup
        /// </summary>
        void BuildControls()
        {
            _toolTip = new ToolTip();
            _toolTip.SetToolTip(_btnRefresh, "Refresh");

        }

        /// <summary>
        /// Update Controller
        /// </summary>
        private void UpdateContolller()
        {
            // Clear
            _cbController.Items.Clear();

            // Update comboBox IRC5Controllers
            Station station = CurrentStation;
            if (station != null)
            {

                foreach (RsIrc5Controller rsIRC5Controller in station.Irc5Controllers)
                {
                    _cbController.Items.Add(rsIRC5Controller);
                }

                // Selecting index 0 fires _cbController_SelectedIndexChanged, which refills the
                // task list from this first controller.
                if ( _cbController.Items.Count > 0)
                    _cbController.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Update Task
        /// </summary>
        private void UpdateRsTask()
        {
            // Clear
            _cbTask.Items.Clear();

            if (_cbController.SelectedIndex >= 0)
            {
                // Update comboBox Task
                RsIrc5Controller rsIRC5Controller = _cbController.SelectedItem as RsIrc5Controller;
                // The controller is taken from the combo's SelectedItem rather than from the
                // station, so the tasks match the entry shown.
                foreach (RsTask task in rsIRC5Controller.Tasks)
                {
                    _cbTask.Items.Add(task);
                }

                // Setting index 0 raises RsTaskSelectedIndexChanged here, before the controller
                // handler goes on to raise RsControllerSelectedIndexChanged.
                if ( _cbTask.Items.Count > 0)
                    _cbTask.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Update UI
        /// </summary>
        public void RefreshUI()
        {
            UpdateContolller();
        }

        private void _btnRefresh_Click(object sender, EventArgs e)
        {
            UpdateContolller();
        }

        private void _cbController_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tasks are rebuilt first, so subscribers to the controller event already see the new
            // task selection.
            UpdateRsTask();


            EventArgs eArgs = new EventArgs();
            if (RsControllerSelectedIndexChanged != null)
                RsControllerSelectedIndexChanged(null, eArgs);
        }

        private void _cbTask_SelectedIndexChanged(object sender, EventArgs e)
        {
            EventArgs eArgs = new EventArgs();
            if (RsTaskSelectedIndexChanged != null)
                RsTaskSelectedIndexChanged(null, eArgs);
        }

    }// public partial class UCControllerTask : UserControl

}// namespace DRAVEVIO.Robotics.Process.WorkEnvelope
