/*
 * Defines a CAM operation kind that adds no settings of its own. The constructor with parents
 * gives it a unique name, and cloning copies only what the base CopyParam copies.
 */
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    #region FixedContactPointOperation
    /// <summary>
    /// A CAM operation.
    /// </summary>
    public class FixedContactPointOperation : CAMOperation
    {
        public FixedContactPointOperation()
            : base()
        {
            return;
        }

        public FixedContactPointOperation(CAMGroup geomParent, CAMGroup toolParent, CAMGroup pgParent)
            : base(geomParent, toolParent, pgParent)
        {
            this.Name = SyntaxChecker.GetUniqueCAMName("FixedContactPointOperation");
        }

        public override CAMObject Clone()
        {
            // Built with the parameterless constructor, so no new unique name is generated before
            // CopyParam runs.
            FixedContactPointOperation clone = new FixedContactPointOperation();
            clone.CopyParam(this);
            return clone;
        }

        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);

            FixedContactPointOperation op = obj as FixedContactPointOperation;

            if (op == null)
                return;
        }
    }
    #endregion
}
