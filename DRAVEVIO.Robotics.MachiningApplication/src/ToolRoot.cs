/*
 * Groups CAM objects and accepts only CAMTool or CAMUncategorized instances, including their
 * subclasses; null is refused. Built with a parent, it starts with one CAMUncategorized child,
 * while the parameterless constructor adds none.
 */
using System;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [Serializable]
    public class ToolRoot : CAMGroup
    {
        public ToolRoot() : base()
        {
        }

        public ToolRoot(CAMGroup parent)
            : base(parent)
        {
            //Must have an uncategorized
            AppendChild(new CAMUncategorized(this), -1);
        }

        public override bool CanAccept(CAMObject obj)
        {
            if (obj == null)
                return false;

            // IsAssignableFrom on the runtime type also admits derived tool classes such as the
            // cutters.
            if (typeof(CAMTool).IsAssignableFrom(obj.GetType()))
                return true;

            if (typeof(CAMUncategorized).IsAssignableFrom(obj.GetType()))
                return true;

            return false;
        }
    }
}
