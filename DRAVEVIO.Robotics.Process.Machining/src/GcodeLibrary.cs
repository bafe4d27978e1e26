/*
 * Defines the rule templates the G-code parser matches words against, and the user-defined entries
 * carried by parsed records. A GcodeRuleLibrary holds an ordered list of GcodeRule items, each
 * tying a keyword and number to a behavior and to GcodeAtt attributes. Libraries and rules copy
 * themselves deeply through copy constructors, and lookup helpers return the first rule with a
 * given behavior. UDE and UDEAtt are protobuf-serializable behavior-value pairs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;


namespace DRAVEVIO.Robotics.Process.Machining
{
    public class GcodeRuleLibrary : ICloneable
    {
        public string _name;
        public double _version;
        private string _strControllerDir;
        /// <summary>
        /// Builds the library through GcodeRuleLibraryBuilder and copies its name, version and a
        /// clone of each rule; the rules are appended, so this relies on _rules being empty, as it
        /// is when the constructor calls it.
        /// </summary>
        private void loadLibrary(string strPath, string strFile)
        {
            GcodeRuleLibrary builtInLibrary = GcodeRuleLibraryBuilder.BuildInitLibrary(strPath, strFile);

            _name = builtInLibrary._name;
            _version = builtInLibrary._version;
            //change builtInLibrary.structKeyword[m]Rules into this._rules.structKeyword[m]Rules GcodeRule.Clone
            foreach (GcodeRule rule in builtInLibrary._rules)
            {
                _rules.Add(rule.Clone() as GcodeRule);
            }
        }
        /// <summary>
        /// Rule order matters: the parser applies rules in this order and the lookups below return
        /// the first match.
        /// </summary>
        public CCArrayList<GcodeRule> _rules = new CCArrayList<GcodeRule>();
        public GcodeRuleLibrary()
        {

        }

        /// <summary>
        /// Stores only the directory; the rule list stays empty.
        /// </summary>
        public GcodeRuleLibrary(string strControllerDir)
        {
            _strControllerDir = strControllerDir;
        }

        /// <summary>
        /// An empty NewName keeps the old name; rules are cloned one by one so edits to the copy do
        /// not reach the original, and the controller directory is not carried over.
        /// </summary>
        public GcodeRuleLibrary(GcodeRuleLibrary oldLibrary, string NewName)
        {
            if (NewName == string.Empty)
                _name = oldLibrary._name;
            else
                _name = NewName;
            _version = oldLibrary._version;
            //change builtInLibrary.structKeyword[m]Rules into this._rules.structKeyword[m]Rules GcodeRule.Clone
            foreach (GcodeRule rule in oldLibrary._rules)
            {
                _rules.Add(rule.Clone() as GcodeRule);
            }
        }

        /// <summary>
        /// Any load failure is rethrown as a new exception naming the combined path and carrying
        /// the original message.
        /// </summary>
        public GcodeRuleLibrary(string strPath, string strFileName)
        {
            try
            {
                loadLibrary(strPath, strFileName);
            }
            catch(Exception ex)
            {
                throw new Exception(Path.Combine(strPath,strFileName) + " is not a valid CNC code template!\n" + ex.Message);                
            }         
        }

        public void Reorder()
        {

        }

        /// <summary>
        /// Serializes obj as XML and returns false on any failure, including a failed close;
        /// closing in finally also releases the file when Serialize throws.
        /// </summary>
        private bool writeXmlFile(string FileName, Type type, object obj)
        {
            bool bResult = true;
            TextWriter tw = null;
            try
            {
                tw = new StreamWriter(FileName);
                XmlSerializer xSerlzr = new XmlSerializer(type);

                xSerlzr.Serialize(tw, obj);

                tw.Close();
            }
            catch
            {
                bResult = false;
            }
            finally
            {
                try
                {
                    if (tw != null)
                        tw.Close();
                }
                catch
                {
                    bResult = false;
                }
            }
            return bResult;
        }

        /// <summary>
        /// The file name is relative, so it is written to the current working directory;
        /// XmlSerializer writes public members only, so the controller directory is not saved.
        /// </summary>
        public void Save()
        {
            if (!writeXmlFile(_name + ".XML", typeof(GcodeRuleLibrary), this))
                throw new IOException(_name + ".XML could not be saved.");
        }

        public GcodeRuleLibrary Copy(string NewName)
        {

            GcodeRuleLibrary newLibrary = new GcodeRuleLibrary(this, NewName);
            return newLibrary;
        }

        public object Clone()
        {
            return new GcodeRuleLibrary(this, string.Empty);
        }

        /// <summary>
        /// Returns the first TCP mode rule in library order, or null, in which case PreProcess
        /// skips TCP detection.
        /// </summary>
        public GcodeRule GetTCPModeRule()
        {
            GcodeRule tcpRule = null;
            foreach (GcodeRule rule in this._rules)
            {
                if (rule._behavior == e_CNCBehavior.TCPMode)
                {
                    tcpRule = rule;
                    break;
                }
            }

            return tcpRule;
        }

        /// <summary>
        /// Returns all rules whose behavior lies between SubCoord0 and SubCoord5, in library
        /// order.
        /// </summary>
        public List<GcodeRule> GetSubCoordRules()
        {
            List<GcodeRule> subCoordRules = new List<GcodeRule>();
            foreach (GcodeRule rule in this._rules)
            {
                if (rule._behavior >= e_CNCBehavior.SubCoord0 && rule._behavior <= e_CNCBehavior.SubCoord5)
                {
                    subCoordRules.Add(rule);
                }
            }
            return subCoordRules;
        }
        /// <summary>
        /// Returns the first axis name rule or null; with null, PreProcess collects no axis names.
        /// </summary>
        public GcodeRule GetKin5AxisNameRule()
        {
            GcodeRule tcpRule = null;
            foreach (GcodeRule rule in this._rules)
            {
                if (rule._behavior == e_CNCBehavior.AxisName)
                {
                    tcpRule = rule;
                    break;
                }
            }
            return tcpRule;
        }
    }


    /// <summary>
    /// Links a keyword and number to a CNC behavior; ParseLine checks _acceptType when a rule
    /// matched only through attributes.
    /// </summary>
    public class GcodeRule : ICloneable
    {
        public string _name;

        public int _priority;
        public e_CNCType _type;
        public e_CNCBehavior _behavior;


        public string _UDEbehavior;
        public string _keyWord;
        public decimal _keynumber;
        public e_acceptType _acceptType;

        public CCArrayList<GcodeAtt> _atts = new CCArrayList<GcodeAtt>();
        public CCArrayList<GcodeAtt> _UDEatts = new CCArrayList<GcodeAtt>();

        private GcodeRule() { }
        public GcodeRule(string name)
        {
            _name = name;
        }
        /// <summary>
        /// Copies every field and clones each attribute and user-defined attribute, so the new rule
        /// shares no attribute objects with oldRule; an empty name keeps the old one.
        /// </summary>
        public GcodeRule(GcodeRule oldRule, string name)
        {
            if (name == string.Empty)
                _name = oldRule._name;
            else
                _name = name.ToString();
            _priority = oldRule._priority;
            _type = oldRule._type;
            _behavior = oldRule._behavior;
            _UDEbehavior = oldRule._UDEbehavior;
            _keyWord = oldRule._keyWord;
            _keynumber = oldRule._keynumber;
            _acceptType = oldRule._acceptType;

            foreach (GcodeAtt Att in oldRule._atts)
            {
                GcodeAtt att = Att;
                _atts.Add(att.Clone() as GcodeAtt);
            }
            foreach (GcodeAtt UDE in oldRule._UDEatts)
            {
                GcodeAtt UDEAtt = UDE;
                _UDEatts.Add(UDEAtt.Clone() as GcodeAtt);
            }
        }

        public object Clone()
        {
            return new GcodeRule(this, string.Empty);
        }

    }

    public class GcodeAtt : ICloneable
    {
        public string _keyWord;
        public e_CNCBehavior _behavior;
        public string _UDEbehavior;

        private GcodeAtt() { }
        public GcodeAtt(string keyword, e_CNCBehavior behavior, string UDEbehavior)
        {
            _keyWord = keyword;
            _behavior = behavior;
            _UDEbehavior = UDEbehavior;
        }

        public object Clone()
        {
            return new GcodeAtt(_keyWord, _behavior, _UDEbehavior);
        }
    }

    /// <summary>
    /// This is define a user define GCode Keyword 
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class UDEAtt : ICloneable
    {
        public const string kUDEBehaviorProcessType = "pt";
        public const string kUDEBehaviorIgnoreTrackStrategy = "its";

        [ProtoBuf.ProtoMember(1)]
        public string _UDEbehavior = string.Empty;

        [ProtoBuf.ProtoMember(2)]
        public string _value = string.Empty;

        private UDEAtt() { }
        public UDEAtt(string UDEbehavior, string Value)
        {
            _value = Value;
            _UDEbehavior = UDEbehavior;
        }

        public object Clone()
        {
            return new UDEAtt(_UDEbehavior, _value);
        }
    }

    [Serializable]
    [ProtoBuf.ProtoContract(SkipConstructor = true)]
    public class UDE : ICloneable
    {
        /// <summary>
        /// SkipConstructor means protobuf-net runs neither the constructor nor the field
        /// initializers, so _UDEAtts can be null after reading a message with no attributes; this
        /// hook restores an empty list.
        /// </summary>
        [ProtoBuf.ProtoAfterDeserialization]
        public void ProtoAfterDeserialization()
        {
            if (_UDEAtts == null)
                _UDEAtts = new List<UDEAtt>();
        }

        [ProtoBuf.ProtoMember(1)]
        public string _UDEbehavior = string.Empty;
        [ProtoBuf.ProtoMember(2)]
        public string _value = string.Empty;
        [ProtoBuf.ProtoMember(3)]
        public List<UDEAtt> _UDEAtts = new List<UDEAtt>();

        private UDE() { }
        /// <summary>
        /// A null list leaves _UDEAtts empty; otherwise its items are added by reference.
        /// </summary>
        public UDE(string UDEbehavior, string Value, List<UDEAtt> UDEAtts)
        {
            _value = Value;
            _UDEbehavior = UDEbehavior;
            if (UDEAtts != null)
                _UDEAtts.AddRange(UDEAtts);
        }

        /// <summary>
        /// The clone gets its own list but shares the UDEAtt objects with this one.
        /// </summary>
        public object Clone()
        {
            return new UDE(_UDEbehavior, _value, _UDEAtts);
        }
    }
}
