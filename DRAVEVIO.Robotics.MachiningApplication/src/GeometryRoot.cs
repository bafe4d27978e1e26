/*
 * A CAMGroup that takes only CAMUncategorized and CAMWorkobject children, subclasses included, and
 * hands those children back as an array.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [Serializable]
    public class GeometryRoot : CAMGroup
    {
        private string _componentName;
        public string ComponentName
        {
            get { return _componentName; }
            set { _componentName = value; }
        }

        public GeometryRoot()
            : base()
        { }
        /// <summary>
        /// Built with a parent, the root starts with one CAMUncategorized child. The parameterless
        /// constructor leaves it with no children.
        /// </summary>
        public GeometryRoot(CAMGroup parent)
            : base(parent)
        {
            this.AppendChild(new CAMUncategorized(this));
        }
        public override bool CanAccept(CAMObject obj)
        {
            if (obj == null)
                return false;

            if (typeof(CAMUncategorized).IsAssignableFrom(obj.GetType()))
                return true;

            if (typeof(CAMWorkobject).IsAssignableFrom(obj.GetType()))
                return true;

            return false;
        }
        public CAMObject[] GetAllCAMWorkobject()
        {
            List<CAMObject> geometryList = new List<CAMObject>();
            // Null children and children of any other type are skipped, and the result keeps the
            // order of Children.
            foreach (CAMObject childObj in Children)
            {
                if (childObj != null && (childObj is CAMWorkobject || childObj is CAMUncategorized))
                {
                    geometryList.Add(childObj);
                }
            }
            return geometryList.ToArray();
        }
    }
}
