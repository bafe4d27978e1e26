/*
 * Steps a robot mechanism through a list of simulation targets built from path procedures. For
 * each target it solves inverse kinematics, poses the collision detector at the resulting joints
 * and marks errors on the target's edit point. SetMechanism and Setpath load the robot and the
 * targets, and Start then runs RunSimulation from a WinForms timer tick. RunSimulation walks
 * Data.InPoints from Data.CurrentIndex and pumps the message loop with DoEvents, so Pause or Stop
 * can set _cancellationPending while the loop is still running. _prevJoints carries the last
 * solved joints from one UpdateSolution call to the next, and views are driven through OnUpdate
 * and OnStop.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Quick simulator is class provide movepath simulation.
    /// </summary>
    public class QuickSimulator : CAMSimulator
    {
        #region data members
        /// <summary>
        /// IK configuration passed to the solver; Setconfig replaces it with a copy of the caller's
        /// array, so later edits to that array have no effect here.
        /// </summary>
        private int[] _config = new int[3];

        /// <summary>
        /// Last solved joint set of six values, used to pick the solution nearest the previous
        /// target; it is reset to zeros by the constructor and by Cleardata.
        /// </summary>
        private double[] _prevJoints;

        /// <summary>
        /// Built only when both a mechanism and a collision set exist; while it is null, JumpTo and
        /// CheckTarget neither pose the robot nor check collisions.
        /// </summary>
        private RobotCollisionDetector _rcd;
        private Mechanism _mech;
        private RsMechanicalUnit[] _exAxisList;
        private CollisionSet _cs;
        private Kin _Kin;
        private List<SimPathProcedure> _paths;

        /// <summary>
        /// The flag of checking collision was enabled or not
        /// </summary>
        private bool _collisionCheck = false;

        /// <summary>
        /// Timer for Asynchronize simulation
        /// </summary>
        private System.Windows.Forms.Timer _asyncTimer = null;

        /// <summary>
        /// Parameters for simulation
        /// </summary>
        private int _pointsPerDoEvents = 1;
        /// <summary>
        /// Number of checked points between UpdateView calls; the sleep after each view update runs
        /// only when the wait is above zero, so -1 disables it.
        /// </summary>
        private int _pointsPerFrame = 1;
        private int _waitMillsPerFrame = -1;

        /// <summary>
        /// The offset with current points.
        /// </summary>
        private int _drawnPointOffset = 0;

        /// <summary>
        /// The flag of runing simulated was stopped
        /// </summary>
        private bool _cancellationPending = false;

        /// <summary>
        /// The flag of exter axis, true if any external axis unit is set
        /// </summary>
        private bool _exAxisExists = false;

        /// <summary>
        /// Data for simulation
        /// </summary>
        private SimOperationData _data = null;

        /// <summary>
        /// Start assigns RunSpeed to itself so the setter recomputes the pacing fields against the
        /// current point count.
        /// </summary>
        private int _runspeed = 2;
        private bool _isCollisionStop = false;
        /// <summary>
        /// Counts the points checked since the last view update and is reset at the start of each
        /// run.
        /// </summary>
        private int _points;
        #endregion

        public QuickSimulator()
        {
            _prevJoints = new double[6];
            // Goes through the Data property, which creates the SimOperationData on first use.
            SetMaxIpoDist( 0.02, 0.02 );
        }

        #region public data
        /// <summary>
        /// Created lazily and never replaced; Cleardata and UpdatePaths only clear it.
        /// </summary>
        public SimOperationData Data 
        { 
            get 
            {
                if (_data == null) _data = new SimOperationData();
                return _data;
            } 
        }

        public int RunSpeed
        {
            get
            {
                return _runspeed;
            }
            set // 0-slowest 1-slower 2-normal 3-fast 4-fastest
            {
                // Below 1000 points, each speed sleeps after every point; at 1000 or more, sleeps
                // are mostly dropped and events are pumped less often. Example: 2500 points at
                // speed 4 gives DoEvents every 20 points, a view update every 100 points, no sleep
                // and a maximum interpolation distance of 0.1.
                if (Data.InPoints.Count < 1000)
                {
                    switch (value)
                    {
                        case 0:
                            _pointsPerDoEvents = 1;
                            _pointsPerFrame = 1;
                            _waitMillsPerFrame = 200;
                            SetMaxIpoDist( 0.02, 0.02 );
                            break;
                        case 1:
                            _pointsPerDoEvents = 1;
                            _pointsPerFrame = 1;
                            _waitMillsPerFrame = 100;
                            SetMaxIpoDist( 0.02, 0.02 );
                            break;
                        case 2:
                            _pointsPerDoEvents = 1;
                            _pointsPerFrame = 1;
                            _waitMillsPerFrame = 50;
                            SetMaxIpoDist( 0.02, 0.02 );
                            break;
                        case 3:
                            _pointsPerDoEvents = 1;
                            _pointsPerFrame = 1;
                            _waitMillsPerFrame = 10;
                            SetMaxIpoDist( 0.02, 0.02 );
                            break;
                        case 4:
                            _pointsPerDoEvents = 1;
                            _pointsPerFrame = 1;
                            _waitMillsPerFrame = -1;
                            SetMaxIpoDist( 0.1, 0.1 );
                            break;
                        // A value outside 0 to 4 leaves the pacing fields unchanged but is still
                        // stored in _runspeed.
                        default: break;
                    }
                }
                else
                {
                    switch (value)
                    {
                        case 0:
                            _pointsPerDoEvents = 1;
                            _pointsPerFrame = 1;
                            _waitMillsPerFrame = 5;
                            SetMaxIpoDist( 0.02, 0.02 );
                            break;
                        case 1:
                            _pointsPerDoEvents = 1;
                            _pointsPerFrame = 1;
                            _waitMillsPerFrame = -1;
                            SetMaxIpoDist( 0.02, 0.02 );
                            break;
                        case 2:
                            _pointsPerDoEvents = 5;
                            _pointsPerFrame = 1;
                            _waitMillsPerFrame = -1;
                            SetMaxIpoDist( 0.02, 0.02 );
                            break;
                        case 3:
                            _pointsPerDoEvents = 10;
                            // Frames are batched only above 2000 points; from 1000 to 2000, every
                            // point is still drawn.
                            if (Data.InPoints.Count > 2000) _pointsPerFrame = 50;
                            else _pointsPerFrame = 1;
                            _waitMillsPerFrame = -1;
                            SetMaxIpoDist( 0.02, 0.02 );
                            break;
                        case 4:
                            _pointsPerDoEvents = 20;
                            if (Data.InPoints.Count > 2000) _pointsPerFrame = 100;
                            else _pointsPerFrame = 1;
                            _waitMillsPerFrame = -1;
                            SetMaxIpoDist( 0.1, 0.1 );
                            break;
                        default: break;
                    }

                }

                _runspeed = value;
            }
        }

        public Mechanism robot
        {
            get { return _mech; }
            set { _mech = value; }
        }

        public RsMechanicalUnit[] ExAxisList
        {
            get { return _exAxisList; }
        }

        public CollisionSet CollisionSet
        {
            get { return _cs; }
            set 
            {
                _cs = value;
                // Collision checking is on only when both groups are non-empty, but the detector
                // is still built and used for posing when checking is off.
                if (_cs == null || _cs.FirstGroup.Count == 0 || _cs.SecondGroup.Count == 0)
                    _collisionCheck = false;
                else
                    _collisionCheck = true;
                // The detector is rebuilt only if a mechanism is already set, so SetMechanism must
                // come first for a new set to take effect.
                if (_mech != null && _cs != null)
                    _rcd = new RobotCollisionDetector( _mech, _exAxisList, _cs );
            }
        }

        public Kin kin
        {
            get { return _Kin; }
            set { _Kin = value; }
        }

        public List<SimPathProcedure> Paths
        {
            get { return _paths; }
            set { _paths = value; }
        }

        public bool Trace
        {
            // Both accessors need a non-null robot; setting the flag first clears any existing
            // trace.
            get { return robot.TraceTCP; }
            set 
            {
                robot.ClearTrace();
                robot.TraceTCP = value; 
            }
        }

        public bool CollisionStop
        {
            get { return _isCollisionStop; }
            set { _isCollisionStop = value; }
        }

        #endregion

        #region IDosimulate members
        public void SetMechanism( Mechanism mech, RsMechanicalUnit[] exAxisList )
        {
            _mech = mech;
            _exAxisList = exAxisList;
            // True when any entry is non-null; exAxisList must not be null because Array.Exists
            // throws on a null array.
            _exAxisExists = Array.Exists( _exAxisList, item => { return !(item == null); } );
            // Assigning through the property rebuilds the collision detector with the new
            // mechanism and external axes.
            CollisionSet = SimulationGlobal.GetStationCollisionSet();
        }

        public void SetMaxIpoDist( double pos, double ori )
        {
            Data.MaxDistOri = ori;
            Data.MaxDistPos = pos;
        }

        public void Setpath( List<RsPathProcedure> paths )
        {
            // Clears the previous paths' instructions and resets the current index and _prevJoints
            // before loading.
            Cleardata();

            Paths = new List<SimPathProcedure>();
            // Each RsPathProcedure is wrapped in a new SimPathProcedure, and the wrappers feed the
            // point list.
            foreach (RsPathProcedure path in paths) Paths.Add( new SimPathProcedure( path ) );

            foreach (SimPathProcedure path in Paths) Data.AddInPoints( path );
        }

        public void Setpath( List<SimPathProcedure> paths )
        {
            Cleardata();

            // The caller's list is kept, not copied, so a later Cleardata empties both that list
            // and each path's Instructions.
            Paths = paths;
            foreach (SimPathProcedure path in paths) Data.AddInPoints( path );
        }

        public void UpdatePaths()
        {
            // Rebuilds the points from the kept Paths without resetting CurrentIndex or
            // _prevJoints; Paths must already be set.
            Data.Clear();
            foreach (SimPathProcedure path in Paths) Data.AddInPoints( path );
        }

        public void Cleardata()
        {
            Data.Clear();
            if (_paths != null)
            {
                foreach (SimPathProcedure path in _paths) path.Instructions.Clear();
                _paths.Clear();
            }
            Data.CurrentIndex = 0;
            _prevJoints = new double[6];
        }

        public void Setconfig( int[] config )
        {
            _config = config.Clone() as int[];
        }

        public void JumpTo( SimTarget point )
        {
            // Joints still unsolved at this point are solved now, which also advances _prevJoints.
            if (point.Joints == null) UpdateSolution( _Kin, point );
            if (point.ExAngles == null) UpdataExterAngles( point );
            if (point.ErrorType != MotionErrorType.Init_RobotNotExist &&
                point.ErrorType != MotionErrorType.Init_ToolNotExist &&
                point.ErrorType != MotionErrorType.Init_WobjNotExist)
            {
                // Targets with an Init error, without joints, or whose first joint is at or below
                // -9.0E8 are not posed.
                if ((_rcd != null) && (point.Joints != null) && (point.Joints[0] > -9.0E8))
                {
                    _rcd.JumpTo( point.Joints, point.ExAngles );
                }
            }
        }

        private bool CheckTarget(int index)
        {
            bool result = true;

            SimTarget point = Data.InPoints[index];
            if (point.Joints == null) UpdateSolution( _Kin, point );
            if (point.ExAngles == null) UpdataExterAngles( point );

            // Marks the edit point as processed in this pass and removes any pending NotReady
            // state.
            if (point.EditPoint.mError == ErrorType.NotReady)
                point.EditPoint.mError = ErrorType.None;
            point.EditPoint.IsReady = true;
            // clear edit point error
            if (!point.EditPoint.IsChecked)
            {
                point.EditPoint.IsChecked = true;
                if ((point.EditPoint.mError & ErrorType.Collision) == ErrorType.Collision)
                    point.EditPoint.mError &= ~ErrorType.Collision;
                if ((point.EditPoint.mError & ErrorType.InterCollision) == ErrorType.InterCollision)
                    point.EditPoint.mError &= ~ErrorType.InterCollision;
            }

            if (point.ErrorType != MotionErrorType.Init_RobotNotExist &&
                point.ErrorType != MotionErrorType.Init_ToolNotExist &&
                point.ErrorType != MotionErrorType.Init_WobjNotExist)
            {
                if ((_rcd != null) && (point.Joints != null) && (point.Joints[0] > -9.0E8))
                {
                    _rcd.JumpTo( point.Joints, point.ExAngles );
                    // A hit on an interpolated point sets InterCollision, and a hit on a taught
                    // point sets Collision; only with CollisionStop does the result become false
                    // and end the run.
                    if (_collisionCheck && _rcd.Check())
                    {
                        if (point.IsInterpolated)
                            point.EditPoint.mError |= ErrorType.InterCollision;
                        else
                            point.EditPoint.mError |= ErrorType.Collision;
                        if (CollisionStop)
                            result = false;
                    }
                }

            }
            // Any solver error is translated and OR-ed into the edit point's flags, for
            // interpolated points too.
            if (point.ErrorType != MotionErrorType.Success)
            {
                point.EditPoint.mError |= SimulationGlobal.ErrorTrans( point.ErrorType, point.IsInterpolated );
            }

            return result;
        }

        private void UpdataExterAngles( SimTarget point )
        {
            // Assigns the edit point's array references, so the target and its edit point share
            // the same arrays.
            point.ExAngles = point.EditPoint.ExAngles;
            point.ExFlags = point.EditPoint.ExFlags;
        }

        private void UpdataExterAngles( EditPoint point )
        {
            // This overload gives the edit point fresh zeroed six-element arrays instead.
            point.ExAngles = new double[6];
            point.ExFlags = new bool[6];
        }

        private void UpdateSolution( Kin kin, SimTarget point )
        {
            MotionErrorType error;
            double[] tmpjoints, closedjoints = null;
            string info;
            // Solves the target matrix in the fixed _config configuration.
            error = kin.GetIKSolutionInConfig( point.CurrMatrix, _config, out tmpjoints, out info );
            if (error == MotionErrorType.Success)
            {
                point.Joints = new double[6];
                // The solution is then moved to the branch closest to _prevJoints, and this step's
                // error replaces the successful IK result in ErrorType.
                error = kin.GetJointsClose2Prev( tmpjoints, _prevJoints, ref closedjoints, ref info );
                point.ErrorType = error;
                for (int i = 0; i < 6; i++)
                {
                    point.Joints[i] = closedjoints[i];
                }
                // The first solution of a taught point is stored on its edit point as the same
                // array, not a copy.
                if (point.EditPoint.Joints == null && !point.IsInterpolated)
                {
                    point.EditPoint.Joints = point.Joints;
                }
                // Saves this solution so the next target is chosen close to it.
                for (int i = 0; i < 6; i++)
                    _prevJoints[i] = closedjoints[i];

            }
            else
            {
                // The joints keep the solver's answer: the no-solution marker when out of reach.
                point.Joints = tmpjoints;
                point.ErrorType = error;
            }
        }

        private void UpdateSolution( Kin kin, EditPoint point )
        {
            MotionErrorType error;
            double[] tmpjoints, closedjoints = null;
            string info;
            // Solves from MatInWobj0 and assigns the translated error to mError, which replaces
            // the existing flags; on failure the joints stay as they were.
            error = kin.GetIKSolutionInConfig( point.MatInWobj0, _config, out tmpjoints, out info );
            if (error == MotionErrorType.Success)
            {
                point.Joints = new double[6];
                error = kin.GetJointsClose2Prev( tmpjoints, _prevJoints, ref closedjoints, ref info );
                point.mError = SimulationGlobal.ErrorTrans( error, false );
                for (int i = 0; i < 6; i++)
                {
                    point.Joints[i] = closedjoints[i];
                }
                for (int i = 0; i < 6; i++)
                    _prevJoints[i] = closedjoints[i];
            }
            else
            {
                point.mError = SimulationGlobal.ErrorTrans( error, false );
            }
        }

        /// <summary>
        /// Update the view in simulation thread
        /// </summary>
        /// <param name="currentIndex">
        /// The current index of point to be updated
        /// </param>
        private void UpdateView( int currentIndex )
        {
            if (OnUpdate != null)
            {
                // Reports the range from the first undrawn point to currentIndex, then moves the
                // offset past it, wrapping to 0 at the end. Example: offset 0 and 50 points per
                // frame gives a range of 0 to 49 at index 49, and the offset becomes 50.
                OnUpdate( Data.InPoints[_drawnPointOffset].EditPoint, Data.InPoints[currentIndex].EditPoint );
                if (currentIndex + 1 < Data.InPoints.Count)
                    _drawnPointOffset = currentIndex + 1;
                else
                    _drawnPointOffset = 0;
            }
        }
        private void RunSimulation( Object obj, EventArgs args )
        {
            System.Windows.Forms.Timer timer = obj as System.Windows.Forms.Timer;
            // Stopping the timer makes one tick run the whole loop; Resume starts it again.
            timer.Stop();
            _cancellationPending = false;
            _points = 0;
            _drawnPointOffset = Data.CurrentIndex;
            for (; Data.CurrentIndex < Data.InPoints.Count; Data.CurrentIndex++)
            {
                // DoEvents lets Pause and Stop run inside this loop; they set the flag that is
                // checked on the next line.
                if (Data.CurrentIndex % _pointsPerDoEvents == 0) System.Windows.Forms.Application.DoEvents();
                if (_cancellationPending) { break; }
                // Each index is interpolated before it is checked.
                Data.Interpolate( Data.CurrentIndex );
                if (!CheckTarget( Data.CurrentIndex ))
                {
                    State = SimulationState.Stopped;
                    break;
                }
                _points++;
                if (_points == _pointsPerFrame)
                {
                    _points = 0;
                    UpdateView( Data.CurrentIndex );
                    if (_waitMillsPerFrame > 0) System.Threading.Thread.Sleep( _waitMillsPerFrame );
                }
            }

            // update the point in last computed
            if (Data.CurrentIndex >= Data.InPoints.Count)
            {
                UpdateView( Data.InPoints.Count - 1 );
                Data.CurrentIndex = 0;
                State = SimulationState.Stopped;
            }
            else
            {
                UpdateView( Data.CurrentIndex );
            }

            // A stop during the run rewinds the index; otherwise the index is kept so Resume
            // continues from it.
            if (_cancellationPending && State == SimulationState.Stopped)
            {
                Data.CurrentIndex = 0;
            }

            // Clears the checked marks so the next run resets collision flags again.
            foreach (EditPoint pt in Data.ShowPoints) pt.IsChecked = false;

            // After a rewind, the view is reset to the first point and drawing restarts from it.
            if (Data.CurrentIndex == 0 && OnUpdate != null)
            {
                OnUpdate( Data.InPoints[0].EditPoint, Data.InPoints[0].EditPoint );
                _drawnPointOffset = 0;
            }

            if (OnStop != null) OnStop();
        }

        private void StartTimerRunSimulation()
        {
            // The timer is created once, with a 10 ms interval and the handler attached only once.
            if (_asyncTimer == null)
            {
                _asyncTimer = new System.Windows.Forms.Timer();
                _asyncTimer.Interval = 10;
                _asyncTimer.Tick += new EventHandler( RunSimulation );
            }
            _asyncTimer.Start();
        }

        public override bool Start()
        {
            // With no points it returns false without calling base.Start.
            if (Data.InPoints.Count == 0) return false;

            base.Start();

            // The collision set is read again from the station on each start, which rebuilds the
            // detector.
            CollisionSet = SimulationGlobal.GetStationCollisionSet();
            RunSpeed = RunSpeed;
            StartTimerRunSimulation();
            return true;
        }

        public override void Pause()
        {
            base.Pause();
            _cancellationPending = true;
        }

        public override void Resume()
        {
            base.Resume();
            StartTimerRunSimulation();
        }

        public override void Stop()
        {
            // While running, it only flags cancellation and the loop does the rewinding; in any
            // other state it rewinds at once and redraws the first point.
            if (State == SimulationState.Running)
            {
                base.Stop();
                _cancellationPending = true;
            }
            else
            {
                base.Stop();
                Data.CurrentIndex = 0;
                if (OnUpdate != null && Data.InPoints.Count > 0)
                {
                    OnUpdate( Data.InPoints[0].EditPoint, Data.InPoints[0].EditPoint );
                    _drawnPointOffset = 0;
                }
            }
        }
    

        #endregion
    }

}
