using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using System.IO;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.App
{
    /// <summary>
    /// Static helpers that query the active RobotStudio station; most lookups return null rather
    /// than throwing when nothing matches.
    /// </summary>
    public class RAHelper
    {
        /// <summary>
        /// 获取当前任务
        /// </summary>
        /// <returns></returns>
        public static DRAVEVIO.Robotics.RobotStudio.Stations.RsTask GetCurrentTask()
        {
            // Throws if no station is open; callers can guard with CheckStation first.
            return Station.ActiveStation.ActiveTask;
        }

        /// <summary>
        /// 获取mechanism的task
        /// </summary>
        /// <param name="mechanismName">The mechanism unit name.</param>
        /// <returns>The associated task, or null if none.</returns>
        public static DRAVEVIO.Robotics.RobotStudio.Stations.RsTask GetTaskByMechanism(string mechanismName)
        {
            // Returns the first task whose mechanism name matches exactly (case-sensitive), or
            // null when none does.
            List<RsTask> tasks = GetAllTasks();
            RsTask myTask = null;
            foreach (RsTask task in tasks)
            {
                if (task.Mechanism.Name.Equals(mechanismName))
                {
                    myTask = task;
                    break;
                }
            }
            return myTask;
        }

        /// <summary>
        /// 根据名称获取工作站中的任务
        /// </summary>
        /// <param name="name"></param>
        /// <returns>The task, or null if none.</returns>
        public static RsTask GetTask(string name)
        {
            // Find the task by name among all available tasks
            return GetAllTasks().Find(item => item.Name == name);
        }

        /// <summary>
        /// 获取活跃工作站中所有的任务
        /// </summary>
        /// <returns>List of tasks </returns>
        public static List<RsTask> GetAllTasks()
        {
            // Create a list of all active tasks
            List<RsTask> tasks = new List<RsTask>();
            // The cast yields null when no station is open, so the loop below would throw; call
            // CheckStation first.
            Station station = Project.ActiveProject as Station;
            foreach (RsIrc5Controller controller in station.Irc5Controllers)
                foreach (RsTask task in controller.Tasks)
                    tasks.Add(task);
            return tasks;
        }

        /// <summary>
        /// 检查当前工作站是否开启
        /// </summary>
        /// <returns></returns>
        public static bool CheckStation()
        {
            Station station = Project.ActiveProject as Station;
            if (station == null) return false;
            return true;
        }

        #region Task Data

        /// <summary>
        /// Gets all tool data in the task.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>The list of tools.</returns>
        public static List<RsToolData> GetAllToolData(RsTask task)
        {
            List<RsToolData> toolDatas = new List<RsToolData>();
            // Every declaration returned for the tool data type is added, so the list is empty,
            // never null, for a task with no tools.
            foreach (RsDataDeclaration data in task.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                RsToolData tool = data as RsToolData;
                toolDatas.Add(tool);
            }
            return toolDatas;
        }

        /// <summary>
        /// Gets the tool data by name.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="toolName">Name of the tool.</param>
        /// <returns>The found tool, or null if none.</returns>
        public static RsToolData GetToolData(RsTask task, string toolName)
        {
            RsToolData toolData = null;
            foreach (RsDataDeclaration data in task.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                RsToolData tool = data as RsToolData;
                // Name comparison is ordinal and case-sensitive; the first match wins if names
                // repeat.
                if (tool.Name == toolName)
                {
                    toolData = tool;
                    break;
                }
            }
            return toolData;
        }

        /// <summary>
        /// Gets all work objects in the task.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>The list of work objects.</returns>
        public static List<RsWorkObject> GetAllWorkObjects(RsTask task)
        {
            List<RsWorkObject> datas = new List<RsWorkObject>();
            // Yields an empty list when the task declares no work objects.
            foreach (RsDataDeclaration data in task.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                RsWorkObject wo = data as RsWorkObject;
                datas.Add(wo);
            }
            return datas;
        }

        /// <summary>
        /// Gets the work object by name.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="wobjName">Name of the wobj.</param>
        /// <returns>The found work object, or null if none.</returns>
        public static RsWorkObject GetWorkObject(RsTask task, string wobjName)
        {
            RsWorkObject workObject = null;
            foreach (RsDataDeclaration data in task.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                RsWorkObject wo = data as RsWorkObject;
                // The first work object with an exactly equal name is returned; later duplicates
                // are ignored.
                if (wo.Name == wobjName)
                {
                    workObject = wo;
                    break;
                }
            }
            return workObject;
        }

        /// <summary>
        /// Gets all external axis units in the task.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>The list.</returns>
        public static List<RsMechanicalUnit> GetAllExternalAxisUnits(RsTask task)
        {
            // Only units whose mechanism is an external axis are kept, so robots in the same task
            // are skipped.
            RsMechanicalUnit[] units = RsIrc5Controller.FindMechanicalUnitsByTask(task);
            List<RsMechanicalUnit> list = new List<RsMechanicalUnit>();
            foreach (RsMechanicalUnit unit in units)
            {
                if (unit.Mechanism.MechanismType == MechanismType.ExternalAxis)
                {
                    list.Add(unit);
                }
            }
            return list;
        }

        /// <summary>
        /// Gets the external axis unit by name.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="mechanismName">Name of the mechanism.</param>
        /// <returns>The found axis unit, or null if none.</returns>
        public static RsMechanicalUnit GetExternalAxisUnit(RsTask task, string mechanismName)
        {
            RsMechanicalUnit target = null;
            List<RsMechanicalUnit> units = GetAllExternalAxisUnits(task);
            foreach (RsMechanicalUnit unit in units)
            {
                // Matches on the mechanism name, not the unit name, and only among external axis
                // units.
                if (unit.Mechanism.Name.Equals(mechanismName))
                {
                    target = unit;
                    break;
                }
            }
            return target;
        }

        #endregion

        /// <summary>
        /// Does nothing when no graphic view is active or it exposes no view interface.
        /// </summary>
        public static void FocusGraphicViewToBox(BoundingBox box, Vector3 dir, float time)
        {
            // 活动的GraphicControl
            GraphicControl c = GraphicControl.ActiveGraphicControl;
            if (c != null)
            {
                // 获取图形区域Api
                global::RobotStudio.API.Internal.IApiGfxView gfxView = c.GetView();
                if (gfxView != null)
                    gfxView.ExamineBox(box, dir, time);
            }
        }

        /// <summary>
        /// Gets the current track frame.
        /// </summary>
        /// <param name="track">The track.</param>
        /// <returns>The matrix.</returns>
        public static Matrix4 GetTrackFrame(RsMechanicalUnit track)
        {
            // Units with any joint count other than 1, 2 or 3 fall through and get the identity
            // matrix.
            Matrix4 result = Matrix4.Identity;
            int[] axes = track.GetLogicalAxis();
            double[] jointValues = track.Mechanism.GetJointValues();
            int numAxes = jointValues.Length;
            if (numAxes == 1)
            {
                // base frame
                result = track.BaseFrame.GlobalMatrix;
            }
            else if (numAxes == 2)
            {
                // base frame
                result = track.BaseFrame.GlobalMatrix;
            }
            else if (numAxes == 3)
            {
                // custom for track with 3 joints
                Matrix4 joint1 = track.Mechanism.GetJointTransform(0);
                Matrix4 joint2 = track.Mechanism.GetJointTransform(1);
                Matrix4 joint3 = track.Mechanism.GetJointTransform(2);
                // The three joint Z axes become the frame columns and the base frame origin its
                // translation, so the frame follows the current joint directions.
                result = new Matrix4(joint1.GetAxisVector(Axis.Z),
                    joint2.GetAxisVector(Axis.Z),
                    joint3.GetAxisVector(Axis.Z),
                    track.BaseFrame.GlobalMatrix.Translation);
            }

            return result;
        }
        /// <summary>
        /// 检查一个机构是否是支持ExternalLinearJoint任务
        /// </summary>
        /// <param name="m">要检查的机构</param>
        /// <returns>如果是返回true</returns>
        public static bool IsTrack(RsMechanicalUnit m)
        {
            // True only for external axis units that have at least one linear joint; robots always
            // return false.
            if (m.Mechanism.MechanismType == MechanismType.ExternalAxis)
            {
                // check if any axis is a track
                JointType[] jointTypes = m.Mechanism.GetJointTypes();
                // 判断是否是支持ExternalLinearJoint任务
                for (int i = 0; i < jointTypes.Length; i++)
                {
                    if (jointTypes[i] == JointType.ExternalLinearJoint)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取机械单元的第index个关节的名称
        /// </summary>
        /// <param name="unit">机械单元</param>
        /// <param name="index">关节下标</param>
        /// <returns>关节的名称</returns>
        public static String GetJointName(RsMechanicalUnit unit, int index)
        {
            // The index is zero-based but the label is one-based, e.g. index 0 on "Track" gives
            // "Track: J1".
            return string.Format("{0}: J{1}", unit.Mechanism.Name, 1 + index);
        }

        /// <summary>
        /// Tries to open the given PDF using the application the 
        /// system assigns to PDF files. If the PDF does not exist,
        /// display the fileNotFoundMessage as MessageBox.
        /// </summary>
        /// <param name="filename">The filename of the PDF.</param>
        /// <param name="fileNotFoundMessage">The message to display if the PDF does not exist.</param>
        public static void OpenPdf(string filename, string fileNotFoundMessage)
        {
            try
            {
                if (File.Exists(filename))
                {
                    // Opens the file with whatever application the shell associates with it; any
                    // launch error is shown in a message box instead of thrown.
                    System.Diagnostics.Process.Start(filename);
                }
                else
                {
                    MessageBox.Show(fileNotFoundMessage);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// 解析_版本号_成数字
        /// </summary>
        /// <param name="versionString">To parse.</param>
        /// <returns>Version</returns>
        public static double ParseVersion(string versionString)
        {
            double version = 0.0;
            try
            {
                List<int> numbers = new List<int>();
                string[] parts = versionString.Split('.');
                for (int i = 0; i < parts.Length; i++)
                    numbers.Add(int.Parse(parts[i]));
                // Missing parts are padded with zeros so four numbers always exist, e.g. "6.1"
                // becomes 6.1, 0, 0.
                for (int i = numbers.Count; i < 4; i++)
                    numbers.Add(0);
                string versionNumberString = string.Format("{0}.{1:0000}{2:0000}{3:0000}", numbers[0], numbers[1], numbers[2], numbers[3]);
                // The string is built with a decimal point, so it is read in the invariant culture.
                version = double.Parse(versionNumberString, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // Any malformed or null string returns 0.0, which compares as older than every
                // real version.
                RALogger.Warning("Invalid version string: {0}", versionString);
            }
            return version;
        }

        /// <summary>
        /// 创建指定路径
        /// </summary>
        /// <param name="path">新建路径</param>
        /// <returns>成功返回目录信息，失败返回null</returns>
        public static DirectoryInfo RACreateDirectory(string path)
        {
            DirectoryInfo dir = null;
            try
            {
                dir = Directory.CreateDirectory(path);
            }
            catch
            {
                // Failure is logged and null returned; an existing folder is returned as success.
                RALogger.Warning("Create folder failed: {0}", path);
            }
            return dir;
        }
    }
}
