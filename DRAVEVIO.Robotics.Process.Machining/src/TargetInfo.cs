/*
 * Holds one target as several frames, a motion type, a feed rate, user-defined entries and extra
 * axis values. Protobuf stores only Type, Federate, the entry lists and a 15-double buffer built
 * from MatSrc, Mat and MatInWobj0. After reading, missing lists and axis values are recreated
 * because the constructor is skipped. MatInWobj0 is refreshed from Mat and a work-object frame
 * through TargetInfoHelper.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System;
using ProtoBuf;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [ProtoContractAttribute(SkipConstructor = true)]
    public class TargetInfo
    {
        /// <summary>
        /// MatSrc is the frame as given. Mat starts as a copy of it, and only Mat's translation
        /// relative to MatSrc is stored.
        /// </summary>
        public Matrix4 MatSrc;

        public Matrix4 Mat;
        public Matrix4 MatInWobj0;
        /// <summary>
        /// Not serialized.
        /// </summary>
        public Matrix4 MatInActiveWobj;

        [ProtoMemberAttribute(3, IsRequired = true)]
        public e_MotionType Type;

        [ProtoMemberAttribute(4, IsRequired = true)]
        public float Federate;

        [ProtoMemberAttribute(5)]
        public List<UDE> UDElist;

        [ProtoMemberAttribute(6)]
        public List<UDEAtt> UDEAttList;

        /// <summary>
        /// Not serialized.
        /// </summary>
        public MotionErrorType ErrorType;
        /// <summary>
        /// Holds six entries of 9e9 from every constructor and after deserialization. It is exposed
        /// read-only through ExAxisValues, though the array itself can still be written.
        /// </summary>
        private double[] _exAxisValues;
        #region Get and Set property
        [ProtoMemberAttribute(1, IsRequired = true)]
        private double[] Buf { get; set; }

        /// <summary>
        /// Buf layout: 0-2 MatSrc translation, 3-5 MatSrc ZYX Euler angles, 6-8 Mat translation
        /// minus MatSrc translation, 9-11 MatInWobj0 translation, 12-14 its Euler angles. Mat's
        /// rotation is not stored.
        /// </summary>
        [ProtoBeforeSerializationAttribute()]
        public void ProtoBeforeSerialization()
        {
            //Copy the matrix in to a common array
            Buf = new double[15];
            Vector3 vec1 = MatSrc.Translation;
            Vector3 vec2 = MatSrc.EulerZYX;
            for (int i = 0; i < 3; i++) Buf[i] = vec1[i];
            for (int i = 0; i < 3; i++) Buf[i + 3] = vec2[i];
            vec2 = Mat.Translation;
            for (int i = 0; i < 3; i++) Buf[i + 6] = vec2[i] - vec1[i];
            vec1 = MatInWobj0.Translation;
            vec2 = MatInWobj0.EulerZYX;
            for (int i = 0; i < 3; i++) Buf[i + 9] = vec1[i];
            for (int i = 0; i < 3; i++) Buf[i + 12] = vec2[i];
        }
        /// <summary>
        /// Mat is rebuilt from MatSrc's angles plus the stored offset. For example, MatSrc at
        /// (100,0,0) with offset (0,0,5) gives Mat at (100,0,5), oriented like MatSrc.
        /// </summary>
        [ProtoAfterDeserializationAttribute()]
        public void ProtoAfterDeserialization()
        {
            Vector3 vec1 = new Vector3(Buf[0], Buf[1], Buf[2]);
            Vector3 vec2 = new Vector3(Buf[3], Buf[4], Buf[5]);
            MatSrc = new Matrix4(vec1, vec2);
            Vector3 vec3 = new Vector3(Buf[6] + vec1[0], Buf[7] + vec1[1], Buf[8] + vec1[2]);
            Mat = new Matrix4(vec3, vec2);
            MatInWobj0 = new Matrix4(
                new Vector3(Buf[9], Buf[10], Buf[11]),
                new Vector3(Buf[12], Buf[13], Buf[14]));
            if (UDEAttList == null)
                UDEAttList = new List<UDEAtt>();
            if (UDElist == null)
                UDElist = new List<UDE>();
            if (_exAxisValues == null)
                _exAxisValues = new double[] { 9e9, 9e9, 9e9, 9e9, 9e9, 9e9 };
        }


        public double[] ExAxisValues
        {
            get
            {
                return _exAxisValues;
            }
        }
        #endregion

        #region Public function
        public void AddUDE(UDE ude)
        {
            UDElist.Add(ude);
        }
        public void AddUDEAtt(UDEAtt att)
        {
            UDEAttList.Add(att);
        }

        public void AddUDEs(List<UDE> udes)
        {
            UDElist.AddRange(udes);
        }
        public void AddUDEAtts(List<UDEAtt> atts)
        {
            UDEAttList.AddRange(atts);
        }

        public TargetInfo()
        {
            MatSrc = Matrix4.Identity;
            Mat = Matrix4.Identity;
            MatInActiveWobj = Matrix4.Identity;
            MatInWobj0 = Matrix4.Identity;
            Type = e_MotionType.Joint;
            Federate = 250.0f;
            UDEAttList = new List<UDEAtt>();
            UDElist = new List<UDE>();
            _exAxisValues = new double[] { 9e9, 9e9, 9e9, 9e9, 9e9, 9e9 };
        }
        /// <summary>
        /// With isRCS, the first three components of MatSrc's y and z vectors change sign before
        /// Mat copies it. MatInWobj0 is not set here.
        /// </summary>
        public TargetInfo(Matrix4 mat, bool isRCS, e_MotionType type, float feed)
        {
            this.MatSrc = mat;
            MatInActiveWobj = Matrix4.Identity;
            if (isRCS)
            {
                this.MatSrc.y = new Vector4(-MatSrc.y.x, -MatSrc.y.y, -MatSrc.y.z, MatSrc.y.w);
                this.MatSrc.z = new Vector4(-MatSrc.z.x, -MatSrc.z.y, -MatSrc.z.z, MatSrc.y.w);
            }

            Mat = MatSrc;
            Type = type;
            Federate = feed;
            UDEAttList = new List<UDEAtt>();
            UDElist = new List<UDE>();
            _exAxisValues = new double[] { 9e9, 9e9, 9e9, 9e9, 9e9, 9e9 };
        }

        /// <summary>
        /// Each UDE and UDEAtt is cloned, and the axis values are copied element by element into
        /// the clone's own array.
        /// </summary>
        public TargetInfo Clone()
        {
            TargetInfo info = new TargetInfo();
            info.MatSrc = this.MatSrc;
            info.Mat = this.Mat;
            info.MatInActiveWobj = this.MatInActiveWobj;
            info.MatInWobj0 = this.MatInWobj0;
            info.Type = this.Type;
            info.Federate = this.Federate;
            foreach (UDEAtt att in this.UDEAttList)
            {
                info.AddUDEAtt(att.Clone() as UDEAtt);
            }
            foreach (UDE ude in this.UDElist)
            {
                info.AddUDE(ude.Clone() as UDE);
            }
            for (int i = 0; i < _exAxisValues.Length; i++)
            {
                info._exAxisValues[i] = _exAxisValues[i];
            }
            return info;
        }

        /// <summary>
        /// The work-object frame goes through MatM2MM only when it is not NaN. Mat is then taken
        /// into world coordinates against it.
        /// </summary>
        public void UpdateMatInWobj0(Matrix4 matActWobj)
        {
            Matrix4 matWobj = matActWobj;
            if (!matWobj.IsNaN)
                TargetInfoHelper.MatM2MM(ref matWobj);
            MatInWobj0 = TargetInfoHelper.Transform2World(Mat, matWobj);
        }

        public void UpdateMatInWobj0(Matrix4 matActWobj, RsMechanicalUnit[] exAxisList)
        {
            Matrix4 matWobj = matActWobj;
            if (!matWobj.IsNaN)
                TargetInfoHelper.MatM2MM(ref matWobj);
            MatInWobj0 = TargetInfoHelper.Transform2World(Mat, matWobj);
        }

        /// <summary>
        /// True as soon as an attribute with behavior "its" has value 1. int.Parse throws if such
        /// an attribute holds a non-integer value.
        /// </summary>
        public bool IgnoreLinearTrackStrategy
        {
            get
            {
                bool re = false;
                foreach (UDEAtt att in this.UDEAttList)
                {
                    if (att._UDEbehavior == "its")
                    {
                        if (int.Parse(att._value) == 1)
                        {
                            re = true;
                            break;
                        }
                    }
                }
                return re;
            }
        }
        #endregion

        #region  Override functions

        /// <summary>
        /// Compares only the four frames, each with AlmostEquals; type, feed and entries are
        /// ignored. t must not be null.
        /// </summary>
        public bool Equals(TargetInfo t)
        {
            bool re = false;
            if (!MatSrc.AlmostEquals(t.MatSrc))
                return re;
            if (!this.Mat.AlmostEquals(t.Mat))
                return re;
            if (!this.MatInWobj0.AlmostEquals(t.MatInWobj0))
                return re;
            if (!this.MatInActiveWobj.AlmostEquals(t.MatInActiveWobj))
                return re;
            re = true;
            return re;
        }
        #endregion
    }
}
