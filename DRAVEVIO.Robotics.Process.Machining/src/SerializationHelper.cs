/*
 * Writes every instance field of an object that is not marked NonSerialized into a
 * SerializationInfo, under a key built from a base name and the field name, and reads the fields
 * back by the same keys. Matrix4, Vector3 and Quaternion fields are split into separate doubles
 * under the field key plus an index; other fields are stored as they are. The private AddValue and
 * GetValue extend this recursively to arrays and to types without SerializableAttribute. Reading
 * needs the same base name and field names that were used for writing.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class SerializationHelper
    {
        /// <summary>
        /// Example keys: with base name "Tgt" and a Vector3 field "_pos", FullName gives
        /// "Tgt__pos", and the doubles go to "Tgt__pos0" through "Tgt__pos2". An empty base name
        /// uses the field name alone.
        /// </summary>
        public static void GetObjectData(SerializationInfo info, string name, object obj)
        {
            Type type = obj.GetType();
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (FieldInfo field in fields)
            {
                object value = field.GetValue(obj);
                if (!Attribute.IsDefined(field, typeof(NonSerializedAttribute)))
                {
                    string fullName = FullName(name, field.Name);
                    switch (field.FieldType.FullName)
                    {
                        case "DRAVEVIO.Robotics.Math.Matrix4":
                            AddMatrix4(info, fullName, (Matrix4)value);
                            break;
                        case "DRAVEVIO.Robotics.Math.Vector3":
                            AddVector3(info, fullName, (Vector3)value);
                            break;
                        case "DRAVEVIO.Robotics.Math.Quaternion":
                            AddQuaternion(info, fullName, (Quaternion)value);
                            break;
                        default:
                            info.AddValue(fullName, value);
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Each field is looked up under the same key GetObjectData used and assigned through
        /// reflection. If a key is missing from info, SerializationInfo throws.
        /// </summary>
        public static void SetObjectData(SerializationInfo info, string name, object obj)
        {
            Type type = obj.GetType();
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (FieldInfo field in fields)
            {
                if (!Attribute.IsDefined(field, typeof(NonSerializedAttribute)))
                {
                    string fullName = FullName(name, field.Name);
                    object value = null;
                    switch (field.FieldType.FullName)
                    {
                        case "DRAVEVIO.Robotics.Math.Matrix4":
                            value = GetMatrix4(info, fullName);
                            break;
                        case "DRAVEVIO.Robotics.Math.Vector3":
                            value = GetVector3(info, fullName);
                            break;
                        case "DRAVEVIO.Robotics.Math.Quaternion":
                            value = GetQuaternion(info, fullName);
                            break;
                        default:
                            value = info.GetValue(fullName, field.FieldType);
                            break;
                    }
                    field.SetValue(obj, value);
                }
            }
        }

        /// <summary>
        /// Serializable types are stored whole. Arrays store their length and each element,
        /// recursing per element. Any other type is flattened through GetObjectData under name.
        /// </summary>
        private static void AddValue(SerializationInfo info, string name, object obj)
        {
            Log("AddValue.store", "{0} - {1}", name, obj.GetType());
            Type type = obj.GetType();
            if (Attribute.IsDefined(type, typeof(SerializableAttribute)))
            {
                info.AddValue(name, obj);
            }
            else if (type.IsArray)
            {
                Array arr = obj as Array;
                int i = 0;
                int len = (arr == null) ? 0 : arr.Length;
                info.AddValue(NameArrayLen(name), len);
                foreach (object arrayObj in arr)
                {
                    AddValue(info, NameArrayElement(name, i), arrayObj);
                    i++;
                }
            }
            else
            {
                GetObjectData(info, name, obj);
            }
        }

        /// <summary>
        /// An array whose stored length is 0 comes back as null, not as an empty array. Other
        /// non-serializable types are created with FormatterServices.GetUninitializedObject, so no
        /// constructor runs and only the fields SetObjectData restores are set.
        /// </summary>
        private static object GetValue(SerializationInfo info, string name, Type type)
        {
            Log("GetValue.store", "{0} - {1}", name, type);
            object value = null;
            if (Attribute.IsDefined(type, typeof(SerializableAttribute)))
            {
                value = info.GetValue(name, type);
            }
            else if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                int len = (int)info.GetValue(NameArrayLen(name), typeof(int));
                if (len > 0)
                {
                    Array arr = Array.CreateInstance(elementType, len);
                    for (int i = 0; i < len; i++)
                    {
                        arr.SetValue(GetValue(info, NameArrayElement(name, i), elementType), i);
                    }
                    value = arr;
                }
            }
            else
            {
                value = FormatterServices.GetUninitializedObject(type);
                SetObjectData(info, name, value);
            }
            return value;
        }

        private static string FullName(string baseName, string name)
        {
            // Joins with an underscore unless the base name is null or empty.
            return string.IsNullOrEmpty(baseName) ? name : baseName + "_" + name;
        }

        /// <summary>
        /// Example: base "pts" gives the length key "pts_l" and the element keys "pts_0", "pts_1",
        /// and so on.
        /// </summary>
        private static string NameArrayLen(string baseName)
        {
            return baseName + "_l";
        }
        private static string NameArrayElement(string baseName, int i)
        {
            return baseName + "_" + i;
        }

        /// <summary>
        /// The index is appended directly with no separator: name0, name1, name2.
        /// </summary>
        public static void AddVector3(SerializationInfo info, string name, Vector3 v)
        {
            for (int i = 0; i < 3; i++) info.AddValue(name + i, v[i]);
        }

        public static Vector3 GetVector3(SerializationInfo info, string name)
        {
            Vector3 res = new Vector3(0, 0, 0);
            for (int i = 0; i < 3; i++) res[i] = info.GetDouble(name + i);
            return res;
        }

        public static void AddQuaternion(SerializationInfo info, string name, Quaternion q)
        {
            for (int i = 0; i < 4; i++) info.AddValue(name + i, q[i]);
        }
        public static Quaternion GetQuaternion(SerializationInfo info, string name)
        {
            Quaternion res = new Quaternion(0, 0, 0, 0);
            for (int i = 0; i < 4; i++) res[i] = info.GetDouble(name + i);
            return res;
        }

        /// <summary>
        /// Translation goes under indices 0 to 2 and the EulerZYX angles under 3 to 5. GetMatrix4
        /// rebuilds the matrix from these six doubles through the Matrix4(translation, vector)
        /// constructor.
        /// </summary>
        public static void AddMatrix4(SerializationInfo info, string name, Matrix4 m)
        {
            Vector3 trans = m.Translation;
            Vector3 rotvec = m.EulerZYX;
            int i = 0;
            for (; i < 3; i++) info.AddValue(name + i, trans[i]);
            i = 0;
            for (; i < 3; i++) info.AddValue(name + (i + 3), rotvec[i]);
        }
        public static Matrix4 GetMatrix4(SerializationInfo info, string name)
        {
            Vector3 trans = Vector3.ZeroVector;
            Vector3 rotvec = Vector3.ZeroVector;
            int i = 0;
            for (; i < 3; i++) trans[i] = info.GetDouble(name + i);
            i = 0;
            for (; i < 3; i++) rotvec[i] =  info.GetDouble(name + (i + 3));
            return new Matrix4(trans, rotvec);
        }

        /// <summary>
        /// Returns at once, so the Log calls in AddValue and GetValue have no effect.
        /// </summary>
        public static void Log(string filename, string format, params object[] args)
        {
            return;
        }
    }
}
