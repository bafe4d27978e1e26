/*
 * Locates the welding process rule XML file in a fixed folder relative to the running assembly and
 * deserializes it into a list of process rules. Load calls GetRuleLibraryPath, which calls
 * GetFBWOperationTemplateDir. A missing folder is created, but a missing file is logged and
 * reported as an empty string, which Load turns into null. Deserialization errors are also logged
 * instead of thrown, so callers only need to check Load's result for null.
 */
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Reflection;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// This class defines the structure of ProcessRuleMap and the method of load rule library.
    /// </summary>
	[Serializable]
	public class ProcessRuleMap
	{
        private List<ProcessRule> rules;
        /// <summary>
        /// It specifies the parameters of each process rule.
        /// </summary>
		public List<ProcessRule> Rules
		{
			get
			{
				return rules;
			}
			set
			{
				rules = value;
			}
		}
		
        /// <summary>
        /// Gets the path of rule library.
        /// </summary>
        /// <returns> It returns the path of rule library. If cannot find rule library, it returns empty string. </returns>
        public static string GetRuleLibraryPath()
        {
            string strFBWOperationDir = ProcessRuleMap.GetFBWOperationTemplateDir();

            // The file name is fixed, so only the folder changes with where the assembly is
            // installed.
            string path = Path.Combine(strFBWOperationDir, @"ProcessRules.xml");
            if (!File.Exists(path))
            {
                RALogger.Error(@"Cannot find fbw rule library in {0}", path);
                // The empty string is the not-found signal that Load compares against, so
                // returning null here would get past that check.
                return string.Empty;
            }

            return path;
        }  
        /// <summary>
        /// Gets the directory of rule library.
        /// </summary>
        /// <returns> It returns the directory of rule library. If the directory does not existed, it creates the directory and return the directory. </returns>
        public static string GetFBWOperationTemplateDir()
        {
            // The path is built from the executing assembly's location by going up two folders and
            // then down, so it depends on the install layout and not on the current working
            // directory.
            string strAssembly = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"..\..\Machining PowerPac 6.02\Machining\Feature Based Welding");

            if (!Directory.Exists(strAssembly))
            {
                // The folder is created here, so the returned directory always exists even when
                // the rule file inside it does not.
                Directory.CreateDirectory(strAssembly);
            }
            return strAssembly;
        }
        /// <summary>
        /// Loaded the process rule library.
        /// </summary>
        /// <returns> It return the process rule library.</returns>
        public static ProcessRuleMap Load()
        {
            ProcessRuleMap map = null;
            string ruleLibraryPath = ProcessRuleMap.GetRuleLibraryPath();
            if (ruleLibraryPath == string.Empty)
            {   
                return null;
            }

            try
            {
                // If the loader throws, map stays null and the null check below handles it.
                map = XMLSerializer<ProcessRuleMap>.Load(ruleLibraryPath);
            }
            catch (Exception e)
            {
                RALogger.Error(e.ToString());
            }

            // A thrown exception and a loader that returns null both end here with the same
            // generic log message.
            if (map == null)
            {
                RALogger.Error(@"Invalid rule library");
                return null;
            }

            return map;
        }
	}
}
