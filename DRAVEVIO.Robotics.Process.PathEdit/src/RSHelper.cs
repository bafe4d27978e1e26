/*
 * Creates station targets that mirror RobotTargets and marks each with a CreatedBy attribute, so
 * that RemoveRsTargetsCreatedByPathEditor can find and remove them later. CreateRsTarget builds an
 * empty RsRobTarget, marks it and then hands it to ResetRsTarget, which fills in the name, work
 * object, frame and external axes. ResetRsTarget can also be called on its own to refresh a target
 * that already exists. The other methods are diagnostic: they walk windows, controls and fields
 * through reflection and write what they find to the Logger, or pull the KeyDown handlers out of a
 * control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// RobotStudio helper.
    /// </summary>
    public class RSHelper
    {
      /// <summary>
      /// Attribute key and value that mark a target as made here; the remove method keeps a target
      /// only when both match.
      /// </summary>
      const string kCreatedBy = "CreatedBy";
      const string kPathEditor = "PathEditor";

        /// <summary>
        /// Get main graphic control
        /// </summary>
        /// <returns> GraphicControl</returns>
        public static GraphicControl GetMainGraphicControl()
        {
            // Returns the first window that is a DocumentWindow and whose control is a
            // GraphicControl, or null when no window qualifies.
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window.Control is GraphicControl && (window is DocumentWindow))
                {
                    return window.Control as GraphicControl;
                }
            }

            return null;
        }

        /// <summary>
        /// Set workobject, robtarget, external axes for an rstarget.
        /// </summary>
        /// <param name="rsTarget">RsTarget</param>
        /// <param name="robotTarget">RobotTarget</param>
        /// <param name="workObj">WorkObject</param>
        public static void ResetRsTarget(RsTarget rsTarget, RobotTarget robotTarget, RsWorkObject workObj)
        {
            string name = GetRsTargetName(robotTarget);
            // The name is cut to its first 32 characters, so a 40-character name keeps only 32;
            // the RsTarget then takes the same cut name.
            if (name.Length > 32) name = name.Substring(0, 32);
            rsTarget.RobTarget.Name = name;
            rsTarget.Name = rsTarget.RobTarget.Name;
            rsTarget.WorkObject = workObj;
            // MatMM2M changes mat through its ref parameter, and the converted matrix becomes the
            // RobTarget frame.
            Matrix4 mat = robotTarget.MatInActiveWobj;
            TargetInfoHelper.MatMM2M(ref mat);
            rsTarget.RobTarget.Frame.Matrix = mat;
            // Indexes 0 to 5 of ExAxisValues map in order to Eax_a through Eax_f, so the array
            // must have at least six entries.
            ExternalAxisValues values = new ExternalAxisValues();
            values.Eax_a = robotTarget.ExAxisValues[0];
            values.Eax_b = robotTarget.ExAxisValues[1];
            values.Eax_c = robotTarget.ExAxisValues[2];
            values.Eax_d = robotTarget.ExAxisValues[3];
            values.Eax_e = robotTarget.ExAxisValues[4];
            values.Eax_f = robotTarget.ExAxisValues[5];
            rsTarget.RobTarget.SetExternalAxes(values, false);
        }

        /// <summary>
        /// Get the name of rstarget for the robottarget
        /// t1, t2 is for move circular t3 is for move
        /// </summary>
        /// <param name="target">RobotTarget</param>
        /// <returns>Name in string</returns>
        public static string GetRsTargetName(RobotTarget target)
        {
            string name = string.Empty;
            // For a circular move, the instruction's Target2 gets the suffix "_t2" and any other
            // target gets "_t1"; every other motion type uses the bare instruction name. Either
            // result then passes through PathEdit.GetValidName.
            if (target.Instruction.MotionType == MoveType.Circular)
            {
                if (target == target.Instruction.Target2)
                    name = target.Instruction.Name + "_t2";
                else
                    name = target.Instruction.Name + "_t1";
            }
            else
            {
                name = target.Instruction.Name;
            }

            return PathEdit.GetValidName(name, "_", 1);
        }

        /// <summary>
        /// Remve rstargets created by PathEditor in current station.
        /// </summary>
        public static void RemoveRsTargetsCreatedByPathEditor()
        {
            // Matching targets are collected first and removed in a second loop, so Targets is not
            // changed while it is being enumerated.
            List<RsTarget> removeItems = new List<RsTarget>();
            foreach (RsTarget tg in Station.ActiveStation.ActiveTask.Targets)
            {
                string createBy = string.Empty;
                // A target with no CreatedBy attribute leaves createBy empty and is kept.
                if (tg.Attributes.TryGetValue<string>(kCreatedBy, ref createBy)
                    && createBy == kPathEditor)
                {
                    removeItems.Add(tg);
                }
            }

            foreach (var item in removeItems)
            {
                RsTarget tg = item;
                Station.ActiveStation.ActiveTask.Targets.Remove(tg);
            }
        }

        /// <summary>
        /// Create a RsTarget
        /// </summary>
        /// <param name="robotTarget">RobotTarget</param>
        /// <param name="workObj">RSWorkObject</param>
        /// <returns>RsTarget</returns>
        public static RsTarget CreateRsTarget(RobotTarget robotTarget, RsWorkObject workObj)
        {
            // Order matters: the marker attribute is added before ResetRsTarget runs, and
            // ResetRsTarget sets the name again, this time with the 32-character cut applied.
            RsRobTarget rsRobTarget = new RsRobTarget();
            rsRobTarget.Name = GetRsTargetName(robotTarget);
            RsTarget rsTarget = new RsTarget(workObj, rsRobTarget);
            rsTarget.ShowName = true;
            rsTarget.Attributes.Add(kCreatedBy, kPathEditor);
            ResetRsTarget(rsTarget, robotTarget, workObj);
            return rsTarget;
        }

        /// <summary>
        /// Traverser robotstudio window caption
        /// </summary>
        public static void TraverseToolWindows()
        {
            // Logs the caption of each tool window until it reaches the one with the fixed
            // caption, then logs that window's control tree and stops.
            foreach (Window w in UIEnvironment.Windows)
            {
                if (w is ToolWindow)
                {
                    Logger.AddMessage("[tool window]: " + w.Caption);
                    String toolWindowCaption = "Joint jog: DEMO_ROBOT_1";
                    if (w.Caption == toolWindowCaption)
                    {
                        TraverseControl((w as ToolWindow).Control, "  ");
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Traverse robotstudio window caption recursive
        /// </summary>
        /// <param name="ctrl">control</param>
        /// <param name="prefix">prefix string</param>
        public static void TraverseControl(Control ctrl, string prefix)
        {
            // Each level of nesting adds four spaces in front of the prefix, so the log shows the
            // tree's depth.
            Logger.AddMessage(String.Format("{0} text:{1}, type:{2}", prefix, ctrl.Text, ctrl.GetType().FullName));
            if (ctrl.HasChildren)
            {
                foreach (Control c in ctrl.Controls)
                {
                    TraverseControl(c, "    " + prefix);
                }
            }
        }

        /// <summary>
        /// Print an object's fields info.
        /// </summary>
        /// <param name="obj">object</param>
        public static void PrintObject(object obj)
        {
            // Only the object's instance fields are read, both public and non-public.
            FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Logger.AddMessage("obj: " + obj.ToString());
            foreach (FieldInfo field in fields)
            {
                object fieldValue = field.GetValue(obj);
                // A null field value is logged with "null" in the type position.
                Logger.AddMessage(string.Format("    {0} : {1} ({2})", field.Name, fieldValue, fieldValue == null ? "null" : fieldValue.GetType().FullName));
            }
        }

        /// <summary>
        /// Obtain key down event from Control
        /// </summary>
        /// <param name="control">Control</param>
        /// <returns>Delegate</returns>
        public static Delegate GetKeyDown(Control control)
        {
            // Reads the non-public static key Control.EventKeyDown and the protected Events list
            // of Component, then returns the delegate stored under that key, which holds the
            // KeyDown handlers; the result is null when no handler is attached. If the field is
            // not found, keyDownKey is null and the GetValue call throws.
            FieldInfo keyDownKey = typeof(Control).GetField("EventKeyDown", BindingFlags.Static | BindingFlags.NonPublic);
            object eventKeyDown = keyDownKey.GetValue(null);
            PropertyInfo eventsProp = typeof(Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance);
            EventHandlerList eventHandlerList = (EventHandlerList)eventsProp.GetValue(control, null);
            Delegate evtHandler = eventHandlerList[eventKeyDown];
            return evtHandler;
        }
    }
}
