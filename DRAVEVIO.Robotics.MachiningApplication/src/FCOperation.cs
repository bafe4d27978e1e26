/*
 * Defines a CAM operation kind whose constructor sets approach defaults and whose Check adds angle
 * limits for linear approach and departure on top of the base check.
 */
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    #region FCOperation
    /// <summary>
    /// A CAM operation.
    /// </summary>
    public class FCOperation : CAMOperation
    {
        public FCOperation()
            : base()
        {
            return;
        }

        public FCOperation(CAMGroup geomParent, CAMGroup toolParent, CAMGroup pgParent)
            : base(geomParent, toolParent, pgParent)
        {
            this.Name = SyntaxChecker.GetUniqueCAMName("FCOperation");
            // A first approach angle of π/2 and a second of 0 both sit inside the ranges Check
            // accepts.
            this.ApproachAngle = 0.5 * System.Math.PI;
            this.ApproachAngle2 = 0.0;
            this.ToolAxis = ToolAxisType.Part_Normal;
            this.Transfer = TransferType.Use_Approach_Departing;
        }

        public override CAMObject Clone()
        {
            // The parameterless constructor skips GetUniqueCAMName, so every value comes from
            // CopyParam.
            FCOperation clone = new FCOperation();
            clone.CopyParam(this);
            return clone;
        }

        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);

            FCOperation op = obj as FCOperation;

            if (op == null)
                return;
        }

        public override int Check()
        {
            // A nonzero base result is returned unchanged, and the angle limits are tested only
            // after the base check returns 0.
            int errorNum = base.Check();

            if (errorNum == 0)
            {
                if (this.Approach == ApproachType.Linear)
                {
                    // The first angle must lie in [π/4, 3π/4] and the second in [-π/4, π/4],
                    // bounds included. For example, 0.2π is below 0.25π and gives 1107.
                    if ((this.ApproachAngle < 0.25*System.Math.PI) || (this.ApproachAngle > 0.75*System.Math.PI))
                    {
                        return 1107;
                    }

                    if ((this.ApproachAngle2 < -0.25 * System.Math.PI) || (this.ApproachAngle2 > 0.25 * System.Math.PI))
                    {
                        return 1107;
                    }
                }
                if (this.Departing == DepartingType.Linear)
                {
                    // Departure uses the same ranges and reports 1108.
                    if ((this.DepartingAngle < 0.25 * System.Math.PI) || (this.DepartingAngle > 0.75 * System.Math.PI))
                    {
                        return 1108;
                    }

                    if ((this.DepartingAngle2 < -0.25 * System.Math.PI) || (this.DepartingAngle2 > 0.25 * System.Math.PI))
                    {
                        return 1108;
                    }
                }
            }

            return errorNum;
        }
    }

    #endregion
}
