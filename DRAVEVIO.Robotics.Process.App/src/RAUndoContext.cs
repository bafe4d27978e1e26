using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.App
{
    /// <summary>
    /// 操作撤消
    /// </summary>
    public class RAUndoContext
    {
        /// <summary>
        /// Whether adding undo steps to the
        /// RobotStudio undo context is suspended
        /// </summary>
        public bool IsSuspend { get; set; }

        /// <summary>
        /// All changes added in this session, in order, so they can be replayed into the
        /// RobotStudio undo stack on Resume.
        /// </summary>
        public List<RAUndoChange> Changes { get; set; }

        public RAUndoContext()
        {
            IsSuspend = false;
            Changes = new List<RAUndoChange>();
        }

        /// <summary>
        /// 增加一个Undo步骤
        /// </summary>
        /// <param name="change"></param>
        private void AddUndoStepInRS(RAUndoChange change)
        {
            // Each change becomes its own named undo step in RobotStudio.
            Project.UndoContext.BeginUndoStep(change.Name);
            Project.UndoContext.AddChange(change);
            Project.UndoContext.EndUndoStep();
        }

        /// <summary>
        /// 在Undo Context中增加一个Change.
        /// </summary>
        /// <param name="change"></param>
        public void AddChange(RAUndoChange change)
        {
            // The change keeps a back reference to its owning context.
            change.Context = this;

            // 将它放到最后一个位置
            Changes.Add(change);

            // While suspended the change waits in the list; Resume puts it into the host's stack.
            if (!IsSuspend)
            {
                AddUndoStepInRS(change);
            }
        }

        /// <summary>
        /// 暂停自动在RS Undo Context中添加操作
        /// </summary>
        public void Suspend()
        {
            if (!IsSuspend)
            {
                IsSuspend = true;
                // Suspending discards the whole RobotStudio undo history, not only this context's
                // steps.
                Project.UndoContext.Clear();
            }
        }

        /// <summary>
        /// 继续自动在RS Undo Context中添加操作
        /// </summary>
        public void Resume()
        {
            if (IsSuspend)
            {
                IsSuspend = false;

                // The RobotStudio history is rebuilt from scratch, so steps from other sources
                // made during suspension are lost.
                Project.UndoContext.Clear();

                // 添加自己的步骤
                foreach (RAUndoChange change in Changes)
                {
                    AddUndoStepInRS(change);
                }
            }
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            // Clears only the local list; steps already in the RobotStudio undo stack stay there.
            Changes.Clear();
            IsSuspend = false;
        }
    }
}
