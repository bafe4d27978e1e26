/*
 * Holds one instruction parameter as three strings: keyword, behavior and parameter text.
 * ExportInstruction.SearchParas matches against _behavior, and Clone builds a new instance from
 * the same three strings.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    [System.Serializable]
    public class InstructionPara : System.ICloneable
    {
        public string _keyWord;
        public string _behavior;
        public string _paraStr;

        #region constructor
        private InstructionPara() { }
        public InstructionPara(string keyword, string behavior, string paraStr)
        {
            _keyWord = keyword;
            _behavior = behavior;
            _paraStr = paraStr;
        }
        #endregion

        #region clone
        public object Clone()
        {
            return new InstructionPara(_keyWord, _behavior, _paraStr);            
        }
        #endregion
    }
}
