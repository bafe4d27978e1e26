// Stand-in for the host's API (the objects the user has selected), written from the add-in's
// callers.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio
{
    /// <summary>
    /// The host's selection.
    /// </summary>
    public static class Selection
    {
        private static readonly List<ProjectObject> _selectedObjects = new List<ProjectObject>();

        /// <summary>
        /// The selected objects; a selected frame is shown in the graphics.
        /// </summary>
        public static List<ProjectObject> SelectedObjects
        {
            get { return _selectedObjects; }
        }
    }
}
