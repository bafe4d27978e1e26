using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Motion
{
    /// <summary>
    /// Inverse kinematics of a six-axis robot with a spherical wrist, from the modified
    /// Denavit-Hartenberg parameters, joint limits and flange of the host's Mechanism. Poses are the
    /// tool centre point in the work object, in metres; joints are radians. A configuration is
    /// RAPID confdata: cf1, cf4 and cf6 are the quadrants of joints 1, 4 and 6 (floor of the angle
    /// over 90 degrees); cfx adds 4 when the wrist centre is behind axis 1, 2 when it is behind the
    /// lower arm and 1 when joint 5 is negative.
    /// </summary>
    public class Kin
    {
        /// <summary>
        /// Joint value that marks a missing solution.
        /// </summary>
        private const double NoSolution = -9E9;

        /// <summary>
        /// A wrist whose |sin(joint 5)| is below this is singular.
        /// </summary>
        private const double SingularSine = 1e-3;

        /// <summary>
        /// A larger turn of joint 4 or 6 between targets is a large joint change (100 degrees).
        /// </summary>
        private const double LargeChange = 100 * System.Math.PI / 180;

        private readonly List<string> _robotTypes = new List<string>();
        private DenavitHartenbergParameters[] _dh;
        private double[] _lower;
        private double[] _upper;
        private Matrix4 _flangeInLink6 = Matrix4.Identity;
        private Matrix4 _tool = Matrix4.Identity;
        private Matrix4 _wobj = Matrix4.Identity;
        private bool _robotHoldTool = true;
        private Matrix4 _left = Matrix4.Identity;
        private Matrix4 _right = Matrix4.Identity;
        private double[] _prevJoints = new double[6];

        /// <summary>
        /// One solution: joint values (radians) and whether the pose is singular there.
        /// </summary>
        private class Solution
        {
            public double[] Joints;
            public bool Singular;
        }

        /// <summary>
        /// The names of the robots defined.
        /// </summary>
        public List<string> RobotTypes
        {
            get { return _robotTypes; }
        }

        /// <summary>
        /// Whether the robot holds the tool; if not, it holds the work object and targets are
        /// solved against the fixed tool.
        /// </summary>
        public bool RobotHoldTool
        {
            get { return _robotHoldTool; }
        }

        /// <summary>
        /// Reads the robot: its DH parameters, joint limits and flange. Throws when the robot is not
        /// a six-axis arm with parallel axes 2 and 3 and a spherical wrist.
        /// </summary>
        public void DefineRobotDH(Mechanism robot)
        {
            DenavitHartenbergParameters[] dh = robot.GetDenavitHartenbergParameters();
            if (dh.Length != 6 || System.Math.Abs(System.Math.Sin(dh[1].Alpha)) < 1e-6 || !Near(System.Math.Cos(dh[2].Alpha), 1)
                || dh[2].A == 0 || !Near(System.Math.Abs(System.Math.Sin(dh[4].Alpha)), 1) || !Near(System.Math.Abs(System.Math.Sin(dh[5].Alpha)), 1)
                || !Near(dh[4].A, 0) || !Near(dh[5].A, 0) || !Near(dh[4].D, 0))
            {
                throw new NotSupportedException("Robot " + robot.Name + " is not a six-axis arm with a spherical wrist.");
            }
            _dh = dh;
            robot.GetJointLimits(out _lower, out _upper);
            _flangeInLink6 = LinkFrame(new double[6], 6).Inverse().Multiply(robot.GetFlanges()[0].Offset);
            _robotTypes.Clear();
            _robotTypes.Add(robot.Name);
        }

        /// <summary>
        /// Sets the tool: held by the robot (its frame on the flange) or fixed in the world.
        /// </summary>
        public void SetTool(RsToolData tool, Mechanism robot)
        {
            _robotHoldTool = tool == null || tool.RobotHold;
            _tool = tool == null ? Matrix4.Identity
                : _robotHoldTool ? tool.Frame.Matrix
                : robot.Transform.GlobalMatrix.Inverse().Multiply(tool.Frame.GlobalMatrix);
        }

        /// <summary>
        /// Sets the work object the targets are given in: fixed in the world, or held by the robot
        /// (its user and object frames on the flange).
        /// </summary>
        public void SetWorkObject(RsWorkObject wobj, Mechanism robot)
        {
            Matrix4 world = robot.Transform.GlobalMatrix.Inverse();
            _wobj = wobj == null ? world
                : wobj.RobotHold ? wobj.UserFrame.Matrix.Multiply(wobj.ObjectFrame.Matrix)
                : world.Multiply(wobj.ObjectFrame.GlobalMatrix);
        }

        /// <summary>
        /// Joins the tool and work object: the flange in the robot base is then
        /// left * target * right (robot-held tool) or left * target^-1 * right (fixed tool).
        /// </summary>
        public void PrepareIKCalculation()
        {
            _left = _robotHoldTool ? _wobj : _tool;
            _right = _robotHoldTool ? _tool.Inverse() : _wobj.Inverse();
        }

        /// <summary>
        /// Solves a pose in the given configuration (cf1, cf4, cf6; a missing value leaves that
        /// joint free): of the solutions, one within the limits, then the one whose joints 1, 4
        /// and 6 lie nearest those quadrants, then nearest the previous joints: the caller's array
        /// last handed to GetJointsClose2Prev, which the callers update in place to the joints of
        /// the target they solved last (at first the home position).
        /// </summary>
        public MotionErrorType GetIKSolutionInConfig(Matrix4 pose, int[] cfg, out double[] joints, out string msg)
        {
            msg = string.Empty;
            joints = Enumerable.Repeat(NoSolution, 6).ToArray();
            Solution best = null;
            double[] bestKey = null;
            foreach (Solution s in Solve(FlangeOf(pose)))
            {
                double cost = 0;
                for (int i = 0; i < 6; i++)
                {
                    int c = i == 0 ? 0 : i == 3 ? 1 : i == 5 ? 2 : -1;
                    bool given = c >= 0 && cfg != null && c < cfg.Length;
                    double centre = given ? (cfg[c] + 0.5) * System.Math.PI / 2 : 0;
                    s.Joints[i] = Variant(i, s.Joints[i], centre);
                    if (given)
                    {
                        cost += System.Math.Max(0, System.Math.Abs(s.Joints[i] - centre) - System.Math.PI / 4);
                    }
                }
                double[] key = { WithinLimits(s.Joints) ? 0 : 1, System.Math.Round(cost, 6), s.Joints.Select((j, i) => (j - _prevJoints[i]) * (j - _prevJoints[i])).Sum() };
                if (bestKey == null || Compare(key, bestKey) < 0)
                {
                    best = s;
                    bestKey = key;
                }
            }
            if (best == null)
            {
                msg = "The target is out of reach.";
                return MotionErrorType.OutsideReach;
            }
            joints = best.Joints;
            if (best.Singular)
            {
                msg = "The target is at a singularity.";
                return MotionErrorType.Singularity;
            }
            if (!WithinLimits(joints))
            {
                msg = "The target's joint values exceed the joint limits.";
                return MotionErrorType.OutOfRange;
            }
            return MotionErrorType.NoError;
        }

        /// <summary>
        /// Turns each joint by whole turns to the value nearest the previous joints, within the
        /// limits. close: the 6 joints, then cf1, cf4, cf6 and cfx. LargeJointChange when joint 4
        /// or 6 still turns by more than 100 degrees.
        /// </summary>
        public MotionErrorType GetJointsClose2Prev(double[] joints, double[] prevJoints, ref double[] close, ref string msg)
        {
            double[] prev = _prevJoints = prevJoints ?? new double[6];
            close = new double[10];
            for (int i = 0; i < 6; i++)
            {
                close[i] = Variant(i, joints[i], prev[i]);
            }
            int[] config = Config(close);
            for (int i = 0; i < 4; i++)
            {
                close[6 + i] = config[i];
            }
            if (!WithinLimits(close))
            {
                msg = "The target's joint values exceed the joint limits.";
                return MotionErrorType.OutOfRange;
            }
            if (System.Math.Abs(close[3] - prev[3]) > LargeChange || System.Math.Abs(close[5] - prev[5]) > LargeChange)
            {
                msg = "Joint 4 or 6 turns by more than 100 degrees.";
                return MotionErrorType.LargeJointChange;
            }
            return MotionErrorType.NoError;
        }

        /// <summary>
        /// All solutions of a pose, within the limits first and then nearest the home position;
        /// each row holds 6 joints and the 4 configuration values. Rows without a solution hold
        /// -9E9. With checkLimits, solutions past the limits are left out.
        /// </summary>
        public MotionErrorType GetAllIKSolutions(Matrix4 pose, ref double[][] solutions, ref string msg, bool checkLimits)
        {
            List<Solution> all = Solve(FlangeOf(pose));
            foreach (Solution s in all)
            {
                for (int i = 0; i < 6; i++)
                {
                    s.Joints[i] = Variant(i, s.Joints[i], 0);
                }
            }
            List<double[]> found = all.Where(s => !checkLimits || WithinLimits(s.Joints))
                .OrderBy(s => WithinLimits(s.Joints) ? 0 : 1).ThenBy(s => s.Joints.Sum(j => j * j))
                .Select(s => s.Joints).ToList();
            if (solutions == null)
            {
                solutions = new double[8][];
            }
            for (int r = 0; r < solutions.Length; r++)
            {
                double[] row = Enumerable.Repeat(NoSolution, 10).ToArray();
                if (r < found.Count)
                {
                    Array.Copy(found[r], row, 6);
                    int[] config = Config(found[r]);
                    for (int i = 0; i < 4; i++)
                    {
                        row[6 + i] = config[i];
                    }
                }
                solutions[r] = row;
            }
            msg = found.Count > 0 ? string.Empty : "The target is out of reach.";
            return found.Count > 0 ? MotionErrorType.NoError : MotionErrorType.OutsideReach;
        }

        /// <summary>
        /// Whether the arm (joints 1 to 3) can bring the wrist centre to the pose's.
        /// </summary>
        public bool ReachabilityToWristCenterPos(Matrix4 pose, ref string msg)
        {
            bool reach = Solve(FlangeOf(pose)).Count > 0;
            msg = reach ? string.Empty : "The wrist centre is out of reach.";
            return reach;
        }

        /// <summary>
        /// CircleWObjectNotConfirmed when the three points of a circular move do not fix a circle
        /// (two coincide or all lie on one line), else NoError.
        /// </summary>
        public static MotionErrorType CheckMoveCircle(Matrix4 start, Matrix4 via, Matrix4 end)
        {
            Vector3 ab = via.Translation - start.Translation, ac = end.Translation - start.Translation;
            double scale = System.Math.Max(ab.Length(), ac.Length());
            if (scale < 1e-9 || ab.Length() < 1e-6 * scale || ac.Length() < 1e-6 * scale || (end.Translation - via.Translation).Length() < 1e-6 * scale
                || ab.Cross(ac).Length() < 1e-6 * ab.Length() * ac.Length())
            {
                return MotionErrorType.CircleWObjectNotConfirmed;
            }
            return MotionErrorType.NoError;
        }

        private Matrix4 FlangeOf(Matrix4 pose)
        {
            return _left.Multiply(_robotHoldTool ? pose : pose.Inverse()).Multiply(_right);
        }

        /// <summary>
        /// Up to eight solutions for a flange pose in the robot base; none when out of reach or
        /// the pose is not a number.
        /// </summary>
        private List<Solution> Solve(Matrix4 flange)
        {
            List<Solution> list = new List<Solution>();
            Matrix4 t6 = flange.Multiply(_flangeInLink6.Inverse());
            Vector3 wc = t6.Translation - t6.GetAxisVector(Axis.Z) * _dh[5].D;
            Vector3 p = Link(_dh[0].Alpha, _dh[0].A, 0, 0).Inverse().MultiplyPoint(wc);

            // Axes 2 and 3 are parallel: the wrist centre's offset along them fixes joint 1.
            double sa1 = System.Math.Sin(_dh[1].Alpha), ca1 = System.Math.Cos(_dh[1].Alpha);
            double wx = _dh[3].A, wy = -System.Math.Sin(_dh[3].Alpha) * _dh[3].D, wz = _dh[2].D + System.Math.Cos(_dh[3].Alpha) * _dh[3].D;
            double e = (_dh[1].D + wz - ca1 * (p.z - _dh[0].D)) / sa1;
            double rho = System.Math.Sqrt(p.x * p.x + p.y * p.y);
            if (flange.IsNaN || rho < System.Math.Abs(e) - 1e-12)
            {
                return list;
            }
            bool shoulder = rho < 1e-6;
            double psi = System.Math.Atan2(p.y, p.x);
            double asin = shoulder ? 0 : System.Math.Asin(Clamp(e / rho));
            double a2 = _dh[2].A, r = System.Math.Sqrt(wx * wx + wy * wy), phi = System.Math.Atan2(wy, wx);
            foreach (double th1 in new[] { psi + asin, psi + System.Math.PI - asin })
            {
                double c1 = System.Math.Cos(th1), s1 = System.Math.Sin(th1);
                double p1y = -s1 * p.x + c1 * p.y, p1z = p.z - _dh[0].D;
                double qx = c1 * p.x + s1 * p.y - _dh[1].A, qy = ca1 * p1y + sa1 * p1z;

                // The distance from axis 2 fixes joint 3 (elbow up or down).
                double k = (qx * qx + qy * qy - a2 * a2 - r * r) / (2 * a2);
                if (System.Math.Abs(k) > r * (1 + 1e-12))
                {
                    continue;
                }
                double gamma = System.Math.Acos(Clamp(k / r));
                foreach (double th3 in new[] { gamma - phi, -gamma - phi })
                {
                    double vx = a2 + System.Math.Cos(th3) * wx - System.Math.Sin(th3) * wy;
                    double vy = System.Math.Sin(th3) * wx + System.Math.Cos(th3) * wy;
                    double th2 = System.Math.Atan2(qy, qx) - System.Math.Atan2(vy, vx);
                    double[] th = { th1, th2, th3, 0, 0, 0 };

                    // The wrist: a = Rz(th4) Rx(alpha4) Rz(th5) Rx(alpha5) Rz(th6).
                    Matrix4 arm = LinkFrame(th, 3, true).Multiply(Link(_dh[3].Alpha, 0, 0, 0));
                    Matrix4 a = arm.Inverse().Multiply(t6);
                    double sa4 = System.Math.Sin(_dh[4].Alpha), sa5 = System.Math.Sin(_dh[5].Alpha);
                    double th5 = System.Math.Acos(Clamp(-a.z.z / (sa4 * sa5)));
                    foreach (double sign in new[] { 1.0, -1.0 })
                    {
                        th[4] = sign * th5;
                        double s5 = System.Math.Sin(th[4]) * sa5;
                        th[3] = System.Math.Abs(s5) < 1e-12 ? 0 : System.Math.Atan2(a.z.y / s5, a.z.x / s5);
                        Matrix4 b = Link(0, 0, th[3], 0).Multiply(Link(_dh[4].Alpha, 0, th[4], 0)).Multiply(Link(_dh[5].Alpha, 0, 0, 0)).Inverse().Multiply(a);
                        th[5] = System.Math.Atan2(b.x.y, b.x.x);
                        double[] joints = new double[6];
                        for (int i = 0; i < 6; i++)
                        {
                            joints[i] = System.Math.IEEERemainder(th[i] - _dh[i].ThetaOffset, 2 * System.Math.PI);
                        }
                        list.Add(new Solution { Joints = joints, Singular = shoulder || System.Math.Abs(System.Math.Sin(th[4])) < SingularSine });
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// cf1, cf4, cf6 and cfx of a joint set.
        /// </summary>
        private int[] Config(double[] joints)
        {
            double wx = _dh[3].A, wy = -System.Math.Sin(_dh[3].Alpha) * _dh[3].D;
            double th2 = joints[1] + _dh[1].ThetaOffset, th3 = joints[2] + _dh[2].ThetaOffset;
            double vx = _dh[2].A + System.Math.Cos(th3) * wx - System.Math.Sin(th3) * wy;
            double vy = System.Math.Sin(th3) * wx + System.Math.Cos(th3) * wy;
            bool behindAxis1 = _dh[1].A + System.Math.Cos(th2) * vx - System.Math.Sin(th2) * vy < 0;
            int cfx = (behindAxis1 ? 4 : 0) + (vy < 0 ? 2 : 0) + (joints[4] < 0 ? 1 : 0);
            return new[] { Quadrant(joints[0]), Quadrant(joints[3]), Quadrant(joints[5]), cfx };
        }

        private static int Quadrant(double angle)
        {
            return (int)System.Math.Floor(angle / (System.Math.PI / 2));
        }

        /// <summary>
        /// Joint i's value turned by whole turns to lie nearest target, preferring values within
        /// the limits.
        /// </summary>
        private double Variant(int i, double value, double target)
        {
            double best = value;
            bool bestInside = false;
            for (int k = -2; k <= 2; k++)
            {
                double v = value + k * 2 * System.Math.PI;
                bool inside = v >= _lower[i] - 1e-9 && v <= _upper[i] + 1e-9;
                if ((inside && !bestInside) || (inside == bestInside && System.Math.Abs(v - target) < System.Math.Abs(best - target)))
                {
                    best = v;
                    bestInside = inside;
                }
            }
            return best;
        }

        private bool WithinLimits(double[] joints)
        {
            for (int i = 0; i < 6; i++)
            {
                if (joints[i] < _lower[i] - 1e-9 || joints[i] > _upper[i] + 1e-9)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The frame of the first count links; values are joint values, or DH angles when isTheta.
        /// </summary>
        private Matrix4 LinkFrame(double[] values, int count, bool isTheta = false)
        {
            Matrix4 m = Matrix4.Identity;
            for (int i = 0; i < count; i++)
            {
                DenavitHartenbergParameters p = _dh[i];
                m = m.Multiply(Link(p.Alpha, p.A, values[i] + (isTheta ? 0 : p.ThetaOffset), p.D));
            }
            return m;
        }

        /// <summary>
        /// One modified DH link: Rx(alpha), then a along x, Rz(theta), then d along z.
        /// </summary>
        private static Matrix4 Link(double alpha, double a, double theta, double d)
        {
            double ca = System.Math.Cos(alpha), sa = System.Math.Sin(alpha);
            double ct = System.Math.Cos(theta), st = System.Math.Sin(theta);
            return new Matrix4(new Vector3(ct, st * ca, st * sa), new Vector3(-st, ct * ca, ct * sa),
                new Vector3(0, -sa, ca), new Vector3(a, -sa * d, ca * d));
        }

        private static int Compare(double[] a, double[] b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return a[i] < b[i] ? -1 : 1;
                }
            }
            return 0;
        }

        private static double Clamp(double v)
        {
            return System.Math.Max(-1, System.Math.Min(1, v));
        }

        private static bool Near(double a, double b)
        {
            return System.Math.Abs(a - b) < 1e-6;
        }
    }
}
