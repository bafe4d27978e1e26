/*
 * Holds the single project object that owns the geometry, tool and program trees, together with
 * preferences, motion and tool libraries, export settings, station settings and calibration data.
 * Instance creates it on demand. Assigning a deserialized setup to Instance runs RestoreData,
 * which rebuilds group parent links and makes the tool and program trees share the operation
 * objects found in the geometry tree. Lookup helpers search the program tree from slot 1 onward,
 * because slot 0 of each root holds its uncategorized item. StationSettings and RapidGenerator
 * refresh part of their state on every read from the active station and AppDir.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Calibration;

using Station = DRAVEVIO.Robotics.RobotStudio.Stations.Station;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [XmlRoot("CAMSetup", Namespace = "", IsNullable = false)]
    public class CAMSetup : CAMObject
    {
        /// <summary>
        /// Backing field of Instance; null until the first read or until a loaded setup is
        /// assigned.
        /// </summary>
        private static CAMSetup _instance;

        private GeometryRoot _geomRoot = new GeometryRoot(null);
        private ToolRoot _toolRoot = new ToolRoot(null);
        private ProgramRoot _programRoot = new ProgramRoot(null);
        /// <summary>
        /// Public fields, so XmlSerializer saves and loads them with the setup.
        /// </summary>
        public int OperationNum = 0;
        public int ProgramNum = 0;

        private MachiningPreferences _preferences = new MachiningPreferences();

        private RapidGenerator _rapidGenerator;

        private StationSetting _stationSetting;

        /// <summary>
        /// Starts as an empty library, so TempLib is not null even when LoadNonProcessMoveLib gives
        /// up.
        /// </summary>
        private NPTLibrary _tempLib = new NPTLibrary();

        private ToolTemplateLibrary _toolLib;

        private static string _appDir;

        private CCCalibrationCollection _calibrationCollection;

        #region Properties
        /// <summary>
        /// Each read points the settings at the active task's mechanism and rebuilds ExAxisList.
        /// Slot 1 holds the track when one exists. Slot 0 holds the external axis named by the work
        /// object's UserFrameMechanicalUnit when that frame is not programmed. For example, with a
        /// track but no such work object the list is {null, track}. An active station with an
        /// active task is needed.
        /// </summary>
        [XmlIgnore]
        public StationSetting StationSettings {
            get {
                if (_stationSetting == null)
                    _stationSetting = new StationSetting();
                _stationSetting.Robot = Station.ActiveStation.ActiveTask.Mechanism;

                RsMechanicalUnit[] exAxisList = new RsMechanicalUnit[2];

                RsMechanicalUnit track = OperationHelper.GetTrack();
                if (track != null)
                {
                    exAxisList[1] = track;
                }

                RsWorkObject wobj = _stationSetting.WorkObject;

                // PositionerSupport returns true, so this branch always runs; the axis is matched
                // by name and the first match wins.
                if (PositionerSupport)
                {
                    if (wobj != null && !wobj.UserFrameProgrammed && wobj.UserFrameMechanicalUnit != null)
                    {
                        List<RsMechanicalUnit> exAxes = RAHelper.GetAllExternalAxisUnits(Station.ActiveStation.ActiveTask);
                        foreach (RsMechanicalUnit axis in exAxes)
                        {
                            if (axis.Name == wobj.UserFrameMechanicalUnit)
                            {
                                exAxisList[0] = axis;
                                break;
                            }
                        }
                    }
                }

                _stationSetting.ExAxisList = exAxisList;
                return _stationSetting;
            }
            set {
                _stationSetting = value;
            }
        }

        public GeometryRoot GeomRoot {
            get {
                return _geomRoot;
            }

            // Null is ignored so the setup keeps a geometry root; the tool and program roots
            // follow the same rule.
            set {
                if (value != null)
                    _geomRoot = value;
            }
        }

        public ToolRoot ToolRoot {
            get {
                return _toolRoot;
            }

            set {
                if (value != null)
                    _toolRoot = value;
            }
        }

        public ProgramRoot ProgramRoot {
            get {
                return _programRoot;
            }

            set {
                if (value != null)
                    _programRoot = value;
            }
        }
        public MachiningPreferences Preferences {
            get {
                return _preferences;
            }

            set {
                _preferences = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps TempLib, ToolLib and AppDir out of the saved project; the constructor
        /// loads both libraries from their files instead.
        /// </summary>
        [XmlIgnore]
        public NPTLibrary TempLib {
            get {
                return _tempLib;
            }

            set {
                _tempLib = value;
            }
        }

        [XmlIgnore]
        public ToolTemplateLibrary ToolLib {
            get {
                return _toolLib;
            }

            set {
                _toolLib = value;
            }
        }

        [XmlIgnore]
        public static string AppDir {
            get {
                return _appDir;
            }

            set {
                _appDir = value;
            }
        }

        /// <summary>
        /// Created on first read with default module and routine names. When AppDir differs from
        /// BaseDir, both BaseDir and TemplateDir are reset, so with AppDir set to D the templates
        /// come from D\System Library\System Export Library; AppDir therefore has to be set before
        /// the generator is used.
        /// </summary>
        public RapidGenerator RapidGenerator {
            get {
                if (_rapidGenerator == null) {
                    _rapidGenerator = new RapidGenerator();
                    _rapidGenerator._ExportSettings.exportUserDefinedAtts.ModuleName = "Main_test";
                    _rapidGenerator._ExportSettings.exportUserDefinedAtts.RoutineName = "Main";
                    _rapidGenerator._ExportSettings.exportUserDefinedAtts.SubModuleName = "Sub_test";
                    _rapidGenerator._ExportSettings.exportUserDefinedAtts.SubRoutineName = "SubPath_test";
                }

                if (_rapidGenerator.BaseDir != AppDir) {
                    _rapidGenerator.BaseDir = AppDir;
                    _rapidGenerator.TemplateDir = Path.Combine(_rapidGenerator.BaseDir, @"System Library\System Export Library");
                }

                return _rapidGenerator;
            }

            set {
                _rapidGenerator = value;
            }
        }

        /// <summary>
        /// Created on first read so callers always get a collection.
        /// </summary>
        public CCCalibrationCollection CalibrationCollection {
            get {
                if (_calibrationCollection == null)
                    _calibrationCollection = new CCCalibrationCollection();

                return _calibrationCollection;
            }

            set {
                _calibrationCollection = value;
            }
        }
        #endregion


        #region Contructor
        /// <summary>
        /// Protected so outside code reaches the setup through Instance; every construction loads
        /// the tool template library and the motion library.
        /// </summary>
        protected CAMSetup()
        {
            StationSettings = new StationSetting();
            ToolLib = ToolTemplateLibrary.Load();
            LoadNonProcessMoveLib();

        }
        #endregion

        #region Functions
        /// <summary>
        /// Reading creates a fresh setup when none exists. Assigning stores the value first and
        /// then runs RestoreData on it. Because of that order, code inside RestoreData that reads
        /// Instance sees this same object.
        /// </summary>
        public static CAMSetup Instance
        {
            get {
                if (_instance == null)
                {
                    _instance = new CAMSetup();
                }
                return _instance;
            }
            set {
                _instance = value;
                if (_instance != null)
                    _instance.RestoreData();
            }
        }

        /// <summary>
        /// Removes robot-held part components that no geometry group claims. The scan runs from the
        /// last component down because each removal shifts later indices. Each orphan is detached
        /// from the first flange of the active mechanism before it is removed.
        /// </summary>
        public void SaveCAMSetup()
        {
            DetachModelFromStation();
            //make sure all the wirepart on the station belong to a GeometryGroup
            Station station = Station.ActiveStation;
            if (station != null)
            {
                Flange[] flanges = station.ActiveTask.Mechanism.GetFlanges();
                    
                for (int i = station.GraphicComponents.Count -1 ; i >= 0; i--)
	            {
                    bool isLegalWirepart = false;
                    GraphicComponent gc = station.GraphicComponents[i];
                    if (gc.Name.Contains("RobotHoldPartFor"))
                    {
                        // A component counts as legal when any geometry group's WirePartName
                        // equals its name.
                        foreach(GeometryGroup geom in GeomRoot.GetAllGeometry())
                        {
                            if(geom != null && geom.WirePartName == gc.Name)
                                isLegalWirepart = true;
                        }
                        if (!isLegalWirepart)
                        {
                            flanges[0].Detach(gc);
                            station.GraphicComponents.Remove(gc, true);
                        }
                    }
	            } 
            }
        }

        public void DetachModelFromStation()
        {
        }

        /// <summary>
        /// Depth-first search in child order. An operation with the name is returned as soon as it
        /// is seen; otherwise each subgroup is searched. A group whose own name matches is not
        /// returned, and a null or empty group gives null.
        /// </summary>
        public static CAMOperation FindOperationByName(CAMGroup grp, string name)
        {
            if (grp == null || grp.Children.Count == 0)
                return null;
            foreach (CAMObject camObj in grp.Children)
            {
                if (camObj.Name == name && camObj is CAMOperation)
                    return camObj as CAMOperation;

                CAMGroup camGrp = camObj as CAMGroup;
                if (camGrp != null)
                {
                    CAMOperation op = FindOperationByName(camGrp, name);
                    if (op != null)
                        return op;
                }
            }
            return null;
        }

        /// <summary>
        /// This method shoul be called once, and only after the object is deserialized.
        /// </summary>
        public void RestoreData()
        {
            // Order matters: parent links come first. Then the tool and program trees swap their
            // operation copies for the objects held under GeomRoot, with view codes 0, 1 and 2
            // choosing which parent link to set. Speed data, tool visibility and station settings
            // are restored afterwards.
            _setParentForGroups(this.GeomRoot);
            _setParentForGroups(this.ToolRoot);
            _setParentForGroups(this.ProgramRoot);
            _restoreOperations(this.ToolRoot, 0);
            _restoreOperations(this.ProgramRoot, 1);
            _restoreOperations(this.GeomRoot, 2);
            // Runs after relinking, so it walks the operation objects that all three trees now
            // share.
            _restoreSpeedInfo();
            _hideAllTools();
            this.StationSettings.Restore();
            WorkaourndForBug3581();
        }

        /// <summary>
        /// Gives every instruction node in the program tree an empty UDEAttList when loading left
        /// it null, so the list is never null after restore.
        /// </summary>
        private void WorkaourndForBug3581()
        {
            foreach (CAMOperation op in this.ProgramRoot.GetAllOperations())
            {
                if (op.CAMPath != null)
                {
                    foreach (CAMInstructionNode node in op.CAMPath)
                    {
                        if (node.UDEAttList == null) node.UDEAttList = new List<UDEAtt>();
                    }
                }
            }
        }

        void _hideAllTools()
        {
            // Hides the part model of each tool directly under ToolRoot; children that are not
            // CAMTool or have no model are skipped.
            if (this.ToolRoot == null)
                return;

            foreach (CAMGroup cMGroup in this.ToolRoot.Children)
            {
                CAMTool camTool = cMGroup as CAMTool;
                if (camTool != null && camTool.PartModel != null)
                    camTool.PartModel.Visible = false;
            }
        }

        /// <summary>
        /// Reconnects each node to its speed by name: SpeedName is looked up in
        /// Instance.Preferences.SpeedList, and the first entry with that name wins. A null
        /// SpeedName or an unmatched name leaves SpeedInfo null.
        /// </summary>
        private void _restoreSpeedInfo()
        {
            CAMOperation[] allOp = this.ProgramRoot.GetAllOperations();
            foreach (CAMOperation op in allOp)
            {
                if (op.CAMPath != null)
                {
                    foreach (CAMInstructionNode node in op.CAMPath)
                    {
                        if (node.SpeedName == null)
                        {
                            node.SpeedInfo = null;
                        }
                        else
                        {
                            node.SpeedInfo = Instance.Preferences.SpeedList.Find(item => item.Name == node.SpeedName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the optional user library and the required system library, then appends the user
        /// entries to the system library and makes that TempLib. If either read throws, both are
        /// dropped and TempLib keeps its previous value, which on a new setup is the empty library
        /// from the field initializer.
        /// </summary>
        public void LoadNonProcessMoveLib()
        {
            NPTLibrary uLib = null;
            NPTLibrary oLib = null;
            try
            {
                if (File.Exists(NPTLibrary.GetUserDatabasePath()))
                    uLib = XMLSerializer<NPTLibrary>.Load(NPTLibrary.GetUserDatabasePath());
                oLib = XMLSerializer<NPTLibrary>.Load(NPTLibrary.GetSysDatabasePath());
            }
            catch
            {
                uLib = null;
                oLib = null;
                return;
            }
            oLib.Append(uLib);
            TempLib = oLib;
        }
        /// <summary>
        /// Walks grp depth-first. Each operation whose name also exists under GeomRoot is replaced
        /// at the same index by the geometry tree's object, so the child count and the loop index
        /// stay valid. That object's ToolParent, ProgramParent or GeomParent is then pointed at grp
        /// for view 0, 1 or any other value.
        /// </summary>
        private void _restoreOperations(CAMGroup grp, int view)
        {
            if (grp == null)
                return;
            for (int i = 0; i < grp.Children.Count; i++)
            {
                CAMObject obj = grp.Children[i];
                CAMGroup camGrp = obj as CAMGroup;
                if (camGrp != null)
                {
                    _restoreOperations(camGrp, view);
                }

                CAMOperation op = obj as CAMOperation;
                if (op != null)
                {
                    CAMOperation geomOp = FindOperationByName(this.GeomRoot, op.Name);
                    if (geomOp != null)
                    {
                        int index = grp.Children.IndexOf(op);
                        grp.Children.Remove(op);
                        grp.AppendChild(geomOp, index);

                        if (view == 0)
                            geomOp.ToolParent = grp;
                        else if (view == 1)
                            geomOp.ProgramParent = grp;
                        else
                            geomOp.GeomParent = grp;
                    }
                }
            }
        }

        /// <summary>
        /// Sets Parent on every nested group; operations are not touched here and get their links
        /// in _restoreOperations.
        /// </summary>
        private void _setParentForGroups(CAMGroup grp)
        {
            if (grp == null)
                return;
            foreach (CAMObject obj in grp.Children)
            {
                CAMGroup camGrp = obj as CAMGroup;
                if (camGrp != null)
                {
                    camGrp.Parent = grp;
                    _setParentForGroups(camGrp);
                }
            }
        }

        /// <summary>
        /// Slot 0 of each root holds its uncategorized item. Index 0 picks the geometry tree and 1
        /// the tool tree. Index 2 or any other value falls through to the program tree, so
        /// GetUncategorizedObject(7) also returns the program item.
        /// </summary>
        public CAMUncategorized GetUncategorizedObject(int index)
        {
            switch (index)
            {
                case 0: return this.GeomRoot.Children[0] as CAMUncategorized;
                case 1: return this.ToolRoot.Children[0] as CAMUncategorized;
                case 2:
                    break;
            }
            return this.ProgramRoot.Children[0] as CAMUncategorized;
        }

        /// <summary>
        /// Returns the last child of the last workobject, or the geometry uncategorized item when
        /// the last entry is not a CAMWorkobject or has no children.
        /// </summary>
        public CAMGroup GetLastGeom()
        {
            CAMGroup wobj = GetLastWorkobject();
            if (wobj is CAMWorkobject)
            {
                if (wobj.Children.Count > 0)
                    return (CAMGroup)wobj.Children.Last();
                else
                    return GetUncategorizedObject(0);
            }
            else
            {
                return GetUncategorizedObject(0);
            }
        }

        public CAMGroup GetLastTool()
        {

            // A count of 1 means only the uncategorized item exists, so that item is returned
            // instead; GetLastProgram uses the same rule.
            if (this.ToolRoot.Children.Count > 1)
                return (CAMGroup)this.ToolRoot.Children.Last();
            else
                return GetUncategorizedObject(1);

        }

        public CAMGroup GetLastProgram()
        {
            if (this.ProgramRoot.Children.Count > 1)
                return (CAMGroup)this.ProgramRoot.Children.Last();
            else
                return GetUncategorizedObject(2);
        }

        public CAMGroup GetLastWorkobject()
        {
            if (this.GeomRoot.Children.Count > 1)
                return this.GeomRoot.Children.Last() as CAMGroup;
            return GetUncategorizedObject(0);
        }

        //get all the program which can be used as source program
        public List<CAMProgramGroup> GetAllSourcableProgram()
        {
            List<CAMProgramGroup> lstProgram = new List<CAMProgramGroup>();
            // Program slot 0 is skipped; every other child is cast to CAMProgramGroup and kept
            // when its home position is enabled and of Source type.
            if (this.ProgramRoot.Children.Count > 1)
            {
                for (int i = 1; i < this.ProgramRoot.Children.Count; i++)
                {
                    CAMProgramGroup program = this.ProgramRoot.Children[i] as CAMProgramGroup;
                    if (program.enableHome
                        && program.hp.Type == HomePosition.PosType.Source)
                    {
                        lstProgram.Add(program);
                    }

                }
            }
            return lstProgram;
        }

        /// <summary>
        /// Returns the first source program, in program tree order, whose home position lists subID
        /// as a subscriber, or null.
        /// </summary>
        public CAMProgramGroup FindSourceProgramByID(int subID)
        {
            List<CAMProgramGroup> srcProgramList = GetAllSourcableProgram();
            for (int i = 0; i < srcProgramList.Count; i++)
            {
                if (srcProgramList[i].hp.SubscriberList.Contains(subID))
                {
                    return srcProgramList[i];
                }
            }
            return null;
        }

        public bool UpdateProgram(CAMProgramGroup lastHP)
        {
            // IndexOf gives -1 when lastHP is not a direct child, so the range check rejects it; a
            // program in slot 0 is rejected as well.
            int index = this.ProgramRoot.Children.IndexOf(lastHP);
            if (this.ProgramRoot.Children.Count > 1 && index < this.ProgramRoot.Children.Count && index >= 1)
            {
                CAMProgramGroup program = this.ProgramRoot.Children[index] as CAMProgramGroup;
                program.hp = lastHP.hp;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Returns the first program after slot 0 with the given ID, or null when only the
        /// uncategorized item exists; FindProgramByName works the same way on names.
        /// </summary>
        public CAMProgramGroup FindProgramByID(int pgID)
        {
            if (this.ProgramRoot.Children.Count > 1)
            {
                for (int i = 1; i < this.ProgramRoot.Children.Count; i++)
                {
                    CAMProgramGroup program = this.ProgramRoot.Children[i] as CAMProgramGroup;
                    if (program.ProgramID == pgID)
                    {
                        return program;
                    }

                }
                return null;
            }
            else return null;
        }

        public CAMProgramGroup FindProgramByName(string name)
        {
            if (this.ProgramRoot.Children.Count > 1)
            {
                for (int i = 1; i < this.ProgramRoot.Children.Count; i++)
                {
                    CAMProgramGroup program = this.ProgramRoot.Children[i] as CAMProgramGroup;
                    if (program.Name == name)
                    {
                        return program;
                    }

                }
                return null;
            }
            else return null;
        }

        /// <summary>
        /// Only programs with enableHome set take part, and names are compared exactly.
        /// </summary>
        public bool HasHomePositoinName(string name)
        {
            if (this.ProgramRoot.Children.Count > 1)
            {
                for (int i = 1; i < this.ProgramRoot.Children.Count; i++)
                {
                    CAMProgramGroup program = this.ProgramRoot.Children[i] as CAMProgramGroup;
                    if (program.enableHome && program.hp.Name == name)
                    {
                        return true;
                    }

                }
                return false;
            }
            else return false;
        }

        public static bool CheckEnvironmentVariable(string name)
        {
            // Only the exact value 1 at user or machine scope counts; any other value or an unset
            // variable gives false, and the process environment is not read.
            return (System.Environment.GetEnvironmentVariable(name, System.EnvironmentVariableTarget.User) == "1")
                || (System.Environment.GetEnvironmentVariable(name, System.EnvironmentVariableTarget.Machine) == "1");
        }
        #endregion

        #region CAMSettings
        // project settings
        [XmlIgnore]
        public bool MoveCSupport {
            get {
                // Circular moves are allowed unless the preferences ask for circles to be
                // interpolated as linear moves.
                return !Preferences.InterpolateCircleAsLinear;
            }
        }

        [XmlIgnore]
        public bool PositionerSupport {
            get {
                return true;
            }
        }

        [XmlIgnore]
        public bool NewOptimizer {
            get {
                return CheckEnvironmentVariable("ROBOTSTUDIO_MPP_NewOptimizer");
            }
        }
        #endregion
    }
}
