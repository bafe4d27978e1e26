using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Detect the collision of robot, using cutted TDI to path planning
    /// 
    /// We need kinematic library to get the move solution.
    /// This solution is based on using RobotStudio method.
    /// </summary>
    public class RobotCollisionDetector
    {
        private Mechanism _robot;
        private CollisionSet _cs;
        private RsMechanicalUnit[] _externalAxis;

        /// <summary>
        /// Initialize the detector
        /// </summary>
        /// <param name="mech">
        /// the robot mechanism
        /// </param>
        /// <param name="exAxisList">
        /// the external axis units in RobotStudio system, entries can be null
        /// </param>
        /// <param name="cs">
        /// collision set. You can create it by using API CollisionSetAdd and CollisionPairAdd
        /// </param>
        public RobotCollisionDetector( Mechanism mech, RsMechanicalUnit[] exAxisList, CollisionSet cs )
        {
            if (mech.MechanismType != MechanismType.Robot) throw new ArgumentException( "RobotCollisionDetector requires a robot as argument!" );
            _robot = mech;
            if (exAxisList.Length > 0)
            {
                foreach (RsMechanicalUnit item in exAxisList)
                    if (item != null && item.Mechanism.MechanismType != MechanismType.ExternalAxis) throw new ArgumentException( "RobotCollisionDetector requires a externalAxis as argument!" );
            }
            _externalAxis = exAxisList;
            if (cs.ContainingProject == null) throw new ArgumentException( "RobotCollisionDetector requires a CollisionSet added into station!" );
            _cs = cs;
            CollisionDetector.ResetCollisions( _cs );
        }

        /// <summary>
        /// The collision set can be used to check
        /// </summary>
        public bool HasCollisionSet
        {
            get { return _cs.FirstGroup.Count > 0 && _cs.SecondGroup.Count > 0; }
        }

        /// <summary>
        /// Call this function to enable the auto check collision after move the robot around.
        /// </summary>
        public void StartAutoCheck()
        {
            CollisionDetector.AutoCheck = true;
        }

        /// <summary>
        /// Enables fast collision check (AABB overlaps, no actual collision check).
        /// When enabled, this provides much faster detection of candidate collisions. However, the actual state of (true/false) collisions has to be checked at a later stage.
        /// In a typical setup, you would enable FastCheck before doing a longer series of IRC5 communication events (such as planning a collision free path) with RobotController simulations up and running. At the end of this 
        /// period, you would do a final (accurate) collision check to verify the final result.
        /// </summary>
        public void StartFastCheck()
        {
            CollisionDetector.FastCheck = true;
        }

        /// <summary>
        /// Disables fast collision check.
        /// </summary>
        public void EndFastCheck()
        {
            CollisionDetector.FastCheck = false;
        }

        /// <summary>
        /// Call this function to disable auto checking.
        /// </summary>
        public void EndAutoCheck()
        {
            CollisionDetector.AutoCheck = false;
        }

        /// <summary>
        /// Move the robot to the joints and its external axis state
        /// </summary>
        /// <param name="robotjoints">
        /// robot joint values
        /// </param>
        /// <param name="exterjoints">
        /// external axis angles, its order of net satellites number.
        /// see RsRobCom.GetNoOfActiveTasks()
        /// </param>
        public void JumpTo( double[] robotjoints, double[] exterjoints )
        {
            RobotJustJumpTo( robotjoints );
            ExternalJustJumpTo( exterjoints );
            GraphicControl.UpdateAll();
        }

        /// <summary>
        /// Move the robot to the joints and its external axis state
        /// </summary>
        /// <param name="robotjoints">
        /// robot joint values
        /// </param>
        /// <param name="exterjoints">
        /// external axis angles, its order of net satellites number.
        /// see RsRobCom.GetNoOfActiveTasks()
        /// </param>
        public void JumpToWithNoPreview( double[] robotjoints, double[] exterjoints )
        {
            RobotJustJumpTo( robotjoints );
            ExternalJustJumpTo( exterjoints );
        }

        /// <summary>
        /// move the robot to joints
        /// </summary>
        /// <param name="joints"></param>
        private void RobotJustJumpTo( double[] joints )
        {
            double[] values = new double[] { joints[0], joints[1], joints[2], joints[3], joints[4], joints[5] };
            bool result = _robot.SetJointValues( values, false );
        }

        /// <summary>
        /// move external axis to joints
        /// </summary>
        /// <param name="joints"></param>
        private void ExternalJustJumpTo( double[] joints )
        {
            int logicalIndex;
            double[] tjoints;
            RsMechanicalUnit item = _externalAxis.Length > 0 ? _externalAxis[0] : null;
            if (item != null)
            {
                logicalIndex = item.GetLogicalAxis()[0] - 7;
                tjoints = item.Mechanism.GetJointValues();
                tjoints[0] = joints[logicalIndex] * System.Math.PI / 180.0;
                item.Mechanism.SetJointValues( tjoints, false );
            }
            item = _externalAxis.Length > 1 ? _externalAxis[1] : null;
            if (item != null)
            {
                tjoints = item.Mechanism.GetJointValues();
                int[] logicalIndexes = item.GetLogicalAxis();
                for (int i = 0; i < System.Math.Min( tjoints.Length, logicalIndexes.Length ); i++)
                {
                    logicalIndex = logicalIndexes[i] - 7;
                    tjoints[i] = joints[logicalIndex] / 1000.0;
                    item.Mechanism.SetJointValues( tjoints, false );
                }
            }
        }

        /// <summary>
        /// Check the collision of robot, support self check.
        /// the collision set, in pairs
        /// such as first collection { A, B, C }
        ///         second collection { D, E }
        /// the pair will be { (A,D),(A,E),(B,D),(B,E),(C,D),(C,E) } to check collision 
        /// </summary>
        /// <returns>
        /// If any check pair has collision, or the check fails, return true. Otherwise, false
        /// </returns>
        public bool Check()
        {
            try
            {
                foreach (GraphicComponent i in _cs.FirstGroup)
                {
                    foreach (GraphicComponent j in _cs.SecondGroup)
                    {
                        if (CollisionDetector.CheckCollision( i, j, SimulationGlobal.CollisionTolerance ) == CollisionType.Collision)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
                // A pair that cannot be checked may collide, so it counts as a collision.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Move the robot to the joints and its external axis state, and then check it.
        /// </summary>
        /// <param name="robotjoints">
        /// robot joint values
        /// </param>
        /// <param name="exterjoints">
        /// external axis angles, its order of net satellites number.
        /// see RsRobCom.GetNoOfActiveTasks()
        /// </param>
        /// <returns></returns>
        public bool JumpWithCheck( double[] robotjoints, double[] exterjoints )
        {
            if (_cs.FirstGroup.Count > 0 && _cs.SecondGroup.Count > 0)
            {
                JumpTo( robotjoints, exterjoints );
                return Check();
            }
            return false;
        }

        /// <summary>
        /// Move the robot to the joints and its external axis state without updating the view, 
        /// and then check it.
        /// </summary>
        /// <param name="robotjoints">
        /// robot joint values
        /// </param>
        /// <param name="exterjoints">
        /// external axis angles, its order of net satellites number.
        /// see RsRobCom.GetNoOfActiveTasks()
        /// </param>
        /// <returns></returns>
        public bool Check( double[] robotjoints, double[] exterjoints )
        {
            if (_cs.FirstGroup.Count > 0 && _cs.SecondGroup.Count > 0)
            {
                JumpToWithNoPreview( robotjoints, exterjoints );
                return Check();
            }
            return false;
        }

        /// <summary>
        /// Release the resource, reset the collisions of the set
        /// </summary>
        public void Dispose()
        {
            DRAVEVIO.Robotics.RobotStudio.Stations.CollisionDetector.ResetCollisions( _cs );
        }
    }
}
