/*
 * Static helpers that read, write and remove typed attribute values on a ProjectObject's attribute
 * collection by key. Every accessor checks the key first and wraps the access in try/catch, so a
 * failure is logged as a warning through OutputLog and the caller gets a fallback instead of an
 * exception. Readers return a type default (0, 0.0, false or an empty string), or the caller's
 * Default, when the key is missing or the stored value has another type. The int, double and bool
 * writers read the current value first and skip the write when it already matches, while
 * WriteString always removes and re-adds the key.
 */
using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.App
{
    public class ObjAttributes
    {
        /// <summary>
        /// Joins header and text with one space and sends them to the environment's logger at the
        /// given severity.
        /// </summary>
        private static void OutputLog(LogMessageSeverity severity, string header, string text)
        {
            Logger.AddMessage(new LogMessage(header + " " + text, severity));
        }

        /// <summary>
        /// True only when the "Private" attribute exists and reads as the int 1. A missing key, any
        /// other number, or a value that is not a boxed int all give false; in the last case
        /// ReadInt logs a warning and returns 0.
        /// </summary>
        public static bool RsProcessDefinitionIsPrivate(ProjectObject Obj)
        {
            if (Obj.Attributes.ContainsAttributeKey("Private"))
            {
                if (1 == ObjAttributes.ReadInt(Obj, "Private", 0))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        public static bool Exists(ProjectObject po, string key)
        {
            return po.Attributes.ContainsAttributeKey(key);
        }

        /// <summary>
        /// Untyped read: gives whatever object is stored under Key, or null when the key is missing
        /// or reading it throws.
        /// </summary>
        public static object Read(ProjectObject Obj, string Key)
        {
            object o = null;
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    o = Obj.Attributes[Key];
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "Read Attribute Key: " + Key, ex.Message);
            }
            return o;
        }

        public static void WriteString(ProjectObject Obj, string key, string value)
        {
            try
            {
                // Removing an existing key before adding means the new string always replaces the
                // old value, whatever type that value had.
                if (Obj.Attributes.ContainsAttributeKey(key))
                    Obj.Attributes.Remove(key);
                Obj.Attributes.Add(key, value);
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "WriteString Attribute Key: " + key, ex.Message);
            }
        }

        public static void Remove(ProjectObject Obj, string Key)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    Obj.Attributes.Remove(Key);
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "Remove Attribute Key: " + Key, ex.Message);
            }
        }

        /// <summary>
        /// Gives string.Empty when the key is missing or access fails. The 'as' cast gives null,
        /// not string.Empty, when the stored value is not a string.
        /// </summary>
        public static string ReadString(ProjectObject Obj, string Key)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return Obj.Attributes[Key] as string;
                else
                    return string.Empty;
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "ReadString Attribute Key: " + Key, ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Same as the overload above, but Default replaces string.Empty on a missing key or an
        /// exception. A non-string value still comes back as null.
        /// </summary>
        public static string ReadString(ProjectObject Obj, string Key, string Default)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return Obj.Attributes[Key] as string;
                else
                    return Default;
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "ReadString Attribute Key: " + Key, ex.Message);
                return Default;
            }
        }

        public static void WriteInt(ProjectObject Obj, string Key, int value)
        {
            try
            {
                // When the key exists, the stored int is compared first so an unchanged value
                // causes no write; e.g. a stored 3 with value 3 leaves the attributes untouched.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    if (value != ObjAttributes.ReadInt(Obj, Key))
                        Obj.Attributes.Add(Key, value);
                }
                else
                    Obj.Attributes.Add(Key, value);
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "WriteInt Attribute Key: " + Key, ex.Message);
            }
        }

        /// <summary>
        /// The (int) cast unboxes, so only a boxed int succeeds. A boxed double or a string throws
        /// InvalidCastException, which is logged, and 0 is returned.
        /// </summary>
        public static int ReadInt(ProjectObject Obj, string Key)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (int)Obj.Attributes[Key];
                else
                    return 0;
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "ReadInt Attribute Key: " + Key, ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Like ReadInt above, but Default is returned both for a missing key and for a failed
        /// unbox.
        /// </summary>
        public static int ReadInt(ProjectObject Obj, string Key, int Default)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (int)Obj.Attributes[Key];
                else
                    return Default;
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "ReadInt Attribute Key: " + Key, ex.Message);
                return Default;
            }
        }

        public static void WriteDouble(ProjectObject Obj, string Key, double value)
        {
            try
            {
                // The existing double is compared with !=, so a write happens only when the value
                // differs exactly; 1.0 and 1.0000001 count as different.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    if (value != ObjAttributes.ReadDouble(Obj, Key))
                        Obj.Attributes.Add(Key, (value));
                }
                else
                    Obj.Attributes.Add(Key, (value));
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "WriteDouble Attribute Key: " + Key, ex.Message);
            }
        }

        /// <summary>
        /// Unboxing needs a stored double; a boxed int such as 5 throws and yields 0.0 rather than
        /// 5.0.
        /// </summary>
        public static double ReadDouble(ProjectObject Obj, string Key)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (double)Obj.Attributes[Key];
                else
                    return 0.0;
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "ReadDouble Attribute Key: " + Key, ex.Message);
                return 0.0;
            }
        }

        /// <summary>
        /// Default covers both a missing key and a value that is not a boxed double.
        /// </summary>
        public static double ReadDouble(ProjectObject Obj, string Key, double Default)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (double)Obj.Attributes[Key];
                else
                    return Default;
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "ReadDouble Attribute Key: " + Key, ex.Message);
                return Default;
            }
        }

        public static void WriteBool(ProjectObject Obj, string Key, bool value)
        {
            try
            {
                // Only a changed flag is written back; an unchanged one is left as it is.
                if (Obj.Attributes.ContainsAttributeKey(Key))
                {
                    if (value != ObjAttributes.ReadBool(Obj, Key))
                        Obj.Attributes.Add(Key, (value));
                }
                else
                    Obj.Attributes.Add(Key, (value));
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "WriteBool Attribute Key: " + Key, ex.Message);
            }
        }

        /// <summary>
        /// A missing key or a non-bool value reads as false, so callers cannot tell "absent" from
        /// "false" with this overload.
        /// </summary>
        public static bool ReadBool(ProjectObject Obj, string Key)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (bool)Obj.Attributes[Key];
                else
                    return false;
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "ReadBool Attribute Key: " + Key, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Pass Default = true to treat a missing or unreadable flag as set.
        /// </summary>
        public static bool ReadBool(ProjectObject Obj, string Key, bool Default)
        {
            try
            {
                if (Obj.Attributes.ContainsAttributeKey(Key))
                    return (bool)Obj.Attributes[Key];
                else
                    return Default;
            }
            catch (Exception ex)
            {
                ObjAttributes.OutputLog(LogMessageSeverity.Warning, "ReadBool Attribute Key: " + Key, ex.Message);
                return Default;
            }
        }
    }
}
