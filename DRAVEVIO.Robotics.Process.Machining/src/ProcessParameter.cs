using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Collection of Parameters, with a collection of their types also
    /// </summary>
    [Serializable]
    public class ProcessParameterLibrary
    {
        private List<ParameterType> paramTypes;
        public List<ParameterType> ParameterTypes
        {
            get { return paramTypes; }
            set { paramTypes = value; }
        }
        private List<ProcessParameter> paramList;
        public List<ProcessParameter> Parameters
        {
            get { return paramList; }
            set { paramList = value; }
        }
        /// <summary>
        /// Loads a process parameter library from an XML file
        /// </summary>
        /// <param name="path">path of the library file</param>
        /// <returns>the library, or null if it could not be loaded</returns>
        public static ProcessParameterLibrary Load(string path)
        {
            ProcessParameterLibrary set = null;
            // A missing file returns null without logging anything. A file that fails to parse is
            // logged twice, once with the exception and once as invalid.
            if (!File.Exists(path)) return null;

            try
            {
                // XML serialization requires the public parameterless constructors and public
                // read/write properties declared below.
                set = XMLSerializer<ProcessParameterLibrary>.Load(path);
            }
            catch (Exception exc)
            {
                RALogger.Error("ProcessParameterLibrary: {0}", exc.ToString());
            }
            if (set == null)
                RALogger.Error("Invalid Process Parameter library");
            return set;
        }

        public string GetValue(string name)
        {
            // The first parameter with a matching name wins, whatever its type. Throws if
            // Parameters is null, for example when the loaded XML had no list.
            ProcessParameter pp = Parameters.Find(item => item.Name == name);
            if (pp != null) return pp.Value;
            return null;
        }
    };

    /// <summary>
    /// Defines a type of process parameter.
    /// Different types of parameters are for example Power, Pause and Other.
    /// What type of statement will it result in?
    /// </summary>
    [Serializable]
    public class ParameterType
    {
        #region Properties

        private string paramName;
        public string Name
        {
            get { return paramName; }
            set { paramName = value; }
        }

        private string statement;
        public string Statement
        {
            get { return statement; }
            // Statement is a template: %Name and %Value are replaced when parameters are written,
            // for example "VAR num %Name := %Value;".
            set { statement = value; } //Type of rapid variable
        }
        #endregion
        #region Constructors
        public ParameterType() { }
        #endregion

    };
    /// <summary>
    /// Represents a process parameter
    /// </summary>
    [Serializable]
    public class ProcessParameter
    {
        public ProcessParameter() { }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="type">parameter type name</param>
        /// <param name="name">parameter name</param>
        /// <param name="value">parameter value</param>
        public ProcessParameter(string type, string name, string value)
        {
            Type = type;
            Name = name;
            Value = value;
        }
        #region Properties
        private string ParamType;
        public string Type
        {
            get { return ParamType; }
            set { ParamType = value; }
        }

        private string ParamName;
        public string Name
        {
            get { return ParamName; }
            set { ParamName = value; }
        }

        private string ParamVal;

        public string Value
        {
            get { return ParamVal; }
            set { ParamVal = value; }
        }
        #endregion
    };
}
