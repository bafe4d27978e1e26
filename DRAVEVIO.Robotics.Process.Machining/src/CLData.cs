using System.Collections.Generic;
using System.Windows.Markup;
using DRAVEVIO.Robotics.Math;
using System.Diagnostics;

namespace DRAVEVIO.Robotics.Process.Machining
{ 
    /// <summary>
    /// handler to report an error found on a line
    /// </summary>
    /// <param name="lineNo">the line number</param>
    /// <param name="keyWords">the key words of the error</param>
    public delegate void AddErrorTextHandler(int lineNo, List<string> keyWords);

    /// <summary>
    /// handler to report a warning found on a line
    /// </summary>
    /// <param name="lineNo">the line number</param>
    /// <param name="keyWords">the key words of the warning</param>
    public delegate void AddWarningTextHandler(int lineNo, List<string> keyWords);

    #region interface definition
    /// <summary>
    /// the move type of a target
    /// </summary>
    public enum CL_MoveType
    {
        /// <summary>
        /// linear move
        /// </summary>
        Linear,
        /// <summary>
        /// joint move
        /// </summary>
        Joint,                  // joint move
        /// <summary>
        /// circular move
        /// </summary>
        Circular
    }

    /// <summary>
    /// define the interface to translate origin mat into wobj0
    /// </summary>
    public interface ITranslateOriginMat2Wobj0
    {
        /// <summary>
        /// define the exAxes frame matrix
        /// </summary>
        /// <param name="MatRobotBaseFrame">the base frame of the exaxes equipment</param>
        void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame);
        /// <summary>
        /// prepare the targets before translate into wobj0 
        /// </summary>
        /// <param name="targets">the targets to be processed</param>
        void Prepare(List<TargetInfo> targets);
        /// <summary>
        /// translate a single target into new target
        /// </summary>
        /// <param name="target">the target to be processed</param>
        /// <param name="targetIndex"></param>
        void Translate(TargetInfo target, int targetIndex);
    }
    #endregion
}
