/*
 * Supplies GcodeRuleLibrary objects in one of two ways: by XML-deserializing a template file, or
 * by assembling a fixed rule set in code. BuildInitLibrary makes sure the controller directory
 * exists, joins it with the file name and passes the path to ReadXmlTemplate, turning a null
 * result into an exception. CheckCNCCodeLibrary runs the same read and turns the result into a
 * bool. ReadXmlTemplate opens the file, deserializes it with external resolution switched off, and
 * closes the file on every path. CreateHardCodeTemplate builds motion and state rules in an order
 * that matters, because GcodeRuleLibraryToolkit.searchNextRule takes the first rule that accepts a
 * line.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Holds no state: every call reads or builds a fresh library, so callers never share rule
    /// objects through this class.
    /// </summary>
    public static class GcodeRuleLibraryBuilder
    {
        /// <summary>
        /// Deserializes the whole file as one GcodeRuleLibrary. A missing file, an I/O error or XML
        /// that does not fit the type makes the call throw rather than return null.
        /// </summary>
        private static GcodeRuleLibrary ReadXmlTemplate(String FileName)
        {
            GcodeRuleLibrary rstGcodeRuleLibrary = null;
            // Declared outside the try so the finally block can still reach and close it when
            // construction of the XML reader or deserialization throws.
            TextReader tr = null;
            
            
            try
            {
                tr = new StreamReader(FileName);
                XmlTextReader xtr = new XmlTextReader(tr);
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched, so only the file's own text is read.
                xtr.XmlResolver = null;
                // XmlSerializer maps elements onto GcodeRuleLibrary's public members; a document
                // whose root or content does not fit the type makes Deserialize throw
                // InvalidOperationException, which the catch below converts.
                XmlSerializer xs = new XmlSerializer(typeof(GcodeRuleLibrary));
                rstGcodeRuleLibrary = (GcodeRuleLibrary)xs.Deserialize(xtr);
                

            }
            catch (Exception ex)
            {
                if (rstGcodeRuleLibrary != null)
                    rstGcodeRuleLibrary = null;
                // Every failure leaves as a base Exception carrying only ex.Message, so callers
                // must catch Exception; FileNotFoundException or InvalidOperationException will
                // not reach them under their own types.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs after success and failure alike; closing the StreamReader releases the file
                // that xtr reads through.
                if (tr != null)
                    tr.Close();
            }

            // Null comes back only when Deserialize itself yields null; every read or parse error
            // has already thrown by this point.
            if (rstGcodeRuleLibrary == null)
                return null;

            return rstGcodeRuleLibrary;
        }
        /// <summary>
        /// Builds the built-in rule set in memory without touching disk. Every rule uses
        /// KeyWordOrAtts and priority 1, and the toolkit matches only the first letter of _keyWord
        /// together with _keynumber against a parsed line.
        /// </summary>
        private static GcodeRuleLibrary CreateHardCodeTemplate()
        {
            GcodeRuleLibrary rstGcodeRuleLibrary = new GcodeRuleLibrary();
            rstGcodeRuleLibrary._name = "BuiltIn_Gcode_Rules_library";
            rstGcodeRuleLibrary._version = 1.0;
            // Dividing by 10 until the value drops below 1 turns 1.0 into 0.1: one pass gives 0.1,
            // which ends the loop, and adding 0 on the next line leaves it unchanged.
            while (rstGcodeRuleLibrary._version >= 1.0)
                rstGcodeRuleLibrary._version = rstGcodeRuleLibrary._version / 10;
            rstGcodeRuleLibrary._version = rstGcodeRuleLibrary._version + 0;


            // List order is search order. searchNextRule returns the first rule that accepts, and
            // KeyWordOrAtts accepts on a single attribute letter, so G1 sits first and takes a
            // line holding only X10 Y5 through its attributes.
            rstGcodeRuleLibrary._rules = new CCArrayList<GcodeRule>();
            GcodeRule G01 = new GcodeRule("G1");
            G01._acceptType = e_acceptType.KeyWordOrAtts;
            G01._behavior = e_CNCBehavior.LINEAR;
            G01._keyWord = "G";
            G01._keynumber = 1;
            G01._priority = 1;
            G01._type = e_CNCType.MOTION;
            // G1 is the only rule here that gets a _UDEatts list. The others leave it as the
            // GcodeRule constructor sets it, and ApplyRule checks it for null before use.
            G01._atts = new CCArrayList<GcodeAtt>();
            G01._UDEatts = new CCArrayList<GcodeAtt>();
            G01._atts.Add(new GcodeAtt("X", e_CNCBehavior.X, String.Empty));
            G01._atts.Add(new GcodeAtt("Y", e_CNCBehavior.Y, String.Empty));
            G01._atts.Add(new GcodeAtt("Z", e_CNCBehavior.Z, String.Empty));
            G01._atts.Add(new GcodeAtt("I", e_CNCBehavior.I, String.Empty));
            G01._atts.Add(new GcodeAtt("J", e_CNCBehavior.J, String.Empty));
            G01._atts.Add(new GcodeAtt("K", e_CNCBehavior.K, String.Empty));
            G01._atts.Add(new GcodeAtt("A", e_CNCBehavior.A, String.Empty));
            G01._atts.Add(new GcodeAtt("B", e_CNCBehavior.B, String.Empty));
            G01._atts.Add(new GcodeAtt("C", e_CNCBehavior.C, String.Empty));
            G01._atts.Add(new GcodeAtt("F", e_CNCBehavior.F, String.Empty));
            G01._atts.Add(new GcodeAtt("S", e_CNCBehavior.S, String.Empty));
            // E is a UDE attribute named ToolChange, so ApplyRule sends it to UpdataUDE instead of
            // UpdateGBehavior.
            G01._atts.Add(new GcodeAtt("E", e_CNCBehavior.UDE, "ToolChange"));
            // U goes into _UDEatts, which ApplyRule handles in a separate pass: UpdataUDE first,
            // then UpdateUDEAtt. checkAtts only looks at _atts, so a line with U alone does not
            // make G1 accept it.
            G01._UDEatts.Add(new GcodeAtt("U", e_CNCBehavior.UDE, "Test"));
            rstGcodeRuleLibrary._rules.Add(G01);

            // G0 is RAPID and carries the same eleven attribute letters as G1, X through S. It has
            // no E entry and assigns no _UDEatts.
            GcodeRule G0 = new GcodeRule("G0");
            G0._acceptType = e_acceptType.KeyWordOrAtts;
            G0._behavior = e_CNCBehavior.RAPID;
            G0._keyWord = "G";
            G0._keynumber = 0;
            G0._priority = 1;
            G0._type = e_CNCType.MOTION;
            G0._atts = new CCArrayList<GcodeAtt>();
            G0._atts.Add(new GcodeAtt("X", e_CNCBehavior.X, String.Empty));
            G0._atts.Add(new GcodeAtt("Y", e_CNCBehavior.Y, String.Empty));
            G0._atts.Add(new GcodeAtt("Z", e_CNCBehavior.Z, String.Empty));
            G0._atts.Add(new GcodeAtt("I", e_CNCBehavior.I, String.Empty));
            G0._atts.Add(new GcodeAtt("J", e_CNCBehavior.J, String.Empty));
            G0._atts.Add(new GcodeAtt("K", e_CNCBehavior.K, String.Empty));
            G0._atts.Add(new GcodeAtt("A", e_CNCBehavior.A, String.Empty));
            G0._atts.Add(new GcodeAtt("B", e_CNCBehavior.B, String.Empty));
            G0._atts.Add(new GcodeAtt("C", e_CNCBehavior.C, String.Empty));
            G0._atts.Add(new GcodeAtt("F", e_CNCBehavior.F, String.Empty));
            G0._atts.Add(new GcodeAtt("S", e_CNCBehavior.S, String.Empty));

            rstGcodeRuleLibrary._rules.Add(G0);

            // G2 repeats the eleven attributes with keyword number 2 and the CW_ARC behavior.
            GcodeRule G02 = new GcodeRule("G2");
            G02._acceptType = e_acceptType.KeyWordOrAtts;
            G02._behavior = e_CNCBehavior.CW_ARC;
            G02._keyWord = "G";
            G02._keynumber = 2;
            G02._priority = 1;
            G02._type = e_CNCType.MOTION;

            G02._atts = new CCArrayList<GcodeAtt>();
            G02._atts.Add(new GcodeAtt("X", e_CNCBehavior.X, String.Empty));
            G02._atts.Add(new GcodeAtt("Y", e_CNCBehavior.Y, String.Empty));
            G02._atts.Add(new GcodeAtt("Z", e_CNCBehavior.Z, String.Empty));
            G02._atts.Add(new GcodeAtt("I", e_CNCBehavior.I, String.Empty));
            G02._atts.Add(new GcodeAtt("J", e_CNCBehavior.J, String.Empty));
            G02._atts.Add(new GcodeAtt("K", e_CNCBehavior.K, String.Empty));
            G02._atts.Add(new GcodeAtt("A", e_CNCBehavior.A, String.Empty));
            G02._atts.Add(new GcodeAtt("B", e_CNCBehavior.B, String.Empty));
            G02._atts.Add(new GcodeAtt("C", e_CNCBehavior.C, String.Empty));
            G02._atts.Add(new GcodeAtt("F", e_CNCBehavior.F, String.Empty));
            G02._atts.Add(new GcodeAtt("S", e_CNCBehavior.S, String.Empty));
            rstGcodeRuleLibrary._rules.Add(G02);

            // G3 mirrors G2 with keyword number 3 and CCW_ARC.
            GcodeRule G03 = new GcodeRule("G3");
            G03._acceptType = e_acceptType.KeyWordOrAtts;
            G03._behavior = e_CNCBehavior.CCW_ARC;
            G03._keyWord = "G";
            G03._keynumber = 3;
            G03._priority = 1;
            G03._type = e_CNCType.MOTION;
            G03._atts = new CCArrayList<GcodeAtt>();
            G03._atts.Add(new GcodeAtt("X", e_CNCBehavior.X, String.Empty));
            G03._atts.Add(new GcodeAtt("Y", e_CNCBehavior.Y, String.Empty));
            G03._atts.Add(new GcodeAtt("Z", e_CNCBehavior.Z, String.Empty));
            G03._atts.Add(new GcodeAtt("I", e_CNCBehavior.I, String.Empty));
            G03._atts.Add(new GcodeAtt("J", e_CNCBehavior.J, String.Empty));
            G03._atts.Add(new GcodeAtt("K", e_CNCBehavior.K, String.Empty));
            G03._atts.Add(new GcodeAtt("A", e_CNCBehavior.A, String.Empty));
            G03._atts.Add(new GcodeAtt("B", e_CNCBehavior.B, String.Empty));
            G03._atts.Add(new GcodeAtt("C", e_CNCBehavior.C, String.Empty));
            G03._atts.Add(new GcodeAtt("F", e_CNCBehavior.F, String.Empty));
            G03._atts.Add(new GcodeAtt("S", e_CNCBehavior.S, String.Empty));
            rstGcodeRuleLibrary._rules.Add(G03);

            // From here on every rule is STATE with an empty _atts list. checkAtts therefore
            // returns false for them, so each is accepted only when the line holds G with its
            // exact number, and ApplyRule consumes just that one keyword.
            GcodeRule G17 = new GcodeRule("G17");
            G17._acceptType = e_acceptType.KeyWordOrAtts;
            G17._behavior = e_CNCBehavior.PLANE_XY;
            G17._keyWord = "G";
            G17._keynumber = 17;
            G17._priority = 1;
            G17._type = e_CNCType.STATE;
            G17._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G17);

            GcodeRule G18 = new GcodeRule("G18");
            G18._acceptType = e_acceptType.KeyWordOrAtts;
            G18._behavior = e_CNCBehavior.PLANE_ZX;
            G18._keyWord = "G";
            G18._keynumber = 18;
            G18._priority = 1;
            G18._type = e_CNCType.STATE;
            G18._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G18);

            GcodeRule G19 = new GcodeRule("G19");
            G19._acceptType = e_acceptType.KeyWordOrAtts;
            G19._behavior = e_CNCBehavior.PLANE_ZY;
            G19._keyWord = "G";
            G19._keynumber = 19;
            G19._priority = 1;
            G19._type = e_CNCType.STATE;
            G19._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G19);

            // G70 and G71 are separate rules with UNIT_INCH and UNIT_MM; a line with G70 matches
            // only the first, since no two rules in this library share a keyword number.
            GcodeRule G70 = new GcodeRule("G70");
            G70._acceptType = e_acceptType.KeyWordOrAtts;
            G70._behavior = e_CNCBehavior.UNIT_INCH;
            G70._keyWord = "G";
            G70._keynumber = 70;
            G70._priority = 1;
            G70._type = e_CNCType.STATE;
            G70._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G70);

            GcodeRule G71 = new GcodeRule("G71");
            G71._acceptType = e_acceptType.KeyWordOrAtts;
            G71._behavior = e_CNCBehavior.UNIT_MM;
            G71._keyWord = "G";
            G71._keynumber = 71;
            G71._priority = 1;
            G71._type = e_CNCType.STATE;
            G71._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G71);

            // G90 and G91 map to ABSOLUTE and INCREMENTAL, and G92 follows with ZERORESET; like
            // the other STATE rules they touch nothing but their own keyword.
            GcodeRule G90 = new GcodeRule("G90");
            G90._acceptType = e_acceptType.KeyWordOrAtts;
            G90._behavior = e_CNCBehavior.ABSOLUTE;
            G90._keyWord = "G";
            G90._keynumber = 90;
            G90._priority = 1;
            G90._type = e_CNCType.STATE;
            G90._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G90);

            GcodeRule G91 = new GcodeRule("G91");
            G91._acceptType = e_acceptType.KeyWordOrAtts;
            G91._behavior = e_CNCBehavior.INCREMENTAL;
            G91._keyWord = "G";
            G91._keynumber = 91;
            G91._priority = 1;
            G91._type = e_CNCType.STATE;
            G91._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G91);

            GcodeRule G92 = new GcodeRule("G92");
            G92._acceptType = e_acceptType.KeyWordOrAtts;
            G92._behavior = e_CNCBehavior.ZERORESET;
            G92._keyWord = "G";
            G92._keynumber = 92;
            G92._priority = 1;
            G92._type = e_CNCType.STATE;
            G92._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G92);

            // G93, G94 and G95 map in sequence to SPEED1, SPEED2 and SPEED3.
            GcodeRule G93 = new GcodeRule("G93");
            G93._acceptType = e_acceptType.KeyWordOrAtts;
            G93._behavior = e_CNCBehavior.SPEED1;
            G93._keyWord = "G";
            G93._keynumber = 93;
            G93._priority = 1;
            G93._type = e_CNCType.STATE;
            G93._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G93);

            GcodeRule G94 = new GcodeRule("G94");
            G94._acceptType = e_acceptType.KeyWordOrAtts;
            G94._behavior = e_CNCBehavior.SPEED2;
            G94._keyWord = "G";
            G94._keynumber = 94;
            G94._priority = 1;
            G94._type = e_CNCType.STATE;
            G94._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G94);

            GcodeRule G95 = new GcodeRule("G95");
            G95._acceptType = e_acceptType.KeyWordOrAtts;
            G95._behavior = e_CNCBehavior.SPEED3;
            G95._keyWord = "G";
            G95._keynumber = 95;
            G95._priority = 1;
            G95._type = e_CNCType.STATE;
            G95._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G95);

            // G96 is given SPINDLE_CW and G97 SPINDLE_CCW; the behavior value, not the number, is
            // what ApplyRule hands to UpdateGBehavior.
            GcodeRule G96 = new GcodeRule("G96");
            G96._acceptType = e_acceptType.KeyWordOrAtts;
            G96._behavior = e_CNCBehavior.SPINDLE_CW;
            G96._keyWord = "G";
            G96._keynumber = 96;
            G96._priority = 1;
            G96._type = e_CNCType.STATE;;
            G96._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G96);

            GcodeRule G97 = new GcodeRule("G97");
            G97._acceptType = e_acceptType.KeyWordOrAtts;
            G97._behavior = e_CNCBehavior.SPINDLE_CCW;
            G97._keyWord = "G";
            G97._keynumber = 97;
            G97._priority = 1;
            G97._type = e_CNCType.STATE;
            G97._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G97);

            // G53 maps to MachineCoord. G54 through G59 then map to SubCoord0 through SubCoord5,
            // so the index is the keyword number minus 54: G57 gives SubCoord3.
            GcodeRule G53 = new GcodeRule("G53");
            G53._acceptType = e_acceptType.KeyWordOrAtts;
            G53._behavior = e_CNCBehavior.MachineCoord;
            G53._keyWord = "G";
            G53._keynumber = 53;
            G53._priority = 1;
            G53._type = e_CNCType.STATE;
            G53._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G53);

            GcodeRule G54 = new GcodeRule("G54");
            G54._acceptType = e_acceptType.KeyWordOrAtts;
            G54._behavior = e_CNCBehavior.SubCoord0;
            G54._keyWord = "G";
            G54._keynumber = 54;
            G54._priority = 1;
            G54._type = e_CNCType.STATE;
            G54._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G54);

            GcodeRule G55 = new GcodeRule("G55");
            G55._acceptType = e_acceptType.KeyWordOrAtts;
            G55._behavior = e_CNCBehavior.SubCoord1;
            G55._keyWord = "G";
            G55._keynumber = 55;
            G55._priority = 1;
            G55._type = e_CNCType.STATE;
            G55._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G55);

            GcodeRule G56 = new GcodeRule("G56");
            G56._acceptType = e_acceptType.KeyWordOrAtts;
            G56._behavior = e_CNCBehavior.SubCoord2;
            G56._keyWord = "G";
            G56._keynumber = 56;
            G56._priority = 1;
            G56._type = e_CNCType.STATE;
            G56._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G56);

            GcodeRule G57 = new GcodeRule("G57");
            G57._acceptType = e_acceptType.KeyWordOrAtts;
            G57._behavior = e_CNCBehavior.SubCoord3;
            G57._keyWord = "G";
            G57._keynumber = 57;
            G57._priority = 1;
            G57._type = e_CNCType.STATE;
            G57._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G57);

            GcodeRule G58 = new GcodeRule("G58");
            G58._acceptType = e_acceptType.KeyWordOrAtts;
            G58._behavior = e_CNCBehavior.SubCoord4;
            G58._keyWord = "G";
            G58._keynumber = 58;
            G58._priority = 1;
            G58._type = e_CNCType.STATE;
            G58._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G58);

            GcodeRule G59 = new GcodeRule("G59");
            G59._acceptType = e_acceptType.KeyWordOrAtts;
            G59._behavior = e_CNCBehavior.SubCoord5;
            G59._keyWord = "G";
            G59._keynumber = 59;
            G59._priority = 1;
            G59._type = e_CNCType.STATE;
            G59._atts = new CCArrayList<GcodeAtt>();

            rstGcodeRuleLibrary._rules.Add(G59);
            // The finished library holds 24 rules: the four MOTION rules G1, G0, G2, G3, followed
            // by 20 STATE rules.
            return rstGcodeRuleLibrary;
        }

        /// <summary>
        /// Returns false only if the deserializer yields null. A missing, unreadable or malformed
        /// file makes ReadXmlTemplate throw, and that exception passes through here instead of
        /// becoming false.
        /// </summary>
        public static bool CheckCNCCodeLibrary(string full_file_name)
        {
            GcodeRuleLibrary grl = ReadXmlTemplate(full_file_name);
  
            if (grl == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Never returns null: a null read becomes an exception naming the path, and read errors
        /// propagate unchanged from ReadXmlTemplate.
        /// </summary>
        public static GcodeRuleLibrary BuildInitLibrary(String strControllerDir, String strFileName)
        {
            string gContrlDir = strControllerDir;
            if(!Directory.Exists(gContrlDir))
            {
                // RAHelper.RACreateDirectory is called only when Directory.Exists reports false,
                // so an existing directory is left as it is.
                DRAVEVIO.Robotics.Process.App.RAHelper.RACreateDirectory(gContrlDir);
            }
            // Joined with a literal backslash: "ctrl" and "rules.xml" give "ctrl\rules.xml", and a
            // directory that already ends in a backslash yields a doubled separator.
            string strXmlFilePath = strControllerDir + "\\" + strFileName;

            GcodeRuleLibrary grlLibrary = ReadXmlTemplate(strXmlFilePath);
            if (grlLibrary == null)
            {
                throw new Exception(strXmlFilePath + " is not a valid CNC code template!");
            }

            return grlLibrary;
        }

     
    }
}
