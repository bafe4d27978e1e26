/*
 * Holds one robot target: its pose in the base work object frame (MatInWobj0), its pose in the
 * active work object frame and Mat, along with solved joints, configuration, error state and
 * external-axis values. Serialization goes through protobuf-net with the constructor skipped, so
 * the three poses are packed into Buf before writing and rebuilt after reading. Fields without a
 * ProtoMember, such as Instruction, TrackFrame, TranslationForTrack, Collision and OperationIndex,
 * come back as defaults. The Update methods set one pose frame, derive the other, then pass the
 * target to a new TargetConfiguration, which is prepared with the settings before CalculateTarget
 * is called.
 */
using System.Diagnostics;
using System.Windows;
using System.Runtime.CompilerServices;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Motion;
using ProtoBuf;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Store all the info for a RobotTarget,  RobotsolvedTarget, etc
    /// </summary>
    [ProtoBuf.ProtoContract(SkipConstructor = true)]
    public class RobotTarget
    {
        /// <summary>
        /// Index of the TargetInfo this target was built from; -1 is the value set by the private
        /// constructor and by Clone.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int TargetInfoIndex;
        /// <summary>
        /// Not serialized directly; the three pose matrices travel only through Buf.
        /// </summary>
        public Matrix4 MatInWobj0;
        public Matrix4 MatInActiveWobj;
        public Matrix4 Mat;
        public Matrix4 TrackFrame;
        public Vector3 TranslationForTrack;

        public RobotInstructionNode Instruction;

        [ProtoMember(2, IsRequired = true)]
        public MotionErrorType ErrorType;
        /// <summary>
        /// Four configuration entries; ConfigData, Equals and Clone all rely on this length.
        /// </summary>
        [ProtoMember(3)]
        public short[] Config;
        /// <summary>
        /// Six joint values; Equals requires exactly six, and deserialization copies them into
        /// SimJoints when those are missing.
        /// </summary>
        [ProtoMember(4)]
        public float[] Joints;
        [ProtoMemberAttribute(5)]
        public bool JointTarget;

        /// <summary>
        /// Eighteen doubles, filled only just before serialization and read back just after it, so
        /// between those points they do not follow changes to the matrices.
        /// </summary>
        [ProtoMemberAttribute(6, IsRequired = true)]
        private double[] Buf { get; set; }
        /// <summary>
        /// ExAxisValues for the Active Rotary Table
        /// </summary>
        [ProtoMember(7)]
        public double[] ExAxisValues { get; set; }

        public bool Collision { get; set; }

        public int OperationIndex { get; set; }

        [ProtoMemberAttribute(8)]
        public string TargetName { get; set; }

        [ProtoMemberAttribute(9)]
        public float[] SimJoints;

        /// <summary>
        /// Marks an external axis as having no value; every constructor fills all six ExAxisValues
        /// with it before copying in any real values.
        /// </summary>
        public const double INVALID_EXAXIS_VALUE = 9e9D;

        // a flag to consider large joint change between two targets as unreachable
        public static bool ConsiderLargeJointChangeAsUnreachability = false;

        #region Helper
        [ProtoBuf.ProtoBeforeSerialization]
        public void ProtoBeforeSerialization()
        {
            // Layout in six-value blocks of translation then ZYX Euler angles: entries 0 to 5 hold
            // MatInWobj0, 6 to 11 hold MatInActiveWobj and 12 to 17 hold Mat. Only translation and
            // rotation are stored, and ProtoAfterDeserialization must read the same offsets.
            Buf = new double[6 * 3];
            Vector3 pos = MatInWobj0.Translation;
            Vector3 euler = MatInWobj0.EulerZYX;
            for (int i = 0; i < 3; i++) Buf[i] = pos[i];
            for (int i = 0; i < 3; i++) Buf[i + 3] = euler[i];

            pos = MatInActiveWobj.Translation;
            euler = MatInActiveWobj.EulerZYX;
            for (int i = 0; i < 3; i++) Buf[i + 6] = pos[i];
            for (int i = 0; i < 3; i++) Buf[i + 9] = euler[i];

            pos = Mat.Translation;
            euler = Mat.EulerZYX;
            for (int i = 0; i < 3; i++) Buf[i + 12] = pos[i];
            for (int i = 0; i < 3; i++) Buf[i + 15] = euler[i];
        }

        [ProtoBuf.ProtoAfterDeserialization]
        public void ProtoAfterDeserialization()
        {
            // Rebuilds each matrix from its translation and Euler triple, at the offsets written
            // by ProtoBeforeSerialization.
            MatInWobj0 = new Matrix4(new Vector3(Buf[0], Buf[1], Buf[2]), new Vector3(Buf[3], Buf[4], Buf[5]));
            MatInActiveWobj = new Matrix4(new Vector3(Buf[6], Buf[7], Buf[8]), new Vector3(Buf[9], Buf[10], Buf[11]));
            Mat = new Matrix4(new Vector3(Buf[12], Buf[13], Buf[14]), new Vector3(Buf[15], Buf[16], Buf[17]));

            // temp support: the save RobotTarget might not have proper SimJoints
            if (SimJoints == null)
            {
                // When the stored data carried no SimJoints, they are filled from the first six
                // Joints, so code that indexes six simulated joints keeps working.
                SimJoints = new float[6];
                for (int i = 0; i < SimJoints.Length; i++)
                    SimJoints[i] = Joints[i];
            }
        }
        private RobotTarget()
        {
            TargetInfoIndex = -1;
            MatInWobj0 = new Matrix4();
            Mat = new Matrix4();
            MatInActiveWobj = new Matrix4();
            Config = new short[4];
            Joints = new float[6];
            SimJoints = new float[6];
            this.JointTarget = false;
            // All six external axes start at INVALID_EXAXIS_VALUE, so an unset axis can be told
            // apart from one set to zero.
            ExAxisValues = new double[6] { INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE };
        }

        public RobotTarget(Matrix4 matInActive, Matrix4 matInWobj0, double angleExAxis, int targetInfoIndex)
        {
            this.TargetInfoIndex = targetInfoIndex;
            this.MatInActiveWobj = matInActive;
            this.MatInWobj0 = matInWobj0;
            Config = new short[4];
            Joints = new float[6];
            SimJoints = new float[6];
            this.JointTarget = false;
            ExAxisValues = new double[6] { INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE };
        }
        /// <summary>
        /// exAxisValues must have at least six entries. They are copied element by element, so
        /// later changes to the caller's array do not reach this target.
        /// </summary>
        public RobotTarget(Matrix4 matInActive, Matrix4 matInWobj0, Matrix4 mat, double[] exAxisValues, int targetInfoIndex)
        {
            this.TargetInfoIndex = targetInfoIndex;
            this.MatInActiveWobj = matInActive;
            this.MatInWobj0 = matInWobj0;
            this.Mat = mat;
            Config = new short[4];
            Joints = new float[6];
            SimJoints = new float[6];
            this.JointTarget = false;
            ExAxisValues = new double[6] { INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE, INVALID_EXAXIS_VALUE };
            for (int i = 0; i < ExAxisValues.Length; i++)
            {
                ExAxisValues[i] = exAxisValues[i];
            }
        }
        /// <summary>
        /// Builds the target from a TargetInfo's three poses and its external-axis values.
        /// </summary>
        public RobotTarget(TargetInfo targetInfo, int targetInfoIndex)
            : this(targetInfo.MatInActiveWobj, targetInfo.MatInWobj0, targetInfo.Mat, targetInfo.ExAxisValues, targetInfoIndex)
        {
        }
        #endregion
        #region Interface
        /// <summary>
        /// returns MatInWobj0 translated by the track translation
        /// </summary>
        public Matrix4 MatInRobotFrame
        {
            get
            {
                // TranslationForTrack is not serialized, so after deserialization this applies its
                // default value until it is set again.
                Matrix4 mat = MatInWobj0;
                mat.Translate(TranslationForTrack);
                return mat;
            }
        }

        public bool IsSolved
        {
            get
            {
                // With the flag off, a JointTooLarge target still counts as solved; with it on, it
                // does not.
                if (ConsiderLargeJointChangeAsUnreachability)
                {
                    return ErrorType != MotionErrorType.Unreachable
                        && ErrorType != MotionErrorType.Singularity
                        && ErrorType != MotionErrorType.Joint6TooLarge
                        && ErrorType != MotionErrorType.JointTooLarge;
                }
                else
                {
                    return ErrorType != MotionErrorType.Unreachable && ErrorType != MotionErrorType.Singularity && ErrorType != MotionErrorType.Joint6TooLarge;
                }
            }
        }
        public bool HasError
        {
            get
            {
                // True for any error type other than NoError, or for a collision. A target can
                // therefore be solved yet still have an error, for example JointTooLarge with the
                // static flag off, or NoError with a collision.
                return ErrorType != MotionErrorType.NoError || Collision;
            }
        }
        public string ConfigData
        {
            get
            {
                // Formats the four entries, so Config {0,-1,0,1} gives "[0,-1,0,1]".
                return "[" + Config[0] + "," + Config[1] + "," + Config[2] + "," + Config[3] + "]";
            }
        }

        public void GetDataFromTargetInfo(TargetInfo t)
        {
        }
        public void UpdateMatInActiveWobj(Matrix4 matInWobj0, PathConvertSettings settings)
        {
            this.MatInWobj0 = matInWobj0;
            // Without a rotary table, the angle stays INVALID_EXAXIS_VALUE and is passed on as it
            // is.
            double angle = INVALID_EXAXIS_VALUE;
            if (settings._robotConfigSettings.RotaryTable != null)
            {
                // Subtracting 7 turns the logical axis number into an array slot: logical axis 7
                // reads ExAxisValues[0] and axis 8 reads ExAxisValues[1]. Only the first logical
                // axis of the table is used.
                angle = ExAxisValues[settings._robotConfigSettings.RotaryTable.GetLogicalAxis()[0] - 7]; // 7 is the first rotarytable axis in logical
            }
            this.MatInActiveWobj = TargetConfigCalculater.CalcTargetInActiveWobj(MatInWobj0, angle, settings);
        }
        public void UpdateFrMatInWobj0(Matrix4 matInWobj0, PathConvertSettings settings)
        {
            // Both pose frames are brought up to date before the configuration calculation
            // receives this target.
            UpdateMatInActiveWobj(matInWobj0, settings);
            TargetConfiguration targetConfiguration = new TargetConfiguration();
            targetConfiguration.PrepareCalculation(settings);
            targetConfiguration.CalculateTarget(this);
        }
        /// <summary>
        /// Same sequence as the overload above, but CalculateTarget is also given the previous
        /// target.
        /// </summary>
        public void UpdateFrMatInWobj0(Matrix4 matInWobj0, PathConvertSettings settings, RobotTarget prevTarget)
        {
            UpdateMatInActiveWobj(matInWobj0, settings);
            TargetConfiguration targetConfiguration = new TargetConfiguration();
            targetConfiguration.PrepareCalculation(settings);
            targetConfiguration.CalculateTarget(this, prevTarget);
        }
        public void UpdateFrMatInActWobj(Matrix4 matInActWobj, PathConvertSettings settings)
        {
            this.MatInActiveWobj = matInActWobj;
            // When the robot holds the work object, the active-work-object pose is used unchanged
            // as the Wobj0 pose.
            if (settings._robotConfigSettings.WorkObject.RobotHold)
            {
                this.MatInWobj0 = MatInActiveWobj;
            }
            else
            {
                Matrix4 worldInObjMat = settings._robotConfigSettings.WorkObject.ObjectFrame.GlobalMatrix;
                Matrix4 worldInWobj0 = settings._robotConfigSettings.Wobj0.ObjectFrame.GlobalMatrix;
                TargetInfoHelper.MatM2MM(ref worldInObjMat);
                TargetInfoHelper.MatM2MM(ref worldInWobj0);
                // Maps the pose from the active work object into world coordinates, then into
                // Wobj0 through the inverse of Wobj0's global matrix, giving Wobj0⁻¹ · Obj · P.
                this.MatInWobj0 = worldInWobj0.Inverse() * (worldInObjMat * MatInActiveWobj);
            }
            TargetConfiguration targetConfiguration = new TargetConfiguration();
            targetConfiguration.PrepareCalculation(settings);
            targetConfiguration.CalculateTarget(this);
        }
        public double[] DoubleJoints()
        {
            // Returns null when Joints is null, otherwise a copy of the same length widened to
            // double.
            double[] ret = null;
            if (Joints != null)
            {
                ret = new double[Joints.Length];
                for (int i = 0; i < ret.Length; i++)
                {
                    ret[i] = Joints[i];
                }
            }
            return ret;
        }

        /// <summary>
        /// This is an overload rather than an override of object.Equals, so collections using
        /// default equality do not call it. It compares the index, the error type, Mat and
        /// MatInWobj0 within AlmostEquals tolerance, and Config and Joints exactly.
        /// MatInActiveWobj, ExAxisValues, SimJoints, Collision and TargetName are not compared.
        /// </summary>
        public bool Equals(RobotTarget rt)
        {
            bool ret = false;
            if (rt == null) return ret;
            // The do/while(false) runs once and lets each failed check leave by break with ret
            // still false.
            do
            {
                if (this.TargetInfoIndex != rt.TargetInfoIndex) break;
                if (this.ErrorType != rt.ErrorType) break;
                if (!this.Mat.AlmostEquals(rt.Mat)) break;
                if (!this.MatInWobj0.AlmostEquals(rt.MatInWobj0)) break;
                // A Config that is not exactly four entries long makes the targets unequal even to
                // an identical copy; Joints likewise must have exactly six.
                if (this.Config.Length != 4 || this.Config.Length != rt.Config.Length) break;
                bool config = true;
                for (int i = 0; i < Config.Length; i++)
                {
                    if (this.Config[i] != rt.Config[i])
                    {
                        config = false;
                        break;
                    }
                }
                if (!config) break;
                if (this.Joints.Length != 6 || this.Joints.Length != rt.Joints.Length) break;
                config = true;
                for (int i = 0; i < this.Joints.Length; i++)
                {
                    if (this.Joints[i] != rt.Joints[i])
                    {
                        config = false;
                        break;
                    }
                }
                if (!config) break;
                if (this.JointTarget != rt.JointTarget) break;
                ret = true;
            } while (false);


            return ret;
        }

        public RobotTarget Clone()
        {
            // The clone gets TargetInfoIndex -1, so Equals against its source is false unless the
            // source also has -1. Arrays are copied element by element, while OperationIndex and
            // TrackFrame are not copied and keep their defaults.
            RobotTarget ret = new RobotTarget(this.MatInActiveWobj, this.MatInWobj0, this.Mat, this.ExAxisValues, -1);
            ret.ErrorType = this.ErrorType;
            for (int i = 0; i < this.Config.Length; i++)
                ret.Config[i] = this.Config[i];
            for (int i = 0; i < this.Joints.Length; i++)
                ret.Joints[i] = this.Joints[i];
            for (int i = 0; i < this.SimJoints.Length; i++)
                ret.SimJoints[i] = this.SimJoints[i];
            ret.JointTarget = this.JointTarget;
            ret.TranslationForTrack = this.TranslationForTrack;
            ret.Collision = this.Collision;
            ret.Instruction = this.Instruction;
            ret.TargetName = this.TargetName;
            return ret;
        }
        #endregion
    }
}
