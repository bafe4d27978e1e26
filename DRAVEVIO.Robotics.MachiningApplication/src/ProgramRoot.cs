/*
 * Defines the root of the program view, which starts with an uncategorized group as its first
 * child. It accepts only program groups and uncategorized groups, subclasses included.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.Machining;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    #region ProgramRoot

    [Serializable]
    public class ProgramRoot : CAMGroup
    {
        /// <summary>
        /// returns the uncategorized group when in "Program" view. 
        /// works on the postulation that this group is the only child of the root group
        /// </summary>
        public CAMUncategorized UncategorizedInProgramView
        {
            get
            {
                // First throws when there are no children, as after the parameterless constructor.
                // The cast yields null when the first child is some other type.
                return this.Children.First() as CAMUncategorized;
            }
        }

        public ProgramRoot()
            : base()
        {
            return;
        }

        public ProgramRoot(CAMGroup parent)
            : base(parent)
        {
            // Adds the uncategorized group that UncategorizedInProgramView later reads as the
            // first child.
            AppendChild(new CAMUncategorized(this), -1);
        }

        public override bool CanAccept(CAMObject obj)
        {
            if (obj == null)
                return false;
            else if (typeof(CAMProgramGroup).IsAssignableFrom(obj.GetType()))
                return true;
            else if (typeof(CAMUncategorized).IsAssignableFrom(obj.GetType()))
                return true;
            else
                return false;
        }
    }

    #endregion

}
