/*
 * Computes a tool pose matrix for 4- and 5-axis machines from a position and A/B/C angles given in
 * degrees. A static factory builds a Kin5AxisData description, and the private constructor
 * validates it and keeps it in _kinData. ForwardKin converts the angles to radians, picks the axis
 * 4 and axis 5 values by each axis's name and direction, then dispatches on the machine type to
 * one builder per configuration. Each builder composes rotation matrices from GetAxisMatrix and
 * adds translation according to TCPMode, the axis center offsets and the pivot distance. The
 * public properties change those values in place after construction.
 */
using System;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class Kin5AxisCNCM
    {
        #region Public Static API
        // Singleton Instance
        public static Kin5AxisCNCM shared5AxisCNCM = null;
        #endregion

        #region Public API
        /// <summary>
        /// Only the components of direction named by Axis4 and Axis5 are used. For example, with
        /// Axis4 named B and Axis5 named C, direction (10, 30, 45) gives axis4 = 30° and axis5 =
        /// 45°, both in radians, and x is ignored.
        /// </summary>
        public Matrix4 ForwardKin(Vector3 position, Vector3 direction)
        {
            double axis4, axis5;
            Vector3 rot = new Vector3(Globals.DegToRad(direction.x),
                Globals.DegToRad(direction.y), Globals.DegToRad(direction.z));

            // The builders and GetAxisMatrix expect radians, so the mapping runs on the converted
            // vector.
            MapABCtoAxis45(rot, out axis4, out axis5);

            // The 4-axis cases pass only axis4, so the axis5 value is dropped. A Type of Unknown
            // can pass Validate, because its branch has no type check, and then reaches the throw
            // here.
            switch (_kinData.Type)
            { 
                case MachineType._5_Axis_Dual_Head:
                    return ForwardKinHeadHead(position, axis4, axis5);
                case MachineType._5_Axis_Dual_Table:
                    return ForwardKinTableTable(position, axis4, axis5);
                case MachineType._5_Axis_Head_Table:
                    return ForwardKinHeadTable(position, axis4, axis5);
                case MachineType._4_Axis_Head:
                    return ForwardKin4Head(position, axis4);
                case MachineType._4_Axis_Table:
                    return ForwardKin4Table(position, axis4);
                default:
                    throw new Exception("Unknown Machine Type");
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// An axis named None yields 0. For example, a reversed axis named A with direction.x = 0.5
        /// gives -0.5.
        /// </summary>
        private void MapABCtoAxis45(Vector3 direction, out double axis4, out double axis5)
        {
            switch (_kinData.Axis4.axis_name)
            {
                case RotoaryAxisName.A:
                    axis4 = direction.x;
                    break;
                case RotoaryAxisName.B:
                    axis4 = direction.y;
                    break;
                case RotoaryAxisName.C:
                    axis4 = direction.z;
                    break;
                default:
                    axis4 = 0;
                    break;
            }

            switch (_kinData.Axis5.axis_name)
            {
                case RotoaryAxisName.A:
                    axis5 = direction.x;
                    break;
                case RotoaryAxisName.B:
                    axis5 = direction.y;
                    break;
                case RotoaryAxisName.C:
                    axis5 = direction.z;
                    break;
                default:
                    axis5 = 0;
                    break;
            }

            // The sign flips run after both selections, so they apply to whichever component was
            // chosen.
            if (_kinData.Axis4.axis_rotation == AxisRotation.Reverse) axis4 = -axis4;
            if (_kinData.Axis5.axis_rotation == AxisRotation.Reverse) axis5 = -axis5;
        }

        /// <summary>
        /// For XY, ZX and YZ, value goes into a single Euler component: XY sets the Z angle, ZX the
        /// Y angle and YZ the X angle. The axis vector is read only for OTHER.
        /// </summary>
        private Matrix4 GetAxisMatrix(double value, RotoaryAxisPlane plane, Vector3 axis)
        {
            Vector3 euler;
            euler = new Vector3(0, 0, 0);
            Matrix4 m = new Matrix4(Vector3.ZeroVector);
            switch (plane)
            {
                case RotoaryAxisPlane.XY:
                    euler.z = value;
                    break;
                case RotoaryAxisPlane.ZX:
                    euler.y = value;
                    break;
                case RotoaryAxisPlane.YZ:
                    euler.x = value;
                    break;
                // OTHER
                default:
                    // The early return stops the EulerXYZ assignment below from replacing the
                    // rotation about the arbitrary axis.
                    m.Rotate(axis, value);
                    return m;
            }

            m.EulerXYZ = euler;
            return m;
        }

        /// <summary>
        /// Both rotations sit on the head, so R4 is the left (outer) factor and R5 the inner one.
        /// </summary>
        private Matrix4 ForwardKinHeadHead(Vector3 position, double axis4, double axis5)
        {
            Matrix4 T0 = new Matrix4(Vector3.ZeroVector);
            Matrix4 R4;
            Matrix4 R5;

            R4 = GetAxisMatrix(axis4, _kinData.Axis4.axis_plane, _kinData.Axis4.axis_vector);

            R5 = GetAxisMatrix(axis5, _kinData.Axis5.axis_plane, _kinData.Axis5.axis_vector);

            T0 = R4 * R5;

            if (_kinData.TCPMode)
            {
                // In TCP mode the position becomes the translation as given, with no offsets or
                // pivot.
                T0.Translation = position;
            }
            else
            {
                Vector3 axis4_offset;
                axis4_offset = new Vector3(0, 0, 0);
                // The multiply is skipped when the offset is zero, since the rotated result would
                // also be zero.
                if (_kinData.Axis4.axis_center_offset != Vector3.ZeroVector)
                {
                    axis4_offset = R4.MultiplyVector(_kinData.Axis4.axis_center_offset);
                }

                // The axis 4 offset is subtracted after rotation by R4, and the axis 5 offset is
                // subtracted unrotated.
                T0.Translation = position - axis4_offset - _kinData.Axis5.axis_center_offset;
                // Multiplying on the right applies the -pivot_distance shift along the already
                // rotated Z. With pivot_distance 100, the shift is 100 units back along the tool
                // axis.
                T0 *= new Matrix4(new Vector3(0, 0, -_kinData.pivot_distance));
            }

            return T0;
        }

        private Matrix4 ForwardKinTableTable(Vector3 position, double axis4, double axis5)
        {
            Matrix4 T0 = new Matrix4(Vector3.ZeroVector);
            Matrix4 R4;
            Matrix4 R5;

            // For a pure rotation, inverting the matrix built from -axis4 gives the same rotation
            // as +axis4. The product R5⁻¹·R4⁻¹ puts axis 5 outermost, the reverse of the head-head
            // order.
            R4 = GetAxisMatrix(-axis4, _kinData.Axis4.axis_plane, _kinData.Axis4.axis_vector);
            R5 = GetAxisMatrix(-axis5, _kinData.Axis5.axis_plane, _kinData.Axis5.axis_vector);
            T0 = R5.Inverse() * R4.Inverse();

            if (_kinData.TCPMode)
            {
                T0.Translation = position;
            }
            else
            {
                Vector3 axis5_offset;
                axis5_offset = new Vector3(0, 0, 0);
                if (_kinData.Axis5.axis_center_offset != Vector3.ZeroVector)
                {
                    // The axis 5 offset is turned by the axis 4 rotation R4 before it is
                    // subtracted.
                    axis5_offset = R4.MultiplyVector(_kinData.Axis5.axis_center_offset);
                }

                // The matrix is built from the negated difference and then inverted. For example,
                // position (10, 0, 50), axis 4 offset (0, 0, 20) and a zero axis 5 offset pass
                // -(10, 0, 30).
                Matrix4 m1 = new Matrix4(-(position - _kinData.Axis4.axis_center_offset - axis5_offset));
                T0 *= m1.Inverse(); 
                T0 *= new Matrix4(new Vector3(0, 0, -_kinData.pivot_distance));
            }

            return T0;
        }

        /// <summary>
        /// Axis 4 is on the head, so R4 uses the plain angle and sits on the right. Axis 5 is on
        /// the table, so it uses the negated, inverted form on the left.
        /// </summary>
        private Matrix4 ForwardKinHeadTable(Vector3 position, double axis4, double axis5)
        {
            Matrix4 T0 = new Matrix4(Vector3.ZeroVector);
            Matrix4 R4;
            Matrix4 R5;
            R4 = GetAxisMatrix(axis4, _kinData.Axis4.axis_plane, _kinData.Axis4.axis_vector);
            R5 = GetAxisMatrix(-axis5, _kinData.Axis5.axis_plane, _kinData.Axis5.axis_vector);

            if (_kinData.TCPMode)
            {
                T0 = R5.Inverse() * R4;
                T0.Translation = position;
            }
            else
            {
                Matrix4 m = new Matrix4(-(position - _kinData.Axis4.axis_center_offset - _kinData.Axis5.axis_center_offset));
                // The translation sits between the table rotation and the head rotation. Neither
                // center offset is rotated in this configuration.
                T0 = R5.Inverse() * m.Inverse() * R4;
                
                // pivot offset
                T0 *= new Matrix4(new Vector3(0, 0, -_kinData.pivot_distance));
            }

            return T0;
        }

        /// <summary>
        /// Uses a single head rotation. Outside TCP mode the translation is applied on the left of
        /// R, then the pivot shift on the right.
        /// </summary>
        private Matrix4 ForwardKin4Head(Vector3 position, double axisH)
        {
            Matrix4 T0 = new Matrix4(Vector3.ZeroVector);
            Matrix4 R;
            R = GetAxisMatrix(axisH, _kinData.Axis4.axis_plane, _kinData.Axis4.axis_vector);

            if (_kinData.TCPMode)
            {
                T0 = R;
                T0.Translation = position;
            }
            else
            {
                Matrix4 m = new Matrix4(-(position - _kinData.Axis4.axis_center_offset));

                T0 = m.Inverse() * R;

                // pivot offset
                T0 *= new Matrix4(new Vector3(0, 0, -_kinData.pivot_distance));
            }

            return T0;
        }

        /// <summary>
        /// Uses a single table rotation with the negated, inverted form. Unlike ForwardKin4Head,
        /// the translation here is multiplied on the right of the rotation.
        /// </summary>
        private Matrix4 ForwardKin4Table(Vector3 position, double axisT)
        {
            Matrix4 T0 = new Matrix4(Vector3.ZeroVector);
            Matrix4 R;
            R = GetAxisMatrix(-axisT, _kinData.Axis4.axis_plane, _kinData.Axis4.axis_vector);

            if (_kinData.TCPMode)
            {
                T0 = R.Inverse();
                T0.Translation = position;
            }
            else
            {
                Matrix4 m = new Matrix4(-(position - _kinData.Axis4.axis_center_offset));

                T0 = R.Inverse() * m.Inverse();

                // pivot offset
                T0 *= new Matrix4(new Vector3(0, 0, -_kinData.pivot_distance));
            }

            return T0;
        }
        #endregion

        #region Public Static API
        /// <summary>
        /// The machine type sets each axis as Head, Table or None. Unknown falls to the default and
        /// gets Head/Head. For 4-axis types, axis 5 is still built from the axis5 arguments but
        /// typed None. The resulting data starts with TCPMode false and pivot_distance 0.
        /// </summary>
        public static Kin5AxisData CreateKin5AxisData(MachineType machineType,
            RotoaryAxisName axis4Name, Vector3 axis4Vec, Vector3 axis4Off, AxisRotation axis4Rotation,
            RotoaryAxisName axis5Name, Vector3 axis5Vec, Vector3 axis5Off, AxisRotation axis5Rotation)
        {
            RotoaryAxisType a4type;
            RotoaryAxisType a5type;

            switch (machineType)
            { 
                case MachineType._5_Axis_Dual_Head:
                    a4type = RotoaryAxisType.Head;
                    a5type = RotoaryAxisType.Head;
                    break;
                case MachineType._5_Axis_Dual_Table:
                    a4type = RotoaryAxisType.Table;
                    a5type = RotoaryAxisType.Table;
                    break;
                case MachineType._5_Axis_Head_Table:
                    a4type = RotoaryAxisType.Head;
                    a5type = RotoaryAxisType.Table;
                    break;
                case MachineType._4_Axis_Head:
                    a4type = RotoaryAxisType.Head;
                    a5type = RotoaryAxisType.None;
                    break;
                case MachineType._4_Axis_Table:
                    a4type = RotoaryAxisType.Table;
                    a5type = RotoaryAxisType.None;
                    break;
                default:
                    a4type = RotoaryAxisType.Head;
                    a5type = RotoaryAxisType.Head;
                    break;
            }

            RotaryAxis a4 = new RotaryAxis(a4type, axis4Name, axis4Vec, axis4Off, axis4Rotation);
            RotaryAxis a5 = new RotaryAxis(a5type, axis5Name, axis5Vec, axis5Off, axis5Rotation);
            return new Kin5AxisData(machineType, a4, a5);
        }

        /// <summary>
        /// Any machine type other than the two 4-axis ones returns a default struct. That struct
        /// has Type Unknown and two axes named None, so Validate fails on the equal names and
        /// passing it to CreateKin5AxisCNCM throws.
        /// </summary>
        public static Kin5AxisData CreateKin5AxisDataFor4Axis(MachineType machineType,
            RotoaryAxisName axis4Name, Vector3 axis4Vec, Vector3 axis4Off, AxisRotation axis4Rotation)
        {
            if (machineType != MachineType._4_Axis_Head && machineType != MachineType._4_Axis_Table)
            {
                return new Kin5AxisData();
            }

            RotoaryAxisType type;
            if (machineType == MachineType._4_Axis_Head)
                type = RotoaryAxisType.Head;
            else
                type = RotoaryAxisType.Table;

            RotaryAxis a4 = new RotaryAxis(type, axis4Name, axis4Vec, axis4Off, axis4Rotation);
            // A default RotaryAxis has axis_type None, which is what Validate requires for axis 5
            // on 4-axis types.
            return new Kin5AxisData(machineType, a4, new RotaryAxis());
        }

        /// <summary>
        /// Derives each axis vector from its plane through the helper and uses zero center offsets.
        /// </summary>
        public static Kin5AxisCNCM CreateKin5AxisCNCM(MachineType machineType,
            RotoaryAxisName axis4Name, RotoaryAxisPlane axis4Plane, AxisRotation axis4Rotation,
            RotoaryAxisName axis5Name, RotoaryAxisPlane axis5Plane, AxisRotation axis5Rotation)
        {
            return CreateKin5AxisCNCM(machineType,
                axis4Name, Kin5AxisHelper.GetVectorFromPlane(axis4Plane), Vector3.ZeroVector, axis4Rotation,
                axis5Name, Kin5AxisHelper.GetVectorFromPlane(axis5Plane), Vector3.ZeroVector, axis5Rotation);
        }

        /// <summary>
        /// The constructor validates the built data and throws if the axis names or planes
        /// conflict.
        /// </summary>
        public static Kin5AxisCNCM CreateKin5AxisCNCM(MachineType machineType,
            RotoaryAxisName axis4Name, Vector3 axis4Vec, Vector3 axis4Off, AxisRotation axis4Rotation,
            RotoaryAxisName axis5Name, Vector3 axis5Vec, Vector3 axis5Off, AxisRotation axis5Rotation)
        {
            Kin5AxisData data = CreateKin5AxisData(machineType, axis4Name, axis4Vec, axis4Off, axis4Rotation,
                axis5Name, axis5Vec, axis5Off, axis5Rotation);
            return new Kin5AxisCNCM(data);
        }

        /// <summary>
        /// The caller's data is validated the same way, so a mismatched type and axis pairing
        /// throws here.
        /// </summary>
        public static Kin5AxisCNCM CreateKin5AxisCNCM(Kin5AxisData data)
        {
            return new Kin5AxisCNCM(data);
        }
        #endregion

        #region Private Structure
        /// <summary>
        /// Reverse negates the chosen angle in MapABCtoAxis45.
        /// </summary>
        public enum AxisRotation
        {
            Standard = 0,
            Reverse
        }

        public enum MachineType
        {
            Unknown,
            _5_Axis_Dual_Head,
            _5_Axis_Dual_Table,
            _5_Axis_Head_Table,
            _4_Axis_Head,
            _4_Axis_Table
        }

        public enum RotoaryAxisType
        {
            None,
            Head,
            Table
        }

        public enum RotoaryAxisName
        {
            None,
            A,
            B,
            C
        }

        /// <summary>
        /// OTHER makes GetAxisMatrix rotate about axis_vector instead of a fixed Euler component.
        /// </summary>
        public enum RotoaryAxisPlane
        {
            XY,
            ZX,
            YZ,
            OTHER
        }

        public struct RotaryAxis
        {
            /// <summary>
            /// C# requires every field of the struct to be assigned before the AxisPlane setter is
            /// called. The setter then replaces axis_vector with the vector for the plane.
            /// </summary>
            public RotaryAxis(RotoaryAxisType axis_type, RotoaryAxisName name, RotoaryAxisPlane plane, AxisRotation rotation)
            {
                this.axis_type = axis_type;
                axis_name = name;
                axis_plane = plane;
                axis_rotation = rotation;

                // some default values
                axis_center_offset = new Vector3();
                axis_zero_position = 0;
                axis_vector = new Vector3();
                AxisPlane = plane;
            }

            /// <summary>
            /// The plane set to OTHER is overwritten by the plane the helper derives from the
            /// vector. The vector itself is kept as given.
            /// </summary>
            public RotaryAxis(RotoaryAxisType axis_type, RotoaryAxisName name, Vector3 vector, Vector3 offset, AxisRotation rotation)
            {
                this.axis_type = axis_type;
                axis_name = name;
                axis_plane = RotoaryAxisPlane.OTHER;
                axis_rotation = rotation;
                axis_center_offset = offset;
                axis_zero_position = 0;
                axis_vector = vector;

                axis_plane = Kin5AxisHelper.GetPlaneFromVector(vector);
            }

            /// <summary>
            /// Writing through this setter keeps axis_vector matched to the plane. Writing the
            /// axis_plane field directly does not.
            /// </summary>
            public RotoaryAxisPlane AxisPlane
            {
                get
                {
                    return axis_plane;
                }
                set
                {
                    axis_plane = value;
                    axis_vector = Kin5AxisHelper.GetVectorFromPlane(axis_plane);
                }
            }

            public RotoaryAxisType axis_type;
            public RotoaryAxisName axis_name;
            public RotoaryAxisPlane axis_plane;
            public Vector3 axis_center_offset;
            public AxisRotation axis_rotation;
            public double axis_zero_position;
            public Vector3 axis_vector;
        }

        public struct Kin5AxisData
        {
            public Kin5AxisData(MachineType type, RotaryAxis axis4, RotaryAxis axis5)
            {
                Type = type;
                Axis4 = axis4;
                Axis5 = axis5;
                TCPMode = false;
                pivot_distance = 0;
                tool_length = 0;
            }
            /// <summary>
            /// 4-axis types check only the axis types. Every other type, Unknown included, needs
            /// distinct axis names and distinct planes, except when both planes are OTHER, and then
            /// the head/table pairing must match the type. For example, Dual_Head with both axes
            /// named A returns false.
            /// </summary>
            public bool Validate()
            {
                if (Type == MachineType._4_Axis_Head ||
                    Type == MachineType._4_Axis_Table)
                {
                    if (Type == MachineType._4_Axis_Head &&
                        (Axis4.axis_type != RotoaryAxisType.Head ||
                        Axis5.axis_type != RotoaryAxisType.None))
                    {
                        return false;
                    }
                    else if (Type == MachineType._4_Axis_Table &&
                        (Axis4.axis_type != RotoaryAxisType.Table ||
                        Axis5.axis_type != RotoaryAxisType.None))
                    {
                        return false;
                    }
                }
                else
                {
                    if (Axis4.axis_name == Axis5.axis_name) return false;
                    // Two OTHER planes are allowed because OTHER alone does not fix a direction.
                    if (Axis4.axis_plane == Axis5.axis_plane && Axis4.axis_plane != RotoaryAxisPlane.OTHER) return false;

                    if (Type == MachineType._5_Axis_Dual_Head &&
                        (Axis4.axis_type != RotoaryAxisType.Head ||
                        Axis5.axis_type != RotoaryAxisType.Head))
                    {
                        return false;
                    }
                    else if (Type == MachineType._5_Axis_Dual_Table &&
                        (Axis4.axis_type != RotoaryAxisType.Table ||
                        Axis5.axis_type != RotoaryAxisType.Table))
                    {
                        return false;
                    }
                    else if (Type == MachineType._5_Axis_Head_Table &&
                        (Axis4.axis_type != RotoaryAxisType.Head ||
                        Axis5.axis_type != RotoaryAxisType.Table))
                    {
                        return false;
                    }
                }
                return true;
            }

            public MachineType Type;
            public bool TCPMode;
            public RotaryAxis Axis4;
            public RotaryAxis Axis5;
            public double pivot_distance;
            public double tool_length;
        }
        #endregion

        #region Private Member
        /// <summary>
        /// Held by value. The properties below write into this field directly, so changes made
        /// after construction are not validated again.
        /// </summary>
        private Kin5AxisData _kinData;

        private Kin5AxisCNCM(Kin5AxisData data)
        {
            // Rejects data that fails Validate before any state is stored.
            if (!data.Validate()) throw new Exception("Invalide Kin5AxisData");
            _kinData = data;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Switches every builder between setting the position directly and applying the offsets
        /// and pivot shift.
        /// </summary>
        public bool TCPMode
        {
            set
            {
                _kinData.TCPMode = value;
            }
            get
            {
                return _kinData.TCPMode;
            }
        }
        /// <summary>
        /// Maps to pivot_distance, which the builders apply as a -Z shift only when TCPMode is off.
        /// </summary>
        public double PivotLength
        {
            set
            {
                _kinData.pivot_distance = value;
            }
            get
            {
                return _kinData.pivot_distance;
            }
        }

        public Vector3 OffsetOfAxis4
        {
            set
            {
                // Because _kinData is a field and not a property, this assignment changes the
                // nested struct in place.
                _kinData.Axis4.axis_center_offset = value;
            }
            get
            {
                return _kinData.Axis4.axis_center_offset;
            }
        }
        public Vector3 OffsetOfAxis5
        {
            set
            {
                _kinData.Axis5.axis_center_offset = value;
            }
            get
            {
                return _kinData.Axis5.axis_center_offset;
            }
        }
        #endregion
    }
}
