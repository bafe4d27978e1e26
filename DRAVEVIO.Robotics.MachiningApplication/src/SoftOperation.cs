/*
 * A CAM operation that, after the base interpolation, shifts every interpolated pose along its
 * local Z by OvercutDistance × 1000 in both RCSMat and CCSMat. Clone and CopyParam carry
 * OvercutDistance along with the base parameters.
 */
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public class SoftOperation : CAMOperation
    {
        public SoftOperation() : base() { }
        public SoftOperation(CAMGroup geomParent, CAMGroup toolParent, CAMGroup pgParent) : base(geomParent, toolParent, pgParent)
        {
            this.Name = SyntaxChecker.GetUniqueCAMName("SoftOperation");
        }
        public double OvercutDistance { get; set; }

        /// <summary>
        /// Uses the parameterless constructor, so no new unique name is generated; the name comes
        /// from CopyParam.
        /// </summary>
        public override CAMObject Clone()
        {
            SoftOperation obj = new SoftOperation();
            obj.CopyParam(this);
            return obj;
        }

        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);
            SoftOperation sop = obj as SoftOperation;

            // Any other CAMObject gets only the base parameters, and OvercutDistance stays
            // unchanged.
            if (sop == null)
            {
                return;
            }

            this.OvercutDistance = sop.OvercutDistance;
        }

        protected override int InterpolateFeatureCurveToPosInfo()
        {
            int returnValue = base.InterpolateFeatureCurveToPosInfo();

            // Runs after the base call has filled PosInfoList, and its return value is passed
            // through unchanged. With OvercutDistance 0.002, every frame moves by 2 along its
            // local Z.
            if (PosInfoList.Count != 0)
            {
                foreach (PosInfo pinfo in PosInfoList)
                {
                    pinfo.RCSMat.TranslateLocal(0, 0, this.OvercutDistance * 1000);
                    pinfo.CCSMat.TranslateLocal(0, 0, this.OvercutDistance * 1000);
                }
            }
            return returnValue;
        }
    }
}
