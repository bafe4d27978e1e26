// Stand-in for the host's API (project objects, attributes and the undo stack), written from the
// add-in's callers.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio
{
    /// <summary>
    /// A change that the host's undo stack can undo and redo.
    /// </summary>
    public interface IChange
    {
        void Undo();

        void Redo();
    }

    /// <summary>
    /// Named values stored on a project object.
    /// </summary>
    public partial class Attributes
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// Whether the key is present.
        /// </summary>
        public bool ContainsAttributeKey(string key)
        {
            return _values.ContainsKey(key);
        }

        /// <summary>
        /// The value under a key.
        /// </summary>
        public object this[string key]
        {
            get { return _values[key]; }
            set { _values[key] = value; }
        }

        /// <summary>
        /// Stores a value under a key, replacing an earlier one.
        /// </summary>
        public void Add(string key, object value)
        {
            _values[key] = value;
        }

        /// <summary>
        /// Removes a key.
        /// </summary>
        public void Remove(string key)
        {
            _values.Remove(key);
        }
    }

    /// <summary>
    /// An object of the host's project tree.
    /// </summary>
    public partial class ProjectObject
    {
        private readonly Attributes _attributes = new Attributes();

        /// <summary>
        /// The name.
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// The parent object, or null.
        /// </summary>
        public ProjectObject Parent { get; set; }

        /// <summary>
        /// The attributes.
        /// </summary>
        public Attributes Attributes
        {
            get { return _attributes; }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The host's undo stack: steps of changes.
    /// </summary>
    public class UndoContext
    {
        private readonly List<List<IChange>> _undo = new List<List<IChange>>();
        private readonly List<List<IChange>> _redo = new List<List<IChange>>();
        private List<IChange> _open;

        /// <summary>
        /// Number of steps that can be undone.
        /// </summary>
        public int UndoCount
        {
            get { return _undo.Count; }
        }

        /// <summary>
        /// Opens a step.
        /// </summary>
        public void BeginUndoStep(string name)
        {
            _open = new List<IChange>();
        }

        /// <summary>
        /// Adds a change to the open step.
        /// </summary>
        public void AddChange(IChange change)
        {
            if (_open == null)
            {
                _open = new List<IChange>();
            }
            _open.Add(change);
        }

        /// <summary>
        /// Closes the open step and puts it on the stack.
        /// </summary>
        public void EndUndoStep()
        {
            if (_open != null && _open.Count > 0)
            {
                _undo.Add(_open);
                _redo.Clear();
            }
            _open = null;
        }

        /// <summary>
        /// Empties the stack.
        /// </summary>
        public void Clear()
        {
            _undo.Clear();
            _redo.Clear();
            _open = null;
        }

        /// <summary>
        /// The host's Undo command: undoes the last step.
        /// </summary>
        public bool Undo()
        {
            if (_undo.Count == 0)
            {
                return false;
            }
            List<IChange> step = _undo[_undo.Count - 1];
            _undo.RemoveAt(_undo.Count - 1);
            for (int i = step.Count - 1; i >= 0; i--)
            {
                step[i].Undo();
            }
            _redo.Add(step);
            return true;
        }

        /// <summary>
        /// The host's Redo command: redoes the last undone step.
        /// </summary>
        public bool Redo()
        {
            if (_redo.Count == 0)
            {
                return false;
            }
            List<IChange> step = _redo[_redo.Count - 1];
            _redo.RemoveAt(_redo.Count - 1);
            foreach (IChange change in step)
            {
                change.Redo();
            }
            _undo.Add(step);
            return true;
        }
    }

    /// <summary>
    /// The open document of the host.
    /// </summary>
    public class Project : ProjectObject
    {
        private static readonly UndoContext _undoContext = new UndoContext();

        /// <summary>
        /// The open project, or null.
        /// </summary>
        public static Project ActiveProject { get; set; }

        /// <summary>
        /// The host's undo stack.
        /// </summary>
        public static UndoContext UndoContext
        {
            get { return _undoContext; }
        }
    }
}
