/*
 * Represents a program node in the CAM tree that holds machining operations, carries a program
 * number and an optional home position, and turns its operations into RAPID output. Operations are
 * admitted by CanAccept, and their robot targets are gathered in child order. The export builds
 * one ProgramGroupData from them and hands it to the shared setup's generator. The program number
 * comes from a counter on the shared setup when AcceptAdd runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.Machining;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    #region CAMProgramGroup

    [Serializable]
    public class CAMProgramGroup : CAMGroup
    {
        int programID;
        public int ProgramID
        {
            get { return programID; }
            set { programID = value; }
        }

        HomePosition homeposition;
        public HomePosition hp
        {
            get { return homeposition; }
            set { homeposition = value; }
        }

        bool homeEnable;
        public bool enableHome
        {
            get { return homeEnable; }
            set { homeEnable = value; }
        }

        /// <summary>
        /// Leaves the name unset and the home position null. XmlSerializer needs a public
        /// parameterless constructor, and the null home position is why CopyParam and Clone test
        /// for it.
        /// </summary>
        public CAMProgramGroup()
            : base()
        {
            return;
        }

        public CAMProgramGroup(CAMGroup parent)
            : base(parent)
        {
            this.Name = SyntaxChecker.GetUniqueCAMName("Program");
            this.hp = new HomePosition();
            this.enableHome = false;
        }

        [XmlIgnore]
        public List<RobotTarget> RobotTargets
        {
            get
            {
                List<RobotTarget> result = new List<RobotTarget>();

                // Each child is cast to CAMOperation, and CanAccept lets only operations in.
                foreach (CAMOperation geomOp in this.Children)
                {
                    result.AddRange(geomOp.RobotTargets);
                }

                return result;
            }
         }
        
        public void AcceptAdd()
        {
            // Takes the setup's current counter and then advances it, so with ProgramNum 3 this
            // group gets ID 3 and the next group gets 4.
            ProgramID = CAMSetup.Instance.ProgramNum;
            CAMSetup.Instance.ProgramNum++;
        }

        /// <summary>
        /// Writes the program's operations, in order, as RAPID modules with the setup's generator;
        /// gives the report of the files written, or null when the export fails.
        /// </summary>
        public string ExportToRapid()
        {
            ProgramGroupData data = new ProgramGroupData();
            // OfType skips any child that is not an operation, and the single ProgramGroupData
            // goes to the generator as a one-item list.
            foreach (CAMOperation operation in this.Children.OfType<CAMOperation>())
            {
                data.Add(operation.GetOperationData());
            }
            RapidGenerator generator = CAMSetup.Instance.RapidGenerator;
            return generator.Export(new List<ProgramGroupData> { data }) ? generator.ExportResult() : null;
        }

        public override void CopyParam(CAMObject obj)
        {
            CAMProgramGroup source = obj as CAMProgramGroup;
            base.CopyParam(obj);
            // When the source is not a program group, only the base parameters are copied.
            if (source == null)
                return;
            // A source without a home position resets this one to a fresh home with homing
            // disabled.
            if (source.hp == null)
            {
                this.hp = new HomePosition();
                this.enableHome = false;
            }
            else
            {
                this.hp.Clone(source.hp);
                this.enableHome = source.enableHome;
            }
        }

        public override CAMObject Clone()
        {
            CAMProgramGroup clone = new CAMProgramGroup(this.Parent);

            // Filling in a missing home position on the source makes CopyParam take the copying
            // branch instead of resetting the clone.
            if (this.hp == null)
            {
                this.hp = new HomePosition();
            }
            clone.CopyParam(this);
            return clone;
        }

        public override bool CanAccept(CAMObject obj)
        {
            if (obj == null)
                return false;
            else if (obj is CAMOperation)
                return true;
            else
                return false;
        }

        public override void Delete()
        {
            // first delete all child operations

            for (int i = this.Children.Count - 1; i >= 0; i--)
            {
                if (this.Children[i] is CAMOperation)
                {
                    this.Children[i].Delete();
                }
            }

            base.Delete();
        }
    }

    #endregion
}
