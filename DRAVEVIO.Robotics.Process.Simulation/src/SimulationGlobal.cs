/*
 * Static helpers for simulation. They find the running virtual controller whose system matches the
 * active task's controller, along with its RAPID task. They keep one station collision set named
 * "CollisionSet", turn move-instruction arguments into station targets, and translate motion
 * errors into ErrorType values. The controller, task, collision-set and target lookups start from
 * the active station. The found controller and task are cached in static fields shared by all
 * callers, and TASK reads the controller that CONTROLLER last found, so CONTROLLER must be read
 * first.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.Discovery;
using Controller = DRAVEVIO.Robotics.Controllers.Controller;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using System.IO;
using System.Reflection;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class SimulationGlobal
    {
        public static string VCFileFolder
        {
            get
            {
                // Takes the first character of the executing assembly's path as a drive letter: an
                // assembly under D:\ gives D:\RAPID\.
                return string.Format(@"{0}:\RAPID\", Assembly.GetExecutingAssembly().Location[0]);
            }
        }

        public static string VCEntryPoint = "mppSim";

        /// <summary>
        /// How near (metres) two objects of the collision set may come before they count as
        /// colliding; the collision-set editor's tolerance is applied here.
        /// </summary>
        public static double CollisionTolerance = 0.001;
        public static string VCModulename = "mPpTempSim";

       

        /// <summary>
        /// True only when the active task's controller has a connection in the Connected state. The
        /// casts throw if the active project isn't a Station or the task's parent isn't an
        /// RsIrc5Controller.
        /// </summary>
        public static bool VCControllerReady()
        {
            Station CurrentStation = (Station)Project.ActiveProject;
            RsIrc5Controller ctrl = (RsIrc5Controller)CurrentStation.ActiveTask.Parent;
            if (ctrl.ControllerConnection == null || ctrl.ControllerConnection.State != global::RobotStudio.API.Internal.ApiControllerConnectionState.Connected)
                return false;
            return true;
        }

        public static void Log(string format, params object[] args)
        {
            // The message passes through string.Format, so literal braces in format must be
            // escaped even when no args are given.
            Logger.AddMessage("[Simulation] " + string.Format(format, args));
        }

        /// <summary>
        /// Created once and reused; each read of CONTROLLER rescans with it.
        /// </summary>
        private static NetworkScanner _scanner = null;

        private static Controller  _controller = null;
        /// <summary>
        /// Rescans the network on every read, looking for a virtual controller whose base directory
        /// equals the full path of the station controller's system. The first match in Ready mode
        /// becomes the cached controller, disposing a different one cached before, and is logged on
        /// as the default user unless already so. Matches that aren't ready are disposed unless
        /// they are the cached one. With no such match, the previously cached controller is
        /// returned, possibly null. With no station connection, null is returned and the cache is
        /// kept.
        /// </summary>
        public static Controller  CONTROLLER
        {
            get
            {       
                Station CurrentStation = (Station)Project.ActiveProject;
                RsIrc5Controller ctrl = (RsIrc5Controller)CurrentStation.ActiveTask.Parent;
                if (ctrl.ControllerConnection == null)
                    return null;
                string systemPath = System.IO.Path.GetFullPath(ctrl.SystemPath);

                if (_scanner == null)
                {
                    _scanner = new NetworkScanner();
                }
                _scanner.Scan();
                ControllerInfo[] networkControllers = _scanner.GetControllers(NetworkScannerSearchCriterias.Virtual);
                if (networkControllers.Length > 0)
                {
                    for (int i = 0; i < networkControllers.Length; i++)
                	{
                        // Plain string equality, so paths that differ only in letter case don't
                        // match.
                        if (networkControllers[i] != null && networkControllers[i].BaseDirectory != null && systemPath == networkControllers[i].BaseDirectory.FullName)
		                {
                            DRAVEVIO.Robotics.Controllers.Controller con = ControllerFactory.CreateFrom(networkControllers[i]);
                            if (IsControllerInReadyMode(con))
                            {
                                if (_controller != null && _controller != con)
                                {
                                    _controller.Dispose();
                                }
                                _controller = con;
                                if (_controller.CurrentUser == null || _controller.CurrentUser.Name != UserInfo.DefaultUser.Name)
                                {
                                    _controller.Logon(UserInfo.DefaultUser);
                                }
                                break;
                            }
                            else if (con != null && con != _controller)
                            {
                                con.Dispose();
                            }
		                }
                    }
                }

                return _controller;
            }
        }

        private static Task _task = null;
        /// <summary>
        /// Reads the cached _controller without scanning, so it is null until CONTROLLER has found
        /// a controller; the task is looked up by the active task's name on each read.
        /// </summary>
        public static Task TASK
        {
            get 
            {
                Station CurrentStation = (Station)Project.ActiveProject;
                _task = FindTaskByName(_controller, CurrentStation.ActiveTask.Name);
                return _task;
            }
        }

        /// <summary>
        /// Returns the first RAPID task with exactly this name, or null for a null controller or no
        /// match.
        /// </summary>
        private static Task FindTaskByName(DRAVEVIO.Robotics.Controllers.Controller con, string TaskName)
        {
            if(con == null)
                return null;
            Task[] rapidTasks;
            rapidTasks = con.Rapid.GetTasks();
            for (int i = 0; i < rapidTasks.Length; i++)
            {
                if (rapidTasks[i].Name == TaskName)
                    return rapidTasks[i];
            }
            return null;
        }

        /// <summary>
        /// Ready means non-null, connected and at run level Ready; if any one fails, the result is
        /// false.
        /// </summary>
        private static bool IsControllerInReadyMode(DRAVEVIO.Robotics.Controllers.Controller Cont)
        {
            if(Cont == null) return false;
            if(!Cont.Connected) return false;
            if(Cont.RunLevel != DRAVEVIO.Robotics.Controllers.Level.Ready) return false;
            return true;
        }
        #region CollisionSet Scope

        /// <summary>
        /// Returns the station's existing set named "CollisionSet" if there is one, so its contents
        /// are kept; otherwise the new empty set is added to the station through ResetCollisionSet.
        /// </summary>
        public static CollisionSet GetStationCollisionSet()
        {
            CollisionSet cs = new CollisionSet();
            cs.Name = "CollisionSet";
            CollisionSet contails = CollisionSetContains(cs);
            if (contails != null)
            {
                cs = contails;
            }
            else
            {
                ResetCollisionSet(cs);
            }
          return cs;
        }


        /// <summary>
        /// Forces the name to "CollisionSet" and makes cs the station's set of that name. It
        /// replaces the first existing set with that name, or just adds cs if there is none.
        /// </summary>
        public static void ResetCollisionSet(CollisionSet cs)
        {
            cs.Name = "CollisionSet";
           Station stn = Project.ActiveProject as Station;

           CollisionSet contails = CollisionSetContains(cs);
           if (contails == null)
           {
               stn.CollisionSets.Add(cs);
           }
           else
           {
               stn.CollisionSets.Remove(contails);
               stn.CollisionSets.Add(cs);
           }
        }

        /// <summary>
        /// Matches by name only, returning the station's first set with cs's name, or null.
        /// </summary>
        private static CollisionSet CollisionSetContains(CollisionSet cs)
        {
            Station stn = Project.ActiveProject as Station;

            foreach(CollisionSet tmpCs in stn.CollisionSets)
            {
                if(tmpCs.Name == cs.Name)
                {
                    return tmpCs;
                }
            }

            return null;
        }
        #endregion CollisionSet Scope

        #region Pick functions
        /// <summary>
        /// Each Has… check returns true only when the instruction has a parent and the argument
        /// exists with text free of "(". A missing parent, a missing argument, text with "(" or any
        /// exception gives false.
        /// </summary>
        public static bool HasViaPoint(RsMoveInstruction moveIns)
        {
            try
            {
                if (moveIns.Parent == null) return false;

                RsInstructionArgument via = moveIns.GetViaPointArgument();
                    
                if (via != null)
                {
                    if (via.Value.Contains("("))
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
            catch
            {
                return false ;
            }
        }

        /// <summary>
        /// Same rule as HasViaPoint, applied to the circular-point argument.
        /// </summary>
        public static bool HasCircPoint(RsMoveInstruction moveIns)
        {
            try
            {
                if (moveIns.Parent == null) return false;
                RsInstructionArgument circ = moveIns.GetCirPointArgument();

                if (circ != null)
                {
                    if (circ.Value.Contains("("))
                        return false;
                    else
                        return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same rule as HasViaPoint, applied to the to-point argument.
        /// </summary>
        public static bool HasToPoint(RsMoveInstruction moveIns)
        {
            try
            {
                if (moveIns.Parent == null) return false;

                RsInstructionArgument to = moveIns.GetToPointArgument();

                if (to != null)
                {
                    if (to.Value.Contains("("))
                        return false;
                    else
                        return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Resolves the argument text to targets of the active task and returns the first match; no
        /// argument, no match or any exception gives null. Unlike the Has… checks, it looks at
        /// neither the parent nor "(".
        /// </summary>
        public static RsTarget ViaPoint(RsMoveInstruction moveIns)
        {
            try
            {
                RsInstructionArgument via = moveIns.GetViaPointArgument();
                if (via == null) return null;
                RsTarget[] rsTargets = Station.ActiveStation.ActiveTask.FindTargetsByRobTarget(via.Value);
                if (rsTargets.Length > 0)
                    return rsTargets[0];
                return null;                
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same lookup as ViaPoint, for the circular-point argument, reaching the task through the
        /// active project cast to Station.
        /// </summary>
        public static RsTarget CircPoint(RsMoveInstruction moveIns)
        {
            try
            {
                Station CurrentStation = Project.ActiveProject as Station;
                RsTask task = CurrentStation.ActiveTask;
                RsInstructionArgument circ = moveIns.GetCirPointArgument();
                
                if (circ == null)return null;

                RsTarget[] rsTargets = task.FindTargetsByRobTarget(circ.Value);
                if (rsTargets.Length > 0)
                    return rsTargets[0];
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same lookup as CircPoint, for the to-point argument.
        /// </summary>
        public static RsTarget ToPoint(RsMoveInstruction  moveIns)
        {
            try
            {
                Station CurrentStation = Project.ActiveProject as Station;
                RsTask task = CurrentStation.ActiveTask;
                RsInstructionArgument to = moveIns.GetToPointArgument();

                if (to == null) 
                    return null;

                RsTarget[] rsTargets = task.FindTargetsByRobTarget(to.Value);
                if (rsTargets.Length > 0)
                    return rsTargets[0];

                return null;
            }
            catch
            {
                return null;
            }
        }



        #endregion Pick functions

        #region Error Handler
        /// <summary>
        /// Reduces an error to the error band it falls in, according to the declared order of
        /// ErrorType: each band ends at the flag it maps to. Values above OutsideReach fall through
        /// and become NotReady.
        /// </summary>
        public static ErrorType GetPriorityType(ErrorType type)
        {
            // NotReady and None are tested by equality first, so they map to themselves whatever
            // their place in the order.
            ErrorType errType = ErrorType.NotReady;
            if (type == ErrorType.NotReady)
                errType = ErrorType.NotReady;
            else if (type == ErrorType.None)
                errType = ErrorType.None;
            else if (type <= ErrorType.InterCollision)
                errType = ErrorType.InterCollision;
            else if (type <= ErrorType.Collision)
                errType = ErrorType.Collision;
            else if (type <= ErrorType.InterSingularity)
                errType = ErrorType.InterSingularity;
            else if (type <= ErrorType.WristFlip)
                errType = ErrorType.WristFlip;
            else if (type <= ErrorType.Singularity)
                errType = ErrorType.Singularity;
            else if (type <= ErrorType.InterOutsideReach)
                errType = ErrorType.InterOutsideReach;
            else if (type <= ErrorType.OutsideReach)
                errType = ErrorType.OutsideReach;

            return errType;
        }

        /// <summary>
        /// Turns a motion error into an ErrorType, picking the Inter variant when isInter is set.
        /// None stays None either way, unlike initErrorType, which gives NotReady.
        /// CollidesWithStation becomes Collision or InterCollision, and unlisted values become
        /// Other or InterOther.
        /// </summary>
        public static ErrorType ErrorTrans(MotionErrorType type, bool isInter)
        {
            ErrorType errType;
            switch (type)
            {
                case MotionErrorType.None:
                    errType = ErrorType.None;
                    break;

                case MotionErrorType.OutsideReach:
                    if (isInter)
                        errType = ErrorType.InterOutsideReach;
                    else
                        errType = ErrorType.OutsideReach;
                    break;

                case MotionErrorType.OutOfRange:
                    if (isInter)
                        errType = ErrorType.InterOutOfRange;
                    else
                        errType = ErrorType.OutOfRange;
                    break;

                case MotionErrorType.Singularity:
                    if (isInter)
                        errType = ErrorType.InterSingularity;
                    else
                        errType = ErrorType.Singularity;
                    break;

                case MotionErrorType.WristFlip:
                    if (isInter)
                        errType = ErrorType.InterWristFlip;
                    else
                        errType = ErrorType.WristFlip;
                    break;

                case MotionErrorType.LargeJointChange:
                    if (isInter)
                        errType = ErrorType.InterLargeJointChange;
                    else
                        errType = ErrorType.LargeJointChange;
                    break;
                case MotionErrorType.CollidesWithStation:
                    if(isInter)
                        errType = ErrorType.InterCollision;
                    else
                        errType = ErrorType.Collision;
                    break;
                default:
                    if(isInter)
                        errType = ErrorType.InterOther;
                    else
                        errType = ErrorType.Other;
                    break;
            }
            return errType;
        }
        #endregion
    }
}
