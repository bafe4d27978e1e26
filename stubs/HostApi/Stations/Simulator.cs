// Stand-in for the host's API (the station simulator, the robot's TCP trace and the task's run
// settings), written from the add-in's callers. The simulator changes its state and reports it; it
// does not execute the controllers' programs: a started run completes at the next timer tick.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// State of the station simulator.
    /// </summary>
    public enum SimulationState
    {
        Idle,
        Running,
        Paused,
        Stopped,
        Completed
    }

    /// <summary>
    /// How the simulator steps its time.
    /// </summary>
    public enum VirtualTimeMode
    {
        None,
        Average
    }

    /// <summary>
    /// The events of a simulation configuration.
    /// </summary>
    public class EventTable
    {
        private readonly List<object> _entries = new List<object>();

        /// <summary>
        /// The entries.
        /// </summary>
        public List<object> EventTableEntries
        {
            get { return _entries; }
        }
    }

    /// <summary>
    /// What a simulation runs: the simulated objects (controllers), events and time mode.
    /// </summary>
    public class SimulationConfiguration
    {
        private readonly List<ProjectObject> _simulatedObjects = new List<ProjectObject>();
        private readonly EventTable _eventTable = new EventTable();

        /// <summary>
        /// The objects that take part in the run.
        /// </summary>
        public List<ProjectObject> SimulatedObjects
        {
            get { return _simulatedObjects; }
        }

        /// <summary>
        /// The events.
        /// </summary>
        public EventTable EventTable
        {
            get { return _eventTable; }
        }

        /// <summary>
        /// The time mode.
        /// </summary>
        public VirtualTimeMode VirtualTimeMode { get; set; }
    }

    /// <summary>
    /// The host's simulator: Start, Pause, Resume and Stop change its state and raise StateChanged; a
    /// running simulation completes at the next tick of its timer.
    /// </summary>
    public static class Simulator
    {
        private static readonly SimulationConfiguration _configuration = new SimulationConfiguration();
        private static Timer _run;

        /// <summary>
        /// The configuration that runs.
        /// </summary>
        public static SimulationConfiguration ActiveConfiguration
        {
            get { return _configuration; }
        }

        /// <summary>
        /// The state.
        /// </summary>
        public static SimulationState State { get; private set; }

        /// <summary>
        /// Whether the process timer runs with the simulation.
        /// </summary>
        public static bool ProcessTimerEnabled { get; set; }

        /// <summary>
        /// Whether the run is recorded.
        /// </summary>
        public static bool RecordingEnabled { get; set; }

        /// <summary>
        /// Raised when the state changes.
        /// </summary>
        public static event EventHandler StateChanged;

        /// <summary>
        /// Sets the process timer back to zero; the plain model keeps no cycle time.
        /// </summary>
        public static void ResetProcessTimer()
        {
        }

        /// <summary>
        /// Starts a run.
        /// </summary>
        public static void Start()
        {
            SetState(SimulationState.Running);
            if (_run == null)
            {
                _run = new Timer { Interval = 10 };
                _run.Tick += (sender, e) =>
                {
                    _run.Stop();
                    if (State == SimulationState.Running)
                    {
                        SetState(SimulationState.Completed);
                    }
                };
            }
            _run.Start();
        }

        /// <summary>
        /// Pauses a running simulation.
        /// </summary>
        public static void Pause()
        {
            if (State == SimulationState.Running)
            {
                SetState(SimulationState.Paused);
            }
        }

        /// <summary>
        /// Resumes a paused simulation.
        /// </summary>
        public static void Resume()
        {
            if (State == SimulationState.Paused)
            {
                Start();
            }
        }

        /// <summary>
        /// Stops the simulation.
        /// </summary>
        public static void Stop()
        {
            SetState(SimulationState.Stopped);
        }

        private static void SetState(SimulationState state)
        {
            State = state;
            if (StateChanged != null)
            {
                StateChanged(null, EventArgs.Empty);
            }
        }
    }

    public partial class Mechanism
    {
        private readonly List<Vector3> _trace = new List<Vector3>();

        /// <summary>
        /// Whether the flange's path is traced while the joints move.
        /// </summary>
        public bool TraceTCP { get; set; }

        /// <summary>
        /// The traced flange positions in the world.
        /// </summary>
        public List<Vector3> Trace
        {
            get { return _trace; }
        }

        /// <summary>
        /// Removes the trace.
        /// </summary>
        public void ClearTrace()
        {
            _trace.Clear();
        }

        /// <summary>
        /// The task of the open station that drives the mechanism, or null.
        /// </summary>
        public RsTask Task
        {
            get
            {
                Station station = Station.ActiveStation;
                if (station == null)
                {
                    return null;
                }
                foreach (RsIrc5Controller controller in station.Irc5Controllers)
                {
                    RsTask task = controller.Tasks.Find(t => t.Mechanism == this);
                    if (task != null)
                    {
                        return task;
                    }
                }
                return null;
            }
        }

        private void AddTrace()
        {
            if (TraceTCP)
            {
                _trace.Add(GetFlanges()[0].GlobalMatrix.Translation);
            }
        }
    }

    public partial class RsTask
    {
        /// <summary>
        /// The routine the task starts from.
        /// </summary>
        public string EntryPoint { get; set; }

        /// <summary>
        /// Whether the task runs in the simulation.
        /// </summary>
        public bool Simulate { get; set; }
    }
}
