/*
 * Defines the abstract base of every item in the geometry, tool and program trees, which holds a
 * name and a status, and supplies the recursive paste routine. Subclasses override Clone,
 * CanAccept, Delete and Check. copyObject clones an item and gives it a fresh copy name. If the
 * item is an operation, it links the copy to the right parent for the target tree. It then copies
 * group children one by one under the new group and ends with AcceptAdd on each new operation or
 * program group.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.App;
using System.Xml.Serialization;


namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// it the Item's Parent class for TreeView
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CAMOperation))]
    [XmlInclude(typeof(CAMGroup))]
    [XmlInclude(typeof(CAMSetup))]
    public abstract class CAMObject
    {
        /// <summary>
        /// Default name until a caller or CopyParam assigns one.
        /// </summary>
        private string _name = "NewCAMObj";
        private CAMStatus _status;
        /// <summary>
        /// The name of CAMObject
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CAMObject()
        {
            // New objects start with no status; copyObject later marks copied operations and
            // geometry groups OutOfDate.
            Status = CAMStatus.None;
        }

        public CAMStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Copies only the name and status, and a null source leaves this object unchanged;
        /// subclasses extend it with their own fields.
        /// </summary>
        public virtual void CopyParam(CAMObject obj)
        {
            if (obj == null)
                return;
            Name = obj.Name;
            Status = obj.Status;
        }
        
        public virtual CAMObject Clone()
        {
            // The base returns null, so copyObject works only for subclasses that override Clone.
            return null;
        }

        public virtual bool CanAccept(CAMObject obj)
        {
            return false;
        }

        public virtual void Delete()
        {
        }

        public virtual int Check()
        {
            return 0;
        }

        public override string ToString()
        {
            return Name;
        }

        public virtual void ExportXML(string fileName)
        {
            // Serializes through the CAMObject type; the XmlInclude attributes on the class let
            // the serializer write operations, groups and setups under that root.
            XMLSerializer<CAMObject>.Save(this, fileName);
        }

        /// <summary>
        /// Pastes copyObj under pasteObj and returns the new item. An operation pasted onto a
        /// GeometryGroup gets that group as GeomParent and the program view's uncategorized item as
        /// ProgramParent, so it appears only once in the program view. Pasted onto a program group,
        /// it takes that group as ProgramParent only.
        /// </summary>
        public static CAMObject copyObject(CAMObject copyObj, CAMGroup pasteObj)
        {
            CAMObject newObj = copyObj.Clone();
            newObj.Name = SyntaxChecker.GetUniqueCAMCopyName(copyObj.Name);

            if (newObj is CAMOperation || newObj is GeometryGroup)
            {
                newObj.Status = CAMStatus.OutOfDate;
            }

            // Specific change for CAMOperation
            CAMOperation op_newObj = newObj as CAMOperation;
            if (null != op_newObj)
            {
                if (pasteObj is CAMProgramGroup)
                {
                    op_newObj.ProgramParent = pasteObj;
                }
                else if (pasteObj is GeometryGroup)
                {
                    op_newObj.GeomParent = pasteObj;
                    // In Order to keep the Operatoin is not same in ProgramView, it need to be deleted in ProgramView.
                    op_newObj.ProgramParent = CAMSetup.Instance.ProgramRoot.UncategorizedInProgramView;
                }
                else if (pasteObj is CAMTool)
                {
                    op_newObj.ToolParent = pasteObj;
                    op_newObj.ProgramParent = CAMSetup.Instance.ProgramRoot.UncategorizedInProgramView;
                }
                else if (pasteObj is CAMUncategorized)
                {
                    // An uncategorized item's own parent tells which tree it sits in, and the copy
                    // is then linked the same way as for a real group of that tree.
                    if (pasteObj.Parent is GeometryRoot)
                    {
                        op_newObj.GeomParent = pasteObj;
                        op_newObj.ProgramParent = CAMSetup.Instance.ProgramRoot.UncategorizedInProgramView;
                    }
                    else if (pasteObj.Parent is ProgramRoot)
                    {
                        op_newObj.ProgramParent = pasteObj;
                    }
                    else if (pasteObj.Parent is ToolRoot)
                    {
                        op_newObj.ToolParent = pasteObj;
                        op_newObj.ProgramParent = CAMSetup.Instance.ProgramRoot.UncategorizedInProgramView;
                    }
                }
            }

            // If it is a group the clone will not copy children
            CAMGroup grp = copyObj as CAMGroup;
            // The clone's children are dropped and rebuilt: each original child is copied
            // recursively under the new group, so every descendant also gets its own copy name,
            // status and parent links.
            if (grp != null)
            {
                (newObj as CAMGroup).Children.Clear();
                (newObj as CAMGroup).Parent = pasteObj;
                for (int i = 0; i < grp.Children.Count; i++)
                {
                    copyObject(grp.Children[i], newObj as CAMGroup);
                }
            }

            // AcceptAdd runs only after the children are in place, and only for operations and
            // program groups.
            if (newObj is CAMOperation)
            {
                (newObj as CAMOperation).AcceptAdd();
            }
            else if (newObj is CAMProgramGroup)
            {
                (newObj as CAMProgramGroup).AcceptAdd();
            }

            return newObj;
        }
    }
}
