/*
 * Checks the motion code against the robot's own forward kinematics: a pose is made by setting
 * joint values, solved back through Kin's inverse kinematics, and compared with the joints or the
 * pose it came from. Each test starts from a freshly opened example station, because xUnit builds
 * a new instance per test. The same Kin serves most tests, and the tests needing another tool,
 * work object or joint limits build their own through NewKin. The rotary table and the
 * Interpolater tests use fixed frames and need no robot.
 */
using System;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using ExampleHost;
using Xunit;

namespace DRAVEVIO.Robotics.Tests
{
    /// <summary>
    /// The Motion part: inverse kinematics against the stand-in's forward kinematics, the rotary
    /// table and the move interpolation.
    /// </summary>
    public class MotionTests
    {
        /// <summary>
        /// Degrees-to-radians factor: 90 * D is PI / 2. Tests write joint values in degrees and
        /// multiply by D.
        /// </summary>
        private const double D = System.Math.PI / 180;
        private readonly RsTask _task;
        private readonly Mechanism _robot;
        private readonly Kin _kin;

        public MotionTests()
        {
            _task = ExampleStation.Open().ActiveTask;
            _robot = _task.Mechanism;
            _kin = NewKin(_robot, _task.ActiveTool, _task.ActiveWorkObject);
        }

        /// <summary>
        /// Builds a Kin in the same order each time: DH parameters from the mechanism, then tool
        /// and work object, and PrepareIKCalculation last, before any IK call is made on it.
        /// </summary>
        private static Kin NewKin(Mechanism robot, RsToolData tool, RsWorkObject wobj)
        {
            Kin kin = new Kin();
            kin.DefineRobotDH(robot);
            kin.SetTool(tool, robot);
            kin.SetWorkObject(wobj, robot);
            kin.PrepareIKCalculation();
            return kin;
        }

        /// <summary>
        /// The active tool's pose in the active work object with the robot at joints (degrees).
        /// </summary>
        private Matrix4 Pose(params double[] degrees)
        {
            // SetJointValues must report success, or the returned pose would belong to the
            // previous joints. The product inverse(work object) * tool expresses the tool frame in
            // work object coordinates, which is the frame the IK methods take.
            Assert.True(_robot.SetJointValues(degrees.Select(v => v * D).ToArray(), false));
            return _task.ActiveWorkObject.ObjectFrame.GlobalMatrix.Inverse().Multiply(_task.ActiveTool.Frame.GlobalMatrix);
        }

        /// <summary>
        /// Only the first six entries are compared, so extra entries (confdata at 6 and on) are
        /// ignored; expected values are degrees and are checked to 6 decimal places in radians.
        /// </summary>
        private static void AssertJoints(double[] expectedDegrees, double[] joints)
        {
            for (int i = 0; i < 6; i++)
            {
                Assert.Equal(expectedDegrees[i] * D, joints[i], 6);
            }
        }

        [Fact]
        public void PosesOfEachQuadrantSolveBackToTheirJointsAndConfdata()
        {
            // Each set holds six joint values in degrees, then four confdata values. The first
            // three of these equal floor(degrees / 90) of joints 1, 4 and 6: for the second set,
            // -30 gives -1, -120 gives -2 and 200 gives 2.
            double[][] sets =
            {
                new double[] { 20, 10, -20, 40, 50, 60, 0, 0, 0, 0 },
                new double[] { -30, 30, 10, -120, -40, 200, -1, -2, 2, 1 },
                new double[] { 135, -20, 30, 250, 70, -100, 1, 2, -2, 0 },
                new double[] { -150, 50, -60, -200, -80, -300, -2, -3, -4, 1 },
            };
            foreach (double[] s in sets)
            {
                double[] joints, close = null;
                string msg;
                // Only the three quadrant values go to the solver; the fourth confdata value is
                // checked afterwards, against what GetJointsClose2Prev writes.
                int[] cfg = { (int)s[6], (int)s[7], (int)s[8] };
                Assert.Equal(MotionErrorType.NoError, _kin.GetIKSolutionInConfig(Pose(s), cfg, out joints, out msg));
                AssertJoints(s, joints);
                // Passing the solution as both the new and the previous joints leaves the joints
                // as they are, so the call only appends the confdata checked on the next line.
                Assert.Equal(MotionErrorType.NoError, _kin.GetJointsClose2Prev(joints, joints, ref close, ref msg));
                Assert.Equal(s.Skip(6), close.Skip(6));
            }
        }

        [Fact]
        public void PoseWhoseNearestQuadrantSolutionBreaksALimitIsSolvedInsideTheLimits()
        {
            // The solver is asked for quadrant 0,0,0, so the answer need not equal these joints.
            // It is checked by running it forward again and comparing poses instead.
            Matrix4 pose = Pose(-8, -14, 51, 0, 53, -163);
            double[] joints;
            string msg;
            Assert.Equal(MotionErrorType.NoError, _kin.GetIKSolutionInConfig(pose, new int[3], out joints, out msg));
            Assert.True(Pose(joints.Select(j => j / D).ToArray()).AlmostEquals(pose));
        }

        [Fact]
        public void RobotHeldWorkObjectWithFixedToolSolvesBack()
        {
            // Tool fixed in the cell, at (1.2, 0.2, 0.8) and turned 90 degrees about y. The work
            // object is carried by the robot, and its user frame is parented to the flange through
            // a delegate, so it follows the joints at every read.
            RsToolData fixedTool = new RsToolData { Name = "Fixed", RobotHold = false };
            fixedTool.Frame.Matrix = new Matrix4(new Vector3(1.2, 0.2, 0.8), new Vector3(0, 90 * D, 0));
            RsWorkObject held = new RsWorkObject { Name = "Held", RobotHold = true };
            held.UserFrame.Matrix = new Matrix4(new Vector3(0, 0.05, 0.1));
            Flange flange = _robot.GetFlanges()[0];
            held.UserFrame.Parent = () => flange.GlobalMatrix;
            double[] s = { 10, 20, -10, 30, -60, 45 };
            _robot.SetJointValues(s.Select(v => v * D).ToArray(), false);
            // The target is captured at joints s before the Kin is built. Solving it later must
            // therefore lead back to s.
            Matrix4 target = held.ObjectFrame.GlobalMatrix.Inverse().Multiply(fixedTool.Frame.GlobalMatrix);

            Kin kin = NewKin(_robot, fixedTool, held);
            double[] joints;
            string msg;
            Assert.False(kin.RobotHoldTool);
            Assert.Equal(MotionErrorType.NoError, kin.GetIKSolutionInConfig(target, new[] { 0, 0, 0 }, out joints, out msg));
            AssertJoints(s, joints);
        }

        [Fact]
        public void CloseToPreviousTurnsWristJointsAndFlagsLargeChanges()
        {
            // Joint 6 is 170 degrees while the previous one was -170. Turning it by -360 to -190
            // keeps it 20 degrees from the previous value instead of 340. The confdata quadrant
            // then becomes floor(-190 / 90) = -3.
            double[] joints = { 0, 0, 0, 10 * D, 30 * D, 170 * D };
            double[] close = null;
            string msg = null;
            Assert.Equal(MotionErrorType.NoError, _kin.GetJointsClose2Prev(joints, new[] { 0, 0, 0, 0, 30 * D, -170 * D }, ref close, ref msg));
            Assert.Equal(-190 * D, close[5], 9);
            Assert.Equal(-3, close[8]);

            // Joint 4 jumps from 120 to 10 degrees here, a 110 degree change, and the call reports
            // it instead of returning NoError.
            Assert.Equal(MotionErrorType.LargeJointChange, _kin.GetJointsClose2Prev(joints, new[] { 0, 0, 0, 120 * D, 30 * D, 170 * D }, ref close, ref msg));
        }

        [Fact]
        public void ReachLimitsAndSingularityGiveTheirErrors()
        {
            double[] joints;
            string msg = null;
            // A frame 4 away from the work object origin, which the solver and the wrist-centre
            // check both reject; a pose made from real joints passes the same check.
            Matrix4 far = new Matrix4(new Vector3(4, 0, 0.5));
            Assert.Equal(MotionErrorType.OutsideReach, _kin.GetIKSolutionInConfig(far, new int[3], out joints, out msg));
            Assert.False(_kin.ReachabilityToWristCenterPos(far, ref msg));
            Assert.True(_kin.ReachabilityToWristCenterPos(Pose(0, 0, 0, 0, 30, 0), ref msg));

            double[] lower, upper;
            _robot.GetJointLimits(out lower, out upper);
            // Copies the robot with joint 5 limited to plus or minus 20 degrees. The flange is
            // passed relative to the last joint's transform, so the copy keeps the same tool
            // mount.
            lower[4] = -20 * D;
            upper[4] = 20 * D;
            Mechanism narrow = new Mechanism("narrow", MechanismType.Robot, _robot.GetDenavitHartenbergParameters(), _robot.GetJointTypes(),
                lower, upper, _robot.GetJointTransform(5).Inverse().Multiply(_robot.GetFlanges()[0].GlobalMatrix));
            Kin kin = NewKin(narrow, _task.ActiveTool, _task.ActiveWorkObject);
            // Pose still moves the original robot, so it can reach joint 5 = 50 degrees; the
            // narrow copy must refuse that solution as out of range.
            Assert.Equal(MotionErrorType.OutOfRange, kin.GetIKSolutionInConfig(Pose(0, 10, 0, 0, 50, 0), new int[3], out joints, out msg));

            // Joint 5 at 0 puts the axes of joints 4 and 6 in line, so the solver reports a
            // singularity.
            Assert.Equal(MotionErrorType.Singularity, _kin.GetIKSolutionInConfig(Pose(10, 20, 10, 0, 0, 30), new int[3], out joints, out msg));
        }

        [Fact]
        public void RotaryTableTurnsTargetsAndBack()
        {
            Matrix4 tableBase = new Matrix4(new Vector3(1500, -500, 300), new Vector3(0, 0, 30 * D));
            Matrix4 target = new Matrix4(new Vector3(200, 100, 50), new Vector3(180 * D, 0, 20 * D));
            Matrix4 world = Matrix4.Identity, back = Matrix4.Identity;
            double angle = 0;

            // With the Fixed strategy the table angle is the one given (25 degrees); reversing
            // with that angle must give back the target.
            RotaryTableInterpolater fixedTable = new RotaryTableInterpolater(tableBase, 0, -180, 180, EnumStrategyType.Fixed);
            Assert.True(fixedTable.Interpolate(25, target, ref world, ref angle));
            Assert.Equal(25, angle, 9);
            Assert.True(fixedTable.ReverseInterpolate(world, ref back, angle));
            Assert.True(back.AlmostEquals(target));

            RotaryTableInterpolater position = new RotaryTableInterpolater(tableBase, 0, -180, 180, EnumStrategyType.Position);
            Assert.True(position.Interpolate(0, target, ref world, ref angle));
            Vector3 toRobot = -tableBase.Translation, toTarget = world.Translation - tableBase.Translation;
            // With the Position strategy the table turns the target onto the line from the table
            // base towards the world origin. The signed angle between the two directions in the xy
            // plane, from atan2(cross z, dot), must then be 0.
            Assert.Equal(0, System.Math.Atan2(toRobot.Cross(toTarget).z, toRobot.x * toTarget.x + toRobot.y * toTarget.y), 9);
            Assert.True(position.ReverseInterpolate(world, ref back, angle));
            Assert.True(back.AlmostEquals(target));
        }

        [Fact]
        public void LinearStepsKeepTheLimitsAndEndOnTheEndFrame()
        {
            // The move is 0.15 long (sqrt(0.01 + 0.01 + 0.0025)) and turns 1.0 rad. At 0.02 per
            // step, position needs 8 steps but orientation needs 50, so orientation sets the
            // count: 50 steps give 51 frames, ends included.
            Matrix4 from = new Matrix4(new Vector3(0.5, 0, 0.5), new Vector3(0, 0, 0));
            Matrix4 to = new Matrix4(new Vector3(0.6, 0.1, 0.45), new Vector3(0, 0, 1.0));
            Interpolater steps = new Interpolater(from, to, 0.02, 0.02);

            Assert.Equal(51, steps.Count);
            Assert.True(steps[0].AlmostEquals(from));
            Assert.True(steps[steps.Count - 1].AlmostEquals(to));
            AssertSteps(steps, 0.02, 0.02);
        }

        [Fact]
        public void CircleStepsLieOnTheCircleThroughTheThreeFrames()
        {
            // The three points lie on a circle about (0.8, 0, 0.3) with radius 0.2, at z = 0.3.
            // The half circle is about 0.63 long, so at 0.01 per step it needs far more steps than
            // the 0.3 rad turn at 0.02.
            Matrix4 from = new Matrix4(new Vector3(1, 0, 0.3));
            Matrix4 via = new Matrix4(new Vector3(0.8, 0.2, 0.3), new Vector3(0, 0, 0.3));
            Matrix4 to = new Matrix4(new Vector3(0.6, 0, 0.3), new Vector3(0, 0, 0.6));
            Interpolater steps = new Interpolater(from, via, to, 0.01, 0.02);

            Assert.True(steps[steps.Count - 1].AlmostEquals(to));
            // 0.006 is a little over half of a 0.01 step, so some step must land within half a
            // step of the via point.
            Assert.Contains(steps, m => (m.Translation - via.Translation).Length() < 0.006);
            foreach (Matrix4 m in steps)
            {
                Assert.Equal(0.2, (m.Translation - new Vector3(0.8, 0, 0.3)).Length(), 9);
                Assert.Equal(0.3, m.Translation.z, 9);
            }
            AssertSteps(steps, 0.01, 0.02);

            Assert.Equal(MotionErrorType.NoError, Kin.CheckMoveCircle(from, via, to));
            // A via point at the circle's centre lies on the straight line through the start and
            // end, so no circle is defined and the check fails.
            Assert.Equal(MotionErrorType.CircleWObjectNotConfirmed, Kin.CheckMoveCircle(from, new Matrix4(new Vector3(0.8, 0, 0.3)), to));
        }

        /// <summary>
        /// For each pair of neighbouring frames, the distance moved and the turn angle 2 * acos(q1)
        /// of the relative rotation must stay within the limits. Min(1, ...) keeps Acos in its
        /// domain when rounding pushes q1 just over 1. The 1e-9 term allows for rounding.
        /// </summary>
        private static void AssertSteps(Interpolater steps, double maxPos, double maxOri)
        {
            for (int k = 1; k < steps.Count; k++)
            {
                Assert.True((steps[k].Translation - steps[k - 1].Translation).Length() <= maxPos + 1e-9);
                Matrix4 turn = Matrix4.RelativeMatrix(steps[k - 1], steps[k]);
                Assert.True(2 * System.Math.Acos(System.Math.Min(1, turn.Quaternion.q1)) <= maxOri + 1e-9);
            }
        }
    }
}
