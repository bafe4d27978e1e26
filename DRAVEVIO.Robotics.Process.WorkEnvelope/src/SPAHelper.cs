/*
 * Provides static helpers for an add-in that works on the active project when that project is a
 * Station. It walks the station's graphic component tree to find or change parts, mechanisms,
 * groups and smart components, and removes I/O signals, connections, dynamic properties and
 * bindings that are no longer connected or whose ends have left the station. Several methods find
 * the running virtual controller that matches a station controller by scanning for virtual
 * controllers and comparing normalized system ids, then read RAPID data or an I/O signal from it.
 * Most station lookups call GetStation first and return an empty list, null or false when no
 * station is active. Many errors are caught and sent to the logger through the OutputLog methods,
 * and the rest of the class covers path resolution, alignment, reach checks, file dialogs and unit
 * conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Controllers.Discovery;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public class SPAHelper
    {
        /// <summary>
        /// Folder name that AppRootDirectory searches for while climbing up from the working
        /// directory.
        /// </summary>
        public const string APP_NAME = "SPA_PP";

        public const double ALMOST_ZERO = 0.00001;

        public const string ROBOT_TYPE_IRB120 = "IRB120";
        public const string ROBOT_TYPE_IRB140 = "IRB140";

        #region init member

        /// <summary>
        /// Fixed absolute install path that does not depend on the working directory.
        /// SPAComponentXMLFile relies on its trailing backslash when it appends the file name.
        /// </summary>
        public static string SPAFolder
        {
            get
            {
                return @"C:\Program Files\DRAVEVIO Industrial IT\Robotics IT\AsiMov\";
            }
        }

        public static string SPAComponentXMLFile
        {
            get
            {
                return SPAHelper.SPAFolder + "XML_SPAComponent.xml";
            }
        }

        /// <summary>
        /// Reads the process working directory on every access, so the value follows any change
        /// made to it elsewhere in the process.
        /// </summary>
        public static string CurrentDirectory
        {
            get
            {
                return System.IO.Directory.GetCurrentDirectory();
            }
        }

        /// <summary>
        /// Climbs from the working directory toward the drive root and stops at the first folder
        /// whose path ends with APP_NAME. Example: C:\work\SPA_PP\bin\Debug -&gt;
        /// C:\work\SPA_PP\bin -&gt; C:\work\SPA_PP, which is returned. The test is a plain suffix
        /// match, so a folder such as X_SPA_PP also stops the climb. At the drive root GetParent
        /// returns null and the result is an empty string.
        /// </summary>
        public static string AppRootDirectory
        {
            get
            {
                string strFolder = String.Empty;

                strFolder = System.IO.Directory.GetCurrentDirectory();

                while (!strFolder.EndsWith(APP_NAME))
                {
                    System.IO.DirectoryInfo parent = System.IO.Directory.GetParent(strFolder);

                    if (parent == null)
                        return String.Empty;

                    strFolder = parent.FullName;
                }

                return strFolder;
            }
        }

        /// <summary>
        /// Resolves the Data folder that sits beside the app root, with a trailing backslash.
        /// Example: root C:\work\SPA_PP gives C:\work\Data\. When no root is found, the empty
        /// string passes straight through, so callers must test for it before they build paths.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                string strFolder = String.Empty;
                string APPRootDir = AppRootDirectory;

                if (APPRootDir != String.Empty)
                {
                    System.IO.DirectoryInfo parent = System.IO.Directory.GetParent(APPRootDir);

                    strFolder = parent.FullName + @"\Data\";
                }

                return strFolder;
            }
        }

        /// <summary>
        /// Builds the path from the configured library directory plus Components\. PPLibFolder
        /// returns the same text.
        /// </summary>
        public static string RSLibPathSc
        {
            get
            {
                return DRAVEVIOInternal.GUISupport.AppConfiguration.DRAVEVIOLibraryDirectory + @"\Components\";
            }
        }

        public static string PPLibFolder
        {
            get
            {
                return DRAVEVIOInternal.GUISupport.AppConfiguration.DRAVEVIOLibraryDirectory + @"\Components\";
            }
        }

        /// <summary>
        /// Appends a second Components\ to PPLibFolder, so the result ends in
        /// \Components\Components\.
        /// </summary>
        public static string PPLibFolderSc
        {
            get
            {
                return PPLibFolder + @"Components\";
            }
        }
        #endregion

        #region station operations

        /// <summary>
        /// Returns null when there is no active project or it is not a Station. Nearly every method
        /// below depends on this check.
        /// </summary>
        public static Station GetStation()
        {
            Station stn = Project.ActiveProject as Station;

            return stn;
        }

        /// <summary>
        /// Scans only the station's top-level components. Mechanisms nested in groups or smart
        /// components are not returned. The result matches GetMechsFromStation(mechType).
        /// </summary>
        public static List<Mechanism> GetMechanisms(MechanismType mechType)
        {
            List<Mechanism> robots = new List<Mechanism>();

            Station stn = SPAHelper.GetStation();

            if (stn == null)
                return robots;

            foreach (GraphicComponent gc in stn.GraphicComponents)
            {
                if (gc is Mechanism)
                {
                    Mechanism mechGC = gc as Mechanism;
                    if (mechGC.MechanismType == mechType)
                    {
                        robots.Add(mechGC);
                    }
                }
            }

            return robots;
        }


        /// <summary>
        /// Top-level only, like GetPartsFromStation. GetAllPartsFromStation is the variant that
        /// also descends into mechanisms, groups and smart components.
        /// </summary>
        public static List<Part> GetParts()
        {
            List<Part> robots = new List<Part>();

            Station stn = SPAHelper.GetStation();
            if (stn == null)
                return robots;

            foreach (GraphicComponent gc in stn.GraphicComponents)
            {
                if (gc is Part)
                {
                    Part partGC = gc as Part;
                    robots.Add(partGC);
                }
            }

            return robots;
        }

        /// <summary>
        /// Matches DisplayName exactly and case-sensitively and returns the first hit. Returns null
        /// when no station is active or no controller matches.
        /// </summary>
        public static RsIrc5Controller GetIrc5Controller(string controllerName)
        {
            Station stn = GetStation();

            if (stn == null)
                return null;

            for (int i = 0; i < stn.Irc5Controllers.Count; ++i)
            {
                if (stn.Irc5Controllers[i].DisplayName == controllerName)
                    return stn.Irc5Controllers[i];
            }

            return null;
        }

        /// <summary>
        /// Returns the first task of the named controller whose Name matches exactly. Returns null
        /// if either the controller or the task is missing.
        /// </summary>
        public static RsTask GetRSTaskFromControllerTaskName(string controllerName, string rsTaskName)
        {
            RsIrc5Controller controller = GetIrc5Controller(controllerName);

            if (controller != null)
            {
                foreach (RsTask task in controller.Tasks)
                {
                    if (task.Name == rsTaskName)
                        return task;
                }
            }

            return null;
        }

        /// <summary>
        /// If the controller or the task is not found, selectedRsTask stays null and
        /// GetRsToolDatasFromRsTask returns an empty list, so callers never receive null.
        /// </summary>
        public static List<RsToolData> GetRsToolDatasFromControllerTaskName(string controllerName, string rsTaskName)
        {
            List<RsToolData> listTooldata = new List<RsToolData>();

            RsIrc5Controller controller = GetIrc5Controller(controllerName);

            RsTask selectedRsTask = null;

            if (controller != null)
            {
                foreach (RsTask task in controller.Tasks)
                {
                    if (task.Name == rsTaskName)
                    {
                        selectedRsTask = task;
                        break;
                    }
                }
            }

            listTooldata = GetRsToolDatasFromRsTask(selectedRsTask);

            return listTooldata;
        }

        public static List<RsToolData> GetRsToolDatasFromRsTask(RsTask rsTask)
        {
            List<RsToolData> listTooldata = new List<RsToolData>();

            if (rsTask != null)
            {
                // The type filter already narrows the declarations, and the is check below also
                // guards the cast, so only real RsToolData items reach the list.
                RsDataDeclaration[] dataDeclaration = rsTask.FindDataDeclarationsByType(typeof(RsToolData));
                foreach (RsDataDeclaration dataDecla in dataDeclaration)
                {
                    if (dataDecla is RsToolData)
                    {
                        listTooldata.Add(dataDecla as RsToolData);
                    }
                }
            }

            return listTooldata;
        }

        /// <summary>
        /// Searches everything GetAllObjects yields and returns the first object whose Name matches
        /// exactly, or null.
        /// </summary>
        public static ProjectObject GetProjectObjectFromStation(string objName)
        {
            Station stn = GetStation();
            if (stn == null)
                return null;
            foreach (ProjectObject obj in stn.GetAllObjects())
            {
                if (obj.Name == objName)
                    return obj;
            }
            return null;
        }

        /// <summary>
        /// Only top-level station components are compared by Name. A component inside a group or
        /// mechanism is not found here.
        /// </summary>
        public static GraphicComponent GetGCFromStationByName(string name)
        {
            Station objStation = GetStation();
            if (objStation != null)
            {
                foreach (GraphicComponent gc in objStation.GraphicComponents)
                {
                    if (gc.Name == name)
                        return gc;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns top-level groups only. Groups nested inside other groups are not included.
        /// </summary>
        public static List<GraphicComponentGroup> GetGCGroupsFromStation()
        {
            Station stn = GetStation();
            List<GraphicComponentGroup> groups = new List<GraphicComponentGroup>();
            if (stn != null)
            {
                foreach (GraphicComponent gc in stn.GraphicComponents)
                {
                    if (gc is GraphicComponentGroup)
                    {
                        groups.Add(gc as GraphicComponentGroup);
                    }
                }
            }
            return groups;
        }

        public static List<Part> GetPartsFromStation()
        {
            Station stn = GetStation();
            List<Part> parts = new List<Part>();
            if (stn != null)
            {
                foreach (GraphicComponent gc in stn.GraphicComponents)
                {
                    if (gc is Part)
                    {
                        parts.Add(gc as Part);
                    }
                }
            }
            return parts;
        }

        /// <summary>
        /// Each top-level component is expanded through FindPartsInGC, so parts inside mechanisms,
        /// groups and smart components are included, in depth-first order.
        /// </summary>
        public static List<Part> GetAllPartsFromStation()
        {
            Station stn = GetStation();
            List<Part> parts = new List<Part>();
            if (stn != null)
            {
                foreach (GraphicComponent gc in stn.GraphicComponents)
                {
                    parts.AddRange(FindPartsInGC(gc).ToArray());
                }
            }

            return parts;
        }

        /// <summary>
        /// 遍历整个GraphicComponent，如果X是Part类型则将其加入到列表中，如果X是MECH类型，则需要进入X内部，找出内部为Part类型的对象，并将其加入到列表中。直到所有对象遍历完成
        /// </summary>
        /// <param name="originalGC"></param>
        /// <returns></returns>
        public static List<Part> FindPartsInGC(GraphicComponent originalGC)
        {
            // Creates the single list that every recursive call of FindPartsForGC appends to.
            List<Part> partList = new List<Part>();

            FindPartsForGC(originalGC, ref partList);

            return partList;
        }

        /// <summary>
        /// Walks one component depth-first. A Part is treated as a leaf and added without being
        /// descended into. Otherwise the three container checks run independently rather than as
        /// else-if, so each container type the component matches has its children visited.
        /// Components of any other type contribute nothing. The list is passed by ref, but every
        /// call adds to the same instance created by FindPartsInGC.
        /// </summary>
        public static void FindPartsForGC(GraphicComponent originalGC, ref List<Part> partList)
        {
            Part p = originalGC as Part;
            if (p != null)
            {
                partList.Add(p);
            }
            else
            {
                if (originalGC is Mechanism)
                {
                    Mechanism mech = originalGC as Mechanism;
                    foreach (GraphicComponent m_gc in mech.GraphicComponents)
                    {
                        FindPartsForGC(m_gc, ref partList);
                    }
                }
                if (originalGC is GraphicComponentGroup)
                {
                    GraphicComponentGroup group = originalGC as GraphicComponentGroup;
                    foreach (GraphicComponent m_gc in group.GraphicComponents)
                    {
                        FindPartsForGC(m_gc, ref partList);
                    }
                }
                if (originalGC is SmartComponent)
                {
                    SmartComponent sc = originalGC as SmartComponent;
                    foreach (GraphicComponent m_gc in sc.GraphicComponents)
                    {
                        FindPartsForGC(m_gc, ref partList);
                    }
                }
            }
        }

        /// <summary>
        /// Changes only parts. Mechanisms, groups and smart components keep their own Detectable
        /// value. SetAllGCsDetectable also changes the containers.
        /// </summary>
        public static void SetAllPartsDetectable(bool detectable)
        {
            List<Part> parts = GetAllPartsFromStation();
            foreach (Part part in parts)
            {
                part.Detectable = detectable;
            }
        }

        /// <summary>
        /// Applies the flag to every top-level component and, through the recursion, to everything
        /// beneath it.
        /// </summary>
        public static void SetAllGCsDetectable(bool detectable)
        {
            Station stn = GetStation();
            if (stn != null)
            {
                foreach (GraphicComponent gc in stn.GraphicComponents)
                {
                    SetComponentsDetectableInGC(gc, detectable);
                }
            }
        }

        /// <summary>
        /// 遍历整个GraphicComponent，如果X是Part类型则将其detectable设置为detectable的值，如果X是MECH类型，则需要进入X内部，将没个mech下面的Part的detectable设置为detectable的值
        /// 递归调用，直到所有的Part遍历设置完成
        /// </summary>
        /// <param name="originalGC"></param>
        /// <returns></returns>
        public static void SetComponentsDetectableInGC(GraphicComponent originalGC, bool detectable)
        {
            Part part = originalGC as Part;
            if (part != null)
            {
                part.Detectable = detectable;
            }
            else
            {
                // A container gets the flag itself before its children are visited, so both the
                // container and its contents end up with the same value.
                originalGC.Detectable = detectable;
                if (originalGC is Mechanism)
                {
                    Mechanism mech = originalGC as Mechanism;
                    foreach (GraphicComponent m_gc in mech.GraphicComponents)
                    {
                        SetComponentsDetectableInGC(m_gc, detectable);
                    }
                }
                if (originalGC is GraphicComponentGroup)
                {
                    GraphicComponentGroup group = originalGC as GraphicComponentGroup;
                    foreach (GraphicComponent m_gc in group.GraphicComponents)
                    {
                        SetComponentsDetectableInGC(m_gc, detectable);
                    }
                }
                if (originalGC is SmartComponent)
                {
                    SmartComponent sc = originalGC as SmartComponent;
                    foreach (GraphicComponent m_gc in sc.GraphicComponents)
                    {
                        SetComponentsDetectableInGC(m_gc, detectable);
                    }
                }
            }
        }

        /// <summary>
        /// Returns top-level smart components only. GetSCFromName relies on this list, so nested
        /// smart components cannot be found by name.
        /// </summary>
        public static List<SmartComponent> GetSCsFromStation()
        {
            Station stn = GetStation();
            List<SmartComponent> scList = new List<SmartComponent>();

            if (stn != null)
            {
                foreach (GraphicComponent gc in stn.GraphicComponents)
                {
                    if (gc is SmartComponent)
                    {
                        scList.Add(gc as SmartComponent);
                    }
                }
            }

            return scList;
        }

        /// <summary>
        /// A null or empty name returns null before any scan. Otherwise the first top-level smart
        /// component with an exact name match is returned.
        /// </summary>
        public static SmartComponent GetSCFromName(string scName)
        {
            if (string.IsNullOrEmpty(scName))
                return null;

            List<SmartComponent> scList = GetSCsFromStation();

            SmartComponent sc = null;

            foreach (SmartComponent scTemp in scList)
            {
                if (scTemp.Name == scName)
                {
                    sc = scTemp;
                    break;
                }
            }
            return sc;
        }

        public static List<Mechanism> GetMechsFromStation()
        {
            Station stn = GetStation();
            List<Mechanism> mechList = new List<Mechanism>();

            if (stn != null)
            {
                foreach (GraphicComponent gc in stn.GraphicComponents)
                {
                    if (gc is Mechanism)
                    {
                        mechList.Add(gc as Mechanism);
                    }
                }
            }

            return mechList;
        }

        /// <summary>
        /// Same filter as GetMechanisms, kept as an overload beside the unfiltered
        /// GetMechsFromStation.
        /// </summary>
        public static List<Mechanism> GetMechsFromStation(MechanismType mechType)
        {
            Station stn = GetStation();
            List<Mechanism> mechList = new List<Mechanism>();

            if (stn != null)
            {
                foreach (GraphicComponent gc in stn.GraphicComponents)
                {
                    if (gc is Mechanism)
                    {
                        Mechanism mechGC = gc as Mechanism;
                        if (mechGC.MechanismType == mechType)
                            mechList.Add(mechGC);
                    }
                }
            }

            return mechList;
        }

        /// <summary>
        /// The station check only decides whether the scan runs, and the scan itself covers the
        /// direct children of parentSC. parentSC must therefore be non-null whenever a station is
        /// active. Nested mechanisms are not returned.
        /// </summary>
        public static List<Mechanism> GetMechsFromSC(SmartComponent parentSC, MechanismType mechType)
        {
            Station stn = GetStation();
            List<Mechanism> mechList = new List<Mechanism>();

            if (stn != null)
            {
                foreach (GraphicComponent gc in parentSC.GraphicComponents)
                {
                    if (gc is Mechanism)
                    {
                        Mechanism mechGC = gc as Mechanism;
                        if (mechGC.MechanismType == mechType)
                            mechList.Add(mechGC);
                    }
                }
            }

            return mechList;
        }


        /// <summary>
        /// Lists the folder and compares names with ==, so the match is case-sensitive. Example:
        /// Gripper.rslib is not found when the file on disk is gripper.rslib. destFile stays null
        /// whenever false is returned, including for an empty path or a missing folder.
        /// </summary>
        public static bool FileExist(string filePath, out System.IO.FileInfo destFile)
        {
            destFile = null;

            if (!string.IsNullOrEmpty(filePath))
            {
                string folder = System.IO.Path.GetDirectoryName(filePath);
                string fileNm = System.IO.Path.GetFileName(filePath);
                System.IO.DirectoryInfo directory = new System.IO.DirectoryInfo(folder);
                if (!directory.Exists)
                    return false;

                System.IO.FileInfo[] fileArr = directory.GetFiles();

                foreach (System.IO.FileInfo f in fileArr)
                {
                    if (f.Name == fileNm)
                    {
                        destFile = f;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adds the component only if it does not belong to a project yet, so adding it a second
        /// time does nothing. Errors from the add are logged instead of thrown.
        /// </summary>
        public static void AddGCIntoStn(GraphicComponent gc)
        {
            try
            {
                Station stn = GetStation();
                if (stn != null && gc != null && gc.ContainingProject == null)
                {
                    stn.GraphicComponents.Add(gc);
                }
            }
            catch (Exception ex)
            {
                OutputLogDebug(ex);
            }
        }

        /// <summary>
        /// Removes the component from whatever collection holds it, which may be a group or other
        /// container rather than the station itself. A component with no project is ignored. A
        /// parent that does not hold a component collection is only logged.
        /// </summary>
        public static void RemoveGCFromStn(GraphicComponent gc)
        {
            if (gc == null)
                return;
            try
            {
                if (gc.ContainingProject != null)
                {
                    IHasGraphicComponents pGClist = gc.Parent as IHasGraphicComponents;
                    if (pGClist != null)
                    {
                        pGClist.GraphicComponents.Remove(gc);
                    }
                    else
                    {
                        if (gc.Parent != null)
                        {
                            OutputLogDebug("Remove GC: parent is not IHasGraphicComponents: " + gc.Parent.Name, LogMessageSeverity.Error);
                        }
                        else
                        {
                            OutputLogDebug("Remove GC: parent is null", LogMessageSeverity.Error);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                OutputLogDebug(ex);
            }
        }

        /// <summary>
        /// part and equipment are included in this
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static GraphicComponent LoadLibraryFile(string path, bool addToStation)
        {
            // Checks for the file first so a missing file gives a clear log entry and null,
            // instead of an exception from the loader.
            System.IO.FileInfo fileInfo = null;
            bool rFileExist = SPAHelper.FileExist(path, out fileInfo);
            if (!rFileExist)
            {
                SPAHelper.OutputLogDebug("Cannot find library file " + path, LogMessageSeverity.Error);
                return null;
            }

            GraphicComponent tempGC = null;
            try
            {
                string ExtName = System.IO.Path.GetExtension(path);
                // Any extension that contains rslib, ignoring case, goes through the library
                // loader. Every other file is loaded with Part.Load.
                if (ExtName.ToLower().Contains("rslib"))
                {
                    GraphicComponentLibrary tempGCLib = GraphicComponentLibrary.Load(path, true);
                    if (tempGCLib != null)
                    {
                        try
                        {
                            // Copies the library's root component before the library is closed in
                            // finally, so the returned component stays usable after Close.
                            tempGC = tempGCLib.RootComponent.CopyInstance();
                        }
                        finally
                        {
                            tempGCLib.Close();
                        }
                    }
                }
                else // part, sc
                {
                    tempGC = Part.Load(path);
                }
            }
            catch (Exception ex)
            {
                OutputLogDebug(ex);
            }

            if (tempGC != null)
            {
                // The loaded name takes priority. The file name is used only when that name is
                // empty. Example: an unnamed component from C:\lib\Gripper.rslib, in a station
                // that already has Gripper, ends up named Gripper_1.
                string fname = tempGC.Name;
                if (string.IsNullOrEmpty(fname))
                {
                    fname = System.IO.Path.GetFileNameWithoutExtension(path);//得到不带路径的文件名 
                }
                tempGC.Name = CreateValidName_GraphicComponent(fname);
                // Because the name is made unique before the add, the component never enters the
                // station under a name already used at top level.
                if (addToStation)
                {
                    AddGCIntoStn(tempGC);
                }
            }

            return tempGC;
        }

        /// <summary>
        /// Empty input becomes gc. A name that is free is returned as it is. Otherwise suffixes _1,
        /// _2 and so on are tried in order. Example: with Box and Box_1 already taken, Box_2 is
        /// returned. Only top-level component names are checked.
        /// </summary>
        public static string CreateValidName_GraphicComponent(string name)
        {
            if (string.IsNullOrEmpty(name))
                name = "gc";
            if (NameIsValid_GraphicComponent(name))
                return name;
            // Without an active station no name can be checked, so the name is kept as given.
            if (GetStation() == null)
                return name;

            int iSeed = 1;
            while (true)
            {
                string newName = name + "_" + iSeed.ToString();
                if (NameIsValid_GraphicComponent(newName))
                    return newName;
                iSeed++;
            }
        }

        /// <summary>
        /// A name is valid only when a station is active, the name is not empty, and no top-level
        /// station component already uses it.
        /// </summary>
        public static bool NameIsValid_GraphicComponent(string name)
        {
            Station stn = Project.ActiveProject as Station;
            if (stn == null)
                return false;

            if (string.IsNullOrEmpty(name))
                return false;

            if (stn.GraphicComponents.Contains(name))
                return false;

            return true;
        }

        /// <summary>
        /// Does nothing when the smart component is null, the name is empty, or no signal has that
        /// name.
        /// </summary>
        public static void RemoveSpecifiedIOSignal(SmartComponent sc, string ioName)
        {
            if (sc == null)
                return;
            if (string.IsNullOrEmpty(ioName))
                return;

            if (sc.IOSignals.Contains(ioName))
                sc.IOSignals.Remove(ioName);
        }

        /// <summary>
        /// Removes the signal or signals that this smart component contributed to a connection
        /// which has already been deleted. The two ends are checked separately by UniqueId, so a
        /// connection from the component to itself removes both its source and target signal.
        /// </summary>
        public static void RemoveSpecifiedSignalsBasedOnIOConnection(SmartComponent sc, IOConnection ioc)
        {
            //如果ioc已经删除了，则oioc.Parent == null;
            if (sc == null || ioc == null || ioc.Parent != null)
                return;

            //说明是sourceObj
            SmartComponent sourceSc = ioc.SourceObject as SmartComponent;
            if (sourceSc != null && sourceSc.UniqueId == sc.UniqueId)
            {
                string sourceSignalName = ioc.SourceSignal;
                if (sc.IOSignals.Contains(sourceSignalName))
                    sc.IOSignals.Remove(sourceSignalName);
            }

            //说明是targetObj
            SmartComponent targetSc = ioc.TargetObject as SmartComponent;
            if (targetSc != null && targetSc.UniqueId == sc.UniqueId)
            {
                string targetSignalName = ioc.TargetSignal;
                if (sc.IOSignals.Contains(targetSignalName))
                    sc.IOSignals.Remove(targetSignalName);
            }
        }

        /// <summary>
        /// Removes every signal of the component that has no connections. The loop runs from the
        /// last index down, so a removal only shifts entries that were already visited. Example:
        /// with 3 signals, removing index 2 leaves indices 0 and 1 unchanged for the next passes.
        /// </summary>
        public static void ClearUnusedIOSignals(SmartComponent sc)
        {
            if (sc == null)
                return;

            int totalIODef = sc.IOSignals.Count;
            for (int i = totalIODef - 1; i >= 0; i--)
            {
                IOSignal signal = sc.IOSignals[i];
                IOConnection[] connections = signal.GetConnections();
                if (connections == null || connections.Length == 0)
                    sc.IOSignals.Remove(signal.Name);
            }
        }

        /// <summary>
        /// Same backward sweep as the smart component overload, but over the station's own signals.
        /// </summary>
        public static void ClearUnusedIOSignals(Station stn)
        {
            if (stn == null)
                return;

            int totalIODef = stn.IOSignals.Count;
            for (int i = totalIODef - 1; i >= 0; i--)
            {
                IOSignal signal = stn.IOSignals[i];
                IOConnection[] connections = signal.GetConnections();
                if (connections == null || connections.Length == 0)
                    stn.IOSignals.Remove(signal.Name);
            }
        }

        /// <summary>
        /// Removes station connections whose source or target object is no longer valid, or whose
        /// signal names are empty. The backward loop keeps the removals from skipping entries.
        /// </summary>
        public static void ClearUnusedIOConnections(Station stn)
        {
            if (stn == null)
                return;

            int total = stn.Connections.Count;
            for (int i = total - 1; i >= 0; i--)
            {
                IOConnection connection = stn.Connections[i];
                if (!ObjectIsValidInStation(connection.SourceObject) || !ObjectIsValidInStation(connection.TargetObject)
                    || string.IsNullOrEmpty(connection.SourceSignal) || string.IsNullOrEmpty(connection.TargetSignal))
                    stn.Connections.Remove(connection);
            }
        }

        /// <summary>
        /// Returns true when no station is active, so callers treat a check that cannot run as a
        /// duplicate. A match needs equal source object, source signal, target object and target
        /// signal.
        /// </summary>
        public static bool IOConnectionExistedInStation(IOConnection ioc)
        {
            Station stn = GetStation();
            if (stn == null)
                return true;

            foreach (IOConnection in_stnIOC in stn.Connections)
            {
                if (in_stnIOC.SourceObject.Equals(ioc.SourceObject) && in_stnIOC.SourceSignal.Equals(ioc.SourceSignal)
                    && in_stnIOC.TargetObject.Equals(ioc.TargetObject) && in_stnIOC.TargetSignal.Equals(ioc.TargetSignal))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same cleanup as ClearUnusedIOConnections, applied to property bindings and property
        /// names.
        /// </summary>
        public static void ClearUnusedDPConnections(Station stn)
        {
            if (stn == null)
                return;

            int total = stn.Bindings.Count;
            for (int i = total - 1; i >= 0; i--)
            {
                PropertyBinding pb = stn.Bindings[i];
                if (!ObjectIsValidInStation(pb.SourceObject) || !ObjectIsValidInStation(pb.TargetObject)
                    || string.IsNullOrEmpty(pb.SourceProperty) || string.IsNullOrEmpty(pb.TargetProperty))
                    stn.Bindings.Remove(pb);
            }
        }

        /// <summary>
        /// An object counts as valid when it is not null and is either the station itself or still
        /// has a parent. Once an object is removed from its container, its Parent is null and it
        /// fails this test.
        /// </summary>
        public static bool ObjectIsValidInStation(ProjectObject obj)
        {
            //null object
            if (obj == null)
                return false;

            //是station
            if (obj is Station)
                return true;

            if (obj.Parent == null)
                return false;

            return true;
        }

        /// <summary>
        /// remove specified dynamic property binding (IOSignal)
        /// </summary>
        /// <param name="sc"></param>
        /// <param name="dbName"></param>
        public static void RemoveSpecifiedDynamicProperties(SmartComponent sc, string dbName)
        {
            // Does nothing when the component is null, the name is empty, or no property has that
            // name.
            if (sc == null)
                return;
            if (string.IsNullOrEmpty(dbName))
                return;

            if (sc.Properties.Contains(dbName))
                sc.Properties.Remove(dbName);
        }

        /// <summary>
        /// Same pattern as the I/O version. It only acts on a binding that has already been
        /// removed, and it deletes the dynamic property at whichever end belongs to this component,
        /// or at both ends.
        /// </summary>
        public static void RemoveSpecifiedDynamicPropertyBasedOnPropertyBinding(SmartComponent sc, PropertyBinding pb)
        {
            //如果iPB已经删除了，则oPB.Parent == null;
            if (sc == null || pb == null || pb.Parent != null)
                return;

            //说明是sourceObj
            SmartComponent sourceSc = pb.SourceObject as SmartComponent;
            if (sourceSc != null && sourceSc.UniqueId == sc.UniqueId)
            {
                string sourcePropertyName = pb.SourceProperty;
                if (sc.Properties.Contains(sourcePropertyName))
                    sc.Properties.Remove(sourcePropertyName);
            }

            //说明是targetObj
            SmartComponent targetSc = pb.TargetObject as SmartComponent;
            if (targetSc != null && targetSc.UniqueId == sc.UniqueId)
            {
                string targetPropertyName = pb.TargetProperty;
                if (sc.Properties.Contains(targetPropertyName))
                    sc.Properties.Remove(targetPropertyName);
            }
        }

        /// <summary>
        /// Deletes every dynamic property that has no bindings. It iterates from the end for the
        /// same index reason as ClearUnusedIOSignals.
        /// </summary>
        public static void ClearUnusedDynamicalProperties(SmartComponent sc)
        {
            if (sc == null)
                return;

            int total = sc.Properties.Count;
            for (int i = total - 1; i >= 0; i--)
            {
                DynamicProperty signal = sc.Properties[i];
                PropertyBinding[] bindings = signal.GetBindings();
                if (bindings == null || bindings.Length == 0)
                    sc.Properties.Remove(signal.Name);
            }
        }

        /// <summary>
        /// Matches connections by the UniqueId of both objects and by exact signal names, and
        /// returns the first match or null. Entries with any null end or signal are skipped, so the
        /// comparisons never dereference null.
        /// </summary>
        public static IOConnection GetIOConnectionBasedOnNames(IOConnectionCollection iocCol,
            string sourceObjID, string sourceSig, string targetObjID, string targetSig)
        {
            if (iocCol == null)
                return null;

            foreach (IOConnection i in iocCol)
            {
                if (i.SourceObject == null || i.TargetObject == null
                    || i.SourceSignal == null || i.TargetSignal == null)
                {
                    continue;
                }
                else
                {
                    if (i.SourceObject.UniqueId == sourceObjID
                        && i.SourceSignal == sourceSig
                        && i.TargetObject.UniqueId == targetObjID
                        && i.TargetSignal == targetSig)
                    {
                        return i;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same matching as GetIOConnectionBasedOnNames, using property names instead of signal
        /// names.
        /// </summary>
        public static PropertyBinding GetPropertyBindingBasedOnNames(PropertyBindingCollection pbCol,
            string sourceObjID, string sourceProperty, string targetObjID, string targetProperty)
        {
            if (pbCol == null)
                return null;

            foreach (PropertyBinding i in pbCol)
            {
                if (i.SourceObject == null || i.TargetObject == null
                    || i.SourceProperty == null || i.TargetProperty == null)
                {
                    continue;
                }
                else
                {
                    if (i.SourceObject.UniqueId == sourceObjID
                        && i.SourceProperty == sourceProperty
                        && i.TargetObject.UniqueId == targetObjID
                        && i.TargetProperty == targetProperty)
                    {
                        return i;
                    }
                }
            }

            return null;
        }

        #endregion

        #region VC work

        /// <summary>
        /// Returns one entry per readable RAPID data of the given type, across every motion task of
        /// the matching virtual controller. Each entry carries its controller and task. Null or
        /// empty arguments give an empty list.
        /// </summary>
        public static List<VCControllerTaskRapidData> GetVCControllerTaskRapidDataCollectionFromController(RsIrc5Controller irc5Col, string rapidDataType)
        {
            List<VCControllerTaskRapidData> rapidDataCollection = new List<VCControllerTaskRapidData>();

            if (irc5Col == null)
                return rapidDataCollection;
            if (string.IsNullOrEmpty(rapidDataType))
                return rapidDataCollection;

            DRAVEVIO.Robotics.Controllers.Controller controller = null;

            try
            {
                // The virtual controller scan runs on every call, because nothing is kept between
                // calls.
                if (controller == null)
                {
                    DRAVEVIO.Robotics.Controllers.Discovery.NetworkScanner ns = new NetworkScanner();
                    DRAVEVIO.Robotics.Controllers.ControllerInfo[] controllers = ns.GetControllers(DRAVEVIO.Robotics.Controllers.Discovery.NetworkScannerSearchCriterias.Virtual);
                    string systemID = irc5Col.SystemId;
                    // Station system ids may be wrapped in braces. They are stripped and the id is
                    // lowercased before the comparison. Example: {AB12-CD34} becomes ab12-cd34 and
                    // is compared with the lowercased ControllerInfo.SystemId text.
                    systemID = systemID.Trim(new char[] { '{' });
                    systemID = systemID.Trim(new char[] { '}' });
                    systemID = systemID.ToLower();

                    if (controllers.Length > 0)
                    {
                        for (int j = 0; j < controllers.Length; j++)
                        {
                            if (controllers[j].SystemId.ToString().ToLower() == systemID)
                            {
                                controller = DRAVEVIO.Robotics.Controllers.ControllerFactory.CreateFrom(controllers[j]);
                                break;
                            }
                        }
                    }
                }

                if (controller != null)
                {
                    DRAVEVIO.Robotics.Controllers.RapidDomain.Task[] tasks = controller.Rapid.GetTasks();

                    foreach (DRAVEVIO.Robotics.Controllers.RapidDomain.Task tk in tasks)
                    {
                        // Only motion tasks are searched, so data declared only in non-motion
                        // tasks is not returned.
                        if (tk.Motion == true)
                        {
                            RapidSymbolSearchProperties properties = RapidSymbolSearchProperties.CreateDefaultForData(true);

                            DRAVEVIO.Robotics.Controllers.RapidDomain.RapidSymbol[] modules = tk.SearchRapidSymbol(properties, rapidDataType, string.Empty);

                            foreach (DRAVEVIO.Robotics.Controllers.RapidDomain.RapidSymbol module in modules)
                            {
                                // A symbol that cannot be read is skipped silently, so one bad
                                // symbol does not drop the rest of the list.
                                try
                                {
                                    RapidData data = tk.GetRapidData(module);
                                    if (data != null)
                                    {
                                        rapidDataCollection.Add(new VCControllerTaskRapidData(controller, tk, data));
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                OutputLog(ex);
            }

            return rapidDataCollection;
        }

        /// <summary>
        /// Uses the same scan and id normalization as the methods around it. Returns null when no
        /// virtual controller matches or when the scan throws.
        /// </summary>
        public static DRAVEVIO.Robotics.Controllers.Controller GetControllerFromIrc5Controller(RsIrc5Controller rsIrc5Controller)
        {
            if (rsIrc5Controller == null)
                return null;

            DRAVEVIO.Robotics.Controllers.Controller controller = null;

            try
            {
                if (controller == null)
                {
                    DRAVEVIO.Robotics.Controllers.Discovery.NetworkScanner ns = new NetworkScanner();
                    DRAVEVIO.Robotics.Controllers.ControllerInfo[] controllers = ns.GetControllers(DRAVEVIO.Robotics.Controllers.Discovery.NetworkScannerSearchCriterias.Virtual);
                    string systemID = rsIrc5Controller.SystemId;
                    systemID = systemID.Trim(new char[] { '{' });
                    systemID = systemID.Trim(new char[] { '}' });
                    systemID = systemID.ToLower();

                    if (controllers.Length > 0)
                    {
                        for (int j = 0; j < controllers.Length; j++)
                        {
                            if (controllers[j].SystemId.ToString().ToLower() == systemID)
                            {
                                controller = DRAVEVIO.Robotics.Controllers.ControllerFactory.CreateFrom(controllers[j]);
                                break;
                            }
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                OutputLog(ex);
                return null;
            }
            return controller;
        }

        /// <summary>
        /// just used for doing the validation in API code
        /// </summary>
        /// <param name="rsIrc5Controller"></param>
        /// <param name="rsTask"></param>
        /// <param name="rapidDataType"></param>
        /// <returns></returns>
        public static List<RapidData> GetRapidDataCollectionFromVC(RsIrc5Controller rsIrc5Controller, RsTask rsTask, string rapidDataType)
        {
            // Returns an empty list for a null controller or an empty type, but null if an
            // exception escapes, so callers must handle both results. A null rsTask reaches
            // tk.Name == rsTask.Name and ends in that null return once a controller is found.
            List<RapidData> rapidDataCollection = new List<RapidData>();

            if (rsIrc5Controller == null)
                return rapidDataCollection;
            if (string.IsNullOrEmpty(rapidDataType))
                return rapidDataCollection;

            DRAVEVIO.Robotics.Controllers.Controller controller = GetControllerFromIrc5Controller(rsIrc5Controller);

            try
            {
                if (controller != null)
                {
                    DRAVEVIO.Robotics.Controllers.RapidDomain.Task[] tasks = controller.Rapid.GetTasks();

                    foreach (DRAVEVIO.Robotics.Controllers.RapidDomain.Task tk in tasks)
                    {
                        // The task must match by name and also be a motion task. A same-named task
                        // without motion is ignored.
                        if (tk.Name == rsTask.Name && tk.Motion == true)
                        {
                            RapidSymbolSearchProperties properties = RapidSymbolSearchProperties.CreateDefaultForData(true);

                            DRAVEVIO.Robotics.Controllers.RapidDomain.RapidSymbol[] modules = tk.SearchRapidSymbol(properties, rapidDataType, string.Empty);
                            foreach (DRAVEVIO.Robotics.Controllers.RapidDomain.RapidSymbol module in modules)
                            {
                                try
                                {
                                    RapidData data = tk.GetRapidData(module);
                                    if (data != null)
                                    {
                                        rapidDataCollection.Add(data);
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    OutputLogDebug(ex);
                                }
                            }
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                OutputLog(ex);
                return null;
            }

            return rapidDataCollection;
        }

        /// <summary>
        /// Looks up the virtual controller the same way and reads the named I/O signal from it.
        /// Returns null for bad arguments, for no matching controller, or on any exception.
        /// </summary>
        public static Signal GetSignalFromVC(RsIrc5Controller irc5Controller, string sigName)
        {
            if (irc5Controller == null)
                return null;
            if (string.IsNullOrEmpty(sigName))
                return null;

            Controller controller = null;

            try
            {
                if (controller == null)
                {
                    DRAVEVIO.Robotics.Controllers.Discovery.NetworkScanner ns = new NetworkScanner();
                    DRAVEVIO.Robotics.Controllers.ControllerInfo[] controllers = ns.GetControllers(DRAVEVIO.Robotics.Controllers.Discovery.NetworkScannerSearchCriterias.Virtual);
                    string systemID = irc5Controller.SystemId;
                    systemID = systemID.Trim(new char[] { '{' });
                    systemID = systemID.Trim(new char[] { '}' });
                    systemID = systemID.ToLower();

                    if (controllers.Length > 0)
                    {
                        for (int j = 0; j < controllers.Length; j++)
                        {
                            if (controllers[j].SystemId.ToString().ToLower() == systemID)
                            {
                                controller = DRAVEVIO.Robotics.Controllers.ControllerFactory.CreateFrom(controllers[j]);
                                break;
                            }
                        }
                    }
                }

                if (controller != null)
                {
                    return controller.IOSystem.GetSignal(sigName);
                }
            }
            catch (System.Exception ex)
            {
                OutputLog(ex);
            }

            return null;
        }

        #endregion

        #region output message

        /// <summary>
        /// Logs the exception's full ToString text, including the stack trace, as an error.
        /// OutputLogDebug(Exception) logs only the message.
        /// </summary>
        public static void OutputLog(Exception ex)
        {
            OutputLog(ex.ToString(), LogMessageSeverity.Error);
        }

        /// <summary>
        /// Joins head and msg with a single space into one log entry.
        /// </summary>
        public static void OutputLog(string head, string msg, LogMessageSeverity Severity)
        {
            Logger.AddMessage(new LogMessage(head + " " + msg, Severity));
        }

        /// <summary>
        /// If the first AddMessage throws, the call is repeated once with the exception message
        /// appended. A second failure is not caught.
        /// </summary>
        public static void OutputLog(string text, LogMessageSeverity Severity)
        {
            try
            {
                Logger.AddMessage(new LogMessage(text, Severity));
            }
            catch (Exception ex)
            {
                string sResult = ex.Message;
                Logger.AddMessage(new LogMessage(text + sResult, Severity));
            }
        }

        public static void OutputLogDebug(Exception ex)
        {
            Logger.AddMessage(new LogMessage(ex.Message, LogMessageSeverity.Error));
        }

        /// <summary>
        /// No severity is passed, so the LogMessage constructor decides it.
        /// </summary>
        public static void OutputLogDebug(string msg)
        {
            Logger.AddMessage(new LogMessage(msg));
        }

        public static void OutputLogDebug(string text, string Severity)
        {
            Logger.AddMessage(new LogMessage(text, Severity));
        }

        public static void OutputLogDebug(string text, LogMessageSeverity Severity)
        {
            Logger.AddMessage(new LogMessage(text, Severity));
        }
        #endregion

        #region wait cursor

        /// <summary>
        /// Changes the cursor only. Callers pair it with StopWaitCursor to restore the default.
        /// </summary>
        public static void StartWaitCursor()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        public static void StopWaitCursor()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        #endregion

        #region 文件操作

        /// <summary>
        /// filePath must point to a file, because only its directory is checked. The result is the
        /// directory's existence after any creation, so it is false when autoCreate is false or
        /// creation did not produce the folder.
        /// </summary>
        public static bool CheckDirectoryExisting(string filePath, bool autoCreate)
        {
            string dirPath = System.IO.Path.GetDirectoryName(filePath);
            if (!System.IO.Directory.Exists(dirPath))
            {
                if (autoCreate)
                {
                    Process.App.RAHelper.RACreateDirectory(dirPath);
                }
            }

            return System.IO.Directory.Exists(dirPath);
        }
        #endregion

        #region metric convert

        /// <summary>
        /// Divides millimetres by 1000. Example: 1500 gives "1.5". ToString uses the current
        /// culture, so the decimal separator can be a comma.
        /// </summary>
        public static string Convert2Metric(double mm)
        {
            return (mm / 1000.0).ToString();
        }
        #endregion

        #region align part

        /// <summary>
        /// Shows a message box and returns for each failed precondition, in order: no part, no work
        /// object, the work object attached to this part, or any work object attached to the part.
        /// Moving the part is refused in the last two cases.
        /// </summary>
        public static void AlignPartWithWobj(Part part, RsWorkObject rsWobj)
        {
            if (part == null)
            {
                System.Windows.Forms.MessageBox.Show("There is no part selected for align!", "SPA", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            if (rsWobj == null)
            {
                System.Windows.Forms.MessageBox.Show("There is no workobject selected for align!", "SPA", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            if (WobjIsAttachedWithPart(rsWobj, part))
            {
                System.Windows.Forms.MessageBox.Show("The selected workobject is attached with the selected part, the part can not be aligned!", "SPA", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            if (ProjectObjectHasWobjAttachment(part))
            {
                System.Windows.Forms.MessageBox.Show("The selected part has workobject attached. Please detach it first!", "SPA", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }

            // Places the part at the work object's object frame in station coordinates by
            // multiplying the user frame's global matrix by the object frame's local matrix.
            part.Transform.GlobalMatrix = rsWobj.UserFrame.GlobalMatrix.Multiply(rsWobj.ObjectFrame.Matrix);
        }

        /// <summary>
        /// Same checks as AlignPartWithWobj except the work object case, and then puts the part
        /// exactly on the tool frame's global pose.
        /// </summary>
        public static void AlignPartWithTcp(Part part, RsToolData rsToolData)
        {
            if (part == null)
            {
                System.Windows.Forms.MessageBox.Show("There is no part selected for align!", "SPA", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            if (rsToolData == null)
            {
                System.Windows.Forms.MessageBox.Show("There is no tooldata selected for align!", "SPA", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            if (ProjectObjectHasWobjAttachment(part))
            {
                System.Windows.Forms.MessageBox.Show("The selected part has workobject attached. Please detach it first!", "SPA", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }

            part.Transform.GlobalMatrix = rsToolData.Frame.GlobalMatrix;
        }

        /// <summary>
        /// True only for an attachment where the part is the parent and the work object is the
        /// child. The reverse direction is not checked.
        /// </summary>
        public static bool WobjIsAttachedWithPart(RsWorkObject selectedWobj, Part selectedPart)
        {
            if (selectedWobj == null)
                return false;
            if (selectedPart == null)
                return false;

            Station stn = GetStation();
            if (stn == null)
                return false;

            for (int i = 0; i < stn.Attachments.Count; ++i)
            {
                Attachment att = stn.Attachments[i];
                if (att.AttachmentParent is Part && att.AttachmentChild is RsWorkObject)
                {
                    Part part = att.AttachmentParent as Part;
                    RsWorkObject wobj = att.AttachmentChild as RsWorkObject;
                    if (selectedPart.Equals(part) && selectedWobj.Equals(wobj))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when the object appears as a child in any station attachment.
        /// </summary>
        public static bool ProjectObjectIsAttached(ProjectObject proObj)
        {
            if (proObj == null)
                return false;

            Station stn = GetStation();
            if (stn == null)
                return false;

            for (int i = 0; i < stn.Attachments.Count; ++i)
            {
                Attachment att = stn.Attachments[i];

                if (att.AttachmentChild.Equals(proObj))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the object is the parent of any attachment with a non-null child.
        /// </summary>
        public static bool ProjectObjectHasAttachment(ProjectObject proObj)
        {
            if (proObj == null)
                return false;

            Station stn = GetStation();
            if (stn == null)
                return false;

            for (int i = 0; i < stn.Attachments.Count; ++i)
            {
                Attachment att = stn.Attachments[i];

                if (att.AttachmentParent.Equals(proObj) && att.AttachmentChild != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Narrows ProjectObjectHasAttachment to attachments whose child is a work object.
        /// </summary>
        public static bool ProjectObjectHasWobjAttachment(ProjectObject proObj)
        {
            if (proObj == null)
                return false;

            Station stn = GetStation();
            if (stn == null)
                return false;

            for (int i = 0; i < stn.Attachments.Count; ++i)
            {
                Attachment att = stn.Attachments[i];

                if (att.AttachmentParent.Equals(proObj) && att.AttachmentChild is RsWorkObject)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region robot reach

        //mech:  selected robot
        //toolFrame: object frame
        //globalTargetpose: the target under global station
        public static bool CheckRobotReach(Mechanism mech, Math.Matrix4 toolFrame, Math.Matrix4 globalTargetPose)
        {
            // Returns false both when the target is out of reach and when an exception occurs, so
            // the two cases cannot be told apart.
            bool canReach = false;

            try
            {
                Math.Matrix4 robotGlobalTransform = mech.Transform.GlobalMatrix;
                // The target is moved into the robot base frame by applying the inverse of the
                // robot's global transform. Example: robot base at x = 1000 and target at x = 1500
                // give a local target at x = 500, which is then passed to CanReach with the tool
                // frame.
                Math.Matrix4 robotGlobalInvert = robotGlobalTransform;
                robotGlobalInvert.InvertRigid();

                Math.Matrix4 tempPose = robotGlobalInvert.Multiply(globalTargetPose);

                canReach = mech.CanReach(tempPose, toolFrame);
            }
            catch (Exception ex)
            {
                OutputLogDebug(ex);
            }
            return canReach;
        }
        #endregion

        #region file dialog

        /// <summary>
        /// Returns the chosen path, or null when the dialog is cancelled. The FileOk handler
        /// rejects an empty file name before the dialog can close with OK.
        /// </summary>
        public static string SelectSaveDialogTXT(string defaultName)
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.FileName = defaultName;
            sfd.DefaultExt = "txt";
            sfd.Filter = "Text Files(*.txt)|*.txt";
            sfd.FilterIndex = 0;
            sfd.FileOk += new System.ComponentModel.CancelEventHandler(sfd_FileOk);

            if (sfd.ShowDialog(UIEnvironment.MainWindow) == System.Windows.Forms.DialogResult.OK)
            {
                return sfd.FileName;
            }
            else
                return null;
        }

        /// <summary>
        /// Same behaviour as SelectSaveDialogTXT, with the XML filter and the default extension.
        /// </summary>
        public static string SelectSaveDialogXML(string defaultName)
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.FileName = defaultName;
            sfd.DefaultExt = "xml";
            sfd.Filter = "XML Files(*.xml)|*.xml";
            sfd.FilterIndex = 0;
            sfd.FileOk += new System.ComponentModel.CancelEventHandler(sfd_FileOk);

            if (sfd.ShowDialog(UIEnvironment.MainWindow) == System.Windows.Forms.DialogResult.OK)
            {
                return sfd.FileName;
            }
            else
                return null;
        }

        /// <summary>
        /// Open dialog with the XML filter. Returns null on cancel, and ofd_FileOk blocks an empty
        /// name.
        /// </summary>
        public static string SelectOpenDialogXML(string defaultName)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.FileName = defaultName;
            ofd.DefaultExt = "xml";
            ofd.Filter = "XML Files(*.xml)|*.xml";
            ofd.FilterIndex = 0;
            ofd.FileOk += new System.ComponentModel.CancelEventHandler(ofd_FileOk);

            if (ofd.ShowDialog(UIEnvironment.MainWindow) == System.Windows.Forms.DialogResult.OK)
            {
                return ofd.FileName;
            }
            else
                return null;
        }

        /// <summary>
        /// Setting Cancel to true keeps the save dialog open after the warning, so OK is never
        /// returned with an empty name.
        /// </summary>
        private static void sfd_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog tempSFD = sender as System.Windows.Forms.SaveFileDialog;
            if (string.IsNullOrEmpty(tempSFD.FileName))
            {
                System.Windows.Forms.MessageBox.Show("Please specify a file name!");
                e.Cancel = true;
            }
            else
                e.Cancel = false;
        }

        /// <summary>
        /// Same guard as sfd_FileOk, for the open dialog.
        /// </summary>
        private static void ofd_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog tempOFD = sender as System.Windows.Forms.OpenFileDialog;
            if (string.IsNullOrEmpty(tempOFD.FileName))
            {
                System.Windows.Forms.MessageBox.Show("Please specify a file name!");
                e.Cancel = true;
            }
            else
                e.Cancel = false;
        }
        #endregion

        #region dat utility

        /// <summary>
        /// Any exception is swallowed and the empty array is returned, so callers cannot tell a
        /// failure from a task without data of that type.
        /// </summary>
        public static string[] GetDataNamesByDataType(RsTask tk, string DataTypeName)
        {
            string[] data = new string[0];
            try
            {
                data = global::RobotStudio.API.Internal.ControllerHelper.GetDataNamesByDataType(tk, null, null, DataTypeName, false);
            }
            catch
            {
            }
            return data;
        }

        /// <summary>
        /// Searches every data symbol of the given type in the controller task, recursively through
        /// blocks, including data not in use. On failure it returns the names gathered before the
        /// error instead of throwing.
        /// </summary>
        public static string[] GetDataNamesByDataType(DRAVEVIO.Robotics.Controllers.RapidDomain.Task tk, string DataTypeName)
        {
            DRAVEVIO.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties rssp = RapidSymbolSearchProperties.CreateDefault();
            rssp.Types = DRAVEVIO.Robotics.Controllers.RapidDomain.SymbolTypes.Data;
            rssp.InUse = false;
            rssp.Recursive = true;
            rssp.SearchMethod = SymbolSearchMethod.Block;

            List<string> dataNames = new List<string>();

            try
            {
                DRAVEVIO.Robotics.Controllers.RapidDomain.RapidSymbol[] rsData = tk.SearchRapidSymbol(rssp, DataTypeName, string.Empty);
                foreach (DRAVEVIO.Robotics.Controllers.RapidDomain.RapidSymbol m in rsData)
                {
                    dataNames.Add(m.Name);
                }
                return dataNames.ToArray();
            }
            catch
            {
                return dataNames.ToArray();
            }
        }
        #endregion

        #region joint value

        /// <summary>
        /// Builds a new array so the input is not modified. NaN becomes 0 and every other value,
        /// infinities included, is copied unchanged. Example: [10, NaN, -5] gives [10, 0, -5].
        /// </summary>
        public static double[] CleanJointValues(double[] jointValues)
        {
            double[] jv = new double[jointValues.Length];

            for (int i = 0; i < jointValues.Length; ++i)
            {
                if (double.IsNaN(jointValues[i]))
                    jv[i] = 0;
                else
                    jv[i] = jointValues[i];
            }
            return jv;
        }

        /// <summary>
        /// Example: pi/2 gives 90.
        /// </summary>
        public static double ConvertRad2Deg(double rad)
        {
            return rad * 180.0 / System.Math.PI;
        }

        /// <summary>
        /// Example: 180 gives pi.
        /// </summary>
        public static double ConvertDeg2Rad(double deg)
        {
            return deg * System.Math.PI / 180.0;
        }
        #endregion
    }
}
