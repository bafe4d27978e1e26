/*
 * Abstract base for a machining-path simulator that tracks only a SimulationState value, starting
 * at Idle. The base Start, Pause, Resume and Stop methods just overwrite State and never raise
 * OnUpdate or OnStop. None of them checks the current state, so any call order is accepted, for
 * example Pause while Idle. Derived classes override these methods to drive the actual simulation.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// CAM Simulator.
    /// </summary>
    public abstract class CAMSimulator
    {
        /// <summary>
        /// On Update Event Handle.
        /// </summary>
        public Action<EditPoint, EditPoint> OnUpdate;

        /// <summary>
        /// On Stop Event Handle.
        /// </summary>
        public Action OnStop;

        /// <summary>
        /// Gets or sets the simulation state.
        /// </summary>
        public SimulationState State { get; set; }

        /// <summary>
        /// Initialize a new instance of the CAMSimulator class.
        /// </summary>
        public CAMSimulator()
        {
            State = SimulationState.Idle;
        }

        /// <summary>
        /// Start simulate the cam track.
        /// </summary>
        /// <returns>True if start sucessfully</returns>
        public virtual bool Start()
        {
            // The base Start always reports success. An override that can fail should return false
            // instead.
            State = SimulationState.Running;
            return true;
        }

        /// <summary>
        /// Pause simlation.
        /// </summary>
        public virtual void Pause()
        {
            // State becomes Paused even when nothing is running, because the previous state is not
            // checked.
            State = SimulationState.Paused;
        }

        /// <summary>
        /// Resume simulation.
        /// </summary>
        public virtual void Resume()
        {
            State = SimulationState.Running;
        }

        /// <summary>
        /// Stop Simulation
        /// </summary>
        public virtual void Stop()
        {
            // The base Stop does not invoke OnStop.
            State = SimulationState.Stopped;
        }
    }
}
