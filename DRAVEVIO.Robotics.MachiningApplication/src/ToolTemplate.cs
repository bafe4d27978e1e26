/*
 * Builds a serializable snapshot of a cutting tool's settings that can outlive the tool it came
 * from. Create reads a CAMTool and maps its concrete class to a CAMToolTypes value. It then copies
 * the tool's flags, its tool data name and its holder and tip sizes into plain fields. Copy
 * duplicates a template field by field, and ToString returns Name for display.
 */
using System;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;


namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// The attribute lets the runtime's serializers that honor it store and restore every field
    /// below.
    /// </summary>
    [Serializable]
    public class ToolTemplate
    {
        CAMToolTypes type;
        ///<summary>Tool type</summary>
        public CAMToolTypes Type
        {
            get { return type; }
            set { type = value; }
        }
        bool side;
        ///<summary>Side machining</summary>
        public bool SideMachining
        {
            get { return side; }
            set { side = value; }
        }
        string tooldataName;
        ///<summary>Name of RobotStudio tool data</summary>
        public string RsToolDataName
        {
            get { return tooldataName; }
            set { tooldataName = value; }
        }
        bool direction;
        /// <summary>
        /// Rotation direction. false == Clockwise and true == CounterClockwise 
        /// </summary>
        public bool CCW
        {
            get { return direction; }
            set { direction = value; }
        }
        /// <summary>
        /// Get the direction of rotation ("CCW" or "CW")
        /// </summary>
        public string RotationDirection
        {
            // This value is computed from CCW on each read and has no setter, so it always matches
            // CCW and Copy does not need to carry it.
            get {return (CCW)? "CCW" : "CW"; }
        }

        string name;
        ///<summary>Name of the cutter</summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        double hl;
        ///<summary>Holder length</summary>
        public double HL
        {
            get { return hl; }
            set { hl = value; }
        }
        double hd;
        ///<summary>Holder diameter</summary>
        public double HD
        {
            get { return hd; }
            set { hd = value; }
        }
        double tl;
        ///<summary>Tip length</summary>
        public double TL
        {
            get { return tl; }
            set { tl = value; }
        }
        double td;
        ///<summary>Tip diameter</summary>
        public double TD
        {
            get { return td; }
            set { td = value; }
        }
        double ch;
        ///<summary>Stickout</summary>
        public double CH
        {
            get { return ch; }
            set { ch = value; }
        }
        /// <summary>
        /// Create takes the tool's MaxContactHValue here; otherwise it gets a value only through
        /// the setter or through Copy.
        /// </summary>
        double mch;
        ///<summary>Max stickout</summary>
        public double MCH
        {
            get { return mch; }
            set { mch = value; }
        }

        /// <summary>
        /// A new template starts with numbers at 0, strings null and flags false until its
        /// properties are set.
        /// </summary>
        public ToolTemplate()
        {
        }

        /// <summary>
        /// Create a tool template copy of the input tool
        /// </summary>
        /// <param name="tool">CAMTool</param>
        public static ToolTemplate Create(CAMTool tool)
        {
            ToolTemplate template = new ToolTemplate();
            // The checks run in order and the first match wins, so a class that passes two of
            // these tests gets the earlier type. For example, a BallCutter becomes Ball_Cutter,
            // and a tool of any unlisted class becomes None.
            if (tool is TCutter)
                template.Type = CAMToolTypes.T_Cutter;
            else if (tool is ChamferCutter)
                template.Type = CAMToolTypes.Chamfer_Cutter;
            else if (tool is FlameCutter)
                template.Type = CAMToolTypes.Flame_Cutter;
            else if (tool is BallCutter)
                template.Type = CAMToolTypes.Ball_Cutter;
            else if (tool is SwallowCutter)
                template.Type = CAMToolTypes.Swallow_Cutter;
            else
                template.Type = CAMToolTypes.None;

            // The tool must not be null. A null tool fails every type test above and is given
            // None, and then this read throws.
            template.SideMachining = tool.SideMachining;
            // Missing tool data is stored as an empty string, so RsToolDataName from Create is
            // never null.
            if (tool.ToolData != null)
            {
                template.RsToolDataName = tool.ToolData.Name;
            }
            else
            {
                template.RsToolDataName = string.Empty;
            }
            

            template.CCW = tool.CCWDirection;
            template.Name = tool.Name;
            template.HL = tool.HolderLength;
            template.HD = tool.HolderDiameter;            
            template.TL = tool.Tiplength;
            template.TD = tool.TipDiameter;
            // CH takes the tool's ContactHValue.
            template.CH = tool.ContactHValue;
            template.MCH = tool.MaxContactHValue;
            
            return template;
        }

        /// <summary>
        /// Make a copy of the tool template
        /// </summary>
        /// <returns></returns>
        public ToolTemplate Copy()
        {
            // The copy is member-wise and independent: setting a property on it leaves the source
            // template unchanged.
            return new ToolTemplate()
            {
                Type = this.Type,
                SideMachining = this.SideMachining,
                RsToolDataName = this.RsToolDataName,
                CCW = this.CCW,
                Name = this.Name,
                HL = this.HL,
                HD = this.HD,
                TL = this.TL,
                TD = this.TD,
                CH = this.CH,
                MCH = this.MCH
            };
        }

        /// <summary>
        /// Get the name of the tool
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // This returns null for a template whose Name was never set.
            return Name;
        }
    }
}
