/*
 * Defines a CAM operation kind that reports FlexibleContactPoint as true and otherwise uses the
 * base operation's behavior. New instances get a unique name, and cloning goes through CopyParam.
 */
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    #region FlexibleContactPointOperation
    /// <summary>
    /// A CAM operation to process a Flexible Path.
    /// </summary>
    public class FlexibleContactPointOperation : CAMOperation
    {
        /// <summary>
        /// The value depends only on the type, so it is not stored.
        /// </summary>
        [XmlIgnore]
        public override bool FlexibleContactPoint
        {
            get
            {
                return true;
            }
        }

        public FlexibleContactPointOperation() : base()
        {
            return;
        }

        public FlexibleContactPointOperation(CAMGroup geomParent, CAMGroup toolParent, CAMGroup pgParent)
            : base(geomParent, toolParent, pgParent)
        {
            this.Name = SyntaxChecker.GetUniqueCAMName("FlexibleContactPointOperation");
        }

        public override CAMObject Clone()
        {
            // No unique name is generated here, and all values come from CopyParam.
            FlexibleContactPointOperation clone = new FlexibleContactPointOperation();
            clone.CopyParam(this);
            return clone;
        }

        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);

            // The cast only checks the source's type, and no extra fields are copied.
            FlexibleContactPointOperation op = obj as FlexibleContactPointOperation;

            if (op == null)
                return;
        }
    }

    #endregion
}
