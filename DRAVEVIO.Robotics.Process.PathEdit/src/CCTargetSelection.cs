/*
 * Wraps a list of robot targets and calls ObjectAdded or ObjectRemoved for each change made
 * through Add, Remove and Clear. Changes made through the List property raise no callback.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class CCTargetSelection : IEnumerable<RobotTarget>
    {

        List<RobotTarget> _targets;
        public Action<object, RobotTarget> ObjectAdded;
        public Action<object, RobotTarget> ObjectRemoved;

        public CCTargetSelection()
        {
            _targets = new List<RobotTarget>();
        }

        public List<RobotTarget> List
        {
            get { return _targets; }
        }

        public void Add(RobotTarget t)
        {
            // Duplicates are accepted, and the callback runs after the target is already in the
            // list.
            _targets.Add(t);
            if (ObjectAdded != null) ObjectAdded(this, t);
        }

        public void Remove(RobotTarget t)
        {
            _targets.Remove(t);
            // The remove callback is raised even if the target was not in the list.
            if (ObjectRemoved != null) ObjectRemoved(this, t);
        }

        public void Clear()
        {
            // Each target is reported while it is still in the list, and only then is the list
            // emptied.
            if (ObjectRemoved != null)
            {
                foreach (var t in _targets)
                {
                    ObjectRemoved(this, t);
                }
            }
            _targets.Clear();
        }

        public int Count
        {
            get
            {
                return _targets.Count;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<RobotTarget> GetEnumerator()
        {
            return _targets.GetEnumerator();
        }
    }
}
