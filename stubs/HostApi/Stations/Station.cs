// Stand-in for the host's API (the station and its controllers), written from the add-in's callers.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// An attachment of one station object to another.
    /// </summary>
    public class Attachment
    {
        /// <summary>
        /// The object attached to.
        /// </summary>
        public ProjectObject AttachmentParent { get; set; }

        /// <summary>
        /// The attached object.
        /// </summary>
        public ProjectObject AttachmentChild { get; set; }
    }

    /// <summary>
    /// The attachments of a station.
    /// </summary>
    public class AttachmentCollection : List<Attachment>
    {
    }

    /// <summary>
    /// The open station: controllers with their tasks, and what lies in it.
    /// </summary>
    public partial class Station : Project
    {
        private readonly List<RsIrc5Controller> _controllers = new List<RsIrc5Controller>();
        private readonly AttachmentCollection _attachments = new AttachmentCollection();
        private readonly GraphicComponentCollection _graphicComponents = new GraphicComponentCollection();

        /// <summary>
        /// The open station, or null.
        /// </summary>
        public static Station ActiveStation
        {
            get { return ActiveProject as Station; }
        }

        /// <summary>
        /// The task the user works in.
        /// </summary>
        public RsTask ActiveTask { get; set; }

        /// <summary>
        /// The controllers.
        /// </summary>
        public List<RsIrc5Controller> Irc5Controllers
        {
            get { return _controllers; }
        }

        /// <summary>
        /// The attachments.
        /// </summary>
        public AttachmentCollection Attachments
        {
            get { return _attachments; }
        }

        /// <summary>
        /// The parts and other objects drawn in the graphics.
        /// </summary>
        public GraphicComponentCollection GraphicComponents
        {
            get { return _graphicComponents; }
        }

        /// <summary>
        /// Raised when the host saves a station, before it is written: add-ins store their data in it.
        /// </summary>
        public static event EventHandler Saving;

        /// <summary>
        /// Raised when the host has opened a station and made it the active one: add-ins read their
        /// data from it.
        /// </summary>
        public static event EventHandler Loaded;

        /// <summary>
        /// The host's save of this station (kept in memory in the plain model).
        /// </summary>
        public void Save()
        {
            if (Saving != null)
            {
                Saving(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The host's opening of this station: it becomes the active one.
        /// </summary>
        public void Load()
        {
            ActiveProject = this;
            if (Loaded != null)
            {
                Loaded(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A robot controller with its tasks and mechanical units.
    /// </summary>
    public partial class RsIrc5Controller : ProjectObject
    {
        private readonly List<RsTask> _tasks = new List<RsTask>();

        /// <summary>
        /// The tasks.
        /// </summary>
        public List<RsTask> Tasks
        {
            get { return _tasks; }
        }

        /// <summary>
        /// The mechanical units of a task: its robot, then its external axes.
        /// </summary>
        public static RsMechanicalUnit[] FindMechanicalUnitsByTask(RsTask task)
        {
            return task.MechanicalUnits.ToArray();
        }
    }

    /// <summary>
    /// Whether a mechanical unit is activated.
    /// </summary>
    public enum MechanicalUnitActivationMode
    {
        Active
    }

    /// <summary>
    /// A mechanism as a unit of a controller.
    /// </summary>
    public class RsMechanicalUnit : ProjectObject
    {
        /// <summary>
        /// The mechanism.
        /// </summary>
        public Mechanism Mechanism { get; set; }

        /// <summary>
        /// Whether the unit is activated.
        /// </summary>
        public MechanicalUnitActivationMode ActivationMode { get; set; }

        /// <summary>
        /// The unit's frame: the mechanism's base.
        /// </summary>
        public Transform BaseFrame
        {
            get { return Mechanism.Transform; }
        }

        /// <summary>
        /// The logical axis number of each joint: from 1 for a robot, from 7 for external axes.
        /// </summary>
        public int[] GetLogicalAxis()
        {
            int[] axes = new int[Mechanism.GetJointValues().Length];
            for (int i = 0; i < axes.Length; i++)
            {
                axes[i] = i + (Mechanism.MechanismType == MechanismType.ExternalAxis ? 7 : 1);
            }
            return axes;
        }
    }
}
