/*
 * Looks up live objects in the active station: the active task, the tasks of all IRC5 controllers,
 * a task's tool data and work object declarations, and a task's external-axis mechanical units.
 * Every lookup by name returns the first match in enumeration order, or null when nothing matches.
 * Nothing is cached, so each call reads the station again.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class StationEntity
    {
        /// <summary>
        /// The as-cast yields null when the active project is not a Station, and the member access
        /// that follows then throws NullReferenceException. CheckStation reports whether that cast
        /// succeeds.
        /// </summary>
        public static RsTask GetCurrentTask()
        {
            Station station = Project.ActiveProject as Station;
            RsTask task = station.ActiveTask;
            return task;
        }

        /// <summary>
        /// Matches the name of each task's mechanism, not the task's own name, using ordinal,
        /// case-sensitive string.Equals.
        /// </summary>
        public static RsTask GetTaskByMechanism(string mechanismName)
        {
            List<RsTask> taskList = GetAllTasks();
            RsTask targetTask = null;
            foreach (var item in taskList)
            {
                if (item.Mechanism.Name.Equals(mechanismName))
                {
                    targetTask = item;
                    break;
                }
            }
            return targetTask;
        }

        /// <summary>
        /// Matches the task's own name; List.Find returns the first match across all controllers,
        /// or null.
        /// </summary>
        public static RsTask GetTask(string name)
        {
            return GetAllTasks().Find(item => item.Name == name);
        }

        /// <summary>
        /// Tasks are added controller by controller, in the order the station lists them, and that
        /// order decides which task the lookups return when names repeat.
        /// </summary>
        public static List<RsTask> GetAllTasks()
        {
            List<RsTask> taskList = new List<RsTask>();
            Station station = Project.ActiveProject as Station;
            foreach (RsIrc5Controller controller in station.Irc5Controllers)
            {
                foreach (RsTask task in controller.Tasks)
                {
                    taskList.Add(task);
                }
            }
            return taskList;
        }

        /// <summary>
        /// True only when the active project is a Station, which the other lookups here rely on.
        /// </summary>
        public static bool CheckStation()
        {
            Station station = Project.ActiveProject as Station;
            if (station == null)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Casts each declaration that FindDataDeclarationsByType returns to RsToolData; the list
        /// is empty when the task declares none.
        /// </summary>
        public static List<RsToolData> GetAllToolData(RsTask task)
        {
            List<RsToolData> tooldataList = new List<RsToolData>();
            RsToolData item;
            foreach (RsDataDeclaration dataDecl in task.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                item = (RsToolData)dataDecl;
                tooldataList.Add(item);
            }
            return tooldataList;
        }

        /// <summary>
        /// Compares names with ==, which is ordinal and case-sensitive; a name that is not declared
        /// gives null.
        /// </summary>
        public static RsToolData GetToolData(RsTask task, string toolName)
        {
            RsToolData toolData = null;
            RsToolData item;
            foreach (RsDataDeclaration dataDecl in task.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                item = (RsToolData)dataDecl;
                if (item.Name == toolName)
                {
                    toolData = item;
                    break;
                }
            }
            return toolData;
        }

        /// <summary>
        /// Same pattern as GetAllToolData, applied to work object declarations.
        /// </summary>
        public static List<RsWorkObject> GetAllWorkObjects(RsTask task)
        {
            List<RsWorkObject> wobjList = new List<RsWorkObject>();
            RsWorkObject item;
            foreach (RsDataDeclaration dataDecl in task.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                item = (RsWorkObject)dataDecl;
                wobjList.Add(item);
            }
            return wobjList;
        }

        public static RsWorkObject GetWorkObject(RsTask task, string wobjName)
        {
            RsWorkObject wobj = null;
            RsWorkObject item;
            foreach (RsDataDeclaration dataDecl in task.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                item = (RsWorkObject)dataDecl;
                if (item.Name == wobjName)
                {
                    wobj = item;
                    break;
                }
            }
            return wobj;
        }

        public static List<RsMechanicalUnit> GetAllExternalAxisUnits(RsTask task)
        {
            // FindMechanicalUnitsByTask returns all units of the task, and only those whose
            // mechanism type is ExternalAxis are kept.
            RsMechanicalUnit[] allUnits = RsIrc5Controller.FindMechanicalUnitsByTask(task);

            List<RsMechanicalUnit> list = new List<RsMechanicalUnit>();
            foreach (RsMechanicalUnit unit in allUnits)
            {
                if (unit.Mechanism.MechanismType == MechanismType.ExternalAxis)
                {
                    list.Add(unit);
                }
            }
            return list;
        }

        /// <summary>
        /// Matches by mechanism name, whereas StationSetting.GetExAxisAttachedWithWorkobj compares
        /// the mechanical unit's own Name.
        /// </summary>
        public static RsMechanicalUnit GetExternalAxisUnit(RsTask task, string mechanismName)
        {
            RsMechanicalUnit targetUnit = null;
            List<RsMechanicalUnit> exAxisUnitList = GetAllExternalAxisUnits(task);
            foreach (var item in exAxisUnitList)
            {
                if (item.Mechanism.Name.Equals(mechanismName))
                {
                    targetUnit = item;
                    break;
                }
            }
            return targetUnit;
        }


    }
}
