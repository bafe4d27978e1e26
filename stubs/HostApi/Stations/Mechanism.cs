// Stand-in for the host's API (a mechanism: robot or external axis), written from the add-in's
// callers. A robot is built from modified (Craig) Denavit-Hartenberg parameters: joint i's frame is
// frame i-1 turned by Alpha about x, moved A along x, turned by the joint angle (plus ThetaOffset)
// about z and moved D along z. Lengths in metres, angles in radians.
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// Kind of mechanism.
    /// </summary>
    public enum MechanismType
    {
        Robot,
        ExternalAxis,
        SerialDevice
    }

    /// <summary>
    /// Kind of joint.
    /// </summary>
    public enum JointType
    {
        RotationalJoint,
        ExternalRotationalJoint,
        ExternalLinearJoint
    }

    /// <summary>
    /// Denavit-Hartenberg parameters of one joint (modified convention, see the file comment).
    /// </summary>
    public class DenavitHartenbergParameters
    {
        /// <summary>
        /// Link length along the previous x axis, metres.
        /// </summary>
        public double A { get; set; }

        /// <summary>
        /// Link twist about the previous x axis, radians.
        /// </summary>
        public double Alpha { get; set; }

        /// <summary>
        /// Offset along the joint's z axis, metres.
        /// </summary>
        public double D { get; set; }

        /// <summary>
        /// Joint angle at joint value 0, radians.
        /// </summary>
        public double ThetaOffset { get; set; }
    }

    /// <summary>
    /// A flange of a mechanism, where tools are mounted.
    /// </summary>
    public partial class Flange
    {
        private readonly Mechanism _mechanism;

        internal Flange(Mechanism mechanism, Matrix4 local)
        {
            _mechanism = mechanism;
            Local = local;
        }

        /// <summary>
        /// The flange relative to the last joint's frame.
        /// </summary>
        internal Matrix4 Local { get; private set; }

        /// <summary>
        /// The flange relative to the mechanism's base with all joints at 0.
        /// </summary>
        public Matrix4 Offset
        {
            get { return _mechanism.FlangeAt(new double[_mechanism.DHParameters.Count]); }
        }

        /// <summary>
        /// The flange in the world at the present joint values.
        /// </summary>
        public Matrix4 GlobalMatrix
        {
            get { return _mechanism.Transform.GlobalMatrix.Multiply(_mechanism.FlangeAt(_mechanism.GetJointValues())); }
        }
    }

    /// <summary>
    /// A robot or external axis: its joints, limits and flange.
    /// </summary>
    public partial class Mechanism : GraphicComponent
    {
        private readonly Transform _transform = new Transform();
        private readonly List<DenavitHartenbergParameters> _dh = new List<DenavitHartenbergParameters>();
        private readonly List<Flange> _flanges = new List<Flange>();
        private double[] _values = new double[0];
        private double[] _lower = new double[0];
        private double[] _upper = new double[0];
        private JointType[] _types = new JointType[0];

        /// <summary>
        /// Creates a mechanism from its joints; the flange sits at flangeLocal in the last joint's frame.
        /// </summary>
        public Mechanism(string name, MechanismType type, DenavitHartenbergParameters[] dh, JointType[] types,
            double[] lower, double[] upper, Matrix4 flangeLocal)
        {
            Name = name;
            MechanismType = type;
            _dh.AddRange(dh);
            _types = types;
            _lower = lower;
            _upper = upper;
            _values = new double[dh.Length];
            _flanges.Add(new Flange(this, flangeLocal));
        }

        /// <summary>
        /// The kind of mechanism.
        /// </summary>
        public MechanismType MechanismType { get; private set; }

        /// <summary>
        /// The base frame.
        /// </summary>
        public Transform Transform
        {
            get { return _transform; }
        }

        internal List<DenavitHartenbergParameters> DHParameters
        {
            get { return _dh; }
        }

        /// <summary>
        /// The Denavit-Hartenberg parameters, one set a joint.
        /// </summary>
        public DenavitHartenbergParameters[] GetDenavitHartenbergParameters()
        {
            return _dh.ToArray();
        }

        /// <summary>
        /// The kind of each joint.
        /// </summary>
        public JointType[] GetJointTypes()
        {
            return (JointType[])_types.Clone();
        }

        /// <summary>
        /// The joint limits.
        /// </summary>
        public void GetJointLimits(out double[] lower, out double[] upper)
        {
            lower = (double[])_lower.Clone();
            upper = (double[])_upper.Clone();
        }

        /// <summary>
        /// The present joint values.
        /// </summary>
        public double[] GetJointValues()
        {
            return (double[])_values.Clone();
        }

        /// <summary>
        /// The joint values of the home position: all zero.
        /// </summary>
        public double[] GetHomePosition()
        {
            return new double[_values.Length];
        }

        /// <summary>
        /// Moves the joints; false when a value passes its limits.
        /// </summary>
        public bool SetJointValues(double[] values, bool updateController)
        {
            for (int i = 0; i < _values.Length && i < values.Length; i++)
            {
                if (values[i] < _lower[i] - 1e-9 || values[i] > _upper[i] + 1e-9)
                {
                    return false;
                }
            }
            for (int i = 0; i < _values.Length && i < values.Length; i++)
            {
                _values[i] = values[i];
            }
            AddTrace();
            return true;
        }

        /// <summary>
        /// Moves the joints; false when a value passes its limits.
        /// </summary>
        public bool SetJointValues(double[] values, bool updateController, bool updateGraphics)
        {
            return SetJointValues(values, updateController);
        }

        /// <summary>
        /// The flanges.
        /// </summary>
        public Flange[] GetFlanges()
        {
            return _flanges.ToArray();
        }

        /// <summary>
        /// Joint i's frame relative to the base at the present joint values.
        /// </summary>
        public Matrix4 GetJointTransform(int index)
        {
            return JointFrameAt(_values, index);
        }

        /// <summary>
        /// Joint i's frame relative to the base for given joint values.
        /// </summary>
        internal Matrix4 JointFrameAt(double[] values, int index)
        {
            Matrix4 m = Matrix4.Identity;
            for (int i = 0; i <= index; i++)
            {
                DenavitHartenbergParameters p = _dh[i];
                bool linear = _types[i] == JointType.ExternalLinearJoint;
                double theta = p.ThetaOffset + (linear ? 0 : values[i]);
                double d = p.D + (linear ? values[i] : 0);
                m = m.Multiply(Link(p.Alpha, p.A, theta, d));
            }
            return m;
        }

        /// <summary>
        /// The flange relative to the base for given joint values.
        /// </summary>
        internal Matrix4 FlangeAt(double[] values)
        {
            return JointFrameAt(values, _dh.Count - 1).Multiply(_flanges[0].Local);
        }

        private static Matrix4 Link(double alpha, double a, double theta, double d)
        {
            double ca = System.Math.Cos(alpha), sa = System.Math.Sin(alpha);
            double ct = System.Math.Cos(theta), st = System.Math.Sin(theta);
            return new Matrix4(new Vector3(ct, st * ca, st * sa),
                new Vector3(-st, ct * ca, ct * sa),
                new Vector3(0, -sa, ca),
                new Vector3(a, -sa * d, ca * d));
        }
    }
}
