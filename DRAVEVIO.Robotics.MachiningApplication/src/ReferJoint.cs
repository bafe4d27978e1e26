/*
 * Holds one reference robot pose and renders it as text or as a flat array. The pose is a frame
 * matrix, a name, six robot joint values, external axis values, joint types and four configuration
 * integers. The default constructor fills fixed-size arrays and an all-zero matrix, while the full
 * constructor keeps the arrays it is given. Display and ToArray read the arrays as they are, so
 * they rely on the sizes those constructors set up.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Linq; 

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public class ReferJoint
    {
        private Matrix4 _pos;
        private double[] _joints;

        public Matrix4 Pos
        {
            get { return _pos; }
            set { _pos = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public double[] Joints
        {
            get { return _joints; }
            set { _joints = value; }
        }
        /// <summary>
        /// Types is left null by the default constructor; the full constructor and Clone store the
        /// array they are given.
        /// </summary>
        public JointType[] Types;
        public int[] Confdata;
        string _name = "";
        public ReferJoint()
        {
            // Pos starts from the shared MatrixWithZeros rather than from identity.
            Pos = MatrixWithZeros;
            Name = "";
            Joints = new double[6];
            // Every external axis starts at 9000000000.0, a value Display prints as it is instead
            // of converting it.
            ExternalJoints = new double[] { 9000000000.0, 9000000000.0, 9000000000.0, 9000000000.0, 9000000000.0, 9000000000.0 };
            Confdata = new int[4];
        }

        public ReferJoint(Matrix4 mat, string name, double[] joints, double[] exJoints,
            JointType[] types, int[] Confdata)
        {
            Pos = mat;
            Name = name;
            Joints = joints;
            ExternalJoints = exJoints;
            Types = types;
            // The parameter Confdata shadows the field, so "this." is needed to assign the field.
            this.Confdata = Confdata;
        }

        private double[] _externalJoints;

        public double[] ExternalJoints
        {
            get { return _externalJoints; }
            set { _externalJoints = value; }
        }
        public string Display()
        {
            // Display expects at least six joints, six external values and four Confdata entries.
            // Robot joints are multiplied by 180/π, so 1.5708 prints as 90.00.
            string joint = string.Format(
                " Joint: [{0:N2}, {1:N2}, {2:N2}, {3:N2}, {4:N2}, {5:N2}]",
                Joints[0] / System.Math.PI * 180.0,
                Joints[1] / System.Math.PI * 180.0,
                Joints[2] / System.Math.PI * 180.0,
                Joints[3] / System.Math.PI * 180.0,
                Joints[4] / System.Math.PI * 180.0,
                Joints[5] / System.Math.PI * 180.0);
            // An external value equal to 9000000000.0 is passed through unchanged; any other value
            // is converted like the robot joints.
            double exj0 = ExternalJoints[0] == 9000000000.0 ? 9000000000.0 : ExternalJoints[0] / System.Math.PI * 180.0;
            double exj1 = ExternalJoints[1] == 9000000000.0 ? 9000000000.0 : ExternalJoints[1] / System.Math.PI * 180.0;
            double exj2 = ExternalJoints[2] == 9000000000.0 ? 9000000000.0 : ExternalJoints[2] / System.Math.PI * 180.0;
            double exj3 = ExternalJoints[3] == 9000000000.0 ? 9000000000.0 : ExternalJoints[3] / System.Math.PI * 180.0;
            double exj4 = ExternalJoints[4] == 9000000000.0 ? 9000000000.0 : ExternalJoints[4] / System.Math.PI * 180.0;
            double exj5 = ExternalJoints[5] == 9000000000.0 ? 9000000000.0 : ExternalJoints[5] / System.Math.PI * 180.0;
            string ex = string.Format(
                " ExAxis: [{0:N2}, {1:N2}, {2:N2}, {3:N2}, {4:N2}, {5:N2}]", exj0, exj1, exj2, exj3, exj4, exj5);
            string cfg = string.Format("ConfData: [{0}, {1}, {2}, {3}]", Confdata[0], Confdata[1], Confdata[2], Confdata[3]);
            return joint + "\r\n" + ex + "\r\n" + cfg;
        }

        public override string ToString()
        {
            return Name;
        }

        public ReferJoint Clone()
        {
            // The Joints and ExternalJoints arrays are copied, but the Types and Confdata arrays
            // are shared with the clone, so changing their elements on one also changes the other.
            return new ReferJoint(Pos, Name, (double[])Joints.Clone(), (double[])ExternalJoints.Clone(), Types, Confdata);
        }

        public double[] ToArray()
        {
            // Robot joints come first, then external axes; with the default constructor this
            // yields 12 values.
            return Joints.Concat(ExternalJoints).ToArray();
        }

        /// <summary>
        /// Static field read by the default constructor for Pos; all four of its vectors are zero.
        /// </summary>
        public static Matrix4 MatrixWithZeros = new Matrix4(new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0));
    }
}
