// Stand-in for the host's API (the change notice of project objects and attribute look-up),
// written from the add-in's callers.
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    /// <summary>
    /// How a project object changed.
    /// </summary>
    public enum ProjectObjectChangeType
    {
        Modify
    }

    /// <summary>
    /// Which object changed and how.
    /// </summary>
    public class ProjectObjectChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the notice of a change.
        /// </summary>
        public ProjectObjectChangedEventArgs(ProjectObject changedObject, ProjectObjectChangeType changeType)
        {
            ChangedObject = changedObject;
            ChangeType = changeType;
        }

        /// <summary>
        /// The object that changed.
        /// </summary>
        public ProjectObject ChangedObject { get; private set; }

        /// <summary>
        /// How it changed.
        /// </summary>
        public ProjectObjectChangeType ChangeType { get; private set; }
    }

    /// <summary>
    /// Handles the change of a project object.
    /// </summary>
    public delegate void ProjectObjectChangedEventHandler(object sender, ProjectObjectChangedEventArgs e);

    public partial class ProjectObject
    {
        /// <summary>
        /// Raised after the host has changed any project object, for example when a tool of the
        /// host moves a target.
        /// </summary>
        public static event ProjectObjectChangedEventHandler ProjectObjectChanged;

        /// <summary>
        /// Tells the listeners that the host has changed an object.
        /// </summary>
        internal static void OnChanged(ProjectObject changedObject, ProjectObjectChangeType changeType)
        {
            if (ProjectObjectChanged != null)
            {
                ProjectObjectChanged(changedObject, new ProjectObjectChangedEventArgs(changedObject, changeType));
            }
        }
    }

    public partial class Attributes
    {
        /// <summary>
        /// Gives the value under a key when it is there and of the type asked for.
        /// </summary>
        public bool TryGetValue<T>(string key, ref T value)
        {
            if (ContainsAttributeKey(key) && this[key] is T)
            {
                value = (T)this[key];
                return true;
            }
            return false;
        }
    }
}
