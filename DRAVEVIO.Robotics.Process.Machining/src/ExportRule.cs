/*
 * Groups the instructions exported for one behavior, stored as the behavior's text plus a name,
 * with separate lists for regular and UDE instructions. Copying clones each instruction, and
 * through it each parameter, so a copy shares no lists or parameters with its source.
 */
using System.Collections.Generic;


namespace DRAVEVIO.Robotics.Process.Machining
{
    [System.Serializable]
    public class ExportRule : System.ICloneable
    {
        public string _behavior;
        public string _name;
        public List<ExportInstruction> _instructions = new List<ExportInstruction>();
        public List<ExportInstruction> _UDEinstructions = new List<ExportInstruction>();

        #region constructor
        private ExportRule() { }
        public ExportRule(string behavior, string name)
        {
            _behavior = behavior;
            _name = name;
        }
        /// <summary>
        /// An empty behavior keeps the source's behavior, while the name is always copied from the
        /// source.
        /// </summary>
        public ExportRule(ExportRule oldRule, string behavior)
        {
            if (behavior == string.Empty)
                this._behavior = oldRule._behavior;
            else
                this._behavior = behavior.ToString();
            this._name = oldRule._name;

            foreach (ExportInstruction inst in oldRule._instructions)
            {
                this._instructions.Add(inst.Clone() as ExportInstruction);
            }

            foreach (ExportInstruction inst in oldRule._UDEinstructions)
            {
                this._UDEinstructions.Add(inst.Clone() as ExportInstruction);
            }
        }
        #endregion

        #region clone
        public object Clone()
        {
            return new ExportRule(this, string.Empty);            
        }
        #endregion
    }
}
