/*
 * Bundles a transform matrix with the process type and motion type it goes with. The constructor
 * sets all three together, each stays changeable through its property, and there is no further
 * logic.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public class NonProcessPosOffset
    {
        private Matrix4 _mat;
        private ProcessType _processType;
        private e_MotionType _motionType;
        public Matrix4 Mat { get => _mat; set => _mat = value; }
        public ProcessType ProcessType { get => _processType; set => _processType = value; }
        public e_MotionType MotionType { get => _motionType; set => _motionType = value; }

        public NonProcessPosOffset(Matrix4 mat, ProcessType processType, e_MotionType motionType)
        {
            Mat = mat;
            ProcessType = processType;
            MotionType = motionType;
        }
    }
}
