/*
 * Describes one export instruction, made of a name, its instruction text and two parameter lists,
 * with deep copying and lookup by behavior. The copy constructor clones every parameter, so a copy
 * can be edited without touching the source. Clone uses that constructor with the same name, and
 * SearchParas finds a parameter by the text of an e_CNCBehavior value.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [System.Serializable]
    public class ExportInstruction : System.ICloneable
    {
        public string _name;
        public string _Instruction;
        public List<InstructionPara> _paras = new List<InstructionPara>();
        public List<InstructionPara> _udeparas = new List<InstructionPara>();

        #region constructor
        private ExportInstruction() { }
        public ExportInstruction(string name, string Instruction)
        {
            _name = name;
            _Instruction = Instruction;
        }
        /// <summary>
        /// An empty name keeps the source name; any other name replaces it.
        /// </summary>
        public ExportInstruction(ExportInstruction oldRule, string name)
        {
            if (name == string.Empty)
                this._name = oldRule._name;
            else
                this._name = name.ToString();
            this._Instruction = oldRule._Instruction;

            foreach (InstructionPara para in oldRule._paras)
            {
                this._paras.Add(para.Clone() as InstructionPara);
            }
            foreach (InstructionPara para in oldRule._udeparas)
            {
                this._udeparas.Add(para.Clone() as InstructionPara);
            }
        }
        #endregion

        #region clone
        public object Clone()
        {
            return new ExportInstruction(this, _name);                        
        }
        #endregion

        /// <summary>
        /// Compares the enum member's name with _behavior using exact, case-sensitive equality and
        /// returns the first match. It returns null when _paras is empty or nothing matches, and
        /// _udeparas is not searched.
        /// </summary>
        public InstructionPara SearchParas(e_CNCBehavior Name)
        {
            if (_paras.Count > 0)
            {
                string name = Name.ToString();
                foreach (InstructionPara para in _paras)
                {
                    if (string.Equals(name, para._behavior))
                    {
                        return para;
                    }
                }
            }

            return null;
        }
    }
}
