/*
 * A named, versioned collection of export rules that can be loaded through
 * ExportRuleLibraryBuilder, copied deeply and searched. Lookups walk _rules in order and return
 * the first rule whose _behavior text matches, so with duplicates the earliest rule wins.
 * GetInstructionNum and GetReloadFlag are built on SearchRules, and Copy and Clone both go through
 * the copying constructor, which clones every rule.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [System.Serializable]
    public class ExportRuleLibrary : System.ICloneable
    {        
        public string _name;
        public double _version;
        public List<ExportRule> _rules = new List<ExportRule>();
        /// <summary>
        /// Set only by the single-string constructor; the copying and loading constructors leave
        /// this default in place.
        /// </summary>
        private string _strControllerDir = @"C:\test";

        #region public function

        #region constructor function
        public ExportRuleLibrary() { }
        public ExportRuleLibrary(string strControllerDir)
        {
            _strControllerDir = strControllerDir;
        }
        /// <summary>
        /// An empty NewName keeps the source name. The version is copied and each rule is cloned.
        /// </summary>
        public ExportRuleLibrary(ExportRuleLibrary oldLibrary, string NewName)
        {
            if (NewName == string.Empty)
                _name = oldLibrary._name;
            else
                _name = NewName;

            _version = oldLibrary._version;

            foreach (ExportRule oldRule in oldLibrary._rules)
            {
                _rules.Add(oldRule.Clone() as ExportRule);
            }
        }
        /// <summary>
        /// Loads through the builder; any exception raised while loading reaches the caller
        /// unchanged.
        /// </summary>
        public ExportRuleLibrary(string strPath, string strFileName)
        {
            try
            {
                loadLibrary(strPath, strFileName);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region copy function
        /// <summary>
        /// Same as Clone but with a new name, and typed as ExportRuleLibrary.
        /// </summary>
        public ExportRuleLibrary Copy(string NewName)
        {
            ExportRuleLibrary newLibrary = new ExportRuleLibrary(this, NewName);
            return newLibrary;
        }
        #endregion


        #region clone function
        public object Clone()
        {
            return new ExportRuleLibrary(this, string.Empty);
        }
        #endregion

        #region search function
        /// <summary>
        /// CW_ARC and CCW_ARC both resolve to the ARC rule, so one rule serves both arc directions.
        /// Matching is exact and case-sensitive, and the result is null when nothing matches.
        /// </summary>
        public ExportRule SearchRules(e_CNCBehavior Behavior)
        {            
            if (_rules.Count > 0)
            {
                if(Behavior == e_CNCBehavior.CCW_ARC
                    || Behavior == e_CNCBehavior.CW_ARC)
                {
                    Behavior = e_CNCBehavior.ARC;
                }
                string name = Behavior.ToString();
                foreach (ExportRule rule in _rules)
                {
                    if (string.Equals(name, rule._behavior))
                    {
                        return rule;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Matches any behavior string, for rules not tied to an e_CNCBehavior member; returns the
        /// first match or null.
        /// </summary>
        public ExportRule SearchUDERules(string Behavior)
        {
            if (_rules.Count > 0)
            {
                foreach (ExportRule rule in _rules)
                {
                    if (string.Equals(Behavior, rule._behavior))
                    {
                        return rule;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Counts only _instructions, not _UDEinstructions. Example: CW_ARC with an ARC rule
        /// holding 3 instructions gives 3, and a missing rule gives 0.
        /// </summary>
        public int GetInstructionNum(e_CNCBehavior Behavior)
        {
            ExportRule rule = this.SearchRules(Behavior);

            if(rule != null)
            {
                if(rule._instructions != null)
                return rule._instructions.Count;
            }

            return 0;
        }

        /// <summary>
        /// True only when an EXPORTTYPE rule exists and its _name is exactly "Reload".
        /// </summary>
        public bool GetReloadFlag()
        {
            ExportRule rule = this.SearchRules(e_CNCBehavior.EXPORTTYPE);
            if(rule!=null)
            {
                if(rule._name == "Reload")
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #endregion

        #region private function

        #region io excute

        /// <summary>
        /// Builds a separate library, then copies its name, its version and clones of its rules
        /// into this instance, appending them to _rules.
        /// </summary>
        private void loadLibrary(string strPath, string strFile)
        {
            ExportRuleLibrary Library = ExportRuleLibraryBuilder.BuildInitLibrary(strPath, strFile);
            _name = Library._name;
            _version = Library._version;
            foreach (ExportRule rule in Library._rules)
            {
                _rules.Add(rule.Clone() as ExportRule);
            }
        }

        #endregion

        #endregion
    }
}
