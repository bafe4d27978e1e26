/*
 * Fronts two simulators: a QuickSimulator made at construction and a VCSimulator made only when
 * needed, with _simulator pointing at the one in use. Start, Pause, Stop and State go to the
 * active simulator. Callbacks set through OnUpdate and OnStop are passed to whichever simulators
 * exist, and Data always comes from the QuickSimulator.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class Simulation
    {
        public const string kSimulationWindowStringId = "SimulationWindowStringId";
        private CAMSimulator _simulator;

        private Action<EditPoint, EditPoint> _onUpdate;
        private Action _onStop;

        private Mechanism _mech;
        private RsMechanicalUnit[] _exAxisList;

        public QuickSimulator QuickSimulator { get; set; }
        public VCSimulator VCSimulator { get; set; }

        public bool NeedRecalculation {get ;set ;}

        /// <summary>
        /// Starts true, matching the constructor's choice of the QuickSimulator as the active one.
        /// </summary>
        private bool _isQuickSimulatorOn = true;

        public Simulation(Mechanism mech, RsMechanicalUnit[] exAxisList)
        {
            _mech = mech;
            _exAxisList = exAxisList;

            QuickSimulator = new QuickSimulator();
            QuickSimulator.SetMechanism(_mech, _exAxisList);
            // These read the properties while their fields are still null; the simulator gets real
            // callbacks only when OnUpdate or OnStop is set later.
            QuickSimulator.OnUpdate = this.OnUpdate;
            QuickSimulator.OnStop = this.OnStop;
	        _simulator = QuickSimulator;
        }

        /// <summary>
        /// Read from the QuickSimulator even while the VC simulator is active.
        /// </summary>
        public SimOperationData Data
        {
            get { return QuickSimulator.Data; }
        }

        public SimulationState State
        {
            get
            {
                return _simulator.State;
            }
        }

        public Action<EditPoint, EditPoint> OnUpdate
        {
            get
            {
                return _onUpdate; 
            }
            set
            {
                _onUpdate = value;
                if (QuickSimulator != null)
                    QuickSimulator.OnUpdate = this._onUpdate;
                if (VCSimulator != null)
                    VCSimulator.OnUpdate = this._onUpdate;
            }                                               
        }                                                   
        public Action OnStop                                
        {                                                   
            get                                             
            {
                return _onStop;
            }
            set
            {
                _onStop = value;
                if (QuickSimulator != null)
                    QuickSimulator.OnStop = this._onStop;
                if (VCSimulator != null)
                    VCSimulator.OnStop = this._onStop;
            }                                               
        }

        /// <summary>
        /// Switching off the quick simulator creates the virtual-controller simulator on first use,
        /// through Prepare, which hands it OnStop.
        /// </summary>
        public bool IsQuickSimulatorOn
        {
            get
            {
                return _isQuickSimulatorOn;
            }
            set
            {
                _isQuickSimulatorOn = value;
                if (_isQuickSimulatorOn)
                {
                    _simulator = QuickSimulator;
                }
                else
                {
                    // Prepare runs here only when the VC simulator is missing; an existing one is
                    // reused without a Reset.
                    if (VCSimulator == null)
                        Prepare();

                    _simulator = VCSimulator;
                }
            }
        }

        /// <summary>
        /// Before a fresh run, every displayed point is marked not ready and its error is restored
        /// from its input error, which gives NotReady where it had none.
        /// </summary>
        public void Reset()
        {
            foreach (EditPoint point in this.Data.ShowPoints)
            {
                point.IsReady = false;
                point.mError = SimOperationData.initErrorType(point.Intype);
            }
        }
        
        /// <summary>
        /// The first call creates the VC simulator; later calls only reset the existing one.
        /// </summary>
        public void Prepare()
        {
            if (VCSimulator == null)
            {
                this.VCSimulator = new VCSimulator(_mech, _exAxisList);

                this.VCSimulator.OnStop = OnStop;
            }
            else
            {
                this.VCSimulator.Reset();
            }
        }

        public void Show(string caption, UCProcessBar ctrl, string tabId)
        {
            // The addin ID is set before the control is docked at the bottom under the simulation
            // window ID.
            ctrl.AddinID = tabId;
            ToolWindowManager.Add(kSimulationWindowStringId, caption, ctrl, DockStyle.Bottom, tabId);
        }

        /// <summary>
        /// A paused simulator is resumed from where it stopped; in any other state the run starts
        /// over from fresh point states.
        /// </summary>
        public void Start()
        {
            GC.Collect();
            if(_simulator.State == SimulationState.Paused)
                _simulator.Resume();
            else
            {
                Reset();
                // A start that fails still calls OnStop, so listeners see the run end even though
                // none began.
                if (!_simulator.Start() && _onStop != null)
                    _onStop();
            }
        }

        public void Pause()
        {
            _simulator.Pause();
        }

        public void Stop()
        {
            _simulator.Stop();
        }

    }
}
